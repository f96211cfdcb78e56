/*
 * Shared helpers for the completions client. They resolve per-request overrides against settings,
 * map enums to wire strings (null meaning leave the field out), send the POST with the bearer key,
 * and parse the reply, turning HTTP and JSON failures into LlmException.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;

namespace TorvoVex.AI02;

/// <summary>Common building blocks of the Completions clients.</summary>
internal static class LlmWire
{
    /// <summary>
    /// A non-null request override always wins over the settings value.
    /// </summary>
    public static ReasoningEffort Effort(LlmRequest r, LlmSettings s) => r.ReasoningEffortOverride ?? s.ReasoningEffort;
    public static Verbosity Verbosity(LlmRequest r, LlmSettings s) => r.VerbosityOverride ?? s.Verbosity;

    /// <summary>Temperature only if set (<c>null</c> -&gt; field not transmitted).</summary>
    public static double? Temperature(LlmRequest r, LlmSettings s, ReasoningEffort effort)
    {
        // Example: override 0.2 with effort Medium and OmitTemperatureWhenReasoning true gives
        // null. The same override with effort Default or None gives 0.2.
        double? t = r.TemperatureOverride ?? s.Temperature;
        if (t is null) return null;
        return effort is not (ReasoningEffort.Default or ReasoningEffort.None) && s.OmitTemperatureWhenReasoning ? null : t;
    }

    /// <summary>
    /// Default, and any value not listed, maps to null, so no reasoning_effort is sent; None is
    /// sent explicitly as "none".
    /// </summary>
    public static string? EffortValue(ReasoningEffort e) => e switch
    {
        ReasoningEffort.None => "none",
        ReasoningEffort.Minimal => "minimal",
        ReasoningEffort.Low => "low",
        ReasoningEffort.Medium => "medium",
        ReasoningEffort.High => "high",
        ReasoningEffort.XHigh => "xhigh",
        _ => null,
    };

    public static string? VerbosityValue(Verbosity v) => v switch
    {
        TorvoVex.AI02.Verbosity.Low => "low",
        TorvoVex.AI02.Verbosity.Medium => "medium",
        TorvoVex.AI02.Verbosity.High => "high",
        _ => null,
    };

    /// <summary>
    /// Every role other than System and Assistant, including User, is sent as "user".
    /// </summary>
    public static string RoleName(ChatRole r) => r switch
    {
        ChatRole.System => "system",
        ChatRole.Assistant => "assistant",
        _ => "user",
    };

    /// <summary>
    /// POST + API key + error handling (<see cref="LlmException"/> with body).
    /// </summary>
    public static async Task<string> PostJsonAsync(HttpClient http, LlmSettings s, object body, CancellationToken ct)
    {
        string payload = JsonSerializer.Serialize(body);
        // Posts to s.Endpoint as given, so Endpoint must be the full URL of the completions route.
        using var httpReq = new HttpRequestMessage(HttpMethod.Post, s.Endpoint)
        {
            Content = new StringContent(payload, System.Text.Encoding.UTF8, "application/json"),
        };
        // With a blank ApiKey no Authorization header is sent.
        if (!string.IsNullOrWhiteSpace(s.ApiKey))
            httpReq.Headers.Authorization = new AuthenticationHeaderValue("Bearer", s.ApiKey);

        // ResponseHeadersRead returns as soon as the headers arrive; the body is then read in full
        // on the next line before the response is disposed.
        using var resp = await http.SendAsync(httpReq, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
        string respText = await resp.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
        // The error body goes both into the message text and into ResponseBody.
        if (!resp.IsSuccessStatusCode)
        {
            throw new LlmException(
                $"LLM error {(int)resp.StatusCode} ({resp.StatusCode}) from {s.Endpoint}: {respText}",
                respText);
        }
        return respText;
    }

    public static JsonDocument ParseBody(string body)
    {
        // A JsonException is wrapped so callers only need to handle LlmException. The caller owns
        // and must dispose the returned document.
        try { return JsonDocument.Parse(body); }
        catch (JsonException ex) { throw new LlmException("Provider response is not valid JSON.", body, ex); }
    }
}
