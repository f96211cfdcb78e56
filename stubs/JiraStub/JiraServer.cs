// Stands in for a Jira Cloud server's REST API v2 (rest/api/2/...), as TorvoVex.JiraApi calls it:
// create an issue, add an attachment, read an issue, an attachment's content, the project list and
// the user search. An in-process HTTP server on 127.0.0.1 (free port) that keeps its state in memory.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace JiraStub;

public record JiraUser(string AccountId, string DisplayName, string Email);
public record JiraComment(JiraUser Author, DateTime Created, string Body);
public record JiraAttachment(int Id, string FileName, string MimeType, byte[] Data);

/// <summary>An issue as the server holds it; a test may change it as a Jira user would.</summary>
public class JiraIssue
{
    public int Id;
    public string Key, ProjectKey, Summary, Description, DueDate;
    public string Status = "To Do", Priority = "Medium";
    public JiraUser Assignee;
    public List<string> Labels = [];
    public List<JiraComment> Comments = [];
    public List<JiraAttachment> Attachments = [];
}

public sealed class JiraServer : IDisposable
{
    /// <summary>Status name to status category key.</summary>
    public static readonly Dictionary<string, string> Statuses = new() { ["To Do"] = "new", ["In Progress"] = "indeterminate", ["Done"] = "done" };
    /// <summary>Jira's default priorities; the ID is the position + 1.</summary>
    public static readonly List<string> Priorities = ["Highest", "High", "Medium", "Low", "Lowest"];

    private readonly HttpListener _listener = new();
    private int _nextId = 10000;

    public string BaseUrl { get; }
    public List<JiraUser> Users { get; } = [];
    /// <summary>Project key to name.</summary>
    public Dictionary<string, string> Projects { get; } = [];
    public Dictionary<string, JiraIssue> Issues { get; } = [];

    public JiraServer()
    {
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        BaseUrl = $"http://127.0.0.1:{((IPEndPoint)tcp.LocalEndpoint).Port}/";
        tcp.Stop();
        _listener.Prefixes.Add(BaseUrl);
        _listener.Start();
        _ = Task.Run(Serve);
    }

    public JiraUser AddUser(string email, string displayName)
    {
        var u = new JiraUser("acc-" + _nextId++, displayName, email);
        Users.Add(u);
        return u;
    }

    public JiraAttachment Attach(string key, string fileName, string mimeType, byte[] data)
    {
        var a = new JiraAttachment(_nextId++, fileName, mimeType, data);
        Issues[key].Attachments.Add(a);
        return a;
    }

    public void Dispose() => _listener.Close();

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await _listener.GetContextAsync(); } catch { return; }
            var rs = ctx.Response;
            (int code, object body) res;
            try { lock (this) res = Handle(ctx.Request); }
            catch (Exception ex) { res = (500, Error(ex.Message)); }
            rs.StatusCode = res.code;
            byte[] bytes = res.body as byte[] ?? Encoding.UTF8.GetBytes(res.body?.ToString() ?? "");
            rs.ContentType = res.body is byte[] ? "application/octet-stream" : "application/json; charset=utf-8";
            rs.OutputStream.Write(bytes);
            rs.Close();
        }
    }

    private (int, object) Handle(HttpListenerRequest rq)
    {
        // Basic authentication with "login:apiToken".
        var auth = rq.Headers["Authorization"];
        // Any Basic header whose decoded text holds a colon is accepted here, whatever the login
        // and token; Jira Cloud checks the email and API token and answers 401 when they match no
        // account.
        if (auth == null || !auth.StartsWith("Basic ") || !Encoding.ASCII.GetString(Convert.FromBase64String(auth[6..])).Contains(':'))
            return (401, Error("Client must be authenticated to access this resource."));

        string path = rq.Url.AbsolutePath;
        if (!path.StartsWith("/rest/api/2/"))
            return (404, Error("Not found"));
        string[] seg = path["/rest/api/2/".Length..].Split('/').Select(Uri.UnescapeDataString).ToArray();

        switch (rq.HttpMethod, seg)
        {
            case ("POST", ["issue"]):
                return CreateIssue(JsonNode.Parse(rq.InputStream)["fields"]);
            case ("POST", ["issue", var key, "attachments"]):
                if (rq.Headers["X-Atlassian-Token"] != "no-check")
                    return (403, Error("XSRF check failed"));
                if (!Issues.ContainsKey(key))
                    return (404, Error("Issue does not exist or you do not have permission to see it."));
                var added = new JsonArray();
                foreach (var (headers, data) in Multipart(rq))
                {
                    var file = Regex.Match(headers, "filename=\"?([^\";\r\n]+)");
                    var type = Regex.Match(headers, "Content-Type: *([^\r\n]+)", RegexOptions.IgnoreCase);
                    if (Regex.IsMatch(headers, ";\\s*name=\"?file\"?[;\r\n]") && file.Success)
                        added.Add(AttachmentJson(Attach(key, file.Groups[1].Value, type.Success ? type.Groups[1].Value : "application/octet-stream", data)));
                }
                return (200, added);
            case ("GET", ["issue", var key]):
                return Issues.TryGetValue(key, out var issue) ? (200, IssueJson(issue))
                    : (404, Error("Issue does not exist or you do not have permission to see it."));
            case ("GET", ["attachment", "content", var id]):
                var att = Issues.Values.SelectMany(i => i.Attachments).FirstOrDefault(a => a.Id.ToString() == id);
                return att == null ? (404, Error("Attachment not found")) : (200, att.Data);
            case ("GET", ["project"]):
                return (200, new JsonArray(Projects.Select((p, i) => (JsonNode)new JsonObject
                {
                    // Project IDs follow the dictionary's order from 10000 up, so they shift when
                    // Projects changes; a Jira project keeps the ID it was created with.
                    ["id"] = (10000 + i).ToString(), ["key"] = p.Key, ["name"] = p.Value, ["self"] = BaseUrl + "rest/api/2/project/" + p.Key
                }).ToArray()));
            case ("GET", ["user", "search"]):
                string q = rq.QueryString["query"] ?? "";
                return (200, new JsonArray(Users.Where(u => u.Email.Contains(q, StringComparison.OrdinalIgnoreCase)
                    || u.DisplayName.Contains(q, StringComparison.OrdinalIgnoreCase)).Select(UserJson).ToArray()));
        }
        return (404, Error("No resource " + rq.HttpMethod + " " + path));
    }

    private (int, object) CreateIssue(JsonNode f)
    {
        var errors = new JsonObject();
        string project = (string)f["project"]?["key"];
        if (project == null || !Projects.ContainsKey(project)) errors["project"] = "valid project is required";
        if (string.IsNullOrEmpty((string)f["summary"])) errors["summary"] = "You must specify a summary of the issue.";
        // Only an issue type named "Task" passes, and an issue type id is never read; Jira accepts
        // any issue type the project allows, given by name or by id.
        if ((string)f["issuetype"]?["name"] != "Task") errors["issuetype"] = "valid issue type is required";
        string prio = (string)f["priority"]?["name"] ?? "Medium";
        if (!Priorities.Contains(prio)) errors["priority"] = "The priority selected is invalid.";
        string accountId = (string)f["assignee"]?["accountId"];
        var assignee = Users.FirstOrDefault(u => u.AccountId == accountId);
        if (accountId != null && assignee == null) errors["assignee"] = "User '" + accountId + "' cannot be assigned issues.";
        string due = (string)f["duedate"];
        if (due != null && !DateTime.TryParseExact(due, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out _)) errors["duedate"] = "Error parsing date string: " + due;
        if (errors.Count > 0)
            return (400, new JsonObject { ["errorMessages"] = new JsonArray(), ["errors"] = errors });

        var issue = new JiraIssue
        {
            Id = _nextId++,
            Key = project + "-" + (Issues.Values.Count(i => i.ProjectKey == project) + 1),
            ProjectKey = project,
            Summary = (string)f["summary"],
            Description = (string)f["description"],
            Priority = prio,
            Assignee = assignee,
            DueDate = due,
            Labels = f["labels"]?.AsArray().Select(l => (string)l).ToList() ?? [],
        };
        Issues[issue.Key] = issue;
        return (201, new JsonObject { ["id"] = issue.Id.ToString(), ["key"] = issue.Key, ["self"] = BaseUrl + "rest/api/2/issue/" + issue.Id });
    }

    private JsonObject IssueJson(JiraIssue i) => new()
    {
        ["id"] = i.Id.ToString(),
        ["key"] = i.Key,
        ["fields"] = new JsonObject
        {
            ["project"] = new JsonObject { ["key"] = i.ProjectKey, ["name"] = Projects[i.ProjectKey] },
            ["issuetype"] = new JsonObject { ["name"] = "Task" },
            ["summary"] = i.Summary,
            ["description"] = i.Description,
            ["labels"] = new JsonArray(i.Labels.Select(l => (JsonNode)l).ToArray()),
            ["status"] = new JsonObject
            {
                ["id"] = (Statuses.Keys.ToList().IndexOf(i.Status) + 1).ToString(),
                ["name"] = i.Status,
                ["statusCategory"] = new JsonObject { ["key"] = Statuses[i.Status] },
            },
            ["priority"] = new JsonObject { ["id"] = (Priorities.IndexOf(i.Priority) + 1).ToString(), ["name"] = i.Priority },
            ["assignee"] = i.Assignee == null ? null : UserJson(i.Assignee),
            ["duedate"] = i.DueDate,
            ["comment"] = new JsonObject
            {
                ["comments"] = new JsonArray(i.Comments.Select((c, n) => (JsonNode)new JsonObject
                {
                    // Comment IDs are the comment's position in its issue, counted from 1, and
                    // updated and updateAuthor repeat created and author; Jira's comment IDs are
                    // unique across the site, and an edited comment carries its own update time
                    // and author.
                    ["id"] = (n + 1).ToString(),
                    ["author"] = UserJson(c.Author),
                    ["body"] = c.Body,
                    ["updateAuthor"] = UserJson(c.Author),
                    ["created"] = JiraTime(c.Created),
                    ["updated"] = JiraTime(c.Created),
                }).ToArray()),
                ["total"] = i.Comments.Count,
            },
            ["attachment"] = new JsonArray(i.Attachments.Select(a => (JsonNode)AttachmentJson(a)).ToArray()),
        },
    };

    private JsonObject AttachmentJson(JiraAttachment a) => new()
    {
        ["id"] = a.Id.ToString(),
        ["filename"] = a.FileName,
        ["mimeType"] = a.MimeType,
        ["size"] = a.Data.Length,
        ["content"] = BaseUrl + "rest/api/2/attachment/content/" + a.Id,
    };

    private static JsonNode UserJson(JiraUser u) => new JsonObject
    {
        ["accountId"] = u.AccountId, ["displayName"] = u.DisplayName, ["emailAddress"] = u.Email, ["active"] = true
    };

    /// <summary>Jira's timestamp form, e.g. 2024-01-15T10:20:30.123+0100.</summary>
    private static string JiraTime(DateTime d) => d.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz").Remove(26, 1);

    private static JsonObject Error(string message) => new() { ["errorMessages"] = new JsonArray(message), ["errors"] = new JsonObject() };

    /// <summary>The parts of a multipart/form-data body: their header block and their content.</summary>
    private static List<(string, byte[])> Multipart(HttpListenerRequest rq)
    {
        var parts = new List<(string, byte[])>();
        var boundary = Regex.Match(rq.ContentType ?? "", "boundary=\"?([^\";]+)");
        if (!boundary.Success) return parts;
        var ms = new MemoryStream();
        rq.InputStream.CopyTo(ms);
        byte[] body = ms.ToArray();
        byte[] sep = Encoding.ASCII.GetBytes("--" + boundary.Groups[1].Value);
        int pos = body.AsSpan().IndexOf(sep);
        while (pos >= 0)
        {
            int start = pos + sep.Length + 2;   // past the boundary and its CRLF
            int next = start > body.Length ? -1 : body.AsSpan(start).IndexOf(sep);
            if (next < 0) break;
            next += start;
            byte[] part = body[start..(next - 2)];
            int head = part.AsSpan().IndexOf("\r\n\r\n"u8);
            parts.Add((Encoding.UTF8.GetString(part, 0, head) + "\r\n", part[(head + 4)..]));
            pos = next;
        }
        return parts;
    }
}
