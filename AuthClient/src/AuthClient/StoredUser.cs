using System.Text.Json.Serialization;

namespace AuthClient;

/// <summary>
/// The token endpoint's answer to a refresh-token grant.
/// </summary>
internal sealed record StoredUser(
    [property: JsonPropertyName("id_token")] string IdToken,
    [property: JsonPropertyName("refresh_token")] string? RefreshToken);
