/*
 * Binds IdeaVariantRestriction to HistoryController and passes the context through; the class
 * declares nothing beyond its constructor.
 */
using TalriVel.DAL;
using TalriVel.Models;


using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class IdeaVariantRestrictionController : HistoryController< IdeaVariantRestriction >
    {
        public IdeaVariantRestrictionController( TordeBexContext db ) : 
                               base( db )
        {
        }
    }
}
