/*
 * Loads every product entry type and, where a translation row shares its ID, replaces its Name
 * with the translated Name before returning the list.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class ProductEntryTypeController : BaseController<ProductEntryType>
    {
        //--------------------------------------------------------------------------------------
        public ProductEntryTypeController(TordeBexContext db) : base(db)
        {
        }

        //--------------------------------------------------------------------------------------
        public new List<ProductEntryType> GetList()
        {
            List<ProductEntryType> tl = base.GetList();
            List<ProductEntryTypeLang> dl = new ProductEntryTypeLangController(_db).GetList(false);

            foreach (ProductEntryType dt in tl)
            {
                // This is a linear search per type. A type with no translation keeps its stored
                // Name, and if IDs are duplicated the first translation wins.
                var t = dl.FirstOrDefault(t => t.ID == dt.ID);
                if (t != null)
                    dt.Name = t.Name;
            }
            return tl;
        }
    }
}
