namespace AuthClient;

/// <summary>
/// Service settings for <see cref="AuthManager"/>.
/// </summary>
public sealed class AuthOptions
{
    /// <summary>The web API key, sent as the key query parameter.</summary>
    public string? ApiKey { get; set; }

    public string? ProjectId { get; set; }

    /// <summary>Base URL of the billing service (consume, refund and status calls).</summary>
    public string BillingV2Url { get; set; } = "";

    /// <summary>Optional named settings, such as default_credit_cost.</summary>
    public Dictionary<string, string> Settings { get; set; } = new();

    public string? GetSetting(string key) => Settings.TryGetValue(key, out var value) ? value : null;

    /// <summary>The client id that ends the API URLs, which is the API key.</summary>
    public string GetClientId() => ApiKey ?? "";
}
