using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all languages of a project priority from the 
    /// database.
    /// </summary>
    public class ProjectPriorityLangController : MasterDataLangController<ProjectPriorityLang>
    {
        # region "constructor"

        public ProjectPriorityLangController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        #region "public methods"

        /// <summary>
        /// This method saves the modified languages of projects priorities.
        /// </summary>
        /// <returns>true  - operation successful. </returns>
        /// <returns>false - operation failed. </returns>
        public bool Save()
        {
            // The merged project priorities are the base set for the save.
            List<ProjectPriority> iEntities = new ProjectPriorityController(_db).GetList();

            // First() throws when no project priority exists.
            return base.Save((IEnumerable<MasterDataBase>)iEntities, iEntities.First().GetType());
        }

        #endregion
    }
}
