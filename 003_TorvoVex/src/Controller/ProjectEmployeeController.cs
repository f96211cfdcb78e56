/*
 * Project employee controller, whose behaviour all comes from HistoryController.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class ProjectEmployeeController : HistoryController<ProjectEmployee>
    {
        public ProjectEmployeeController(TordeBexContext db) : base(db)
        {
        }
    }
}
