/*
 * Binds BurnDown entities to the generic BaseController over the given context.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
	public class BurnDownController : BaseController<BurnDown>
	{
		public BurnDownController(TordeBexContext db) : base(db) { }
	}
}
