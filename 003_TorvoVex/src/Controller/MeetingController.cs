/*
 * Meeting queries scoped by client or project, explicit loading of a meeting's related data, and a
 * delete that first removes the meeting's participants and expectations. LoadAllReferences loads
 * navigation properties through _db.Entry, level by level. Delete passes the child rows to
 * MeetingParticipantController and MeetingExpectationController, which are built on the same
 * context, and then calls the base Delete for the meeting.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Collections.Generic;
using System.Linq;
using TalriVel.Models;
using TalriVel.DAL;
using System.Linq.Expressions;

namespace TorvoVex.Controller
{
    public class MeetingController : HistoryController<ProjectMeeting>
    {
        public MeetingController(TordeBexContext db) : base(db) { }

        /// <summary>
        /// load meeting with all his references
        /// </summary>
        /// <param name="meeting">meeting</param>
        public void LoadAllReferences(ProjectMeeting meeting)
        {
            var entry = _db.Entry(meeting);          // used in order to preform multiple loads

            entry.Reference(m => m.AgendaTemplate).Load();
            entry.Collection(m => m.MeetingExpectations).Load();
            // The collections must be loaded first, because the loops below walk them to load each
            // item's own references.
            entry.Collection(m => m.MeetingParticipants).Load();

            foreach( MeetingParticipant p in meeting.MeetingParticipants)
            {
                // Employee is loaded before its PersonTitleID is read, and the title is fetched
                // only when that ID is set.
                _db.Entry( p).Reference( e => e.Employee).Load();
                if( p.Employee.PersonTitleID != null)
                {
                    _db.Entry( p.Employee).Reference( e => e.PersonTitle).Load();
                }
            }

            foreach( MeetingExpectation e in meeting.MeetingExpectations)
            {
                // Each expectation gets its Fulfillment reference loaded.
                _db.Entry( e).Reference( a => a.Fulfillment).Load();                
            }
        }

        public List<ProjectMeeting> GetList()
        {
            // Client-scoped list with the newest meeting first.
            return base.GetList( m => m.Client == UserToken.Client).OrderByDescending( m=> m.Date).ToList();
        }

        /// <summary>
        /// getlist for a project, ordered by descending date
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public List<ProjectMeeting> GetList( Project p)
        {
            // Matches on project ID only, with no client filter.
            return _db.ProjectMeeting.Where( m => m.Project.ID == p.ID).OrderByDescending( m=> m.Date).ToList();
        }

        /// <summary>
        /// get Project of an action
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public Project GetProject(TalriVel.Models.Action action)
        {
            // Joins action-to-idea link rows to ideas on IdeaID, keeps the rows for this action
            // and returns the first idea's project, or null when the action has no assigned idea.
            return _db.ActionAssign.Join( _db.Idea, a => a.IdeaID, i => i.ID, ( a, i) => new { a, i}).Where( h => h.a.ActionID == action.ID).Select( h => h.i.Project).ToList().FirstOrDefault();
        }

        public void Delete( ProjectMeeting meeting)
        {
            // Participants and expectations are deleted through their own controllers before the
            // meeting itself.
            DeleteDependencies( meeting);
            base.Delete( meeting);
        }

        private void DeleteDependencies( ProjectMeeting meeting)
        {
            EntityEntry<ProjectMeeting> entry = _db.Entry( meeting);
            // Each collection is loaded just before its loop, so child rows stored in the database
            // are reached and not only those already in memory.
            entry.Collection( m => m.MeetingParticipants).Load();
            MeetingParticipantController c = new MeetingParticipantController( _db);
            foreach( MeetingParticipant p in meeting.MeetingParticipants)
            {
                c.Delete( p);
            }

            entry.Collection( m => m.MeetingExpectations).Load();
            MeetingExpectationController mc = new MeetingExpectationController( _db);
            foreach( MeetingExpectation t in meeting.MeetingExpectations)
            {
                mc.Delete( t);
            }
        }

        public List<TalriVel.Models.Action> GetAssignedTasks( ProjectMeeting meet, bool bDone = true)
        {
            // With bDone true, every action of the meeting is returned; with false, actions whose
            // status ID is 3 are excluded.
            if( bDone == true)
            {
                return _db.Action.Where( a => a.Meeting == meet).ToList();
            }

            return _db.Action.Where( a => a.Meeting == meet).Where( a => a.Status.ID != 3).ToList();
        }
    }
}
