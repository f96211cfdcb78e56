using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all languages of a Idea risk
    /// from the database.
    /// </summary>
    public class IdeaRiskLangController : MasterDataLangController<IdeaRiskLang>
    {
        # region "constructor"

        public IdeaRiskLangController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        #region "public methods"

        /// <summary>
        /// This method saves the modified languages of Idea risks.
        /// </summary>
        /// <returns>true  - operation successful. </returns>
        /// <returns>false - operation failed. </returns>
        public bool Save()
        {
            // The merged risk list is the base set for the save.
            List<IdeaRisk> iEntities = new IdeaRiskController(_db).GetList();

            // First() throws on an empty list, so at least one risk must exist.
            return base.Save((IEnumerable<MasterDataBase>)iEntities, iEntities.First().GetType());
        }

        #endregion

    }
}
