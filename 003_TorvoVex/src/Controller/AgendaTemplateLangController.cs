using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class AgendaTemplateLangController(TordeBexContext db) : MasterDataLangController<AgendaTemplateLang>(db)
{
    public new bool Save()
    {
        var listBase = new AgendaTemplateController(_db).GetList();

        // Needs at least one base entry: First throws on an empty list, and its runtime type
        // selects the base type.
        return Save(listBase, listBase.First().GetType());
    }

    public bool IsUsed(AgendaTemplateLang entry)
    {
        if (_db.ProjectMeeting.Where(x => x.AgendaTemplate.ID == entry.ID).Select(x => x.AgendaTemplate).FirstOrDefault() is null)
        {
            return false;
        }

        return true;
    }
}
