namespace DordeZo.Auth.Models;

/// <summary>
/// Represents an access token with its properties.
/// </summary>
/// <param name="TokenId">The unique identifier for the token.</param>
/// <param name="Code">The code associated with the token.</param>
/// <param name="DurationMinutes">The duration of access in minutes.</param>
/// <param name="SingleUse">Whether the token is single-use only.</param>
/// <param name="ReuseLimit">Maximum number of reuses.</param>
/// <param name="Status">Current status of the token.</param>
/// <param name="CreatedAt">When the token was created.</param>
/// <param name="ExpiresAt">When the token expires.</param>
/// <param name="UsesRemaining">Remaining uses for multi-use tokens.</param>
/// <param name="MaxUses">Maximum allowed uses for multi-use tokens.</param>
public sealed record AccessToken(
    string TokenId,
    string Code,
    int DurationMinutes,
    bool SingleUse,
    int? ReuseLimit = null,
    string? Status = null,
    DateTime? CreatedAt = null,
    DateTime? ExpiresAt = null,
    int? UsesRemaining = null,
    int? MaxUses = null)
{
    /// <summary>
    /// An access token as the token functions describe it: the duration comes in hours and the
    /// token's validity as a flag.
    /// </summary>
    public AccessToken(string token, string jwt, string uid, int durationHours, DateTime? expiresAt, bool singleUse, bool IsInvalid)
        : this(token, jwt, durationHours * 60, singleUse, ExpiresAt: expiresAt)
    {
        UserId = uid;
        this.IsInvalid = IsInvalid;
    }

    /// <summary>The user the token was issued for.</summary>
    public string? UserId { get; init; }

    /// <summary>Whether the server reports the token as no longer valid.</summary>
    public bool IsInvalid { get; init; }
}
