namespace AuthClient;

/// <summary>
/// The tokens and profile of a password sign-in, as the accounts API returns them.
/// </summary>
internal sealed record TokenResponse(
    string IdToken,
    string RefreshToken,
    string Email,
    string? DisplayName,
    string LocalId,
    bool EmailVerified);
