/*
 * Data types passed between callers and chat clients: conversation messages, a request with
 * optional per-call overrides, raw and structured results, and an exception that keeps the
 * provider's body for diagnosis.
 */
namespace TorvoVex.AI02;

// ---------------------------- Conversation ---------------------------

public sealed record ChatMessage(ChatRole Role, string Content)
{
    public static ChatMessage System(string c) => new(ChatRole.System, c);
    public static ChatMessage User(string c) => new(ChatRole.User, c);
    public static ChatMessage Assistant(string c) => new(ChatRole.Assistant, c);
}

// --------------------------- Request/response -------------------------

public sealed class LlmRequest
{
    /// <summary>
    /// Declared required, so an object initializer must set it.
    /// </summary>
    public required IReadOnlyList<ChatMessage> Messages { get; init; }

    /// <summary>JSON representation of the answer schema.</summary>
    public string? JsonSchema { get; init; }

    /// <summary>Schema name at the endpoint.</summary>
    public string SchemaName { get; init; } = "Response";

    /// <summary>Overrides the settings for this call only.</summary>
    public string? ModelOverride { get; init; }
    /// <summary>
    /// A null override falls back to the matching LlmSettings value through LlmWire's Effort,
    /// Verbosity and Temperature helpers.
    /// </summary>
    public double? TemperatureOverride { get; init; }
    public ReasoningEffort? ReasoningEffortOverride { get; init; }
    public Verbosity? VerbosityOverride { get; init; }
}

/// <summary>
/// Raw provider answer WITHOUT schema validation.
/// </summary>
public sealed record LlmRawResponse(string Text, string RawBody);

public sealed record StructuredResult(string Json, string PrettyJson, string RawBody, int Attempts);

public sealed class LlmException : Exception
{
    public string? ResponseBody { get; }
    /// <summary>
    /// ResponseBody stays null when no provider body is passed in.
    /// </summary>
    public LlmException(string message, string? responseBody = null, Exception? inner = null)
        : base(message, inner) { ResponseBody = responseBody; }
}
