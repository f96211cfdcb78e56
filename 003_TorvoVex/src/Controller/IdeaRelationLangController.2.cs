using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all languages of a Idea relation from the 
    /// database.
    /// </summary>
    public class IdeaRelationLangController : MasterDataLangController<IdeaRelationLang>
    {
        # region "constructor"

        public IdeaRelationLangController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        #region "public methods"

        /// <summary>
        /// This method saves the modified languages of Idea relations.
        /// </summary>
        /// <returns>true  - operation successful. </returns>
        /// <returns>false - operation failed. </returns>
        public bool Save()
        {
            // The merged list with translated names is passed as the base set for the save.
            List<IdeaRelation> iEntities = new IdeaRelationController(_db).GetList();

            // First() throws when there are no relations, so Save needs at least one base record
            // to exist.
            return base.Save((IEnumerable<MasterDataBase>)iEntities, iEntities.First().GetType());
        }


        #endregion

    }
}
