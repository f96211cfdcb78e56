using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all project priorities
    /// from the database.
    /// </summary>
    public class ProjectPriorityController : BaseController<ProjectPriority>
    {
        # region "constructor"

        public ProjectPriorityController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        # region "public methods"

        /// <summary>
        /// This method retrieves all project priorities and their translations in 
        /// one step.
        /// </summary>
        /// <returns>A list of the extended project priorities for the current 
        /// language.</returns>
        public new List<ProjectPriority> GetList()
        {
            // Names come from the translation with the same ID, and an untranslated priority keeps
            // its base name.
            List<ProjectPriority> iEntities = base.GetList();
            List<ProjectPriorityLang> iEntLanguages = new ProjectPriorityLangController(_db)
                                                   .GetList(false);

            // set the name according to the language
            foreach (var entity in iEntities)
            {
                // This linear lookup per entity is fine only because the list is short.
                ProjectPriorityLang? iLang = iEntLanguages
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
