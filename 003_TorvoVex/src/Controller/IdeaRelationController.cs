/*
 * Loads idea relation entries and replaces each Name with the Name of the language entry with the
 * same ID, when one exists.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class IdeaRelationController(TordeBexContext db) : BaseController<IdeaRelation>(db)
{
    /// <summary>
    /// loads all idea relation entries from the database
    /// </summary>
    /// <returns>list of entries</returns>
    public List<IdeaRelation> GetList()
    {
        var list = GetList(null);
        // Language rows are fetched once and then searched in memory for each relation.
        var listLang = new IdeaRelationLangController(_db).GetList(false);

        foreach (var item in list)            
        {
            var _tempL = listLang.FirstOrDefault(l => l.ID == item.ID);
            if (_tempL is not null)
            {
                item.Name = _tempL.Name;
            }
        }

        return list;
    }
}
