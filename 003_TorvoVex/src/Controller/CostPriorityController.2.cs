using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all cost priorities
    /// from the database.
    /// </summary>
    public class CostPriorityController : BaseController<CostPriority>
    {
        # region "constructor"

        public CostPriorityController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        # region "public methods"

        /// <summary>
        /// This method retrieves all cost priorities and their translations in 
        /// one step.
        /// </summary>
        /// <returns>A list of the extended cost priorities for the current 
        /// language.</returns>
        public new List<CostPriority> GetList()
        {
            // Names come from the translation with the same ID, and an untranslated entry keeps
            // its base name.
            List<CostPriority> iEntities = base.GetList();
            List<CostPriorityLang> iEntLanguages = new CostPriorityLangController(_db)
                                                   .GetList(false);

            // set the name according to the language
            foreach (var entity in iEntities)
            {
                // This linear lookup per entity is fine only because the list is short.
                CostPriorityLang? iLang = iEntLanguages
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
