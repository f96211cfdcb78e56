namespace TorvoVex.AI02;

/// <summary>
/// Returns the extracted answer text together with the raw provider body.
/// </summary>
public interface ILlmChatClient
{
    /// <summary>Sends a request and returns the answer text.</summary>
    Task<LlmRawResponse> SendAsync(LlmRequest request, CancellationToken ct = default);
}
