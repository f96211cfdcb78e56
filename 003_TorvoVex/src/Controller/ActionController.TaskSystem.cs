using TalriVel.Models;

namespace TorvoVex.Controller
{
    public partial class ActionController
    {
        /// <summary>
        /// Takes the Jira project key and label from the project of the idea the action is
        /// assigned to; an action without such a project keeps its values.
        /// </summary>
        private void GetProjectJiraLabel(TalriVel.Models.Action action)
        {
            Project project = new MeetingController(_db).GetProject(action);
            if (project != null)
            {
                action.JiraProjektKey = project.JiraProjektKey;
                action.JiraTaskLabel = project.JiraTaskLabel;
            }
        }

        /// <summary>
        /// Takes the Planner team and plan from the project of the idea the action is assigned to.
        /// </summary>
        private void GetPlannerTeamPlan(TalriVel.Models.Action action)
        {
            Project project = new MeetingController(_db).GetProject(action);
            if (project != null)
            {
                action.PlannerTeamID = project.PlannerTeam;
                action.PlannerPlanID = project.PlannerPlan;
            }
        }
    }
}
