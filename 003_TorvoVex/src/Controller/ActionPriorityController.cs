/*
 * Loads action priority entries through the inherited loader. Unless only base rows are asked for,
 * it replaces each entry's Name with the Name of the language entry that has the same ID.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class ActionPriorityController(TordeBexContext db) : BaseController<ActionPriority>(db)
{
    /// <summary>
    /// loads all action priority entries from the database
    /// </summary>
    /// <returns>list of entries</returns>
    public List<ActionPriority> GetList(bool baseOnly = false)
    {
        var list = GetList(null);

        // baseOnly skips the language lookup entirely, so Name stays as loaded.
        if (!baseOnly)
        {
            var listLang = new ActionPriorityLangController(_db).GetList();

            foreach (var item in list)
            {
                var _tempL = listLang.FirstOrDefault(l => l.ID == item.ID);
                if (_tempL is not null)
                {
                    item.Name = _tempL.Name;
                }
            }
        }

        return list;
    }
}
