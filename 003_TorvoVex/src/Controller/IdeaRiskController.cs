/*
 * Loads idea risk levels with their language names and gives a color name to each risk that has
 * none. The risk ID picks Green, DarkOrange or Red. The static SetForeground overloads can also
 * color the risk objects attached to an idea directly.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class IdeaRiskController(TordeBexContext db) : BaseController<IdeaRisk>(db)
{
    /// <summary>
    /// loads all idea risk entries from the database
    /// </summary>
    /// <returns>list of entries</returns>
    public List<IdeaRisk> GetList()
    {
        var list = GetList(null);
        var listLang = new IdeaRiskLangController(_db).GetList(false);

        foreach (var item in list)            
        {
            var _tempL = listLang.FirstOrDefault(l => l.ID == item.ID);
            if (_tempL is not null)
            {
                item.Name = _tempL.Name;
            }

            // Only an empty string triggers the default color; an existing color is kept, and so
            // is a null Foreground.
            if (item.Foreground == string.Empty)
            {
                SetForeground(item);
            }
        }

        return list;
    }

    /// <summary>
    /// Colors the cost, function, time and weight risks of the idea; the overload below skips any
    /// that is null.
    /// </summary>
    public static void SetForeground(Idea iIdea)
    {
        SetForeground(iIdea.RiskCost);
        SetForeground(iIdea.RiskFunction);
        SetForeground(iIdea.RiskTime);
        SetForeground(iIdea.RiskWeight);
    }
    public static void SetForeground(IdeaRisk? iRisk)
    {
        if(iRisk != null)
        {
            switch (iRisk.ID)
            {
                // IDs other than the three EnumRisk levels leave Foreground unchanged.
                default:
                    break;
                case (int)EnumRisk.Low:
                    iRisk.Foreground = "Green";
                    break;
                case (int)EnumRisk.Medium:
                    iRisk.Foreground = "DarkOrange";
                    break;
                case (int)EnumRisk.High:
                    iRisk.Foreground = "Red";
                    break;
            }
        }
    }
}
