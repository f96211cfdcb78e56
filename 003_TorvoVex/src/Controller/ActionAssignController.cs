/*
 * Controller for ActionAssign entities; it adds nothing to HistoryController beyond the shared
 * context.
 */
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class ActionAssignController : HistoryController<TalriVel.Models.ActionAssign>
    {
        public ActionAssignController(TordeBexContext db) : base (db)
        {
        }
    }
}
