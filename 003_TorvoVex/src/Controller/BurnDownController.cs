/*
 * Fills a sparse burn-down list into a full grid of every distinct date paired with every distinct
 * status, then sorts it and keeps only statuses shown in the burn-down.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class BurnDownController : HistoryController<BurnDown>
    {
        public BurnDownController(TordeBexContext db) : base(db)
        {
        }

        public List<BurnDown> GetPivotList(List<BurnDown> lstBurnDown)
        {
            var lstResult = new List<BurnDown>();

            var lstDate = lstBurnDown.Select(b => b.Date).Distinct();
            var lstState = lstBurnDown.Select(b => b.Status).Distinct();
            // This is a cross join, so for example 2 dates and 3 statuses give 6 date/status
            // pairs.
            var pivot = lstDate
                .SelectMany(Date => lstState, (Date, Status) => new { Date, Status })
                .ToList();
            foreach (var item in pivot)
            {
                var firstItem = lstBurnDown
                    .Where(b => b.Date == item.Date && b.Status == item.Status)
                    .FirstOrDefault();
                // A pair with no matching entry gets Costs 0. If several entries match, only the
                // first one's Costs is used.
                if (firstItem == null)
                {
                    lstResult.Add(new BurnDown() { Date = item.Date, Status = item.Status, Costs = 0 });
                }
                else
                {
                    lstResult.Add(new BurnDown() { Date = item.Date, Status = item.Status, Costs = firstItem.Costs });
                }
            }
            // LINQ OrderBy is stable, so the second OrderBy sorts by status short name while
            // keeping date order within each status.
            return
                lstResult
                .OrderBy(b => b.Date)
                .OrderBy(b => b.Status.Short)
                .Where(b => b.Status.ShowInBurnDown)
                .ToList();
        }
    }
}
