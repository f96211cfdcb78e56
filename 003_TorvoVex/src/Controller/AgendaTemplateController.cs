/*
 * Loads agenda templates and copies both Name and TemplateText from the language entry with the
 * same ID onto each template, so one list carries the texts.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class AgendaTemplateController(TordeBexContext db) : BaseController<AgendaTemplate>(db)
{
    /// <summary>
    /// loads all Agenda template entries from the database
    /// </summary>
    /// <returns>list of entries</returns>
    public List<AgendaTemplate> GetList()
    {
        var list = GetList(null);
        var listLang = new AgendaTemplateLangController(_db).GetList(false);

        foreach (var item in list)
        {
            var _tempL = listLang.FirstOrDefault(l => l.ID == item.ID);
            // Templates without a language entry keep both fields as loaded.
            if (_tempL is not null)
            {
                item.Name = _tempL.Name;
                item.TemplateText = _tempL.TemplateText;
            }
        }

        return list;
    }
}
