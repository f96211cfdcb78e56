/*
 * Handles data access for projects on top of a history-keeping base controller that shares the
 * context _db with the other controllers it creates. Projects are filtered to the client in
 * UserToken and their related rows are loaded one navigation at a time. The controller builds
 * yearly production timelines with cycle times, records idea costs per status as burn-down rows,
 * and deletes a project's children through their own controllers. Before saving, it moves action
 * due dates for meetings whose date changed. Add and Remove calls here only mark entities in the
 * change tracker of _db.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TordeBexLocal;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TorvoVex.Controller;
public class ProjectController : HistoryController<Project>
{
    public ProjectController(TordeBexContext db)
    : base(db)
    {
    }

    /// <summary>
    /// Runs one explicit load per navigation, then per child row. Ideas and meetings are passed to
    /// their own controllers on the same context, so every loaded entity is tracked by _db. Passing
    /// false skips loading the Products collection.
    /// </summary>
    public void LoadAllReferences(Project project, bool bIncludeProducts = true)
    {

        _db.Entry(project).Reference(p => p.ProjectState).Load();
        _db.Entry(project).Reference(p => p.Priority).Load();
        _db.Entry(project).Reference(p => p.CostPriority).Load();
        _db.Entry(project).Reference(p => p.Project_Image).Load();
        _db.Entry(project).Reference(p => p.ShiftModel).Load();
        _db.Entry(project).Collection(p => p.Ideas).Load();

        IdeaController ideaController = new(_db);
        foreach (Idea idea in project.Ideas)
        {
            ideaController.LoadAllReferences(idea);
        }

        _db.Entry(project).Collection(p => p.ProjectEmployees).Load();
        _db.Entry(project).Collection(p => p.ProjectMeetings).Load();
        _db.Entry(project).Collection(p => p.ProductVariants).Load();
        _db.Entry(project).Collection(p => p.ProjectTimelines).Load();
        _db.Entry(project).Collection(p => p.BurnDowns).Load();

        foreach (ProjectEmployee pe in project.ProjectEmployees)
        {
            _db.Entry(pe).Reference(p => p.Employee).Load();
            // A project employee can have no Employee row, and Entry would fail on null, so
            // PersonTitle is loaded only when one exists.
            if (pe.Employee != null)
            {
                _db.Entry(pe.Employee).Reference(p => p.PersonTitle).Load();
            }

            _db.Entry(pe).Reference(p => p.ProjectRole).Load();
        }

        MeetingController meetingsController = new(_db);
        foreach (ProjectMeeting pm in project.ProjectMeetings)
        {
            meetingsController.LoadAllReferences(pm);
        }

        if (bIncludeProducts)
        {
            _db.Entry(project).Collection(p => p.Products).Load();
            foreach (Product product in project.Products)
            {
            }
        }
    }

    public List<Project> GetList()
    {
        // Uses the base GetList predicate overload to filter by the current client, then sorts by
        // name in memory.
        return GetList(p => p.Client == UserToken.Client).OrderBy(p => p.Name).ToList();
    }

    public List<Project> GetReleased()
    {
        // IgnoreAutoIncludes drops any navigations the model loads automatically, so only Client,
        // ProjectState and StakeHolder_OrgUnit come back with each project.
        return _db.Project
             .IgnoreAutoIncludes()
             .Include(p => p.Client)
             .Include(p => p.ProjectState)
             .Include(p => p.StakeHolder_OrgUnit)
             .Where(p => p.Released == true)
             .Where(p => p.Client == UserToken.Client)
             .OrderBy(p => p.Name)
             .ToList();
    }

    public List<Project> GetReleasedAndActive()
    {
        // IsActive is checked on the already loaded list, not in the database query.
        return GetReleased().FindAll(p => p.IsActive == true);
    }

    public List<Project> GetReleased(bool bActive, string stProjectLeadUser = "")
    {
        IQueryable<Project> query = _db.Project
             .IgnoreAutoIncludes()
             .Include(p => p.Client)
             .Include(p => p.ProjectState)
             .Include(p => p.StakeHolder_OrgUnit)
             .Where(p => p.Released == true)
             .Where(p => p.Client == UserToken.Client);

        if (!String.IsNullOrEmpty(stProjectLeadUser))
        {
            // Keeps a project only if at least one of its employees is active, has a project-lead
            // role, and has a WindowsUser exactly equal to the argument. An empty or null argument
            // skips this filter.
            query = query.Where(p => p.ProjectEmployees.Any(pe => pe.IsActive == true
                && pe.ProjectRole.IsProjectLead == true
                && pe.Employee.WindowsUser == stProjectLeadUser));
        }

        List<Project> lstProjects = query.OrderBy(p => p.Name).ToList();

        // The active filter runs in memory after the query, like GetReleasedAndActive.
        if (bActive == true)
        {
            lstProjects = lstProjects.FindAll(p => p.IsActive == true);
        }

        return lstProjects;
    }

    public ObservableCollection<ProjectTimeline> GetTimeline(Project project)
    {
        // Comparing the navigation with the project entity matches rows by the project's key. The
        // result is a new collection sorted by year.
        return new ObservableCollection<ProjectTimeline>(_db.ProjectTimeline.Where(t => t.Project == project).OrderBy(t => t.Year));
    }

    public List<String> GetCustomers()
    {
        // Returns each customer value found among the current client's projects, with duplicates
        // removed.
        return _db.Project.Where(p => p.Client == UserToken.Client).OrderBy(p => p.Customer).Select(p => p.Customer).Distinct().ToList();
    }

    /// <summary>
    /// Covers the years from the SOP year through LifeCycleDuration years in total. For example,
    /// SOP 2024 with duration 5 gives 2024 to 2028. A duration of 0 or less makes the range empty,
    /// so every saved row is removed and none are created.
    /// </summary>
    public void ComputeTimeline(Project project, ref ObservableCollection<ProjectTimeline> prjTimelines)
    {
        int iTotal = 0;
        int iTotalBefore = 0;
        int iCalculationYearStart = project.SOP.Year;
        int iCalculationYearEnd = iCalculationYearStart + (project.LifeCycleDuration - 1);

        // Remove none complying timelines
        List<ProjectTimeline> lstToBeDeleted = prjTimelines.ToList().FindAll(t => t.ID != Guid.Empty);
        // Only rows with a non-empty ID are checked, so rows not yet saved stay in the collection
        // even when they fall outside the range.
        foreach (ProjectTimeline timeline in lstToBeDeleted)
        {
            if (timeline.Year < iCalculationYearStart || timeline.Year > iCalculationYearEnd)
            {
                _ = prjTimelines.Remove(timeline);
                _ = _db.Remove(timeline);
            }
        }

        for (int iYear = iCalculationYearStart; iYear <= iCalculationYearEnd; iYear++)
        {
            // An existing row for the year is reused and its computed fields are overwritten. A
            // missing year gets a fresh row.
            ProjectTimeline? timeline = prjTimelines.FirstOrDefault(t => t.Year == iYear);
            if (timeline == null)
            {
                timeline = new ProjectTimeline
                {
                    Year = iYear
                };
            }

            // With the linear curve, every year gets ManuQuantYears and only the first year shows
            // it as an increase. With manual input, Increase is the change from the previous year:
            // 100 then 150 gives 100 and 50. The S-curve branch changes nothing.
            if (project.ManuRateCharacteristic_Linear)
            {
                timeline.ManuQuant = project.ManuQuantYears;
                if (iYear == iCalculationYearStart)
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
                timeline.Increase = timeline.ManuQuant - iTotalBefore;
                iTotalBefore = timeline.ManuQuant;
            }
            else if (project.ManuRateCharacteristic_SCurve)
            {
                ;
            }

            // TotalQuant is the running sum of ManuQuant up to and including this year.
            iTotal += timeline.ManuQuant;
            timeline.TotalQuant = iTotal;

            // Grosses up the quantity for scrap: 950 parts at 5 percent scrap become 950 / 95 *
            // 100 = 1000.
            float ManuQuantWithScrap = ((float)(timeline.ManuQuant) / (100f - project.Scrap)) * 100f;
            // For example, 250 workdays, 2 shifts, ShiftDurationMin 480 and efficiency 80 give
            // 250*2*480*60*0.8 = 11,520,000. Divided by 1000 parts, that is a cycle time of 11520.
            float workingminutes = project.WorkdaysPerYear * project.NoOfShifts * project.ShiftDurationMin * 60 * project.Efficiency / 100f;
            timeline.CycleTime = (int)Math.Round(workingminutes / ManuQuantWithScrap, 0, MidpointRounding.AwayFromZero);
            // Clamps a negative result to zero.
            timeline.CycleTime = timeline.CycleTime < 0 ? 0 : timeline.CycleTime;

            // Only new rows have no Project. They are linked to the project, shown in the
            // collection and staged for insert.
            if (timeline.Project == null)
            {
                timeline.Project = project;
                prjTimelines.Add(timeline);
                _ = _db.Add(timeline);
            }
        }

        // Replaces the caller's variable with a new sorted collection. Anything still bound to the
        // old instance keeps the unsorted order.
        prjTimelines = new ObservableCollection<ProjectTimeline>(prjTimelines.OrderBy(t => t.Year));
    }

    public void DeleteBurnDownData(Project project, DateTime dBurnDown)
    {
        // Matches are copied first because removing from BurnDowns while the Where query is
        // enumerating it would invalidate that enumeration.
        List<BurnDown> lstBurnDowns = [];
        foreach (BurnDown burnDown in project.BurnDowns.Where(b => b.Date == dBurnDown))
        {
            lstBurnDowns.Add(burnDown);
        }

        foreach (BurnDown burnDown in lstBurnDowns)
        {
            _ = project.BurnDowns.Remove(burnDown);
            _ = _db.Remove(burnDown);
        }
    }

    public void DeleteBurnDownData(Project project)
    {
        // ToList snapshots the collection so that each item can be removed from it inside the
        // loop.
        foreach (BurnDown burnDown in project.BurnDowns.ToList())
        {
            _ = project.BurnDowns.Remove(burnDown);
            _ = _db.Remove(burnDown);
        }
    }

    public void CreateBurnDownData(Project project, DateTime dBurnDown)
    {
        // Ideas are loaded only when the in-memory collection is empty. Every idea's Status is
        // loaded because the filter below reads Status.Short.
        if (project.Ideas.Count == 0)
        {
            _db.Entry(project).Collection(i => i.Ideas).Load();
        }

        foreach (Idea idea in project.Ideas)
        {
            _db.Entry(idea).Reference(p => p.Status).Load();
        }

        // Ideas with no status or with short code "Z" are skipped. Costs are grouped into one row
        // per status and date. Two status-A ideas costing 10 and 20 give one row of 30, and any
        // row already present for that status and date has the costs added to it.
        foreach (Idea idea in project.Ideas.Where(i => i.Status != null && i.Status.Short != "Z"))
        {
            BurnDown? burnDown = project.BurnDowns.FirstOrDefault(b => b.Status == idea.Status && b.Date == dBurnDown);
            if (burnDown == null)
            {
                burnDown = new BurnDown
                {
                    Date = dBurnDown,
                    Status = idea.Status,
                    Costs = idea.TotalCostsLifeCyclePerProduct_Variants_Buff
                };
                project.BurnDowns.Add(burnDown);
                _ = _db.Add(burnDown);
            }
            else
            {
                burnDown.Costs += idea.TotalCostsLifeCyclePerProduct_Variants_Buff;
            }
        }
    }

    /// <summary>
    /// Because this hides the base method with new, a call through a base-typed reference skips the
    /// dependency cleanup. Children are deleted before the project itself.
    /// </summary>
    public new void Delete(Project project)
    {
        DeleteDependencies(project);
        base.Delete(project);
    }

    /// <summary>
    /// Each collection is loaded, then every item is handed to its own controller's Delete on the
    /// same context, in this order: ideas, meetings, employees, variants, timelines, burn-downs,
    /// products.
    /// </summary>
    private void DeleteDependencies(Project project)
    {
        EntityEntry<Project> projectEntry = _db.Entry(project);

        projectEntry.Collection(p => p.Ideas).Load();
        IdeaController ideaController = new(_db);
        foreach (Idea idea in project.Ideas)
        {
            ideaController.Delete(idea);
        }

        projectEntry.Collection(p => p.ProjectMeetings).Load();
        MeetingController meetingController = new(_db);
        foreach (var meeting in project.ProjectMeetings)
        {
            meetingController.Delete(meeting);
        }

        projectEntry.Collection(p => p.ProjectEmployees).Load();
        ProjectEmployeeController projectEmployeeController = new(_db);
        foreach (var projectEmployee in project.ProjectEmployees)
        {
            projectEmployeeController.Delete(projectEmployee);
        }

        projectEntry.Collection(p => p.ProductVariants).Load();
        ProductVariantController productVariantController = new(_db);
        foreach (var productVariant in project.ProductVariants)
        {
            productVariantController.Delete(productVariant);
        }

        projectEntry.Collection(p => p.ProjectTimelines).Load();
        ProjectTimelineController projectTimelineController = new(_db);
        foreach (var timeline in project.ProjectTimelines)
        {
            projectTimelineController.Delete(timeline);
        }

        projectEntry.Collection(p => p.BurnDowns).Load();
        BurnDownController burnDownController = new(_db);
        foreach (BurnDown burnDown in project.BurnDowns)
        {
            burnDownController.Delete(burnDown);
        }

        projectEntry.Collection(p => p.Products).Load();
        ProductController productController = new(_db);
        foreach (Product product in project.Products)
        {
            productController.Delete(product);
        }
    }

    /// <summary>
    /// Returns true if any assigned employee has a project-lead role, whether or not that employee
    /// is active. The role is loaded for every employee and the loop does not stop early.
    /// </summary>
    public bool CheckProjectManager(Project p)
    {
        bool bRet = false;
        _db.Entry(p).Collection(p => p.ProjectEmployees).Load();
        foreach (ProjectEmployee pe in p.ProjectEmployees)
        {
            _db.Entry(pe).Reference(r => r.ProjectRole).Load();
            if (pe.ProjectRole != null && pe.ProjectRole.IsProjectLead)
            {
                bRet = true;
            }
        }

        return bRet;
    }

    /// <summary>
    /// Due dates are moved before the base save so that those changes are written in the same save.
    /// </summary>
    public new bool Save()
    {
        CheckMeetingDates();
        return base.Save();
    }

    public new void Save(string userId)
    {
        CheckMeetingDates();
        base.Save(userId);
    }

    /// <summary>
    /// Runs only when the MeetingMoveTasks setting is on. It picks tracked meetings that are
    /// Modified and whose Date property changed. The result is snapshotted with ToList because
    /// loading Actions adds entries to the same change tracker being queried.
    /// </summary>
    private void CheckMeetingDates()
    {
        if (UserToken.Settings.MeetingMoveTasks == true)
        {
            IEnumerable<ProjectMeeting> modifiedEntities = _db.ChangeTracker.Entries<ProjectMeeting>()
            .Where(e => e.State == Microsoft.EntityFrameworkCore.EntityState.Modified && e.Property("Date").IsModified)
            .Select(e => e.Entity);

            foreach (ProjectMeeting meeting in modifiedEntities.ToList())
            {
                if (!_db.Entry(meeting).Collection(m => m.Actions).IsLoaded)
                {
                    _db.Entry(meeting).Collection(m => m.Actions).Load();
                }

                foreach (TalriVel.Models.Action action in meeting.Actions)
                {
                    // Every action of the meeting gets the meeting's new date, whatever its
                    // current due date.
                    action.DueDate = meeting.Date;
                }
            }
        }
    }
}
