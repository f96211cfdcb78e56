/*
 * Saves product entry type translations through the shared translation save and reports whether
 * any product still uses an entry type.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class ProductEntryTypeLangController : MasterDataLangController<ProductEntryTypeLang>
    {
        //--------------------------------------------------------------------------------------
        public ProductEntryTypeLangController(TordeBexContext db) : base(db)
        {
        }


        //--------------------------------------------------------------------------------------
        public new bool Save()
        {
            // The merging GetList is used, so the base list reaching the shared save carries
            // translated Names rather than stored ones.
            List<ProductEntryType> d = new ProductEntryTypeController(_db).GetList();
            // Hands the merged base list and the base type to the shared save.
            return base.Save(d, typeof(ProductEntryType));
        }


        //--------------------------------------------------------------------------------------
        public bool IsUsed(ProductEntryTypeLang entry)
        {
            // Products are matched on ProductEntryTypeID, and one match is enough to return true.
            if (_db.Product.Where(p => p.ProductEntryTypeID == entry.ID).Select(p => p.ProductEntryType).FirstOrDefault() != null)
            { return true; }
            return false;
        }
    }
}
