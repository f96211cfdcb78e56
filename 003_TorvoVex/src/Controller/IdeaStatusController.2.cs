using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all Idea statuss from the 
    /// database.
    /// </summary>
    public class IdeaStatusController : BaseController<IdeaStatus>
    {
        # region "constructor"

        public IdeaStatusController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
        }

        #endregion

        # region "public methods"

        /// <summary>
        /// This method retrieves all Idea statuss and their translations in 
        /// one step.
        /// </summary>
        /// <param name="baseOnly">true - only the base data is retrieved.</param>
        /// <returns>If <paramref name="baseOnly"/> is false, then a list of the 
        /// extended Idea statuss for the current language. 
        /// Otherwise, a list of the base Idea statuss.</returns>
        public List<IdeaStatus> GetList(bool baseOnly = false)
        {
            // The base records are always loaded, and baseOnly only decides whether names and
            // colours are merged in.
            List<IdeaStatus> iEntities = base.GetList();

            // set the name according to the language
            if (!baseOnly)
            {
                // This calls the parameterless overload, which itself asks for the base data with
                // baseOnly true, so the two controllers do not recurse into each other.
                List<IdeaStatusLang> iEntLanguages = new IdeaStatusLangController(_db).GetList();

                foreach (IdeaStatus entity in iEntities)
                {
                    IdeaStatusLang? iLang = iEntLanguages
                                            .FirstOrDefault(l => l.ID == entity.ID);

                    if (iLang != null)
                    {
                        entity.Name = iLang.Name;
                    }

                    // default: set the foreground color
                    if (entity.Foreground == string.Empty)
                    {
                        // For example, a status with Short "A" and no stored colour gets
                        // "SpringGreen", while an unknown short name stays empty.
                        entity.Foreground = GetStatusColor(entity.Short);
                    }
                }
            }

            return iEntities;
        }

        #endregion

        #region "static methods"

        /// <summary>
        /// The method returns the default foreground color (string) for a certain 
        /// status.
        /// </summary>
        /// <param name="stShort">The short name of the status 
        ///                       (A, B, ...).</param>
        /// <returns>The name of the color or an empty string.</returns>
        public static string GetStatusColor(string stShort)
        {
            // The match is exact and case-sensitive, so "a" falls through to the empty default.
            switch (stShort)
            {
                case "A":
                    return "SpringGreen";

                case "B":
                    return "Gold";

                case "C":
                    return "DarkOrange";

                case "D":
                    return "ForestGreen";

                case "M":
                    return "RoyalBlue";

                case "R":
                    return "Gray";

                case "V":
                    return "Silver";

                default:
                    return string.Empty;
            }
        }
        #endregion
    }
}
