/*
 * Saves fulfillment language entries with the merged fulfillment list, and tells whether any
 * meeting expectation references a fulfillment.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class FulfillmentLangController(TordeBexContext db) : MasterDataLangController<FulfillmentLang>(db)
{
    public new bool Save()
    {
        var listBase = new FulfillmentController(_db).GetList();

        return Save(listBase, typeof(Fulfillment));
    }

    public bool IsUsed(FulfillmentLang entry)
    {
        // True when at least one meeting expectation has this Fulfillment ID.
        if (_db.MeetingExpectation.Where(x => x.Fulfillment.ID == entry.ID).Select(x => x.Fulfillment).FirstOrDefault() is null)
        {
            return false;
        }

        return true;
    }
}
