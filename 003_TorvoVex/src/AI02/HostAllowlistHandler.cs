using System.Net.Http;

namespace TorvoVex.AI02;

/// <summary>
/// Egress allowlist on the HTTP layer: only explicitly listed hosts are reachable,
/// anything else is rejected without ever leaving the process.
/// </summary>
public sealed class HostAllowlistHandler : DelegatingHandler
{
    private readonly HashSet<string> _allowed;

    public HostAllowlistHandler(IEnumerable<string> hosts, HttpMessageHandler inner) : base(inner)
    {
        // A null host list allows nothing; names compare case-insensitively.
        _allowed = new HashSet<string>(hosts ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);
    }

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
    {
        string? host = request.RequestUri?.Host;
        // Only the host is compared, not scheme or port; a relative URI has no host and is
        // blocked.
        if (host is null || !_allowed.Contains(host))
        {
            // Returned as a faulted task, so the error surfaces when the call is awaited.
            return Task.FromException<HttpResponseMessage>(
                new InvalidOperationException($"Egress blocked: host '{host}' is not on the allowlist."));
        }
        return base.SendAsync(request, ct);
    }
}
