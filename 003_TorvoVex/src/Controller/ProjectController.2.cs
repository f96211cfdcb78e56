/*
 * Manages projects and their dependent data through one shared context. It loads a project's
 * references and child collections, lists projects for the client held in UserToken, rebuilds the
 * yearly timeline from the project's production settings, records burn-down cost snapshots per
 * idea status, and deletes a project after its children. Helper controllers for ideas, meetings,
 * employees, variants, timelines and burn-downs are built on the same context, so their changes
 * are tracked together. ComputeTimeline and the burn-down methods add and remove entities on the
 * context without saving them.
 */
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;


namespace TorvoVex.Controller
{
	public class ProjectController : HistoryController<Project>
	{
		public ProjectController(TordeBexContext db) : base(db) { }

		/// <summary>
		/// Loads every navigation explicitly; ideas and meetings are completed by their own
		/// controllers, employees by loading each Employee, its PersonTitle and the ProjectRole.
		/// </summary>
		public void LoadAllReferences(Project project)
		{
			var projectData = _db.Entry(project);
			projectData.Reference(p => p.ProjectState).Load();
			projectData.Reference(p => p.Priority).Load();
			projectData.Reference(p => p.CostPriority).Load();
			projectData.Reference(p => p.Project_Image).Load();
			projectData.Reference(p => p.ShiftModel).Load();
			projectData.Collection(p => p.Ideas).Load();
			var ideaC = new IdeaController(_db);
			foreach (var idea in project.Ideas)
			{
				ideaC.LoadAllReferences(idea);
			}
			projectData.Collection(p => p.ProjectEmployees).Load();
			projectData.Collection(p => p.ProjectMeetings).Load();
			projectData.Collection(p => p.ProductVariants).Load();
			projectData.Collection(p => p.ProjectTimelines).Load();
			projectData.Collection(p => p.BurnDowns).Load();
			foreach (var pe in project.ProjectEmployees)
			{
				_db.Entry(pe).Reference(p => p.Employee).Load();
				// Employee can still be null after loading, so its title is only loaded when one
				// exists.
				if (pe.Employee != null)
				{
					_db.Entry(pe.Employee).Reference(p => p.PersonTitle).Load();
				}
				_db.Entry(pe).Reference(p => p.ProjectRole).Load();
			}
			var meetingC = new MeetingController(_db);
			foreach (var meeting in project.ProjectMeetings)
			{
				meetingC.LoadAllReferences(meeting);
			}
		}

		public List<Project> GetList()
		{
			// Only projects of the current client are returned, ordered by name.
			return GetList(p => p.Client == UserToken.Client).OrderBy(p => p.Name).ToList();
		}
		public List<Project> GetReleased()
		{
			return _db.Project.Where(p => p.Released == true).Where(p => p.Client == UserToken.Client).OrderBy(p => p.Name).ToList();
		}

		public List<ProjectTimeline> GetTimeline(Project project)
		{
			return _db.ProjectTimeline.Where(t => t.Project == project).OrderBy(t => t.Year).ToList();
		}
		public List<string> GetCustomers()
		{
			// Returns each customer name of the current client once.
			return _db.Project.Where(p => p.Client == UserToken.Client).OrderBy(p => p.Customer).Select(p => p.Customer).Distinct().ToList();
		}

		public void ComputeTimeline(Project project, ref List<ProjectTimeline> prjTimelines)
		{
			int quantityTotal = 0;
			int lastQuantity = 0;
			int startYear = project.SOP.Year;
			// The range is inclusive: SOP year Y and a duration of 5 give the years Y to Y+4.
			int endYear = startYear + project.LifeCycleDuration - 1;

			// FindAll returns a new list, so removing from prjTimelines inside this loop does not
			// break the enumeration; only timelines that already have an ID are dropped here.
			foreach (ProjectTimeline t in prjTimelines.FindAll(t => t.ID != Guid.Empty))
			{
				if (t.Year < startYear || t.Year > endYear)
				{
					prjTimelines.Remove(t);
					_db.Remove(t);
				}
			}
			for (int iYear = startYear; iYear <= endYear; iYear++)
			{
				// An existing entry for the year is reused; otherwise a new one is created and
				// attached below.
				ProjectTimeline timeline = prjTimelines.FirstOrDefault(t => t.Year == iYear);
				if (timeline == null)
				{
					timeline = new ProjectTimeline { Year = iYear };
				}

				// Linear mode gives every year the same quantity, with the whole increase in the
				// first year; manual mode keeps the entered quantity and records the change from
				// the previous year. With neither flag set, both values stay as they are.
				if (project.ManuRateCharacteristic_Linear)
				{
					timeline.ManuQuant = project.ManuQuantYears;
					if (iYear == startYear)
					{
						timeline.Increase = project.ManuQuantYears;
					}
					else
					{
						timeline.Increase = 0;
					}
				}
				else if (project.ManuRateCharacteristic_Manual)
				{
					// lastQuantity starts at 0, so the first year's increase equals its own
					// quantity; e.g. 100 then 150 give increases 100 and 50.
					timeline.Increase = timeline.ManuQuant - lastQuantity;
					lastQuantity = timeline.ManuQuant;
				}

				// Running total across years; quantities 100 and 150 give totals 100 and 250.
				quantityTotal += timeline.ManuQuant;

				timeline.TotalQuant = quantityTotal;
				// Quantity inflated by scrap; e.g. 1000 parts at 5 percent scrap gives 1000 * 100 / 95.
				float iQuantityMax = timeline.ManuQuant * 100.0f / (100.0f - project.Scrap);
				// Available production seconds per year, scaled by the efficiency percentage; e.g.
				// 220 days, 2 shifts, 480 min and 85 give 10,771,200 s.
				float iCycleTime_s = (project.WorkdaysPerYear * project.NoOfShifts * project.ShiftDurationMin * 60 * project.Efficiency) / 100.0f;
				// Seconds per part, rounded half away from zero; 10,771,200 s over 1052.63 parts
				// gives 10233.
				timeline.CycleTime = (int)Math.Round((iCycleTime_s / iQuantityMax), 0, MidpointRounding.AwayFromZero);
				// A scrap value above 100 makes the quantity negative and so the cycle time
				// negative; it is clamped to 0.
				timeline.CycleTime = timeline.CycleTime < 0 ? 0 : timeline.CycleTime;

				if (timeline.Project == null)  // Muss neu hinzugefügt werden!!!!!
				{
					timeline.Project = project;
					prjTimelines.Add(timeline);
					_db.Add(timeline);
				}
			}
			// Because prjTimelines is passed by ref, the caller receives this new list sorted by
			// year.
			prjTimelines = prjTimelines.OrderBy(t => t.Year).ToList();
		}

		public void DeleteBurnDownData(Project project, DateTime dBurnDown)
		{
			List<BurnDown> burnDownDatas = new List<BurnDown>();
			// The matches are copied before removal, so project.BurnDowns is never modified while
			// it is being enumerated.
			List<BurnDown> burnDowns = project.BurnDowns.Where(b => b.Date == dBurnDown).ToList();
			foreach (var bd in burnDowns)
			{
				burnDownDatas.Add(bd);
			}
			foreach (var bd in burnDownDatas)
			{
				project.BurnDowns.Remove(bd);
				_db.Remove(bd);
			}
		}
		/// <summary>
		/// Sums each idea's life-cycle cost into one BurnDown per status for the given date; e.g.
		/// two ideas in one status costing 100 and 50 give a single entry of 150.
		/// </summary>
		public void CreateBurnDownData(Project project, DateTime dBurnDown)
		{
			BurnDown burnDownTmp;
			BurnDown b;
			// An empty list may just mean the collection is not loaded yet, so it is loaded before
			// the ideas are read.
			if (project.Ideas.Count == 0)
			{
				_db.Entry(project).Collection(i => i.Ideas).Load();
			}
			foreach (var idea in project.Ideas)
			{
				_db.Entry(idea).Reference(p => p.Status).Load();
				_db.Entry(idea).Collection(p => p.IdeaItemsPre).Load();
				_db.Entry(idea).Collection(p => p.IdeaItemsPost).Load();
			}

			// Ideas without a status or with status short "Z" are left out of the snapshot.
			foreach (var idea in project.Ideas.Where(i => i.Status != null && i.Status.Short != "Z").ToList())
			{
				burnDownTmp = project.BurnDowns.FirstOrDefault(b => b.Status == idea.Status && b.Date == dBurnDown);
				if (burnDownTmp == null)
				{
					b = new BurnDown { Date = dBurnDown, Status = idea.Status, Costs = idea.TotalCostsLifeCyclePerProduct_Variants };
					project.BurnDowns.Add(b);
					_db.Add(b);
				}
				else
				{
					// An entry that already exists for this status and date is increased, so
					// calling this twice for one date without DeleteBurnDownData first adds the
					// costs again.
					burnDownTmp.Costs += idea.TotalCostsLifeCyclePerProduct_Variants;
				}
			}
		}

		/// <summary>
		/// This hides, not overrides, the base Delete: a call through a base-typed reference skips
		/// DeleteDependencies.
		/// </summary>
		public new void Delete(Project project)
		{
			DeleteDependencies(project);
			base.Delete(project);
		}
		/// <summary>
		/// Each child collection is loaded first, then every child is deleted through its own
		/// controller on the same context.
		/// </summary>
		private void DeleteDependencies(Project project)
		{
			var projectData = _db.Entry(project);
			projectData.Collection(p => p.Ideas).Load();
			var ideaC = new IdeaController(_db);
			foreach (var idea in project.Ideas)
			{
				ideaC.Delete(idea);
			}

			projectData.Collection(p => p.ProjectMeetings).Load();
			var meetingC = new MeetingController(_db);
			foreach (var meeting in project.ProjectMeetings)
			{
				meetingC.Delete(meeting);
			}

			projectData.Collection(p => p.ProjectEmployees).Load();
			var projectEmployeeC = new ProjectEmployeeController(_db);
			foreach (var projectEmployee in project.ProjectEmployees)
			{
				projectEmployeeC.Delete(projectEmployee);
			}

			projectData.Collection(p => p.ProductVariants).Load();
			var variantC = new ProductVariantController(_db);
			foreach (var variant in project.ProductVariants)
			{
				variantC.Delete(variant);
			}

			projectData.Collection(p => p.ProjectTimelines).Load();
			var timelineC = new ProjectTimelineController(_db);
			foreach (var timeline in project.ProjectTimelines)
			{
				timelineC.Delete(timeline);
			}

			projectData.Collection(p => p.BurnDowns).Load();
			var burnDownC = new BurnDownController(_db);
			foreach (var burnDown in project.BurnDowns)
			{
				burnDownC.Delete(burnDown);
			}
		}
	}
}
