/*
 * Gives meeting expectations the base HistoryController operations over TordeBexContext;
 * MeetingController uses it for deletes.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class MeetingExpectationController : HistoryController<MeetingExpectation>
    {
        public MeetingExpectationController( TordeBexContext db) : base( db)
        {
        }
    }
}
