/*
 * Loads action status entries and sets each one's Name from the language entry with the same ID.
 * Entries without a matching language entry keep the Name they were loaded with.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class ActionStatusController(TordeBexContext db) : BaseController<ActionStatus>(db)
{
    /// <summary>
    /// loads all Action status entries from the database
    /// </summary>
    /// <returns>list of entries</returns>
    public List<ActionStatus> GetList()
    {
        var list = GetList(null);
        var listLang = new ActionStatusLangController(_db).GetList(false);

        foreach (var item in list)
        {
            // Each lookup is a linear search, so the merge costs status count times language
            // count.
            var _tempL = listLang.FirstOrDefault(l => l.ID == item.ID);
            if (_tempL is not null)
            {
                item.Name = _tempL.Name;
            }
        }

        return list;
    }
}
