using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all languages of a ActionEntry status from the 
    /// database.
    /// </summary>
    public class ActionStatusLangController : MasterDataLangController<ActionStatusLang>
    {
        # region "constructor"

        public ActionStatusLangController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        #region "public methods"

        /// <summary>
        /// This method saves the modified languages of ActionEntry statuss.
        /// </summary>
        /// <returns>true  - operation successful. </returns>
        /// <returns>false - operation failed. </returns>
        public bool Save()
        {
            // The merged status list is passed as the base set for the save.
            List<ActionStatus> iEntities = new ActionStatusController(_db).GetList();

            // First() throws when no statuses exist.
            return base.Save((IEnumerable<MasterDataBase>)iEntities, iEntities.First().GetType());
        }


        #endregion
    }
}
