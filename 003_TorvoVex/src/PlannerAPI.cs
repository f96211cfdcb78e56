/*
 * Connects the application's actions to Microsoft Planner through the Microsoft Graph SDK, with
 * every Graph call run synchronously by blocking on Task.Run. Team and plan lists come from Graph
 * groups and their plans. CreateTask turns an action into a Planner task and then uploads its
 * files and idea sketches through AttachFile. UpdateAction reads the task back into the action's
 * status, priority, due date, comment feedback and responsible user. A single lazily built
 * GraphServiceClient and a one-minute cache of mail-to-user-ID lookups are shared by all of these
 * methods.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;
using TordeBexLocal;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Azure.Identity;
using Action = TalriVel.Models.Action;
using Process = System.Diagnostics.Process;

namespace TorvoVex;

public class PlannerAPI : TMSystem
{
	/// <summary>
	/// Cached result of GetTeamList; it stays null until the first call and is rebuilt only when
	/// bForce is set.
	/// </summary>
	private List<PlannerTeam>? _lstProjects = null;
	/// <summary>
	/// Maps a mail address to a Graph user ID, or to an empty string when the user was not found,
	/// for 60 seconds per entry.
	/// </summary>
	private MemoryCache? _cacheUser = null;
	private string _TenantID;
	private string _ApplicationID;
	private string _ClientSecret;
	/// <summary>
	/// Credential and client are both created on the first GetGraphClient call and reused after
	/// that.
	/// </summary>
	private ClientSecretCredential? _clientCredential;
	private GraphServiceClient? _graphClient;
	/// <summary>Graph service root the client is built for (set before the first call).</summary>
	public string GraphBaseUrl { get; set; } = "https://graph.microsoft.com/v1.0";

	/// <summary>
	/// Only stores the credentials and creates the user cache; no Graph call is made until a list
	/// or task method runs.
	/// </summary>
	public PlannerAPI(string stTenantID, string stApplicationID, string stClientSecret) : base()
	{
		_TenantID = stTenantID;
		_ApplicationID = stApplicationID;
		_ClientSecret = stClientSecret;
		_cacheUser = new MemoryCache(new MemoryCacheOptions());
	}

	public List<PlannerTeam> GetTeamList(bool bForce = false)
	{
		if (_lstProjects == null || bForce)
		{
			// The list begins with a placeholder team whose ID and name are empty, so callers can
			// choose no team; GetPlanList treats that empty ID as its orphan-task case.
			_lstProjects = [];
			_lstProjects.Add(new PlannerTeam(string.Empty, string.Empty));

			var groups = Task.Run(async () => await GetGraphClient()
				.Groups.GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult();

			foreach (var group in groups.Value)
			{
				// Groups whose display name is exactly "All Company" are left out of the list.
				if (group.DisplayName != "All Company")
				{
					_lstProjects.Add(new PlannerTeam(group.Id, group.DisplayName));
				}
			}

			_lstProjects = _lstProjects.OrderBy(p => p.Name).ToList();
		}

		return _lstProjects;
	}

	public List<PlannerPlan> GetPlanList(PlannerTeam team)
	{
		var lstPlans = new List<PlannerPlan>();

		// For the placeholder team, a single plan with an empty ID is returned and Graph is not
		// called.
		if (team.ID == string.Empty)
		{ // get orphan tasks only
			lstPlans.Add(new PlannerPlan(string.Empty, string.Empty));
		}
		else
		{
			var plans = Task.Run(async () => await GetGraphClient().Groups[team.ID]
				.Planner.Plans.GetAsync().ConfigureAwait(false))
				.GetAwaiter().GetResult();

			foreach (var plan in plans.Value)
			{
				lstPlans.Add(new PlannerPlan(plan.Id, plan.Title));
			}
		}

		return lstPlans.OrderBy(p => p.Name).ToList();
	}

	/// <summary>
	/// GraphBaseUrl is read only when the client is built, so a change made after the first Graph
	/// call has no effect.
	/// </summary>
	private GraphServiceClient GetGraphClient()
	{
		if (_graphClient == null)
		{
			_clientCredential = new ClientSecretCredential(_TenantID, _ApplicationID, _ClientSecret);
			_graphClient = new GraphServiceClient(_clientCredential,
			 ["https://graph.microsoft.com/.default"], GraphBaseUrl);
		}

		return _graphClient;
	}

	/// <summary>
	/// Adds Planner-specific messages to the base result, each on a new line starting with "- ".
	/// </summary>
	public override string CheckAction(Action action)
	{
		var stCheckResult = string.Empty;

		// Define performed core validations
		stCheckResult = base.CheckAction(action);

		// Check TM specific settings of Action
		if (string.IsNullOrEmpty(action.PlannerTeamID) || string.IsNullOrEmpty(action.PlannerPlanID))
		{
			stCheckResult += "\r\n- " + Texts.MSG_PLANNER_CHECK_TEAMPLAN;
		}

		// The responsible user is checked only when the setting requires it; an empty account ID
		// means the Graph lookup for that mail failed or was not found.
		if (UserToken.Settings!.TMForceResponsible && action.Responsible != null)
		{
			if (string.IsNullOrEmpty(GetUserAccountID(action.Responsible.Mail)))
			{
				stCheckResult += "\r\n- " + Texts.MSG_JIRA_CHECK_USER;
			}
		}

		// When the base check returned nothing, the leading CR and then LF are trimmed. For
		// example, "\r\n- msg" becomes "- msg".
		return stCheckResult.TrimStart('\r').TrimStart('\n');
	}

	/// <summary>
	/// Needs PlannerPlanID, Priority and Description on the action. Priority is dereferenced with
	/// "!", so a null priority throws.
	/// </summary>
	public override void CreateTask(Action action, ActionController ctrlAction)
	{
		// Create Planner Task
		var stDescription = string.Empty;
		Idea? idea = null;

		idea = action.GetIdea();
		// Idea details go into the task description only when the action has an idea and the
		// setting is on. The sketches further down have their own setting.
		if (idea != null && UserToken.Settings!.TMInclIdeaDetails)
		{
			idea = action.GetIdea();
			stDescription = idea.GetNumberVersionName() + Environment.NewLine +
				Texts.LBL_PRECONDITION + ": " + idea.PreCondition + Environment.NewLine +
				Texts.LBL_POSTCONDITION + ": " + idea.PostCondition + Environment.NewLine;
		}

		action.ExtTaskKey = CreateTask(action.PlannerPlanID, action.Description, action.DetailedDescription,
			action.Priority!.ID, action.ResponsibleMail, action.DueDate, stDescription);
		// The new task key is saved before any attachment is uploaded, so the key is already
		// stored if a later upload throws.
		ctrlAction.Save();

		// Add File Attachments
		if (UserToken.Settings!.TMExportAttachments)
		{
			foreach (ActionFile file in action.Files)
			{
				// The file content is loaded from the database on demand when the navigation
				// property has not been loaded yet.
				if (file.Attached_File == null) ctrlAction.GetDBContext.Entry(file).Reference(p => p.Attached_File).Load();
				if (file.Attached_File!.Data != null)
				{
					AttachFile(action.ExtTaskKey, file.OriginalFilename, file.Attached_File!.Data!);
				}
			}
		}

		// Upload Idea Sketches, if configured
		if (idea != null && UserToken.Settings!.TMInclIdeaSketches)
		{
			if (idea.Sketch_Pre == null) ctrlAction.GetDBContext.Entry(idea).Reference(p => p.Sketch_Pre).Load();
			if (idea.Sketch_Pre != null && idea.Sketch_Pre.Data != null)
			{
				AttachFile(action.ExtTaskKey, Texts.LBL_SKETCH_PRE, idea.Sketch_Pre.Data);
			}

			if (idea.Sketch_Post == null) ctrlAction.GetDBContext.Entry(idea).Reference(p => p.Sketch_Post).Load();
			if (idea.Sketch_Post != null && idea.Sketch_Post.Data != null)
			{
				AttachFile(action.ExtTaskKey, Texts.LBL_SKETCH_POST, idea.Sketch_Post.Data);
			}
		}
	}

	/// <summary>
	/// Returns the ID of the new Planner task, or an empty string when Graph returns no task.
	/// </summary>
	public string CreateTask(string stPlanID, string stSummary, string stDescription, int iPriorityID, string stAssigneeMail, DateTime? dtDueDate, string stIdeaDescription)
	{
		var gClient = GetGraphClient();
		// Of the plan's buckets, the one whose OrderHint sorts last by ordinal comparison gets the
		// new task; in a plan without buckets the task has none.
		var bucket = Task.Run(async () => await GetGraphClient().Planner.Plans[stPlanID].Buckets
			.GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult()!.Value.OrderByDescending(b => b.OrderHint, StringComparer.Ordinal).FirstOrDefault();

		// The assignee's mail is resolved to a Graph user ID. An empty result creates the task
		// without an assignment.
		var stAccountID = GetUserAccountID(stAssigneeMail);
		var task = new PlannerTask
		{
			Title = stSummary,
			PlanId = stPlanID,
			BucketId = bucket?.Id,
			PercentComplete = 0,
			Details = new PlannerTaskDetails()
			{
				Description = stDescription + Environment.NewLine + Environment.NewLine + stIdeaDescription,
			},
		};

		if (stAccountID != string.Empty)
		{
			// The assignment is keyed by the user ID and uses " !" as its order hint.
			task.Assignments = new PlannerAssignments()
			{
				AdditionalData = new Dictionary<string, object>()
				{ {
					stAccountID, new PlannerAssignment
					{
						OrderHint = " !",
					}
				},
				},
			};
		}

		// Action priority IDs 1, 2 and 3 become Planner priorities 3, 5 and 9. Any other ID leaves
		// the task priority unset.
		switch (iPriorityID)
		{
			case 1:
				task.Priority = 3;
				break;
			case 2:
				task.Priority = 5;
				break;
			case 3:
				task.Priority = 9;
				break;
		}

		if (dtDueDate.HasValue)
		{
			task.DueDateTime = dtDueDate.Value;
		}

		// Create the task
		var taskCreated = Task.Run(async () => await gClient.Planner.Tasks
			.PostAsync(task).ConfigureAwait(false)).GetAwaiter().GetResult();
		if (taskCreated != null)
		{
			return taskCreated.Id;
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Lookup failures of any kind return an empty string. Because Set comes after the Graph call,
	/// an exception leaves nothing cached, so the next call tries again.
	/// </summary>
	public string GetUserAccountID(string stEmail)
	{
		var cachedValue = string.Empty;

		try
		{
			// Funktion zur Abfrage mit Cache-Prüfung

			// Prüfen, ob der Wert im Cache vorhanden ist
			if (_cacheUser!.TryGetValue(stEmail, out cachedValue))
			{
				return cachedValue;
			}


			var user = Task.Run(async () => await GetGraphClient().Users[stEmail]
				.GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult();

			cachedValue = user?.Id ?? string.Empty;

			// Ergebnis in den Cache speichern (TTL: 1 Minute)
			_cacheUser.Set(stEmail, cachedValue, TimeSpan.FromSeconds(60));
		}
		catch (Exception)
		{
			cachedValue = string.Empty;
		}

		return cachedValue;
	}

	/// <summary>
	/// Returns the drive item ID of the uploaded file. The task must already exist, since its plan
	/// and owning group are read first.
	/// </summary>
	public string AttachFile(string stTaskID, string stFileName, byte[] data)
	{
		var gClient = GetGraphClient();

		// The task details are read first so that their etag can be sent as If-Match when the
		// reference is patched in at the end.
		var taskDetails = Task.Run(async () => await GetGraphClient().Planner.Tasks[stTaskID].Details
			.GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult();

		// Planner holds no files: the file goes into the document library of the group that owns
		// the task's plan, and the task details get a reference keyed by its encoded URL.
		var plTask = Task.Run(async () => await gClient.Planner.Tasks[stTaskID].GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult();
		var plPlan = Task.Run(async () => await gClient.Planner.Plans[plTask!.PlanId].GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult();
		var drive = Task.Run(async () => await gClient.Groups[plPlan!.Owner].Drive.GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult();
		// The file is stored under a folder named after the task ID at the drive root. For
		// example, task "abc" and "a.pdf" give the path "abc/a.pdf".
		var file = Task.Run(async () => await gClient.Drives[drive!.Id].Items["root"].ItemWithPath(stTaskID + "/" + stFileName)
			.Content.PutAsync(new MemoryStream(data)).ConfigureAwait(false)).GetAwaiter().GetResult();

		var references = new PlannerExternalReferences { AdditionalData = new Dictionary<string, object>
			{ { Uri.EscapeDataString(file!.WebUrl!).Replace(".", "%2E"), new PlannerExternalReference { Alias = stFileName, Type = "Other" } } } };
		Task.Run(async () => await gClient.Planner.Tasks[stTaskID].Details.PatchAsync(new PlannerTaskDetails { References = references },
			r => r.Headers.Add("If-Match", taskDetails!.AdditionalData["@odata.etag"].ToString()!)).ConfigureAwait(false)).GetAwaiter().GetResult();

		return file.Id!;
	}

	/// <summary>
	/// Returns (false, null) when the task no longer exists. Otherwise it returns true and the
	/// employee imported for the first assignee, which is null if there is none. Graph errors other
	/// than 404 propagate.
	/// </summary>
	public override (bool, Employee?) UpdateAction(Action action, ActionController ctrlAction, Project project)
	{
		PlannerTask? plTask = null;
		User? plUser = null;
		Employee? dbUser = null;
		string stFeedbackText = string.Empty;

		var ctrlTask = ctrlAction.GetDBContext;
		var lstStatus = new ActionStatusController(ctrlTask).GetList();
		var lstPriorities = new ActionPriorityController(ctrlTask).GetList(false);

		GetGraphClient();
		try
		{
			plTask = Task.Run(async () => await GetGraphClient().Planner.Tasks[action.ExtTaskKey]
				.GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult();
		}
		catch (ODataError ex) when (ex.ResponseStatusCode == (int)HttpStatusCode.NotFound)
		{
			// Graph answers a task deleted in Planner with 404 instead of null; it stays null here.
		}

		if (plTask == null)
		{
			return (false, null);
		}

		// Import Status
		switch (plTask.PercentComplete)
		{
			case 0:
				action.Status = lstStatus.FirstOrDefault(s => s.ID == 1);
				break;
			case 100:
				action.Status = lstStatus.FirstOrDefault(s => s.ID == 3);
				break;
			default:
				action.Status = lstStatus.FirstOrDefault(s => s.ID == 2);
				break;
		}

		// Import Priority
		switch (plTask.Priority)
		{
			case int n when n < 5:
				action.Priority = lstPriorities.FirstOrDefault(s => s.ID == 1);
				break;
			case 5:
				action.Priority = lstPriorities.FirstOrDefault(s => s.ID == 2);
				break;
			default:
				action.Priority = lstPriorities.FirstOrDefault(s => s.ID == 3);
				break;
		}

		// Import Duedate
		if (plTask.DueDateTime != null)
		{
			// Graph returns the due date as an offset; it is stored as local time.
			action.DueDate = plTask.DueDateTime?.ToLocalTime().DateTime;
		}

		// Add Feedback Text from Comment Section (Groups API -> experimental)
		if (UserToken.Settings!.TMImportComments)
		{
			// The feedback text is rebuilt from scratch on every update, so comments deleted in
			// Planner disappear here too.
			action.FeedbackText = string.Empty;
			var allPosts = new List<Post>();

			// Get Group-Items, because TeamID could be changed in APP/Web-Frontend
			var plPlan = Task.Run(async () => await GetGraphClient().Planner.Plans[plTask.PlanId]
			.GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult();

			var threads = Task.Run(async () => await GetGraphClient().Groups[plPlan?.Owner]
				.Threads.GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult();

			// Only the task's own conversation thread holds its comments.
			foreach (var thread in threads!.Value!.Where(t => t.Id == plTask.ConversationThreadId))
			{
				var posts = Task.Run(async () => await GetGraphClient().Groups[plPlan?.Owner]
					.Threads[thread.Id].Posts.GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult();

				foreach (var post in posts!.Value!)
				{
					allPosts.Add(post);
				}
			}

			// Iterate over all Posts - order by created DESC
			foreach (var item in allPosts.OrderByDescending(p => p.CreatedDateTime?.ToLocalTime().DateTime))
			{
				// Each post body is HTML. It becomes plain text with blank lines removed and
				// entities decoded, and an empty body still produces a header line.
				string stComment = item.Body?.Content ?? string.Empty;
				stFeedbackText = string.Empty;
				if (stComment != string.Empty)
				{
					HtmlAgilityPack.HtmlDocument htmlDoc = new HtmlAgilityPack.HtmlDocument();
					htmlDoc.LoadHtml(stComment);
					stFeedbackText = htmlDoc.DocumentNode.InnerText;
					stFeedbackText = string.Join(Environment.NewLine, stFeedbackText.Split(["\r\n", "\r", "\n"], StringSplitOptions.None).Where(line => !string.IsNullOrWhiteSpace(line)));
					stFeedbackText = WebUtility.HtmlDecode(stFeedbackText);
				}

				action.FeedbackText = action.FeedbackText + "[" + item.CreatedDateTime?.ToString("yyyy-MM-dd") + "] " + item.From?.EmailAddress?.Name + Environment.NewLine;
				action.FeedbackText += stFeedbackText + Environment.NewLine + Environment.NewLine;

				// Store latest Info as Feedback-Attributes
				if (item.CreatedDateTime != null)
				{
					// FeedbackDate only ever moves forward, so it keeps the newest post even
					// against a value stored by an earlier update.
					if ((action.FeedbackDate == null) || (action.FeedbackDate < item.CreatedDateTime?.ToLocalTime().DateTime))
					{
						action.FeedbackDate = item.CreatedDateTime?.ToLocalTime().DateTime;
						action.FeedbackUser = item.From?.EmailAddress?.Name;
					}
				}
			}
		}


		// Import Assigned User
		var additionalData = plTask.Assignments?.AdditionalData?.Keys.ToList();
		if (additionalData == null) additionalData = [];
		List<string> allAssigned = additionalData ?? [];

		// Only the first assignment key is used; any other assignees are ignored.
		if (allAssigned.Count > 0)
		{
			string stUserID = allAssigned.First();
			plUser = Task.Run(async () => await GetGraphClient().Users[stUserID]
				.GetAsync().ConfigureAwait(false)).GetAwaiter().GetResult();

			if (plUser is not null)
			{
				dbUser = ImportUser(ctrlTask, project, plUser!.DisplayName!, plUser!.Mail!);
				// ResponsibleID is written only when it differs from the imported employee.
				if (dbUser != null && action.ResponsibleID != dbUser.ID)
				{
					action.ResponsibleID = dbUser.ID;
				}
			}
		}

		return (true, dbUser);
	}

	public void OpenTask(string stPlanID, string stTaskKey)
	{
		// The board URL uses the tenant ID from the user settings, not the one passed to the
		// constructor. The shell opens it in the default handler.
		Process.Start(new ProcessStartInfo($"https://tasks.office.com/{UserToken.Settings!.PlannerTenantID}/en-US/Home/Planner#/plantaskboard?planId={stPlanID}&taskId={stTaskKey}") { UseShellExecute = true });
	}

}
