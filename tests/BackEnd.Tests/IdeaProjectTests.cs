/*
 * Drives the idea, project, task, meeting, organisation and employee controllers against a TestDb
 * after Login.As, as the windows would. The AddProject, AddIdea and AddTask helpers each save at
 * once, and assertions mostly read through t.NewContext(), so they see stored rows rather than
 * objects still tracked in t.Db. Some steps change tracked objects and save them through whichever
 * controller shares the context. UserToken.Settings and UserToken.UserName are static and are set
 * just before the calls that read them.
 */
using System.Collections.ObjectModel;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using Xunit;
using Action = TalriVel.Models.Action;

namespace BackEnd.Tests;

/// <summary>
/// Ideas, projects, tasks, meetings, organisation and history, as the project, idea, task list
/// and meeting windows call the controllers.
/// </summary>
public class IdeaProjectTests
{
    /// <summary>
    /// The state row is looked up by ID and made up when the database has none, named "A" below 4
    /// and "X" from 4 on; with state 5 a released project is listed by GetReleased but not by
    /// GetReleasedAndActive below.
    /// </summary>
    static Project AddProject(TestDb t, string name, int state = 1, bool released = true)
    {
        var p = Login.NewProject(t.Db, name);
        p.Released = released;
        p.ProjectState = t.Db.ProjectState.Find(state) ?? new ProjectState { ID = state, Name = state < 4 ? "A" : "X" };
        new ProjectController(t.Db).Save();
        return p;
    }

    static Idea AddIdea(TestDb t, Project p, string number, IdeaStatus status = null)
    {
        var ctrl = new IdeaController(t.Db);
        var idea = new Idea { Number = number, Description = "idea " + number, Project = p, Status = status };
        ctrl.Add(idea);
        ctrl.Save();
        return idea;
    }

    /// <summary>
    /// The task is due today and is linked to the idea only when one is given; without an idea it
    /// has no assignment and so no project.
    /// </summary>
    static Action AddTask(TestDb t, Idea idea, string text, ProjectMeeting meeting = null)
    {
        var ctrl = new ActionController(t.Db);
        var a = new Action { Description = text, Meeting = meeting, DueDate = DateTime.Today };
        ctrl.Add(a);
        if (idea != null) a.ActionAssignments.Add(new ActionAssign { Action = a, Idea = idea });
        ctrl.Save();
        return a;
    }

    [Fact]
    public void IdeaWithItemsIsReadByProjectCostedByYearAndDeletedWithItsTasks()
    {
        using var t = new TestDb();
        Login.As(t.Db);
        var project = AddProject(t, "P");
        var ctrl = new IdeaController(t.Db);
        var idea = new Idea { Number = "7", Description = "lighter housing", Project = project };
        ctrl.Add(idea);
        var pre = new IdeaItemPre { Description = "housing", LaborCost = 2, PartCost = 3, NumberOfParts = 2, ManuInvest = 100 };
        idea.IdeaItemsPre.Add(pre);
        // The post item is a copy of the pre item whose SourceItemID points back to it, checked
        // after the reload; only its part cost and investment differ.
        var post = pre.CloneAsPostItem();
        post.PartCost = 1;
        post.ManuInvest = 300;
        idea.IdeaItemsPost.Add(post);
        ctrl.Save();
        AddTask(t, idea, "check supplier");

        var db = t.NewContext();
        ctrl = new IdeaController(db);
        // The second argument comes back as each idea's UserID, as the tuple below expects.
        var read = Assert.Single(ctrl.GetByProject(project.ID, "u"));
        Assert.Equal(("7", "u", 1, 1), (read.Number, read.UserID, read.IdeaItemsPre.Count, read.IdeaItemsPost.Count));
        Assert.Equal(pre.ID, read.IdeaItemsPost[0].SourceItemID);
        Assert.Equal("check supplier", Assert.Single(new ActionController(db).GetByIdea(idea.ID)).Description);

        var timeline = new ObservableCollection<ProjectTimeline> { new() { Year = 2025, ManuQuant = 100 }, new() { Year = 2026, ManuQuant = 200 } };
        // The expected figures are consistent with labor plus part cost times parts, times the
        // year's quantity, plus the investment, added up over the years: pre (2+3·2)·100+100 =
        // 900, then 900+8·200 = 2500; post (2+1·2)·100+300 = 700, then 700+4·200 = 1500.
        Assert.Equal(new[] { 900m, 2500m }, ctrl.GetCostsByYear(timeline, read, CostsMode.Pre).Select(r => r.TotalCosts));
        Assert.Equal(new[] { 700m, 1500m }, ctrl.GetCostsByYear(timeline, read, CostsMode.Post).Select(r => r.TotalCosts));
        var life = ctrl.GetCostsByYear(timeline, read, CostsMode.Life);
        // Life is post minus pre per year: 700−900 = −200 and 1500−2500 = −1000.
        Assert.Equal(new[] { -200m, -1000m }, life.Select(r => r.TotalCosts));
        Assert.Equal((idea.ID, 2026), (life[1].IdeaID, life[1].Year));

        // as the project window deletes it: out of the project's list, then through the controller
        read.Project.Ideas.Remove(read);
        ctrl.Delete(read);
        ctrl.Save();
        db = t.NewContext();
        Assert.Empty(new IdeaController(db).GetByProject(project.ID, "u"));
        // Deleting the idea removed its task and its items too, while GetDeleted still returns the
        // idea.
        Assert.Empty(new ActionController(db).GetList());
        Assert.Empty(db.IdeaItemPre.ToList());
        Assert.Equal(idea.ID, Assert.Single(new IdeaController(db).GetDeleted()).ID);

        // The idea list searches the item texts, also of an idea with pre items only.
        var only = AddIdea(t, project, "8");
        only.IdeaItemsPre.Add(new IdeaItemPre { Description = "cover" });
        new IdeaController(t.Db).Save();
        Assert.Equal("cover", Assert.Single(Assert.Single(new IdeaController(t.NewContext()).GetSimpleList()).Items).PreDescription);
    }

    [Fact]
    public void ReleasedAndActiveProjectsTimelineAndBurnDown()
    {
        using var t = new TestDb();
        Login.As(t.Db);
        var active = AddProject(t, "B active");
        AddProject(t, "A finished", 5);
        AddProject(t, "C draft", 1, false);
        var ctrl = new ProjectController(t.NewContext());
        // Sorted by name, not by creation order; the draft project, not released, is missing here
        // but counted by GetList.
        Assert.Equal(new[] { "A finished", "B active" }, ctrl.GetReleased().Select(p => p.Name));
        Assert.Equal("B active", Assert.Single(ctrl.GetReleasedAndActive()).Name);
        Assert.Equal(3, ctrl.GetList().Count);

        // one year per year of the life cycle, linear quantities, cycle time from shifts and scrap
        active.LifeCycleDuration = 3;
        active.ManuQuantYears = 1000;
        active.ManuRateCharacteristic_Linear = true;
        (active.WorkdaysPerYear, active.NoOfShifts, active.ShiftDurationMin, active.Efficiency, active.Scrap) = (220, 2, 480, 85, 5);
        // This controller works on t.Db, where active is still tracked, so the values set above
        // are saved with the timeline.
        ctrl = new ProjectController(t.Db);
        var timeline = ctrl.GetTimeline(active);
        ctrl.ComputeTimeline(active, ref timeline);
        ctrl.Save();
        timeline = new ProjectController(t.NewContext()).GetTimeline(active);
        Assert.Equal(new[] { 2025, 2026, 2027 }, timeline.Select(l => l.Year));
        Assert.Equal(new[] { 1000, 2000, 3000 }, timeline.Select(l => l.TotalQuant));
        Assert.Equal(new[] { 1000, 0, 0 }, timeline.Select(l => l.Increase));
        // 10233 is consistent with 220 days · 2 shifts · 480 min · 60 s · 0.85 efficiency · 0.95
        // yield / 1000 pieces ≈ 10232.6, rounded; it is the same each year although TotalQuant
        // grows.
        Assert.All(timeline, l => Assert.Equal(10233, l.CycleTime));

        active.LifeCycleDuration = 2;
        timeline = ctrl.GetTimeline(active);
        ctrl.ComputeTimeline(active, ref timeline);
        ctrl.Save();
        // Recomputing with a shorter life cycle leaves two stored years, so the surplus year is
        // removed.
        Assert.Equal(2, new ProjectController(t.NewContext()).GetTimeline(active).Count);

        // burn-down: the life-cycle costs of the ideas summed per status, status "Z" left out
        var open = new IdeaStatus { ID = 1, Short = "A", ShowInBurnDown = true };
        AddIdea(t, active, "1", open).TotalCostsLifeCyclePerProduct_Variants_Buff = 100;
        AddIdea(t, active, "2", open).TotalCostsLifeCyclePerProduct_Variants_Buff = 50;
        // Status Z is not flagged ShowInBurnDown, so its 7 is not in any sum.
        AddIdea(t, active, "3", new IdeaStatus { ID = 3, Short = "Z" }).TotalCostsLifeCyclePerProduct_Variants_Buff = 7;
        t.Db.IdeaStatus.Add(new IdeaStatus { ID = 2, Short = "D", ShowInBurnDown = true });
        t.Db.SaveChanges("u");
        var db = t.NewContext();
        ctrl = new ProjectController(db);
        var project = ctrl.Get(active.ID);
        var day1 = new DateTime(2025, 3, 1);
        ctrl.CreateBurnDownData(project, day1);
        ctrl.Save();
        var stored = new ProjectController(t.NewContext()).Get(active.ID).BurnDowns;
        // One stored row: ideas 1 and 2 under status 1 give 100 + 50 = 150; status D, with no idea
        // yet, gives no row.
        Assert.Equal((150m, 1), (Assert.Single(stored).Costs, stored.Single().StatusID));

        project.Ideas.Single(i => i.Number == "2").Status = db.IdeaStatus.Find(2);
        ctrl.CreateBurnDownData(project, day1.AddDays(7));
        var pivot = new BurnDownController(db).GetPivotList(project.BurnDowns.ToList());
        // After idea 2 moves to D, the second day holds A 100 and D 50; the values are consistent
        // with A over both days (150, 100) followed by D (0 on the first day, which has no stored
        // row, then 50).
        Assert.Equal(new[] { 150m, 100m, 0m, 50m }, pivot.Select(b => b.Costs));

        ctrl.DeleteBurnDownData(project, day1);
        // Day one's A row plus day two's A and D rows make 3; removing day one's row leaves 2,
        // counted in the loaded collection since nothing was saved since.
        Assert.Equal(2, project.BurnDowns.Count);
    }

    [Fact]
    public void TasksAreListedWithAssignmentsAndTakeTheTaskSystemFieldsOfTheirProject()
    {
        using var t = new TestDb();
        Login.As(t.Db);
        var project = AddProject(t, "P");
        project.JiraProjektKey = "PRJ";
        (project.PlannerTeam, project.PlannerPlan) = ("team-1", "plan-1");
        var idea = AddIdea(t, project, "1");
        var task = AddTask(t, idea, "b assigned");
        var loose = AddTask(t, null, "a loose");
        t.Db.ActionStatus.Add(new ActionStatus { ID = 3 });
        loose.Status = t.Db.ActionStatus.Local.Single();
        t.Db.SaveChanges("u");

        var ctrl = new ActionController(t.NewContext());
        var list = ctrl.GetListWithAssignment();
        // Ordered by description, so the loose task, created later, comes first.
        Assert.Equal(new[] { "a loose", "b assigned" }, list.Select(a => a.Description));
        Assert.Equal(idea.ID, Assert.Single(list[1].ActionAssignments).IdeaID);
        Assert.Equal(task.ID, Assert.Single(ctrl.GetActiveByProject(project.ID)).ID);

        // UserToken.Settings is reached through the type, so it is shared static state;
        // SetTMFields reads the task system from it at each call.
        UserToken.Settings.TaskSystem = enTaskSystem.Jira;
        UserToken.Settings.JiraTaskLabel = "default-label";
        ctrl.SetTMFields(task);
        // The project key comes from the task's project, reached through its idea, and the label
        // from the settings default.
        Assert.Equal(("PRJ", "default-label"), (task.JiraProjektKey, task.JiraTaskLabel));

        UserToken.Settings.TaskSystem = enTaskSystem.Planner;
        ctrl.SetTMFields(task);
        ctrl.SetTMFields(loose);
        Assert.Equal(("team-1", "plan-1"), (task.PlannerTeamID, task.PlannerPlanID));
        // The loose task has no idea and so no project, and gets empty strings rather than null.
        Assert.Equal(("", ""), (loose.PlannerTeamID, loose.PlannerPlanID));
    }

    [Fact]
    public void MeetingMovesItsTasksAndIsDeletedWithParticipantsAndExpectations()
    {
        using var t = new TestDb();
        Login.As(t.Db);
        var project = AddProject(t, "P");
        var emp = new Employee { Firstname = "Eve", Lastname = "E", ClientID = UserToken.Client.ID };
        var ctrl = new MeetingController(t.Db);
        var past = new ProjectMeeting { Name = "kick-off", Date = DateTime.Today.AddDays(-10), Project = project };
        var next = new ProjectMeeting { Name = "review", Date = DateTime.Today.AddDays(10), Project = project };
        foreach (var m in new[] { past, next })
        {
            ctrl.Add(m);
            m.MeetingParticipants.Add(new MeetingParticipant { Employee = emp });
            m.MeetingExpectations.Add(new MeetingExpectation { Expectation = "decide" });
        }
        ctrl.Save();
        var task = AddTask(t, null, "prepare", next);

        var db = t.NewContext();
        ctrl = new MeetingController(db);
        Assert.Equal(new[] { "review", "kick-off" }, ctrl.GetList(project).Select(m => m.Name));
        // With false both meetings of the employee count; the default call returns only the one
        // still ahead, "review".
        Assert.Equal(2, new EmployeeController(db).GetAssignedMeetings(emp, false).Count);
        Assert.Equal("review", Assert.Single(new EmployeeController(db).GetAssignedMeetings(emp)).Name);
        Assert.Equal(2, new MeetingParticipantController(db).GetAssignedMeetings(project, emp).Count);
        Assert.Equal(task.ID, Assert.Single(ctrl.GetAssignedTasks(ctrl.Get(next.ID))).ID);

        // with the setting on, moving a meeting moves the due dates of its tasks
        UserToken.Settings.MeetingMoveTasks = true;
        var review = ctrl.Get(next.ID);
        review.Date = DateTime.Today.AddDays(20);
        // The new date is saved through a ProjectController on the same context, and the task's
        // due date still follows it.
        new ProjectController(db).Save();
        // The due date becomes the meeting's new date, today + 20, not the old due date (today)
        // shifted by the ten days the meeting moved.
        Assert.Equal(DateTime.Today.AddDays(20), t.NewContext().Action.Single().DueDate);

        // After the delete only the kick-off's participant and expectation rows are left, so the
        // review's went with it.
        ctrl.LoadAllReferences(review);
        Assert.Equal("Eve", review.MeetingParticipants[0].Employee.Firstname);
        ctrl.Delete(review);
        ctrl.Save();
        db = t.NewContext();
        Assert.Equal("kick-off", Assert.Single(new MeetingController(db).GetList()).Name);
        Assert.Single(db.MeetingParticipant.ToList());
        Assert.Single(db.MeetingExpectation.ToList());
    }

    [Fact]
    public void OrganisationTreeAndEmployeesWithTheirRoles()
    {
        using var t = new TestDb();
        Login.As(t.Db);
        var ctrl = new OrganizationController(t.Db);
        var a = new Organization { Description = "A" };
        var b = new Organization { Description = "B" };
        var gone = new Organization { Description = "A0", ParentOrg = a };
        // Added with B before A; the tree list puts A and its child A1 before B, and leaves out
        // the deleted A0.
        foreach (var o in new[] { b, a, new Organization { Description = "A1", ParentOrg = a }, gone }) ctrl.Add(o);
        ctrl.Save();
        ctrl.Delete(gone);
        ctrl.Save();
        Assert.Equal(new[] { "A", "A1", "B" }, new OrganizationController(t.NewContext()).GetHierList().Select(o => o.Description));

        var emps = new EmployeeController(t.Db);
        var zoe = new Employee { Firstname = "Zoe", Lastname = "Z", WindowsUser = "zoe" };
        emps.Add(zoe);
        emps.Add(new Employee { Firstname = "Adam", Lastname = "A", Mail = "adam@x" });
        // Rows with ID 1 are added so the role's AuthObjectID and AuthActivityID refer to existing
        // rows.
        t.Db.AuthObject.Add(new AuthObject { ID = 1, Name = "All" });
        t.Db.AuthActivity.Add(new AuthActivity { ID = 1, Name = "All" });
        t.Db.UserRole.Add(new UserRole { Employee = zoe, AuthRole = new AuthRole { Name = "admin", IsAdministrator = true, AuthObjectID = 1, AuthActivityID = 1 } });
        emps.Save();

        emps = new EmployeeController(t.NewContext());
        Assert.Equal(new[] { "Adam", "Zoe" }, emps.GetSortedList().Select(e => e.Firstname));
        Assert.Equal("Adam", emps.GetByEMail("adam@x").Firstname);
        var admin = emps.GetAdmin();
        Assert.Equal(admin, emps.GetByUserName("zoe"));
        Assert.Single(emps.GetRoles(admin));
        emps.Delete(admin);
        emps.Save();
        var db = t.NewContext();
        Assert.Empty(db.UserRole.ToList());
        Assert.Equal("Adam", Assert.Single(new EmployeeController(db).GetSortedList()).Firstname);
    }

    [Fact]
    public void ChangedAndDeletedRowsAreKeptAsHistory()
    {
        using var t = new TestDb();
        Login.As(t.Db, "first");
        var ctrl = new EmployeeController(t.Db);
        var emp = new Employee { Firstname = "Kim", Lastname = "Old" };
        ctrl.Add(emp);
        ctrl.Save();
        // Later saves record this name, as DeleteUser "second" shows after the delete.
        UserToken.UserName = "second";
        emp.Lastname = "New";
        ctrl.Save();

        ctrl = new EmployeeController(t.NewContext());
        var history = ctrl.GetHistory(emp.ID);
        // The history row holds the values from before the change, Lastname "Old", with InsertUser
        // "first".
        Assert.Equal(("Old", "first"), (Assert.Single(history).Lastname, history[0].InsertUser));
        Assert.True(ctrl.ExistsRaw(history[0].ID));
        ctrl.Delete(ctrl.Get(emp.ID));
        ctrl.Save();

        ctrl = new EmployeeController(t.NewContext());
        Assert.Empty(ctrl.GetList());
        var deleted = Assert.Single(ctrl.GetDeleted());
        Assert.Equal(("New", "second"), (deleted.Lastname, deleted.DeleteUser));

        // a value held only in a shadow key (the idea's status) is kept in the copy, and the copy
        // stays out of the project's loaded list
        var project = AddProject(t, "P");
        AddIdea(t, project, "1", new IdeaStatus { ID = 1, Short = "A" });
        var db = t.NewContext();
        var ideas = new IdeaController(db);
        var idea = Assert.Single(ideas.GetByProject(project.ID, "u"));
        // DbSet.Add returns the entry, whose Entity is the new status row, so the idea moves to
        // status B in this save.
        idea.Status = db.IdeaStatus.Add(new IdeaStatus { ID = 2, Short = "B" }).Entity;
        ideas.Save();
        Assert.Single(idea.Project.Ideas);
        // The history copy keeps status A, the value before the change, and was not added to the
        // loaded project's idea list.
        Assert.Equal("A", Assert.Single(new IdeaController(t.NewContext()).GetHistory(idea.ID)).Status.Short);
    }
}
