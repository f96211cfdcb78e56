// Stands in for the Microsoft Graph v1.0 endpoints that TorvoVex.PlannerAPI reaches through the Graph
// SDK: groups, a group's plans, conversation threads, posts and drive, a plan and its buckets, users,
// Planner tasks and their details, and a file upload into a drive. An in-process HTTP server on
// 127.0.0.1 (free port) that keeps its state in memory. It checks no token: the SDK sends none to a
// host that isn't Graph's.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GraphStub;

public sealed class GraphServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private int _nextId = 1;

    /// <summary>The service root, e.g. http://127.0.0.1:5000/v1.0, as the SDK takes it.</summary>
    public string BaseUrl { get; }
    public List<JsonObject> Users { get; } = [];
    public List<JsonObject> Groups { get; } = [];
    /// <summary>Plans; "owner" is the group's ID.</summary>
    public List<JsonObject> Plans { get; } = [];
    public List<JsonObject> Buckets { get; } = [];
    public List<JsonObject> Tasks { get; } = [];
    /// <summary>Task details by task ID.</summary>
    public Dictionary<string, JsonObject> Details { get; } = [];
    /// <summary>Conversation threads by group ID.</summary>
    public Dictionary<string, List<JsonObject>> Threads { get; } = [];
    public List<JsonObject> Posts { get; } = [];
    public List<JsonObject> DriveItems { get; } = [];
    /// <summary>Uploaded file content by drive item ID.</summary>
    public Dictionary<string, byte[]> Content { get; } = [];

    public GraphServer()
    {
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        string root = $"http://127.0.0.1:{((IPEndPoint)tcp.LocalEndpoint).Port}/";
        tcp.Stop();
        BaseUrl = root + "v1.0";
        _listener.Prefixes.Add(root);
        _listener.Start();
        _ = Task.Run(Serve);
    }

    /// <summary>Adds an entity to one of the lists under a new ID and returns it.</summary>
    public JsonObject Add(List<JsonObject> to, JsonObject item)
    {
        item["id"] = NewId();
        to.Add(item);
        return item;
    }

    /// <summary>
    /// A comment on a task as Planner keeps it: a post in the task's conversation thread, in the
    /// group that owns the task's plan. The first comment opens the thread.
    /// </summary>
    public JsonObject Comment(string taskId, string name, string mail, string html, DateTimeOffset when)
    {
        var task = Find(Tasks, taskId);
        if (task["conversationThreadId"] == null)
        {
            string group = (string)Find(Plans, (string)task["planId"])["owner"];
            var thread = new JsonObject { ["id"] = NewId(), ["topic"] = "Comments on task \"" + (string)task["title"] + "\"" };
            (Threads.TryGetValue(group, out var list) ? list : Threads[group] = []).Add(thread);
            task["conversationThreadId"] = thread["id"].DeepClone();
        }
        var post = new JsonObject
        {
            ["id"] = NewId(),
            ["conversationThreadId"] = task["conversationThreadId"].DeepClone(),
            ["createdDateTime"] = when.ToString("o"),
            ["body"] = new JsonObject { ["contentType"] = "html", ["content"] = html },
            ["from"] = new JsonObject { ["emailAddress"] = new JsonObject { ["name"] = name, ["address"] = mail } },
        };
        Posts.Add(post);
        return post;
    }

    public void Dispose() => _listener.Close();

    private string NewId() => "id" + _nextId++.ToString("D6");

    private static JsonObject Find(List<JsonObject> list, string id) => list.FirstOrDefault(o => (string)o["id"] == id);

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await _listener.GetContextAsync(); } catch { return; }
            (int code, JsonNode body) res;
            try { lock (this) res = Handle(ctx.Request); }
            catch (Exception ex) { res = Error(500, "generalException", ex.Message); }
            ctx.Response.StatusCode = res.code;
            if (res.body != null)
            {
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(Encoding.UTF8.GetBytes(res.body.ToJsonString()));
            }
            ctx.Response.Close();
        }
    }

    private (int, JsonNode) Handle(HttpListenerRequest rq)
    {
        string path = rq.Url.AbsolutePath;
        if (!path.StartsWith("/v1.0/"))
            return Error(400, "BadRequest", "Invalid version.");
        path = path[6..];

        // PUT /drives/{drive}/items/root:/{path}:/content uploads a file by its path.
        var upload = Regex.Match(path, "^drives/([^/]+)/items/root:/(.+):/content$");
        if (rq.HttpMethod == "PUT" && upload.Success)
        {
            if (!Groups.Any(g => "drive-" + (string)g["id"] == upload.Groups[1].Value))
                return Error(404, "itemNotFound", "The drive does not exist.");
            string itemPath = Uri.UnescapeDataString(upload.Groups[2].Value);
            var item = DriveItems.FirstOrDefault(i => (string)i["parentReference"]["driveId"] == upload.Groups[1].Value && (string)i["path"] == itemPath);
            if (item == null)
                item = Add(DriveItems, new JsonObject
                {
                    ["name"] = itemPath.Split('/').Last(),
                    ["path"] = itemPath,
                    ["parentReference"] = new JsonObject { ["driveId"] = upload.Groups[1].Value },
                });
            var ms = new MemoryStream();
            rq.InputStream.CopyTo(ms);
            Content[(string)item["id"]] = ms.ToArray();
            item["size"] = ms.Length;
            item["webUrl"] = BaseUrl + "/drives/" + upload.Groups[1].Value + "/items/" + (string)item["id"] + "/content";
            return (201, item.DeepClone());
        }

        string[] seg = path.Split('/').Select(Uri.UnescapeDataString).ToArray();
        switch (rq.HttpMethod, seg)
        {
            case ("GET", ["groups"]):
                return Ok(Groups);
            case ("GET", ["groups", var g, ..]) when Find(Groups, g) == null:
                return Error(404, "Request_ResourceNotFound", "Resource '" + g + "' does not exist.");
            case ("GET", ["groups", var g, "planner", "plans"]):
                return Ok(Plans.Where(p => (string)p["owner"] == g));
            case ("GET", ["groups", var g, "drive"]):
                return (200, new JsonObject { ["id"] = "drive-" + g, ["driveType"] = "documentLibrary" });
            case ("GET", ["groups", var g, "threads"]):
                return Ok(Threads.GetValueOrDefault(g, []));
            case ("GET", ["groups", var g, "threads", var t, "posts"]):
                return Threads.GetValueOrDefault(g, []).Any(x => (string)x["id"] == t)
                    ? Ok(Posts.Where(p => (string)p["conversationThreadId"] == t))
                    : Error(404, "ErrorItemNotFound", "The specified object was not found in the store.");
            case ("GET", ["planner", "plans", var p]):
                return One(Find(Plans, p));
            case ("GET", ["planner", "plans", var p, "buckets"]):
                return Find(Plans, p) == null ? One(null) : Ok(Buckets.Where(b => (string)b["planId"] == p));
            case ("GET", ["users", var u]):
                return One(Users.FirstOrDefault(x => (string)x["id"] == u || string.Equals((string)x["mail"], u, StringComparison.OrdinalIgnoreCase)
                    || string.Equals((string)x["userPrincipalName"], u, StringComparison.OrdinalIgnoreCase)));
            case ("POST", ["planner", "tasks"]):
                return CreateTask(JsonNode.Parse(rq.InputStream).AsObject());
            case ("GET", ["planner", "tasks", var t]):
                return One(Find(Tasks, t));
            case ("GET", ["planner", "tasks", var t, "details"]):
                return One(Details.GetValueOrDefault(t));
            case ("PATCH", ["planner", "tasks", var t, "details"]):
                var details = Details.GetValueOrDefault(t);
                if (details == null)
                    return One(null);
                if (rq.Headers["If-Match"] != (string)details["@odata.etag"])
                    return Error(412, "PreconditionFailed", "The If-Match header does not match the current ETag.");
                var patch = JsonNode.Parse(rq.InputStream);
                if (patch["description"] != null)
                    details["description"] = patch["description"].DeepClone();
                foreach (var r in patch["references"]?.AsObject() ?? [])
                {
                    // Planner takes a reference's URL as its key, with % . : @ # encoded.
                    if (r.Key.IndexOfAny(['.', ':', '@', '#']) >= 0 || !Uri.IsWellFormedUriString(Uri.UnescapeDataString(r.Key), UriKind.Absolute))
                        return Error(400, "BadRequest", "The reference key '" + r.Key + "' is not an encoded URL.");
                    if (r.Value == null)
                        details["references"].AsObject().Remove(r.Key);
                    else
                        details["references"][r.Key] = r.Value.DeepClone();
                }
                details["@odata.etag"] = NewEtag();
                return (204, null);
        }
        return Error(400, "BadRequest", "Resource not found for the segment '" + seg.Last() + "'.");
    }

    private (int, JsonNode) CreateTask(JsonObject body)
    {
        var plan = Find(Plans, (string)body["planId"]);
        if (plan == null)
            return Error(400, "BadRequest", "The plan does not exist.");
        if (string.IsNullOrEmpty((string)body["title"]))
            return Error(400, "BadRequest", "The title is required.");
        if (body["bucketId"] != null && Find(Buckets, (string)body["bucketId"])?["planId"]?.ToString() != (string)plan["id"])
            return Error(400, "BadRequest", "The bucket does not belong to the plan.");
        foreach (var a in body["assignments"]?.AsObject() ?? [])
            if (Find(Users, a.Key) == null)
                return Error(400, "BadRequest", "The assignee '" + a.Key + "' does not exist.");

        var task = body.DeepClone().AsObject();
        task.Remove("details");
        task["createdDateTime"] = DateTimeOffset.UtcNow.ToString("o");
        task["percentComplete"] ??= 0;
        task["priority"] ??= 5;
        task["@odata.etag"] = NewEtag();
        Add(Tasks, task);
        Details[(string)task["id"]] = new JsonObject
        {
            ["id"] = task["id"].DeepClone(),
            ["description"] = body["details"]?["description"]?.DeepClone() ?? "",
            ["references"] = new JsonObject(),
            ["checklist"] = new JsonObject(),
            ["@odata.etag"] = NewEtag(),
        };
        return (201, task.DeepClone());
    }

    private static string NewEtag() => "W/\"" + Convert.ToBase64String(Guid.NewGuid().ToByteArray()) + "\"";

    private static (int, JsonNode) Ok(IEnumerable<JsonObject> items) =>
        (200, new JsonObject { ["value"] = new JsonArray(items.Select(i => i.DeepClone()).ToArray()) });

    private static (int, JsonNode) One(JsonObject item) =>
        item == null ? Error(404, "Request_ResourceNotFound", "The requested resource does not exist.") : (200, item.DeepClone());

    private static (int, JsonNode) Error(int code, string error, string message) =>
        (code, new JsonObject { ["error"] = new JsonObject { ["code"] = error, ["message"] = message } });
}
