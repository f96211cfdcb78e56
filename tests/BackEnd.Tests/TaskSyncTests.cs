using System.Text.Json.Nodes;
using GraphStub;
using JiraStub;
using TalriVel.Models;
using TordeBexLocal;
using TorvoVex;
using TorvoVex.Controller;
using Xunit;
using Action = TalriVel.Models.Action;
using BinaryData = TalriVel.Models.BinaryData;

namespace BackEnd.Tests;

/// <summary>
/// Task sync as the task list (create a task, update an action) and the project window (Jira
/// projects, Planner teams and plans) run it, against the Jira and Graph stand-ins.
/// </summary>
[Collection("UserToken")]
public class TaskSyncTests
{
    private static readonly DateTime Due = DateTime.Today.AddDays(7);

    [Fact]
    public void JiraTaskIsCreatedFromAnActionWithItsFilesAndReadBack()
    {
        using var jira = new JiraServer();
        jira.Projects["PRJ"] = "Project";
        var ann = jira.AddUser("ann@example.com", "Ann Lee");
        using var t = new TestDb();
        var a = Seed(t, Jira(jira), p => p.JiraProjektKey = "PRJ");

        CreateTMTask(t, a);

        string key = t.NewContext().Action.Single().ExtTaskKey;
        Assert.Equal("PRJ-1", (string)UserToken.JiraApi.GetTask(key)["key"]);
        var issue = jira.Issues[key];
        Assert.Equal(("Cut costs", "High", ann, Due.ToString("yyyy-MM-dd"), "TordeBex"),
            (issue.Summary, issue.Priority, issue.Assignee, issue.DueDate, issue.Labels.Single()));
        Assert.Contains("before", issue.Description);
        Assert.Equal(new[] { ("offer.pdf", 3), (Texts.LBL_SKETCH_PRE, 2) }, issue.Attachments.Select(f => (f.FileName, f.Data.Length)));
    }

    [Fact]
    public void JiraUpdateBringsStatusPriorityAssigneeDueDateCommentsAndFiles()
    {
        using var jira = new JiraServer();
        jira.Projects["PRJ"] = "Project";
        var bob = jira.AddUser("bob@example.com", "Bob Stone");
        using var t = new TestDb();
        var a = Seed(t, Jira(jira), p => p.JiraProjektKey = "PRJ");
        a.ExtTaskKey = "PRJ-1";
        jira.Issues["PRJ-1"] = new JiraIssue
        {
            Key = "PRJ-1", ProjectKey = "PRJ", Summary = "Cut costs", Status = "In Progress", Priority = "Lowest", Assignee = bob, DueDate = "2031-05-06",
            Comments = { new(bob, new DateTime(2030, 1, 1, 9, 0, 0), "first"), new(bob, new DateTime(2030, 1, 2, 9, 0, 0), "second") },
        };
        jira.Attach("PRJ-1", "offer.pdf", "application/pdf", [9]);
        jira.Attach("PRJ-1", "drawing.png", "image/png", [4, 5]);

        var emp = GetTMTaskStatus(t, a);

        Assert.Equal((2, 3, new DateTime(2031, 5, 6)), (a.Status.ID, a.Priority.ID, a.DueDate));
        Assert.Equal(("bob@example.com", emp.ID), (emp.Mail, a.ResponsibleID));
        Assert.Equal((new DateTime(2030, 1, 2, 9, 0, 0), "Bob Stone"), (a.FeedbackDate, a.FeedbackUser));
        Assert.True(a.FeedbackText.IndexOf("second") < a.FeedbackText.IndexOf("first"));
        var files = t.NewContext().ActionFile.Where(f => f.ActionID == a.ID).ToList();
        Assert.Equal(new[] { ("drawing.png", 2), ("offer.pdf", 3) }, files.Select(f => (f.OriginalFilename, f.Attached_File.Data.Length)).Order());

        // An issue without a due date leaves the action's date as it is.
        jira.Issues["PRJ-1"].DueDate = null;
        GetTMTaskStatus(t, a);
        Assert.Equal(new DateTime(2031, 5, 6), a.DueDate);
    }

    [Fact]
    public void PlannerTaskIsCreatedFromAnActionWithItsFiles()
    {
        using var graph = new GraphServer();
        var (team, plan) = TeamAndPlan(graph);
        graph.Add(graph.Buckets, new() { ["name"] = "Done", ["planId"] = plan, ["orderHint"] = "8585 a" });
        var todo = graph.Add(graph.Buckets, new() { ["name"] = "To do", ["planId"] = plan, ["orderHint"] = "8585 b" });
        var ann = graph.Add(graph.Users, new() { ["displayName"] = "Ann Lee", ["mail"] = "ann@example.com" });
        using var t = new TestDb();
        var a = Seed(t, Planner(), p => (p.PlannerTeam, p.PlannerPlan) = (team, plan), graph);

        CreateTMTask(t, a);

        var task = Assert.Single(graph.Tasks);
        string id = (string)task["id"];
        Assert.Equal(id, t.NewContext().Action.Single().ExtTaskKey);
        Assert.Equal(("Cut costs", (string)todo["id"], 3, Due), ((string)task["title"], (string)task["bucketId"], (int)task["priority"],
            DateTimeOffset.Parse((string)task["dueDateTime"]).LocalDateTime));
        Assert.NotNull(task["assignments"][(string)ann["id"]]);
        Assert.Contains("before", (string)graph.Details[id]["description"]);
        Assert.Equal(new[] { "offer.pdf", Texts.LBL_SKETCH_PRE }, graph.Details[id]["references"].AsObject().Select(r => (string)r.Value["alias"]));
        Assert.Equal(new byte[] { 1, 2, 3 }, graph.Content[(string)graph.DriveItems[0]["id"]]);

        // An action without a responsible person gets a task without assignee, and a plan
        // without buckets a task without bucket.
        UserToken.Settings.TMForceResponsible = false;
        graph.Buckets.Clear();
        var b = new Action { Client = a.Client, Description = "Second", Status = a.Status, Priority = a.Priority, DueDate = Due };
        b.ActionAssignments.Add(new ActionAssign { Action = b, Idea = a.GetIdea() });
        t.Db.Add(b);
        t.Db.SaveChanges("test");
        CreateTMTask(t, b);
        Assert.Equal((null, null), (graph.Tasks[1]["assignments"], graph.Tasks[1]["bucketId"]));
    }

    [Fact]
    public void PlannerUpdateBringsStatusPriorityDueDateAssigneeAndTheTasksOwnComments()
    {
        using var graph = new GraphServer();
        var (team, plan) = TeamAndPlan(graph);
        string bob = (string)graph.Add(graph.Users, new() { ["displayName"] = "Bob Stone", ["mail"] = "bob@example.com" })["id"];
        string id = (string)graph.Add(graph.Tasks, new()
        {
            ["title"] = "Cut costs", ["planId"] = plan, ["percentComplete"] = 50, ["priority"] = 1, ["dueDateTime"] = "2031-05-06T10:00:00Z",
            ["assignments"] = new JsonObject { [bob] = new JsonObject { ["orderHint"] = " !" } },
        })["id"];
        string other = (string)graph.Add(graph.Tasks, new() { ["title"] = "Other", ["planId"] = plan })["id"];
        graph.Comment(id, "Bob Stone", "bob@example.com", "<p>first</p>", new DateTimeOffset(2030, 1, 1, 9, 0, 0, TimeSpan.Zero));
        graph.Comment(id, "Ann Lee", "ann@example.com", "<div>second &amp; last</div>", new DateTimeOffset(2030, 1, 2, 9, 0, 0, TimeSpan.Zero));
        graph.Comment(other, "Eve", "eve@example.com", "<p>not this task</p>", new DateTimeOffset(2030, 1, 3, 9, 0, 0, TimeSpan.Zero));
        using var t = new TestDb();
        var a = Seed(t, Planner(), p => (p.PlannerTeam, p.PlannerPlan) = (team, plan), graph);
        a.ExtTaskKey = id;

        var emp = GetTMTaskStatus(t, a);

        Assert.Equal((2, 1, new DateTimeOffset(2031, 5, 6, 10, 0, 0, TimeSpan.Zero).LocalDateTime), (a.Status.ID, a.Priority.ID, a.DueDate));
        Assert.Equal(("bob@example.com", emp.ID), (emp.Mail, a.ResponsibleID));
        Assert.Equal((new DateTimeOffset(2030, 1, 2, 9, 0, 0, TimeSpan.Zero).LocalDateTime, "Ann Lee"), (a.FeedbackDate, a.FeedbackUser));
        Assert.True(a.FeedbackText.IndexOf("second & last") < a.FeedbackText.IndexOf("first"));
        Assert.DoesNotContain("not this task", a.FeedbackText);

        // A task deleted in Planner reads as not found, as on Jira.
        a.ExtTaskKey = "deleted";
        Assert.Equal((false, null), Api().UpdateAction(a, new ActionController(t.Db), new MeetingController(t.Db).GetProject(a)));
    }

    [Fact]
    public void ProjectWindowReadsJiraProjectsAndPlannerTeamsAndPlans()
    {
        using var jira = new JiraServer();
        jira.Projects["PRJ"] = "Project";
        jira.Projects["OPS"] = "Operations";
        using var graph = new GraphServer();
        graph.Add(graph.Groups, new() { ["displayName"] = "Team B" });
        graph.Add(graph.Groups, new() { ["displayName"] = "All Company" });
        var (team, _) = TeamAndPlan(graph);
        graph.Add(graph.Plans, new() { ["title"] = "Another plan", ["owner"] = team });
        var s = Jira(jira);
        (s.PlannerTenantID, s.PlannerApplicationID, s.PlannerClientSecret) = ("tenant", "app", "secret");
        Login(s, graph);

        Assert.Equal(new[] { ("PRJ", "Project"), ("OPS", "Operations") }, UserToken.JiraApi.GetProjectList(true).Select(p => (p.Key, p.Name)));
        var teams = UserToken.PlannerApi.GetTeamList(true);
        Assert.Equal(new[] { "", "Team A", "Team B" }, teams.Select(x => x.Name));
        Assert.Equal(new[] { "Another plan", "Plan" }, UserToken.PlannerApi.GetPlanList(teams[1]).Select(p => p.Name));
    }

    private static Settings Jira(JiraServer jira) => new()
    {
        TaskSystem = enTaskSystem.Jira, JiraBaseURL = jira.BaseUrl, JiraLogin = "me@example.com", JiraApiToken = "token", JiraTaskLabel = "TordeBex",
        TMImportComments = true, TMImportAttachments = true, TMImportUsers = true,
    };

    private static Settings Planner() => new()
    {
        TaskSystem = enTaskSystem.Planner, PlannerTenantID = "tenant", PlannerApplicationID = "app", PlannerClientSecret = "secret",
        TMImportComments = true, TMImportUsers = true,
    };

    private static (string team, string plan) TeamAndPlan(GraphServer graph)
    {
        string team = (string)graph.Add(graph.Groups, new() { ["displayName"] = "Team A" })["id"];
        return (team, (string)graph.Add(graph.Plans, new() { ["title"] = "Plan", ["owner"] = team })["id"]);
    }

    /// <summary>UserToken as a login leaves it; the Graph client is pointed at the stand-in.</summary>
    private static void Login(Settings settings, GraphServer graph = null)
    {
        UserToken.UserName = "test";
        UserToken.JiraApi = null;
        UserToken.PlannerApi = null;
        UserToken.Settings = settings;
        if (graph != null)
            UserToken.PlannerApi.GraphBaseUrl = graph.BaseUrl;
    }

    /// <summary>
    /// A client with a project, an idea (with a sketch) and an open, high-priority action assigned
    /// to it, with a responsible person and one file.
    /// </summary>
    private static Action Seed(TestDb t, Settings settings, Action<Project> setProject, GraphServer graph = null)
    {
        var db = t.Db;
        db.Add(new Country { ID = "DE", Name = "Germany" });
        db.Add(new Currency { ID = "EUR", Name = "Euro" });
        db.Add(new Language { ID = "en", Name = "English" });
        var client = new Client { Name = "Client", CountryID = "DE", DefaultCurrencyID = "EUR", DefaultLanguageID = "en" };
        for (int i = 1; i <= 3; i++)
        {
            db.Add(new ActionStatus { ID = i });
            db.Add(new ActionPriority { ID = i, Short = i.ToString() });
        }
        db.SaveChanges("test");
        var project = Filled(new Project { Client = client, Name = "Project", YearlyInterestRate = 0, BD_Time = DateTime.Today });
        setProject(project);
        var idea = Filled(new Idea { Client = client, Project = project, Number = "1", Description = "Idea", PreCondition = "before", PostCondition = "after", Sketch_Pre = new BinaryData { Data = [7, 7] } });
        var action = new Action
        {
            Client = client, Description = "Cut costs", DetailedDescription = "details", DueDate = Due,
            Responsible = new Employee { Client = client, Firstname = "Ann", Lastname = "Lee", Mail = "ann@example.com" },
            Status = db.Find<ActionStatus>(1), Priority = db.Find<ActionPriority>(1),
        };
        action.ActionAssignments.Add(new ActionAssign { Action = action, Idea = idea });
        action.Files.Add(new ActionFile { Action = action, OriginalFilename = "offer.pdf", Attached_File = new BinaryData { Data = [1, 2, 3] } });
        db.Add(action);
        db.SaveChanges("test");
        UserToken.Client = client;
        Login(settings, graph);
        return action;
    }

    /// <summary>Empty text in the text columns left null (a window fills them from its form).</summary>
    private static T Filled<T>(T o)
    {
        foreach (var p in typeof(T).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite && p.GetValue(o) == null))
            p.SetValue(o, "");
        return o;
    }

    /// <summary>winActionList.GetTMApi.</summary>
    private static TMSystem Api() => UserToken.Settings.TaskSystem == enTaskSystem.Jira ? UserToken.JiraApi : UserToken.PlannerApi;

    /// <summary>winActionList.CreateTMTask: task-system fields, references, check, create.</summary>
    private static void CreateTMTask(TestDb t, Action a)
    {
        var ctrl = new ActionController(t.Db);
        ctrl.SetTMFields(a);
        ctrl.LoadAllReferences(a, true);
        Assert.Equal("", Api().CheckAction(a));
        Api().CreateTask(a, ctrl);
    }

    /// <summary>winActionList.GetTMTaskStatus, then the save at the end of the sync.</summary>
    private static Employee GetTMTaskStatus(TestDb t, Action a)
    {
        var (ok, emp) = Api().UpdateAction(a, new ActionController(t.Db), new MeetingController(t.Db).GetProject(a));
        Assert.True(ok);
        t.Db.SaveChanges("test");
        return emp;
    }
}
