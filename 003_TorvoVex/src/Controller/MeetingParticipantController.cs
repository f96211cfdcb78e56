using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// Used by MeetingController to delete participants.
    /// </summary>
    public class MeetingParticipantController : HistoryController<MeetingParticipant>
    {
        public MeetingParticipantController( TordeBexContext db ) : base( db) { }

        /// <summary>
        /// Meetings of the project in which the employee takes part.
        /// </summary>
        public List<ProjectMeeting> GetAssignedMeetings( Project project, Employee emp)
        {
            return _db.MeetingParticipant.Where( m => m.Employee == emp).Where( m => m.ProjectMeeting.Project == project).Select( m => m.ProjectMeeting).ToList();
        }
    }
}
