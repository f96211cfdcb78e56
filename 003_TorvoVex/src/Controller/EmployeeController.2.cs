/*
 * Employee lookups for the current client and per-employee lists of actions, meetings and
 * projects, all read through the context _db inherited from HistoryController. Most lookups filter
 * on UserToken.Client, while the project, action, meeting and project-assignment queries filter
 * only by the given project or employee. Results are materialized with ToList, so callers get
 * in-memory lists rather than open queries.
 */
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoVex.Controller
{
    public class EmployeeController : HistoryController<Employee>
    {
        public EmployeeController( TordeBexContext db) : base( db)
        {
        }

        public List<Employee> GetSortedList()
        {
            // Filters through the base GetList by client, then sorts by first name and, within
            // equal first names, by last name.
            return GetList( e => e.Client == UserToken.Client).OrderBy( e=>e.Firstname).ThenBy( e=>e.Lastname).ToList();
        }

        /// <summary>
        /// get employees assigned to a project
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public List<Employee> GetByProject( Guid projectID)
        {
            // Walks the project-to-employee link rows; Distinct lists an employee once even if
            // several rows link them to the project. No client filter is applied here.
            return _db.ProjectEmployee.Where( e => e.ProjectID == projectID).Select( e => e.Employee).Distinct().OrderBy( e=> e.Firstname).ThenBy( e => e.Lastname).ToList();
        }

        /// <summary>
        /// get employee with user id
        /// </summary>
        public Employee GetByUserName( string stUserName)
        {
            // Both the Windows user name and the client must match; returns null when no employee
            // qualifies.
            return _db.Employee.Where( e => e.WindowsUser == stUserName).Where( e => e.Client == UserToken.Client).ToList().FirstOrDefault();
        }

        /// <summary>
        /// return administrator, first one only
        /// </summary>
        /// <returns></returns>
        public Employee GetAdmin()
        {
            // Keeps role rows of the client's employees whose role has IsAdministrator set; with
            // no ordering, which administrator comes first when several exist is not fixed, and
            // null is returned when there is none.
            return _db.UserRole.Where( r => r.Employee.Client == UserToken.Client).Where( r => r.AuthRole.IsAdministrator == true).Select( r => r.Employee).ToList().FirstOrDefault();
        }

        /// <summary>
        /// returns list of actions based on employee assignment
        /// </summary>
        /// <param name="emp"></param>
        /// <returns></returns>
        public List<TalriVel.Models.Action> GetAssignedActions( Employee emp, bool bNotDone= true)
        {
            if( bNotDone == true)
            {
                // By default, actions whose status ID is 3 are left out; passing false returns
                // every action the employee is responsible for.
                return _db.Action.Where( a => a.Responsible == emp).Where( a => a.Status.ID != 3).ToList();
            }
            else
            {
                return _db.Action.Where( a => a.Responsible == emp).ToList();
            }
        }

        /// <summary>
        /// return all meetigns
        /// </summary>
        /// <param name="emp"></param>
        /// <returns></returns>
        public List<ProjectMeeting> GetAssignedMeetings( Employee emp, bool bFutureDates = true)
        {
            if( bFutureDates == true)
            {
                return _db.MeetingParticipant.Where( m => m.Employee == emp).Select( m => m.ProjectMeeting).ToList();
            }
            else
            {
                return _db.MeetingParticipant.Where(m=>m.Employee == emp).Select( m=> m.ProjectMeeting).ToList();
            }
        }

        /// <summary>
        /// get assigned projects
        /// </summary>
        /// <param name="emp"></param>
        /// <param name="bNotFinished">only not finished proejcts</param>
        /// <returns></returns>
        public List<Project> GetAssignedProjects( Employee emp, bool bNotFinished = true)
        {
            if( bNotFinished == true)
            {
                // Drops projects whose state name is "P" or "X"; with bNotFinished false, all
                // projects linked to the employee are returned.
                return _db.ProjectEmployee.Where( p => p.Employee == emp).Where( p => p.Project.ProjectState.Name != "P").Where( p=> p.Project.ProjectState.Name != "X").Select( p => p.Project).ToList();
            }
            else
            {
                return _db.ProjectEmployee.Where( p => p.Employee == emp).Select( p => p.Project).ToList();
            }
        }
    }
}
