/*
 * Saves cost priority translations through the shared translation save and reports whether any
 * project still points to a priority.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class CostPriorityLangController : MasterDataLangController<CostPriorityLang>
    {
        //--------------------------------------------------------------------------------------
        public CostPriorityLangController(TordeBexContext db) : base(db)
        {
        }


        //--------------------------------------------------------------------------------------
        public new bool Save()
        {
            // This is the merging GetList, so the list handed to the shared save already carries
            // translated Names, not stored ones.
            List<CostPriority> d = new CostPriorityController(_db).GetList();
            return base.Save(d, typeof(CostPriority));
        }


        //--------------------------------------------------------------------------------------
        public bool IsUsed(CostPriorityLang entry)
        {
            // Any one matching project marks the priority as used.
            if (_db.Project.Where(x => x.CostPriority.ID == entry.ID).Select(x => x.CostPriority).FirstOrDefault() != null)
            { return true; }
            return false;
        }
    }
}
