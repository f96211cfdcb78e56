/*
 * Project timeline controller built on BaseController, adding only its constructor.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class ProjectTimelineController : BaseController<ProjectTimeline>
    {
        public ProjectTimelineController(TordeBexContext db) : base(db)
        {
        }
    }
}
