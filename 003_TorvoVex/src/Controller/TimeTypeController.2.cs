using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all time types from the 
    /// database.
    /// </summary>
    public class TimeTypeController : BaseController<TimeType>
    {
        # region "constructor"

        public TimeTypeController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        # region "public methods"

        /// <summary>
        /// This method retrieves all time types and their translations in 
        /// one step.
        /// </summary>
        /// <param name="baseOnly">true - only the base data is retrieved.</param>
        /// <returns>If <paramref name="baseOnly"/> is false, then a list of the 
        /// extended time types for the current language. 
        /// Otherwise, a list of the base time types.</returns>
        public new List<TimeType> GetList(bool baseOnly = false)
        {
            // Base records are always loaded, and baseOnly only skips merging in descriptions.
            List<TimeType> iEntities = base.GetList();

            // set the name according to the language
            if (!baseOnly)
            {
                // The parameterless overload requests base-only data, so this does not recurse.
                List<TimeTypeLang> iEntLanguages = new TimeTypeLangController(_db).GetList();
                

                foreach (var entity in iEntities)
                {
                    TimeTypeLang? iLang = iEntLanguages
                                                .FirstOrDefault(l => l.ID == entity.ID);

                    if (iLang != null)
                    {
                        // Time types merge Description rather than Name, and an untranslated type
                        // keeps its base text.
                        entity.Description = iLang.Description;
                    }
                }
            }

            return iEntities;
        }

        #endregion
    }
}
