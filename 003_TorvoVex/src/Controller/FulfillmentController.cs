/*
 * Loads fulfillment entries and sets each Name from the language entry with the same ID, leaving
 * entries without a match unchanged.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class FulfillmentController(TordeBexContext db) : BaseController<Fulfillment>(db)
{
    /// <summary>
    /// loads all fulfillments entries from the database
    /// </summary>
    /// <returns>list of entries</returns>
    public List<Fulfillment> GetList()
    {
        // A null argument can't bind to this parameterless overload, so the call goes to the
        // inherited loader.
        var list = GetList(null);
        var listLang = new FulfillmentLangController(_db).GetList(false);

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
