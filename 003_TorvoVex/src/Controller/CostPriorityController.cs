/*
 * Loads every cost priority and, where a translation row shares its ID, replaces its Name with the
 * translated Name before returning the list.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class CostPriorityController : BaseController<CostPriority>
    {
        //--------------------------------------------------------------------------------------
        public CostPriorityController(TordeBexContext db) : base(db)
        {
        }

        //--------------------------------------------------------------------------------------
        public new List<CostPriority> GetList()
        {
            List<CostPriority> tl = base.GetList();
            List<CostPriorityLang> dl = new CostPriorityLangController(_db).GetList(false);

            foreach (CostPriority dt in tl)
            {
                // This is a linear search per record. A priority without a translation keeps its
                // stored Name, and among duplicate IDs the first translation wins.
                var t = dl.FirstOrDefault(t => t.ID == dt.ID);
                if (t != null)
                    dt.Name = t.Name;
            }
            return tl;
        }
    }
}
