using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all Idea risks from the 
    /// database.
    /// </summary>
    public class IdeaRiskController : BaseController<IdeaRisk>
    {
        # region "constructor"

        public IdeaRiskController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        # region "public methods"

        /// <summary>
        /// This method retrieves all Idea risks and their translations in 
        /// one step.
        /// </summary>
        /// <returns>A list of the extended Idea risks for the current language.</returns>
        public new List<IdeaRisk> GetList()
        {
            // Names are taken from the translation with the same ID, and a risk without one keeps
            // its base name.
            List<IdeaRisk> iEntities = base.GetList();
            List<IdeaRiskLang> iEntLanguages = new IdeaRiskLangController(_db).GetList(false);

            // set the name according to the language
            foreach (var entity in iEntities)
            {
                IdeaRiskLang? iLang = iEntLanguages.FirstOrDefault(l => l.ID == entity.ID);

                if (iLang != null)
                {
                    entity.Name = iLang.Name;
                }


                // define the foreground color by default
                if (entity.Foreground == string.Empty)
                {
                    SetForeground(entity);
                }
            }

            return iEntities;
        }

        #endregion

        # region "static methods"

        /// <summary>
        /// Applies the default risk colours to all four risk references of an idea, and null
        /// references are skipped.
        /// </summary>
        public static void SetForeground(Idea iIdea)
        {
            SetForeground(iIdea.RiskCost);
            SetForeground(iIdea.RiskFunction);
            SetForeground(iIdea.RiskTime);
            SetForeground(iIdea.RiskWeight);
        }

        /// <summary>
        /// This method sets the default foreground color for the risk.
        /// </summary>
        /// <param name="iRisk">The risk to be set.</param>
        public static void SetForeground(IdeaRisk? iRisk)
        {
            if (iRisk != null)
            {
                // The colour is chosen by ID, so 1 gives "Green", 2 "DarkOrange", 3 "Red", and any
                // other ID keeps its current value.
                switch (iRisk.ID)
                {
                    case 1:
                        iRisk.Foreground = "Green";
                        break;

                    case 2:
                        iRisk.Foreground = "DarkOrange";
                        break;

                    case 3:
                        iRisk.Foreground = "Red";
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion
    }
}
