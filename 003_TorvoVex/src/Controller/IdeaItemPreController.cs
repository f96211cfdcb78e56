/*
 * Binds IdeaItemPre to HistoryController and passes the context through; it adds no members of its
 * own.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class IdeaItemPreController : HistoryController< IdeaItemPre >
    {
        public IdeaItemPreController( TordeBexContext db ) : 
                               base( db )
        {
        }
    }
}
