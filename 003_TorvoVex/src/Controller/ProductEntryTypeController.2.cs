using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all ProductEntry types from the 
    /// database.
    /// </summary>
    public class ProductEntryTypeController : BaseController<ProductEntryType>
    {
        # region "constructor"

        public ProductEntryTypeController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        # region "public methods"

        /// <summary>
        /// This method retrieves all ProductEntry types and their translations in 
        /// one step.
        /// </summary>
        /// <returns>A list of the extended ProductEntry types for the current language.</returns>
        public new List<ProductEntryType> GetList()
        {
            // Names come from the translation with the same ID, and an untranslated type keeps its
            // base name.
            List<ProductEntryType> iEntities = base.GetList();
            List<ProductEntryTypeLang> iEntLanguages = new ProductEntryTypeLangController(_db).GetList(false);

            // set the name according to the language
            foreach (var entity in iEntities)
            {
                // This linear lookup per entity is fine only because the list is short.
                ProductEntryTypeLang? iLang = iEntLanguages.FirstOrDefault(l => l.ID == entity.ID);

                if (iLang != null)
                {
                    entity.Name = iLang.Name;
                }
            }

            return iEntities;
        }

        #endregion
    }
}
