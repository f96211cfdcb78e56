/*
 * Binds ProjectTimeline entities to the generic BaseController over the given context.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
	public class ProjectTimelineController : BaseController<ProjectTimeline>
	{
		public ProjectTimelineController(TordeBexContext db):base(db) {}
	}
}
