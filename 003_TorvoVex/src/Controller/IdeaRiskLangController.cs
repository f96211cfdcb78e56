/*
 * Saves idea risk language entries with the merged risk list, and checks whether any idea uses a
 * risk level in any of its six risk slots.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class IdeaRiskLangController(TordeBexContext db) : MasterDataLangController<IdeaRiskLang>(db)
{
    public new bool Save()
    {
        var listBase = new IdeaRiskController(_db).GetList();

        return Save(listBase, typeof(IdeaRisk));
    }

    public bool IsUsed(IdeaRiskLang entry)
    {
        // One query ORs all six risk references, so a risk used only as RiskRepair still counts as
        // used.
        if (_db.Idea.Where(i => i.RiskCO2.ID == entry.ID 
                                || i.RiskCost.ID == entry.ID 
                                || i.RiskFunction.ID == entry.ID 
                                || i.RiskRepair.ID == entry.ID 
                                || i.RiskTime.ID == entry.ID 
                                || i.RiskWeight.ID == entry.ID)
                   .FirstOrDefault() is null)
        {
            return false;
        }

        return true;
    }
}
