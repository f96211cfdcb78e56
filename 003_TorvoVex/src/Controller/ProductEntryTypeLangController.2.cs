using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all languages of a ProductEntry type from the 
    /// database.
    /// </summary>
    public class ProductEntryTypeLangController : MasterDataLangController<ProductEntryTypeLang>
    {
        # region "constructor"

        public ProductEntryTypeLangController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        #region "public methods"

        /// <summary>
        /// This method saves the modified languages of ProductEntry types.
        /// </summary>
        /// <returns>true  - operation successful. </returns>
        /// <returns>false - operation failed. </returns>
        public bool Save()
        {
            // The merged type list is the base set for the save.
            List<ProductEntryType> iEntities = new ProductEntryTypeController(_db).GetList();

            // First() throws when the type list is empty.
            return base.Save((IEnumerable<MasterDataBase>)iEntities, iEntities.First().GetType());
        }

        #endregion
    }
}
