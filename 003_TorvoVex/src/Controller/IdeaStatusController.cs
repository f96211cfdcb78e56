/*
 * Loads idea statuses with language names and default colors, and maps a status short code to a
 * color name or to a WPF brush. This GetList and IdeaStatusLangController.GetList call each other.
 * The language side asks for base rows only, which skips the language lookup and ends the
 * recursion.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class IdeaStatusController(TordeBexContext db) : BaseController<IdeaStatus>(db)
{
    /// <summary>
    /// loads all idea status entries from the database
    /// </summary>
    /// <param name="baseOnly">load the base entries without language data</param>
    /// <returns>list of entries</returns>
    public List<IdeaStatus> GetList(bool baseOnly = false)
    {
        // Null can't convert to bool, so this binds to the inherited loader and not to this
        // method.
        var list = GetList(null);

        // With baseOnly true the rows come back as loaded, with no names or colors merged.
        if (!baseOnly)
        {
            var listLang = new IdeaStatusLangController(_db).GetList();

            foreach (var item in list)
            {
                var _tempL = listLang.FirstOrDefault(l => l.ID == item.ID);
                if (_tempL is not null)
                {
                    item.Name = _tempL.Name;
                }

                // Example: a status with Short "D" and an empty Foreground gets "ForestGreen". An
                // unknown code returns string.Empty, so Foreground stays empty.
                if (item.Foreground == string.Empty)
                {
                    item.Foreground = GetStatusColor(item.Short);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Uses the same codes and colors as GetStatusColorAsBrush; changing one map without the other
    /// makes text colors and brushes disagree.
    /// </summary>
    public static string GetStatusColor(string stShort)
    {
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
                break;
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns a predefined WPF brush for the short code, or null when the code has no color.
    /// </summary>
    public static System.Windows.Media.Brush? GetStatusColorAsBrush(string stShort)
    {
        switch (stShort)
        {
            case "A":
                return System.Windows.Media.Brushes.SpringGreen;
            case "B":
                return System.Windows.Media.Brushes.Gold;
            case "C":
                return System.Windows.Media.Brushes.DarkOrange;
            case "D":
                return System.Windows.Media.Brushes.ForestGreen;
            case "M":
                return System.Windows.Media.Brushes.RoyalBlue;
            case "R":
                return System.Windows.Media.Brushes.Gray;
            case "V":
                return System.Windows.Media.Brushes.Silver;
            default:
                break;
        }

        return null;
    }
}
