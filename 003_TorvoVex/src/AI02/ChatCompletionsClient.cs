/*
 * Sends an LlmRequest to a Chat Completions endpoint and turns the reply into an LlmRawResponse.
 * BuildBody merges the request's messages and per-call overrides with LlmSettings into a JSON
 * body, and LlmWire.PostJsonAsync posts it. ExtractAssistantText then reads choices[0].message
 * from the returned body. The raw body is kept next to the extracted text, and every failure
 * raised here is an LlmException that carries that body.
 */
using System.Net.Http;
using System.Text.Json;

namespace TorvoVex.AI02;

/// <summary>Legacy client: Chat Completions API (<c>POST /v1/chat/completions</c>).</summary>
public sealed class ChatCompletionsClient : ILlmChatClient
{
    private readonly HttpClient _http;
    private readonly LlmSettings _settings;

    public ChatCompletionsClient(HttpClient http, LlmSettings settings)
    {
        _http = http;
        _settings = settings;
    }

    public async Task<LlmRawResponse> SendAsync(LlmRequest request, CancellationToken ct = default)
    {
        // PostJsonAsync throws on a non-success status, so ExtractAssistantText only ever parses
        // bodies from successful responses.
        string body = await LlmWire.PostJsonAsync(_http, _settings, BuildBody(request), ct).ConfigureAwait(false);
        return new LlmRawResponse(ExtractAssistantText(body), body);
    }

    // ---------------- Body builder (reasoning model dialect) ----------------

    private Dictionary<string, object?> BuildBody(LlmRequest request)
    {
        // Each message becomes {"role":…,"content":…}; RoleName maps any role other than System or
        // Assistant to "user".
        var messages = request.Messages.Select(m => new
        {
            role = LlmWire.RoleName(m.Role),
            content = m.Content,
        }).ToArray();

        // A dictionary is used so that optional fields are only added when they have a value: a
        // missing key is not serialized at all, whereas a null value would be sent as null.
        var body = new Dictionary<string, object?>
        {
            ["model"] = request.ModelOverride ?? _settings.Model,
            ["messages"] = messages,
        };

        // The effort is resolved once because Temperature needs it too. For example, settings
        // Temperature 0.7 with effort Low and OmitTemperatureWhenReasoning true produce no
        // temperature key.
        ReasoningEffort effort = LlmWire.Effort(request, _settings);
        string? effortValue = LlmWire.EffortValue(effort);
        if (effortValue is not null)
            body["reasoning_effort"] = effortValue;

        string? verbosityValue = LlmWire.VerbosityValue(LlmWire.Verbosity(request, _settings));
        if (verbosityValue is not null)
            body["verbosity"] = verbosityValue;

        double? temp = LlmWire.Temperature(request, _settings, effort);
        if (temp is not null)
            body["temperature"] = temp;

        // UseLegacyMaxTokensField only picks the field name; a null MaxOutputTokens sends neither
        // field.
        if (_settings.MaxOutputTokens is { } mot)
            body[_settings.UseLegacyMaxTokensField ? "max_tokens" : "max_completion_tokens"] = mot;

        // Any other mode, and JsonSchemaStrict with an empty or whitespace schema, adds no
        // response_format.
        switch (_settings.SchemaMode)
        {
            case SchemaMode.JsonObject:
                body["response_format"] = new { type = "json_object" };
                break;
            // Parsing embeds the schema as a JSON object rather than a quoted string, and invalid
            // schema JSON throws here, before any request is sent. Clone is needed because the
            // JsonDocument is disposed at the end of this block while the body still refers to the
            // element.
            case SchemaMode.JsonSchemaStrict when !string.IsNullOrWhiteSpace(request.JsonSchema):
            {
                using JsonDocument schema = JsonDocument.Parse(request.JsonSchema);
                body["response_format"] = new
                {
                    type = "json_schema",
                    json_schema = new
                    {
                        name = request.SchemaName,
                        strict = true,
                        schema = schema.RootElement.Clone(),
                    },
                };
                break;
            }
        }

        return body;
    }

    // ---------------- Response parsing ----------------

    private static string ExtractAssistantText(string body)
    {
        using JsonDocument doc = LlmWire.ParseBody(body);
        JsonElement root = doc.RootElement;

        // Missing choices, a non-array, an empty array or no message in the first choice all end
        // in the same LlmException.
        if (!root.TryGetProperty("choices", out JsonElement choices)
            || choices.ValueKind != JsonValueKind.Array
            || choices.GetArrayLength() == 0
            || !choices[0].TryGetProperty("message", out JsonElement message))
        {
            throw new LlmException("Unexpected Chat Completions format: 'choices[0].message' is missing.", body);
        }

        // A non-blank refusal string wins over any content that may be present.
        if (message.TryGetProperty("refusal", out JsonElement refusal)
            && refusal.ValueKind == JsonValueKind.String
            && !string.IsNullOrWhiteSpace(refusal.GetString()))
        {
            throw new LlmException($"Model refused the request: {refusal.GetString()}", body);
        }

        // Content that is missing, null or not a string becomes the empty string.
        string content = (message.TryGetProperty("content", out JsonElement c)
            && c.ValueKind == JsonValueKind.String)
                ? c.GetString() ?? string.Empty
                : string.Empty;

        // Reasoning models sometimes "eat" the whole token budget for reasoning ->
        // EMPTY answer with finish_reason=length. That must be a distinguishable error,
        // NOT "" into the schema validation.
        if (string.IsNullOrEmpty(content)
            && choices[0].TryGetProperty("finish_reason", out JsonElement fr)
            && fr.ValueKind == JsonValueKind.String && fr.GetString() == "length")
        {
            throw new LlmException(
                "Answer truncated (finish_reason=length). Increase MaxOutputTokens or lower ReasoningEffort.", body);
        }

        // Empty content with any other finish_reason, such as "stop", is returned as "".
        return content;
    }
}
