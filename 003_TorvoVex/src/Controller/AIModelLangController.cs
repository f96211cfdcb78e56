/*
 * Handles AI model translations. Save passes the full, unmerged model list and the model type to
 * the shared translation save, and IsUsed checks whether any setting names the model.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class AIModelLangController : MasterDataLangController<AIModelLang>
    {
        //--------------------------------------------------------------------------------------
        public AIModelLangController(TordeBexContext db) : base(db)
        {
        }


        //--------------------------------------------------------------------------------------
        public new bool Save()
        {
            // The cast reaches the inherited GetList instead of the provider-filtered override, so
            // that override's Description merge does not run.
            List<AIModel> d = ((BaseController<AIModel>)new AIModelController(_db)).GetList(null);
            return base.Save(d, typeof(AIModel));
        }


        //--------------------------------------------------------------------------------------
        public bool IsUsed(AIModelLang entry)
        {
            // Settings store the model's Name rather than its ID, so the join turns the
            // translation's ID into a name first. One matching setting is enough to return true.
            if (_db.Settings.Join(_db.AIModel, x => x.AI_Model, a => a.Name, (x, a) => new { x, a }).Where(h => h.a.ID == entry.ID).Select(h => h.x.AI_Model).FirstOrDefault() != null)
            { return true; }
            return false;
        }
    }
}
