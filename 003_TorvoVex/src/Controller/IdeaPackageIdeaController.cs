/*
 * Gives idea package entries the inherited history-controller behaviour over the given context,
 * adding nothing of its own.
 */
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class IdeaPackageIdeaController : HistoryController<IdeaPackageIdea>
    {
        public IdeaPackageIdeaController(TordeBexContext db) : base(db)
        {
        }
    }
}
