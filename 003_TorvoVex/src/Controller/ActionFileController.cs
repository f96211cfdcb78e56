/*
 * Controller for ActionFile entities; it adds nothing to HistoryController beyond the shared
 * context.
 */
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class ActionFileController : HistoryController<TalriVel.Models.ActionFile>
    {
        public ActionFileController(TordeBexContext db) : base(db)
        {
        }
    }
}
