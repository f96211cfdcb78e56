using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// No members beyond the base controller; used by MeetingController to delete participants.
    /// </summary>
    public class MeetingParticipantController : HistoryController<MeetingParticipant>
    {
        public MeetingParticipantController( TordeBexContext db ) : base( db) { }
    }
}
