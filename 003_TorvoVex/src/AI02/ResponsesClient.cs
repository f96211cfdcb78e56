/*
 * Sends a chat request to the Responses endpoint and returns the answer text together with the raw
 * response body. SendAsync builds the body as a dictionary, posts it through LlmWire.PostJsonAsync
 * with the shared settings, and then extracts the text from the returned output items. The model
 * comes from the request's override or from the settings. Effort, temperature and verbosity are
 * resolved by LlmWire from the request and the settings. Optional keys are added only when they
 * have a value.
 */
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace TorvoVex.AI02;

/// <summary>Client of the Responses API (<c>POST /v1/responses</c>).</summary>
public sealed class ResponsesClient : ILlmChatClient
{
    private readonly HttpClient _http;
    private readonly LlmSettings _settings;

    /// <summary>The HttpClient is owned by the caller, as with <see cref="ChatCompletionsClient"/>.</summary>
    public ResponsesClient(HttpClient http, LlmSettings settings)
    {
        _http = http;
        _settings = settings;
    }

    public async Task<LlmRawResponse> SendAsync(LlmRequest request, CancellationToken ct = default)
    {
        // The whole body is kept next to the extracted text. StructuredLlmService passes it into
        // its LlmException when no answer validates.
        string body = await LlmWire.PostJsonAsync(_http, _settings, BuildBody(request), ct).ConfigureAwait(false);
        return new LlmRawResponse(ExtractOutputText(body), body);
    }

    private Dictionary<string, object?> BuildBody(LlmRequest request)
    {
        // These three keys are always sent. Every key added below appears only when its value is
        // non-null, so an unset option is left out of the JSON rather than sent as null.
        var body = new Dictionary<string, object?>
        {
            ["model"] = request.ModelOverride ?? _settings.Model,
            ["input"] = request.Messages.Select(m => new { role = LlmWire.RoleName(m.Role), content = m.Content }).ToArray(),
            ["store"] = _settings.StoreResponses,
        };

        // The effort is resolved once and passed on to Temperature, so the temperature chosen can
        // depend on it.
        ReasoningEffort effort = LlmWire.Effort(request, _settings);
        // When EffortValue yields null, the reasoning object is left out.
        if (LlmWire.EffortValue(effort) is { } effortValue)
            body["reasoning"] = new { effort = effortValue };

        double? temp = LlmWire.Temperature(request, _settings, effort);
        if (temp is not null)
            body["temperature"] = temp;

        if (_settings.MaxOutputTokens is { } mot)
            body["max_output_tokens"] = mot;

        // Verbosity and the answer format both sit under "text".
        var text = new Dictionary<string, object?>();
        if (LlmWire.VerbosityValue(LlmWire.Verbosity(request, _settings)) is { } verbosityValue)
            text["verbosity"] = verbosityValue;
        // Any other mode, or strict mode with an empty or blank schema text, adds no format.
        switch (_settings.SchemaMode)
        {
            case SchemaMode.JsonObject:
                text["format"] = new { type = "json_object" };
                break;
            // Parsing the schema makes it serialize as a JSON object rather than a string. The
            // Clone is needed because the document is disposed when this block ends, before the
            // body is serialized.
            case SchemaMode.JsonSchemaStrict when !string.IsNullOrWhiteSpace(request.JsonSchema):
            {
                using JsonDocument schema = JsonDocument.Parse(request.JsonSchema);
                text["format"] = new { type = "json_schema", name = request.SchemaName, strict = true, schema = schema.RootElement.Clone() };
                break;
            }
        }
        // An empty text object is not sent at all.
        if (text.Count > 0)
            body["text"] = text;

        return body;
    }

    /// <summary>Joins the output_text parts of the message items; a refusal part throws.</summary>
    private static string ExtractOutputText(string body)
    {
        using JsonDocument doc = LlmWire.ParseBody(body);
        JsonElement root = doc.RootElement;
        if (!root.TryGetProperty("output", out JsonElement output) || output.ValueKind != JsonValueKind.Array)
            throw new LlmException("Unexpected Responses format: 'output' is missing.", body);

        var sb = new StringBuilder();
        foreach (JsonElement item in output.EnumerateArray())
        {
            // Only items of type message that hold a content array are read; any other item is
            // skipped.
            if (!item.TryGetProperty("type", out JsonElement t) || t.GetString() != "message"
                || !item.TryGetProperty("content", out JsonElement content) || content.ValueKind != JsonValueKind.Array)
                continue;
            foreach (JsonElement part in content.EnumerateArray())
            {
                string? type = part.TryGetProperty("type", out JsonElement pt) ? pt.GetString() : null;
                // A refusal throws at once, even when text parts were already collected.
                if (type == "refusal")
                    throw new LlmException($"Model refused the request: {part.GetProperty("refusal").GetString()}", body);
                // Text parts are appended with no separator, across all message items in their
                // order.
                if (type == "output_text" && part.TryGetProperty("text", out JsonElement txt))
                    sb.Append(txt.GetString());
            }
        }

        // As with finish_reason=length: an empty, incomplete answer is an error of its own.
        if (sb.Length == 0 && root.TryGetProperty("status", out JsonElement st) && st.GetString() == "incomplete")
            throw new LlmException("Answer incomplete (status=incomplete). Increase MaxOutputTokens or lower ReasoningEffort.", body);

        // With no text and a status other than incomplete, an empty string is returned.
        return sb.ToString();
    }
}
