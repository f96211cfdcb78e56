using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all languages of a cost priority from the 
    /// database.
    /// </summary>
    public class CostPriorityLangController : MasterDataLangController<CostPriorityLang>
    {
        # region "constructor"

        public CostPriorityLangController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        #region "public methods"

        /// <summary>
        /// This method saves the modified languages of cost priorities.
        /// </summary>
        /// <returns>true  - operation successful. </returns>
        /// <returns>false - operation failed. </returns>
        public bool Save()
        {
            // The merged cost priorities are the base set for the save.
            List<CostPriority> iEntities = new CostPriorityController(_db).GetList();

            // First() throws when no cost priority exists.
            return base.Save((IEnumerable<MasterDataBase>)iEntities, iEntities.First().GetType());
        }


        #endregion
    }
}
