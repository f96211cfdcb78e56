// Stands in for an LLM service (the Chat Completions and Responses endpoints that TorvoVex.AI02's
// clients call), which can't be had here. Tests start it on 127.0.0.1 and put its URL into the
// LLM settings' endpoint.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace LlmStub;

/// <summary>
/// Answers POST .../v1/chat/completions and POST .../v1/responses. A request with a JSON schema
/// gets an object built to fit that schema; a JSON-object request gets the last user message in
/// an object; otherwise the last user message comes back. Other paths answer 404.
/// </summary>
public sealed class LlmStubServer : IDisposable
{
    private readonly HttpListener _listener = new();

    /// <summary>Base URL with a trailing slash, e.g. http://127.0.0.1:5123/.</summary>
    public string BaseUrl { get; }

    /// <summary>How many of the next answers carry cut-off (invalid) JSON as their text.</summary>
    public int InvalidAnswers { get; set; }

    /// <summary>Body of the last request received.</summary>
    public string? LastRequest { get; private set; }

    public LlmStubServer()
    {
        // A free port: let the system pick one, then listen on it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(BaseUrl);
        _listener.Start();
        _ = Task.Run(ServeAsync);
    }

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await _listener.GetContextAsync(); }
            catch (Exception) { return; } // listener stopped
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                LastRequest = await reader.ReadToEndAsync();
            (int status, string answer) = Answer(ctx.Request.Url!.AbsolutePath, LastRequest);
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            await ctx.Response.OutputStream.WriteAsync(bytes);
            ctx.Response.Close();
        }
    }

    private (int, string) Answer(string path, string body)
    {
        bool responses = path.EndsWith("/v1/responses");
        if (!responses && !path.EndsWith("/v1/chat/completions"))
            return (404, Error($"Unknown path '{path}'."));
        JsonObject req;
        try { req = JsonNode.Parse(body)!.AsObject(); }
        catch (Exception ex) { return (400, Error("Request is not JSON: " + ex.Message)); }

        JsonArray? messages = req[responses ? "input" : "messages"] as JsonArray;
        if (messages is null || req["model"] is null)
            return (400, Error("'model' and the messages are required."));
        string lastUser = messages.LastOrDefault(m => (string?)m?["role"] == "user")?["content"]?.ToString() ?? "";

        JsonNode? format = responses ? req["text"]?["format"] : req["response_format"];
        JsonNode? schema = responses ? format?["schema"] : format?["json_schema"]?["schema"];
        string text = schema is not null ? Fit(schema, schema, "value")!.ToJsonString()
            : (string?)format?["type"] == "json_object" ? new JsonObject { ["answer"] = lastUser }.ToJsonString()
            : lastUser;
        if (InvalidAnswers > 0)
        {
            InvalidAnswers--;
            text = text[..(text.Length / 2)];
        }

        string id = Guid.NewGuid().ToString("N");
        JsonObject answer = responses
            ? new JsonObject
            {
                ["id"] = "resp_" + id, ["object"] = "response", ["status"] = "completed", ["model"] = req["model"]!.DeepClone(),
                ["output"] = new JsonArray(new JsonObject
                {
                    ["type"] = "message", ["role"] = "assistant",
                    ["content"] = new JsonArray(new JsonObject { ["type"] = "output_text", ["text"] = text }),
                }),
            }
            : new JsonObject
            {
                ["id"] = "chatcmpl-" + id, ["object"] = "chat.completion", ["model"] = req["model"]!.DeepClone(),
                ["choices"] = new JsonArray(new JsonObject
                {
                    ["index"] = 0, ["finish_reason"] = "stop",
                    ["message"] = new JsonObject { ["role"] = "assistant", ["content"] = text },
                }),
            };
        return (200, answer.ToJsonString());
    }

    /// <summary>A value that fits the (sub)schema; strings carry the name of their property.</summary>
    private static JsonNode? Fit(JsonNode s, JsonNode root, string name)
    {
        if ((string?)s["$ref"] is { } r) // local references only: #/$defs/x
        {
            JsonNode? target = root;
            foreach (string part in r.TrimStart('#').Split('/', StringSplitOptions.RemoveEmptyEntries))
                target = target?[part];
            return Fit(target!, root, name);
        }
        if (s["enum"] is JsonArray e) return e[0]?.DeepClone();
        if (s["const"] is { } c) return c.DeepClone();
        string? type = s["type"] is JsonArray types ? (string?)types[0] : (string?)s["type"];
        switch (type)
        {
            case "object":
                var o = new JsonObject();
                foreach (var p in s["properties"] as JsonObject ?? new JsonObject())
                    o[p.Key] = Fit(p.Value!, root, p.Key);
                return o;
            case "array":
                return s["items"] is { } items ? new JsonArray(Fit(items, root, name)) : new JsonArray();
            case "integer": return JsonValue.Create((int?)s["minimum"] ?? 0);
            case "number": return JsonValue.Create((double?)s["minimum"] ?? 0);
            case "boolean": return JsonValue.Create(true);
            case "null": return null;
            default: return JsonValue.Create(name);
        }
    }

    private static string Error(string message) =>
        new JsonObject { ["error"] = new JsonObject { ["message"] = message, ["type"] = "invalid_request_error" } }.ToJsonString();

    public void Dispose() => _listener.Close();
}
