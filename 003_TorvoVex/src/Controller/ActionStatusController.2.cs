using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all ActionEntry statuss from the 
    /// database.
    /// </summary>
    public class ActionStatusController : BaseController<ActionStatus>
    {
        # region "constructor"

        public ActionStatusController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        # region "public methods"

        /// <summary>
        /// This method retrieves all ActionEntry statuss and their translations in 
        /// one step.
        /// </summary>
        /// <returns>A list of the extended ActionEntry statuses for the current 
        /// language.</returns>
        public new List<ActionStatus> GetList()
        {
            // Names come from the translation with the same ID, and a status without one keeps its
            // base name.
            List<ActionStatus> iEntities = base.GetList();
            List<ActionStatusLang> iEntLanguages = new ActionStatusLangController(_db)
                                                   .GetList(false);

            // set the name according to the language
            foreach (var entity in iEntities)
            {
                // This is a linear search for each status, which is acceptable only for short
                // lookup lists.
                ActionStatusLang? iLang = iEntLanguages
                                          .FirstOrDefault(l => l.ID == entity.ID);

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
