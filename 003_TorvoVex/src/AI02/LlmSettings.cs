namespace TorvoVex.AI02;

/// <summary>
/// Connection and request defaults for the completions clients; Validate runs before any HTTP
/// handler is built.
/// </summary>
public sealed class LlmSettings
{
    /// <summary>Full URL of the endpoint that serves the Completions API of the provider.</summary>
    public string Endpoint { get; set; } = "";

    /// <summary>Model name.</summary>
    public string Model { get; set; } = "";

    /// <summary>Bearer API key.</summary>
    public string? ApiKey { get; set; }

    /// <summary>Sampling temperature; <c>null</c> means: do not transmit the field.</summary>
    public double? Temperature { get; set; }

    /// <summary>Reasoning effort of the model (for example: minimal, low, medium, high).</summary>
    public ReasoningEffort ReasoningEffort { get; set; }

    /// <summary>Verbosity hint of the provider (unset -&gt; no field).</summary>
    public Verbosity Verbosity { get; set; }

    /// <summary>Maximum number of output tokens; <c>null</c> -&gt; field not transmitted (endpoint default).</summary>
    public int? MaxOutputTokens { get; set; }

    /// <summary>If true, <c>max_tokens</c> (legacy) is used instead of <c>max_completion_tokens</c>.</summary>
    public bool UseLegacyMaxTokensField { get; set; }

    // ---------------- API dialect ----------------

    /// <summary>
    /// API dialect: Chat Completions (<c>/v1/chat/completions</c>) or Responses API (<c>/v1/responses</c>).
    /// </summary>
    public ApiFlavor ApiFlavor { get; set; }

    /// <summary>
    /// Responses only: store the response server-side (<c>store</c>). Default false (data minimization).
    /// </summary>
    public bool StoreResponses { get; set; }

    /// <summary>True -&gt; temperature is left out when a reasoning effort other than none is set.</summary>
    public bool OmitTemperatureWhenReasoning { get; set; } = true;

    /// <summary>How the answer schema is enforced against the endpoint (<c>response_format</c>). Default: strict schema (<see cref="TorvoVex.AI02.SchemaMode.JsonSchemaStrict"/>).</summary>
    public SchemaMode SchemaMode { get; set; } = SchemaMode.JsonSchemaStrict;

    // ---------------- network layer ----------------

    /// <summary>
    /// Proxy mode: <see cref="TorvoVex.AI02.ProxyMode.None"/> = direct connection,
    /// <see cref="TorvoVex.AI02.ProxyMode.Explicit"/> = explicit proxy with <see cref="ProxyUrl"/>,
    /// anything else = Windows system proxy.
    /// </summary>
    public ProxyMode ProxyMode { get; set; }

    /// <summary>Proxy URL, only for <see cref="TorvoVex.AI02.ProxyMode.Explicit"/> (e.g. <c>http://proxy.example:3128</c>).</summary>
    public string? ProxyUrl { get; set; }

    /// <summary>Proxy credentials (Explicit only); empty -&gt; default Windows credentials (NTLM/Kerberos).</summary>
    public string? ProxyUser { get; set; }
    /// <summary>
    /// Only read in Explicit mode when ProxyUser is non-empty; otherwise it is ignored.
    /// </summary>
    public string? ProxyPassword { get; set; }

    /// <summary>Thumbprint (hex; spaces and colons are ignored) of the expected root CA for TLS pinning; only used for chain validation errors.</summary>
    public string? PinnedCaThumbprint { get; set; }

    /// <summary>
    /// Egress allowlist: if true, only the host of <see cref="Endpoint"/>
    /// and <see cref="AllowedHosts"/> are reachable.
    /// </summary>
    public bool RestrictEgress { get; set; }
    /// <summary>
    /// Only read when RestrictEgress is true; matched case-insensitively, and the Endpoint host is
    /// always added.
    /// </summary>
    public List<string> AllowedHosts { get; set; } = new();

    // ---------------- repair loop ----------------

    /// <summary>
    /// Maximum number of repair attempts when the response does not validate against the schema.
    /// 0 = no retry.
    /// </summary>
    public int MaxRepairAttempts { get; set; } = 2;

    /// <summary>Timeout per call in seconds (reasoning responses can take long).</summary>
    public int TimeoutSeconds { get; set; } = 300;

    /// <summary>
    /// Minimal plausibility check BEFORE the first real call (on-prem canary: distinctive error FAST).
    /// </summary>
    public void Validate()
    {
        if (string.IsNullOrWhiteSpace(Endpoint))
            throw new InvalidOperationException("LlmSettings.Endpoint is not set. There is deliberately NO cloud fallback for on-prem.");
        // Relative URLs fail here, because the factory later reads the host with new
        // Uri(Endpoint).
        if (!Uri.TryCreate(Endpoint, UriKind.Absolute, out _))
            throw new InvalidOperationException($"LlmSettings.Endpoint '{Endpoint}' is not an absolute URL.");
        if (string.IsNullOrWhiteSpace(Model))
            throw new InvalidOperationException("LlmSettings.Model is not set.");
        if (ProxyMode == ProxyMode.Explicit && string.IsNullOrWhiteSpace(ProxyUrl))
            throw new InvalidOperationException("ProxyMode=Explicit, but ProxyUrl is empty.");
        // Null passes; both bounds are inclusive, so 0 and 2 are accepted.
        if (Temperature is < 0 or > 2)
            throw new InvalidOperationException("LlmSettings.Temperature must be between 0 and 2 (or null).");
        // Null passes, but 0 is rejected because it would leave no room for an answer.
        if (MaxOutputTokens is <= 0)
            throw new InvalidOperationException("LlmSettings.MaxOutputTokens must be > 0 (or null).");
        // TimeoutSeconds is not checked here; the factory falls back to 300 for values of 0 or
        // less.
        if (MaxRepairAttempts < 0)
            throw new InvalidOperationException("LlmSettings.MaxRepairAttempts must be >= 0.");
    }
}
