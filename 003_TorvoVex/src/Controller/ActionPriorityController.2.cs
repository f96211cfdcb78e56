using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all ActionEntry priorities from the 
    /// database.
    /// </summary>
    public class ActionPriorityController : BaseController<ActionPriority>
    {
        # region "constructor"

        public ActionPriorityController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        # region "public methods"

        /// <summary>
        /// This method retrieves all ActionEntry priorities and their translations in 
        /// one step.
        /// </summary>
        /// <param name="baseOnly">true - only the base data is retrieved.</param>
        /// <returns>If <paramref name="baseOnly"/> is false, then a list of the 
        /// extended ActionEntry priorities for the current language. 
        /// Otherwise, a list of the base ActionEntry priorities.</returns>
        public new List<ActionPriority> GetList(bool baseOnly = false)
        {
            // Base records are always loaded, and baseOnly only skips merging in the names.
            List<ActionPriority> iEntities = base.GetList();

            // set the name according to the language
            if (!baseOnly)
            {
                // The parameterless overload requests base-only data, so this does not recurse.
                List<ActionPriorityLang> iEntLanguages = new ActionPriorityLangController(_db).GetList();

                foreach (var entity in iEntities)
                {
                    // The match is by shared ID, and a priority without a translation keeps its
                    // base name.
                    ActionPriorityLang? iLang = iEntLanguages
                                                .FirstOrDefault(l => l.ID == entity.ID);

                    if (iLang != null)
                    {
                        entity.Name = iLang.Name;
                    }
                }
            }

            return iEntities;
        }

        #endregion
    }
}
