/*
 * Reads, filters, deletes and prepares Action entities through the shared context. Query methods
 * read actions either directly or through ActionAssign rows, which lead to the actions linked to
 * an idea or project. LoadAllReferences explicitly loads the navigation data a view needs. Delete
 * first removes assignments and attached files through sibling controllers on the same context,
 * then removes the action. SetTMFields fills in the fields for the configured task system. Nothing
 * here saves; changes persist only when Save is called on a controller sharing this context.
 */
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace TorvoVex.Controller
{
    public partial class ActionController : HistoryController<TalriVel.Models.Action>
    {
        public ActionController(TordeBexContext db) : base(db)
        {
        }

        /// <summary>
        /// Loads related data one navigation at a time with explicit loading. Files must be loaded
        /// before the loop so that each ActionFile's Attached_File can then be loaded. PersonTitle
        /// is loaded only when a Responsible is present, because Entry cannot be called on a null
        /// entity.
        /// </summary>
        public void LoadAllReferences(TalriVel.Models.Action action, bool bIncludeAssignments = false)
        {
            _db.Entry(action).Reference(a => a.Status).Load();            
            _db.Entry(action).Reference(a => a.Priority).Load();
            _db.Entry(action).Reference(a => a.Responsible).Load();
            _db.Entry(action).Collection(a => a.Files).Load();
            if (action.Responsible != null)
            {
                _db.Entry(action.Responsible).Reference(a => a.PersonTitle).Load();
            }
            foreach (ActionFile ef in action.Files)
            {
                _db.Entry(ef).Reference(a => a.Attached_File).Load();
            }

            // assignments only needed for task assignment view            
            if (bIncludeAssignments)
            {
                // Load Assignments only if not yet loaded
                if (_db.Entry(action).Collection(a => a.ActionAssignments).IsLoaded == false)
                {
                    // When the collection was already loaded, this whole block is skipped, so the
                    // Idea references of those assignments are not loaded here.
                    _db.Entry(action).Collection(a => a.ActionAssignments).Load();
                    foreach (ActionAssign aa in action.ActionAssignments)
                    {
                        _db.Entry(aa).Reference(aa => aa.Idea).Load();
                    }
                }
            }
        }

        /// <summary>
        /// Restricts the list to actions of the current client held in UserToken.
        /// </summary>
        public List<TalriVel.Models.Action> GetList()
        {
            return GetList(a => a.Client == UserToken.Client);
        }

        /// <summary>
        /// Returns the current client's actions sorted by description, with their assignments
        /// loaded eagerly through Include.
        /// </summary>
        public List<TalriVel.Models.Action> GetListWithAssignment()
        {
            // test
            _db.Action.Where(a => a.ID == new Guid("DD3291D7-DCCF-4C33-839D-89D9A1B858DD")).ToList();
            _db.Action.Where(a => a.ID == new Guid("28F5691A-DB3E-4D00-ACD8-AF98D684C815")).ToList();
            _db.Action.Where(a => a.ID == new Guid("675890D5-ECFE-4E38-AB46-FBAA65120833")).ToList();
            // test
            return _db.Action.Where(a => a.Client == UserToken.Client).Include(a => a.ActionAssignments).OrderBy(a => a.Description).ToList();
        }

        /// <summary>
        /// Reaches actions through their assignment rows, so an action appears once per assignment
        /// to the idea; results are ordered by due date.
        /// </summary>
        public List<TalriVel.Models.Action> GetByIdea(Guid ideaID)
        {
            return  _db.ActionAssign
                        .Where(a => a.IdeaID == ideaID)
                        .Select(a => a.Action)
                        .OrderBy(a => a.DueDate)
                        .ToList();
        }

        /// <summary>
        /// Filters only by the responsible employee's ID; unlike GetList, there is no client
        /// filter.
        /// </summary>
        public List<TalriVel.Models.Action> GetByEmployee(Guid employeeID)
        {
            return _db.Action
                        .Where(a => a.Responsible.ID == employeeID)
                        .ToList();
        }

        /// <summary>
        /// Joins through assignment, idea and project without Distinct, so an action linked to two
        /// ideas of the same project is returned twice.
        /// </summary>
        public List<TalriVel.Models.Action> GetByProject(Guid projectID)
        {
            return _db.ActionAssign
                        .Where(a => a.Idea.Project.ID == projectID)
                        .Select(a => a.Action)
                        .ToList();
        }

        /// <summary>
        /// Follows the same path as GetByProject and also drops actions whose status is the
        /// completed one.
        /// </summary>
        public List<TalriVel.Models.Action> GetActiveByProject(Guid projectID)
        {
            return _db.ActionAssign
                        .Where(a => a.Idea.Project.ID == projectID)
                        .Where(a => a.Action.Status.ID != 3) // not completed
                        .Select(a => a.Action)
                        .ToList();
        }

        /// <summary>
        /// The action's responsible must be the given employee, and the assigned idea must belong
        /// to the given project.
        /// </summary>
        public List<TalriVel.Models.Action> GetByProjectEmployee(Guid projectID, Guid employeeID)
        {
            return _db.ActionAssign
                        .Where(a => a.Action.Responsible.ID == employeeID)
                        .Where(a => a.Idea.Project.ID == projectID)
                        .Select(a => a.Action)
                        .ToList();
        }

        /// <summary>
        /// Matches on the ID of the action's meeting reference.
        /// </summary>
        public List<TalriVel.Models.Action> GetByMeeting(Guid meetingID)
        {
            return _db.Action
                        .Where(a => a.Meeting.ID == meetingID)
                        .ToList();
        }
        /// <summary>
        /// Hides the base Delete rather than overriding it. Dependencies are therefore removed only
        /// when this method is called through an ActionController reference; through a
        /// BaseController reference, only the action itself is removed.
        /// </summary>
        public new void Delete(TalriVel.Models.Action action)
        {
            DeleteDependencies(action);
            base.Delete(action);
        }

        /// <summary>
        /// Dependent rows are marked for removal before the action itself. Both sibling controllers
        /// share _db, so all removals land in the same pending change set.
        /// </summary>
        private void DeleteDependencies(TalriVel.Models.Action action)
        {
            EntityEntry<TalriVel.Models.Action> entityEntry = _db.Entry(action);

            // delete assignment
            entityEntry.Collection(a => a.ActionAssignments).Load();
            ActionAssignController ctrlAssignment = new ActionAssignController(_db);
            // The collection is loaded first so that Delete receives every assignment of the
            // action, not only the ones already tracked.
            ctrlAssignment.Delete(action.ActionAssignments);

            // delete attached files
            entityEntry.Collection(a => a.Files).Load();
            ActionFileController ctrlFiles = new ActionFileController(_db);
            // Files are loaded first for the same reason, so every attached file row is marked for
            // removal.
            ctrlFiles.Delete(action.Files);
        }

        /// <summary>
        /// Chooses by the task system in the user settings; for any other value the action is left
        /// unchanged.
        /// </summary>
        public void SetTMFields(TalriVel.Models.Action action)
        {
            if (UserToken.Settings.TaskSystem == enTaskSystem.Jira)
            {
                SetJiraTaskLabel(action);
            }
            else if (UserToken.Settings.TaskSystem == enTaskSystem.Planner)
            {
                SetPlannerTeamPlan(action);
            }
        }

        /// <summary>
        /// GetProjectJiraLabel runs first, and the settings default is applied only if the label is
        /// still null or empty afterwards.
        /// </summary>
        private void SetJiraTaskLabel(TalriVel.Models.Action action)
        {
            GetProjectJiraLabel(action);
            // if none available in project specific choose settings default
            if (string.IsNullOrEmpty(action.JiraTaskLabel))
            {
                action.JiraTaskLabel = UserToken.Settings.JiraTaskLabel;
            }
        }

        /// <summary>
        /// After GetPlannerTeamPlan runs, a null team or plan ID is replaced by an empty string, so
        /// these fields never stay null.
        /// </summary>
        private void SetPlannerTeamPlan(TalriVel.Models.Action action)
        {
            GetPlannerTeamPlan(action);
            if (action.PlannerTeamID == null)
            {
                action.PlannerTeamID = "";
            }
            if (action.PlannerPlanID == null)
            {
                action.PlannerPlanID = "";
            }
        }
    }
}
