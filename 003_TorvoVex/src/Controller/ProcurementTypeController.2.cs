using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all procurement types from the 
    /// database.
    /// </summary>
    public class ProcurementTypeController : BaseController<ProcurementType>
    {
        # region "constructor"

        public ProcurementTypeController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        # region "public methods"

        /// <summary>
        /// This method retrieves all procurement types and their translations in 
        /// one step.
        /// </summary>
        /// <returns>A list of the extended procurement types for the current language.</returns>
        public new List<ProcurementType> GetList()
        {
            // Names come from the translation with the same ID, and an untranslated type keeps its
            // base name.
            List<ProcurementType> iEntities = base.GetList();
            List<ProcurementTypeLang> iEntLanguages =
                new ProcurementTypeLangController(_db).GetList(false);

            // set the name according to the language
            foreach (var entity in iEntities)
            {
                // This linear lookup per entity is fine only because the list is short.
                ProcurementTypeLang? iLang = iEntLanguages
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
