/*
 * Loads every procurement type and, where a translation row shares its ID, replaces its Name with
 * the translated Name before returning the list.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class ProcurementTypeController : BaseController<ProcurementType>
    {
        //--------------------------------------------------------------------------------------
        public ProcurementTypeController(TordeBexContext db) : base(db)
        {
        }

        //--------------------------------------------------------------------------------------
        public new List<ProcurementType> GetList()
        {
            List<ProcurementType> tl = base.GetList();
            List<ProcurementTypeLang> dl = new ProcurementTypeLangController(_db).GetList(false);

            foreach (ProcurementType dt in tl)
            {
                // This is a linear search per type. A type without a translation keeps its stored
                // Name, and if IDs are duplicated the first translation wins.
                var t = dl.FirstOrDefault(t => t.ID == dt.ID);
                if (t != null)
                    dt.Name = t.Name;
            }
            return tl;
        }
    }
}
