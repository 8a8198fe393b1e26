namespace DordeZo.Auth.Models;

/// <summary>
/// The signed-in user's tokens and profile. Changes go through <c>with</c>, so every update yields
/// a new session.
/// </summary>
/// <param name="IdToken">The ID token sent with each request.</param>
/// <param name="RefreshToken">The refresh token; "" when the sign-in gave none.</param>
/// <param name="Email">The account's email address.</param>
/// <param name="DisplayName">The account's display name, if any.</param>
/// <param name="Uid">The account's user id.</param>
/// <param name="IsMaster">Whether the server grants the account the master tier.</param>
/// <param name="StealthMode">The user's stealth-mode setting.</param>
public sealed record UserSession(
    string IdToken,
    string RefreshToken,
    string Email,
    string? DisplayName,
    string Uid,
    bool IsMaster,
    bool StealthMode)
{
    public bool EmailVerified { get; init; }

    /// <summary>Delegate when the session came from an access token.</summary>
    public SessionMode Mode { get; init; }

    public string? Username { get; init; }

    public string? Password { get; init; }
}
