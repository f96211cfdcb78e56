/*
 * Reads employees and their linked roles, actions, meetings and projects from the shared
 * TordeBexContext held by the HistoryController base, and deletes an employee together with its
 * user roles. Lookups by user name, mail, admin role and the sorted list keep only employees of
 * the client in UserToken. Deleting first removes each user role through a UserRoleController on
 * the same context, then runs the base delete.
 */
using TalriVel.DAL;
using TalriVel.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoVex.Controller
{
    public class EmployeeController : HistoryController<Employee>
    {
        public EmployeeController(TordeBexContext db) : base(db)
        {
        }

        public List<Employee> GetSortedList()
        {
            // Filters through the base GetList, then sorts by first name, with last name breaking
            // ties.
            return GetList(e => e.Client == UserToken.Client).OrderBy(e => e.Firstname).ThenBy(e => e.Lastname).ToList();
        }

        public List<Employee> GetByProject(Guid projectID)
        {
            // Distinct collapses an employee linked to the project by more than one row, so each
            // appears once.
            return _db.ProjectEmployee.Where(e => e.ProjectID == projectID).Select(e => e.Employee).Distinct().OrderBy(e => e.Firstname).ThenBy(e => e.Lastname).ToList();
        }

        public List<Employee> GetByProject(Guid projectID, bool bActive)
        {
            return _db.ProjectEmployee.Where(e => e.ProjectID == projectID).Where(e => e.IsActive == bActive).Select(e => e.Employee).Distinct().OrderBy(e => e.Firstname).ThenBy(e => e.Lastname).ToList();
        }

        public Employee GetByUserName(string stUserName)
        {
            // Matches are loaded into memory and the first is returned, or null if none matches;
            // with several matches the pick is unordered.
            return _db.Employee.Where(e => e.WindowsUser == stUserName).Where(e => e.Client == UserToken.Client).ToList().FirstOrDefault();
        }

        public Employee GetByEMail(string stEMail)
        {
            return _db.Employee.Where(e => e.Mail == stEMail).Where(e => e.Client == UserToken.Client).ToList().FirstOrDefault();
        }

        public TalriVel.Models.Employee GetAdmin()
        {
            // Returns one administrator of the client, or null when no role marks one; with
            // several administrators there is no defined pick.
            return _db.UserRole.Where(r => r.Employee.Client == UserToken.Client).Where(r => r.AuthRole.IsAdministrator == true).Select(r => r.Employee).ToList().FirstOrDefault();
        }

        public List<UserRole> GetRoles(TalriVel.Models.Employee emp)
        {
            return _db.UserRole.Where(r => r.Employee.Client == UserToken.Client).Where(r => r.Employee == emp).ToList();
        }

        public List<TalriVel.Models.Action> GetAssignedActions(TalriVel.Models.Employee emp, bool bNotDone = true)
        {
            // With bNotDone, actions whose status ID is 3 are left out.
            if (bNotDone)
                return _db.Action.Where(a => a.Responsible == emp).Where(a => a.Status.ID != 3).ToList();
            return _db.Action.Where(a => a.Responsible == emp).ToList();
        }

        public List<ProjectMeeting> GetAssignedMeetings(TalriVel.Models.Employee emp, bool bFutureDates = true)
        {
            // Keeps only meetings dated today or later, compared against midnight of the current
            // day.
            if (bFutureDates)
                return _db.MeetingParticipant.Where(m => m.Employee == emp).Where(m => m.ProjectMeeting.Date >= DateTime.Today).Select(m => m.ProjectMeeting).ToList();
            return _db.MeetingParticipant.Where(m => m.Employee == emp).Select(m => m.ProjectMeeting).ToList();
        }

        public List<Project> GetAssignedProjects(TalriVel.Models.Employee emp, bool bActiveOnly = true)
        {
            // With bActiveOnly, projects whose state name is "P" or "X" are left out.
            if (bActiveOnly)
                return _db.ProjectEmployee.Where(p => p.Employee == emp).Where(p => p.Project.ProjectState.Name != "P").Where(p => p.Project.ProjectState.Name != "X").Select(p => p.Project).ToList();
            return _db.ProjectEmployee.Where(p => p.Employee == emp).Select(p => p.Project).ToList();
        }

        /// <summary>
        /// Löscht einen Mitarbeiter auch von der DB
        /// </summary>
        public new void Delete(Employee emp)
        {
            // Roles go first so none is left pointing at the removed employee; since this hides
            // rather than overrides the base Delete, a call through a HistoryController<Employee>
            // reference skips this step.
            DeleteDependencies(emp);
            base.Delete(emp);
        }

        /// <summary>
        /// Hilfsmethode zum Löschen der Abhängigkeiten zum Mitarbeiter
        /// </summary>
        private void DeleteDependencies(Employee emp)
        {
            _db.Entry(emp);
            List<TalriVel.Models.UserRole> roles = GetRoles(emp);
            // Built on the same context, so role deletions share this controller's unit of work.
            UserRoleController UserRoleControl = new UserRoleController(_db);
            foreach (TalriVel.Models.UserRole role in roles)
                UserRoleControl.Delete(role);
        }

    }
}
