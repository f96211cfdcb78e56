/*
 * Binds IdeaItemPost to HistoryController and passes the context through; it adds no members of
 * its own.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class IdeaItemPostController : HistoryController< IdeaItemPost >
    {
        public IdeaItemPostController( TordeBexContext db ) : 
                               base( db )
        {
        }
    }
}
