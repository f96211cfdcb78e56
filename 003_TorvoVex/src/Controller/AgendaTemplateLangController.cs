/*
 * Saves agenda template language entries against the merged template list, and checks whether any
 * project meeting still points at a template.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class AgendaTemplateLangController(TordeBexContext db) : MasterDataLangController<AgendaTemplateLang>(db)
{
    public new bool Save()
    {
        var listBase = new AgendaTemplateController(_db).GetList();

        return Save(listBase, typeof(AgendaTemplate));
    }

    public bool IsUsed(AgendaTemplateLang entry)
    {
        // A template counts as used once any meeting's AgendaTemplate has the entry's ID.
        if (_db.ProjectMeeting.Where(x => x.AgendaTemplate.ID == entry.ID).Select(x => x.AgendaTemplate).FirstOrDefault() is null)
        {
            return false;
        }

        return true;
    }
}
