/*
 * Reads a project's product variants, sorted by variant name and optionally untracked. Also lists
 * the ideas linked to a variant through variant restriction rows.
 */
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class ProductVariantController : HistoryController<ProductVariant>
    {
        public ProductVariantController(TordeBexContext db) : base(db)
        {
        }

        public List<ProductVariant> GetList(Project project, bool tracking = true)
        {
            var lstProd = _db.ProductVariant
                .Where(v => v.ProjectID == project.ID)
                .OrderBy(v => v.VariantName);

            // Untracked entities suit read-only use, because SaveChanges ignores changes to them
            // unless they are attached.
            if (!tracking)
            {
                return lstProd
                    .AsNoTracking()
                    .ToList();
            }
            return lstProd
                .ToList();
        }

        public List<Idea> GetAssignedIdeas(ProductVariant prodVar)
        {
            // Each matching restriction row yields one idea, with no de-duplication.
            return _db.IdeaVariantRestriction.Where(v => v.ProductVariant == prodVar)
                .Select(v => v.Idea).ToList();
        }
    }
}
