using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all languages of a procurement type from the 
    /// database.
    /// </summary>
    public class ProcurementTypeLangController : MasterDataLangController<ProcurementTypeLang>
    {
        # region "constructor"

        public ProcurementTypeLangController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        #region "public methods"

        /// <summary>
        /// This method saves the modified languages of procurement types.
        /// </summary>
        /// <returns>true  - operation successful. </returns>
        /// <returns>false - operation failed. </returns>
        public bool Save()
        {
            // The merged procurement types are the base set for the save.
            List<ProcurementType> iEntities = new ProcurementTypeController(_db).GetList();

            // First() throws when no procurement type exists.
            return base.Save((IEnumerable<MasterDataBase>)iEntities, iEntities.First().GetType());
        }

        #endregion
    }
}
