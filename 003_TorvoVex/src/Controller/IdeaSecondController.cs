/*
 * Binds IdeaSecond to HistoryController and passes the context through; it adds no members of its
 * own.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class IdeaSecondController : HistoryController< IdeaSecond >
    {
        public IdeaSecondController( TordeBexContext db ) : 
                               base( db )
        {
        }
    }
}
