using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Json.Schema;

namespace TorvoVex.AI02;

/// <summary>
/// Asks for a JSON answer, checks it against the schema and asks again (up to
/// <see cref="LlmSettings.MaxRepairAttempts"/> times) while it does not validate.
/// </summary>
public sealed class StructuredLlmService
{
    private static readonly JsonSerializerOptions Pretty = new() { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    private readonly ILlmChatClient _client;
    private readonly LlmSettings _settings;

    public StructuredLlmService(ILlmChatClient client, LlmSettings settings)
    {
        _client = client;
        _settings = settings;
    }

    /// <summary>
    /// Each repair round adds the invalid answer and the validation errors to the conversation.
    /// Throws <see cref="LlmException"/> with the last raw body when no answer validates.
    /// </summary>
    public async Task<StructuredResult> CompleteJsonAsync(string system, string user, string jsonSchema, string schemaName,
        string? modelOverride = null, CancellationToken ct = default)
    {
        JsonSchema schema = JsonSchema.FromText(jsonSchema);
        var messages = new List<ChatMessage> { ChatMessage.System(system), ChatMessage.User(user) };
        for (int attempt = 1; ; attempt++)
        {
            var request = new LlmRequest { Messages = messages.ToArray(), JsonSchema = jsonSchema, SchemaName = schemaName, ModelOverride = modelOverride };
            LlmRawResponse raw = await _client.SendAsync(request, ct).ConfigureAwait(false);

            string error = Check(schema, raw.Text, out JsonNode? node);
            if (error is null)
                return new StructuredResult(raw.Text, node!.ToJsonString(Pretty), raw.RawBody, attempt);
            if (attempt > _settings.MaxRepairAttempts)
                throw new LlmException($"Answer does not match the schema '{schemaName}' after {attempt} attempt(s): {error}", raw.RawBody);

            messages.Add(ChatMessage.Assistant(raw.Text));
            messages.Add(ChatMessage.User($"Your answer is invalid: {error}\nAnswer again with JSON only that matches the schema '{schemaName}'."));
        }
    }

    /// <summary>Null when the text is JSON that fits the schema, else the errors found.</summary>
    private static string Check(JsonSchema schema, string text, out JsonNode? node)
    {
        node = null;
        try { node = JsonNode.Parse(text); }
        catch (JsonException ex) { return "not valid JSON (" + ex.Message + ")"; }
        if (node is null) return "not valid JSON (null)";

        using JsonDocument doc = JsonDocument.Parse(text);
        EvaluationResults results = schema.Evaluate(doc.RootElement, new EvaluationOptions { OutputFormat = OutputFormat.List });
        if (results.IsValid) return null;
        var errors = (results.Details ?? []).Where(d => d.Errors != null)
            .SelectMany(d => d.Errors!.Select(e => $"#{d.InstanceLocation}: {e.Value}"));
        return string.Join("; ", errors.DefaultIfEmpty("does not match the schema"));
    }
}
