/*
 * Serves product variants through HistoryController and adds a per-project list of variants sorted
 * by variant name.
 */
using TalriVel.DAL;
using TalriVel.Models;
using System.Collections.Generic;
using System.Linq;

namespace TorvoVex.Controller
{
	public class ProductVariantController : HistoryController<ProductVariant>
	{
		public ProductVariantController(TordeBexContext db) : base(db) { }

		public List<ProductVariant> GetList(Project project)
		{
			return _db.ProductVariant.Where(p => p.Project == project).OrderBy(v => v.VariantName).ToList();
		}
	}
}
