/*
 * Returns the AI models of one provider, with each model's Description replaced by the Description
 * of the translation row that shares its ID.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class AIModelController : BaseController<AIModel>
    {
        //--------------------------------------------------------------------------------------
        public AIModelController(TordeBexContext db) : base(db)
        {
        }

        //--------------------------------------------------------------------------------------
        public new List<AIModel> GetList(enAIProvider providerID)
        {
            List<AIModel> tl = base.GetList(x=>x.AI_Provider == providerID);
            List<AIModelLang> dl = new AIModelLangController(_db).GetList(false);

            foreach (AIModel dt in tl)
            {
                // This is a linear search per model. A model with no translation keeps its stored
                // Description, and if IDs are duplicated the first translation wins.
                var t = dl.FirstOrDefault(t => t.ID == dt.ID);
                if (t != null)
                    dt.Description = t.Description;
            }
            return tl;
        }
    }
}
