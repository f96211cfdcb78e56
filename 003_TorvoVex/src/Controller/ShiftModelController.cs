/*
 * Loads shift models and, unless only base rows are requested, copies Name and Description from
 * the language entry with the same ID onto each model.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class ShiftModelController(TordeBexContext db) : BaseController<ShiftModel>(db)
{
    /// <summary>
    /// loads all shift model entries from the database
    /// </summary>
    /// <returns>list of entries</returns>
    public List<ShiftModel> GetList(bool baseOnly = false)
    {
        var list = GetList(null);

        // ShiftModelLangController.GetList asks for base rows, so this branch is skipped there and
        // the two GetList methods don't call each other endlessly.
        if (!baseOnly)
        {
            var listLang = new ShiftModelLangController(_db).GetList();

            foreach (var item in list)            
            {
                var _tempL = listLang.FirstOrDefault(l => l.ID == item.ID);
                if (_tempL is not null)
                {
                    item.Name = _tempL.Name;
                    item.Description = _tempL.Description;
                }
            }
        }

        return list;
    }
}
