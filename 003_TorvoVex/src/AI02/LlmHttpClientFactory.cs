using System.Net;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace TorvoVex.AI02;

/// <summary>
/// Shared on-prem HTTP layer for the completions clients: Windows system proxy
/// (WinHTTP via <c>UseProxy=true</c> + <c>DefaultProxyCredentials</c>), optional
/// CA pinning, and egress allowlist. Build once, use for a client.
/// </summary>
public sealed class LlmHttpClientFactory
{
    public HttpClient Create(LlmSettings s)
    {
        // Bad settings fail here, before any handler or socket exists.
        s.Validate();

        // Redirects stay off because the handler would follow them below the allowlist handler and
        // could reach an unlisted host. Recycling pooled connections every 5 minutes lets a
        // long-lived client pick up DNS changes.
        var handler = new SocketsHttpHandler
        {
            PooledConnectionLifetime = TimeSpan.FromMinutes(5),
            AutomaticDecompression = DecompressionMethods.All,
            AllowAutoRedirect = false, // never blindly, towards the allowlist!
        };
        ConfigureProxy(handler, s);
        ConfigureCertificates(handler, s);

        HttpMessageHandler pipeline = handler;
        if (s.RestrictEgress)
        {
            // Copies the list so the settings are not mutated; the endpoint host is added once to
            // keep the endpoint reachable.
            var hosts = new List<string>(s.AllowedHosts);
            string endpointHost = new Uri(s.Endpoint).Host;
            if (!hosts.Contains(endpointHost, StringComparer.OrdinalIgnoreCase))
                hosts.Add(endpointHost);
            pipeline = new HostAllowlistHandler(hosts, handler);
        }

        // Disposing the client also disposes the allowlist handler and the sockets handler.
        var client = new HttpClient(pipeline, disposeHandler: true)
        {
            Timeout = TimeSpan.FromSeconds(s.TimeoutSeconds > 0 ? s.TimeoutSeconds : 300),
        };
        client.DefaultRequestHeaders.UserAgent.ParseAdd("Demo-AI4Lansavex/1.0");
        return client;
    }

    private static void ConfigureProxy(SocketsHttpHandler h, LlmSettings s)
    {
        switch (s.ProxyMode)
        {
            case ProxyMode.None:
                h.UseProxy = false;
                break;

            case ProxyMode.Explicit:
                h.UseProxy = true;
                // Local addresses bypass the proxy. An empty ProxyUser means the process's default
                // credentials are used and ProxyPassword is ignored.
                h.Proxy = new WebProxy(s.ProxyUrl!) { BypassProxyOnLocal = true, Credentials =
                    string.IsNullOrEmpty(s.ProxyUser)
                        ? CredentialCache.DefaultCredentials
                        : new NetworkCredential(s.ProxyUser, s.ProxyPassword) };
                break;

            default: // Windows system proxy
                // UseProxy without a Proxy object makes the handler use the system proxy.
                h.UseProxy = true;
                h.DefaultProxyCredentials = CredentialCache.DefaultCredentials; // NTLM/Kerberos to 407
                break;
        }
    }

    private static void ConfigureCertificates(SocketsHttpHandler h, LlmSettings s)
    {
        // Without a pin, plain default validation applies.
        if (string.IsNullOrWhiteSpace(s.PinnedCaThumbprint)) return;
        // Only spaces and colons are stripped; case is handled by the comparison below.
        string expected = s.PinnedCaThumbprint.Replace(" ", "").Replace(":", "");

        // Default chain validation stays on; pinning only hardens into a CA trust error:
        // the chain top (root) must have exactly the expected thumbprint.
        h.SslOptions.RemoteCertificateValidationCallback =
            (_, _, chain, errors) =>
            {
                // A fully valid chain is accepted without checking the pin; the pin only rescues
                // chain errors.
                if (errors == SslPolicyErrors.None) return true;
                // Name mismatch, a missing certificate, or chain errors combined with another flag
                // are rejected.
                if (errors != SslPolicyErrors.RemoteCertificateChainErrors || chain is null) return false;

                // A private on-prem root CA typically does not appear in the OS trust store, so chain building
                // flags exactly UntrustedRoot. That is expected here and TOLERATED, but only then;
                // every other status (expired, signature error, revocation, ...) keeps the rejection.
                foreach (X509ChainStatus status in chain.ChainStatus)
                {
                    bool tolerated = status.Status == X509ChainStatusFlags.NoError
                                     || status.Status == X509ChainStatusFlags.UntrustedRoot; // private root CA only
                    if (!tolerated) return false;
                }

                var elements = chain.ChainElements;
                if (elements.Count == 0) return false;
                // The last chain element is the root.
                string actual = elements[^1].Certificate.Thumbprint;
                return string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase);
            };
    }
}
