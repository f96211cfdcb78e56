/*
 * Binds ProjectEmployee entities to the generic BaseController over the given context.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
	public class ProjectEmployeeController : BaseController<ProjectEmployee>
	{
		public ProjectEmployeeController(TordeBexContext db) : base(db) { }
	}
}
