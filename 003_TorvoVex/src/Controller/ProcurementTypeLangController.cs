/*
 * Saves procurement type translations through the shared translation save and reports whether any
 * product still uses a type.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class ProcurementTypeLangController : MasterDataLangController<ProcurementTypeLang>
    {
        //--------------------------------------------------------------------------------------
        public ProcurementTypeLangController(TordeBexContext db) : base(db)
        {
        }


        //--------------------------------------------------------------------------------------
        public new bool Save()
        {
            // The merging GetList is used, so the base list reaching the shared save carries
            // translated Names rather than stored ones.
            List<ProcurementType> d = new ProcurementTypeController(_db).GetList();
            // Hands the merged base list and the base type to the shared save.
            return base.Save(d, typeof(ProcurementType));
        }


        //--------------------------------------------------------------------------------------
        public bool IsUsed(ProcurementTypeLang entry)
        {
            // Products are matched on ProcurementTypeID, and one match is enough to return true.
            if (_db.Product.Where(x => x.ProcurementTypeID == entry.ID).Select(x => x.ProcurementType).FirstOrDefault() != null)
            { return true; }
            return false;
        }
    }
}
