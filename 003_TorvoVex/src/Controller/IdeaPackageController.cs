/*
 * Reads idea packages with their linked idea entries, sorted by name: either every package whose
 * project belongs to the current user's client, or every package of one given project.
 */
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;

namespace TorvoVex.Controller
{
    public class IdeaPackageController : HistoryController<IdeaPackage>
    {
        public IdeaPackageController(TordeBexContext db) : base(db)
        {
        }

        public List<IdeaPackage> GetListWithIdeas()
        {
            return _db.IdeaPackage.Include(p => p.IdeaPackageIdea)
                .Where(p => p.Project.Client == UserToken.Client)
                .OrderBy(p => p.Name).ToList();
        }

        /// <summary>
        /// Filters only on the project reference, so no client check is made here.
        /// </summary>
        public List<IdeaPackage> GetListWithIdeas(Project prj)
        {
            return _db.IdeaPackage.Include(p => p.IdeaPackageIdea)
                .Where(p => p.Project == prj)
                .OrderBy(p => p.Name).ToList();
        }
    }
}
