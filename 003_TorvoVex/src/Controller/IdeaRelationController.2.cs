using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all Idea relations from the 
    /// database.
    /// </summary>
    public class IdeaRelationController : BaseController<IdeaRelation>
    {
        # region "constructor"

        public IdeaRelationController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        # region "public methods"

        /// <summary>
        /// This method retrieves all Idea relations and their translations in 
        /// one step.
        /// </summary>
        /// <returns>A list of the extended Idea relations for the current language.</returns>
        public List<IdeaRelation> GetList()
        {
            // The base names are loaded first and then overwritten one by one, so a relation with
            // no translation keeps its base name.
            List<IdeaRelation> iEntities = base.GetList();
            List<IdeaRelationLang> iEntLanguages = new IdeaRelationLangController(_db).GetList(false);

            // set the name according to the language
            foreach (IdeaRelation entity in iEntities)
            {
                // A linear search per entity makes this quadratic in the list size, which only
                // stays cheap because lookup lists are short.
                IdeaRelationLang? iLang = iEntLanguages.FirstOrDefault(l => l.ID == entity.ID);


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
