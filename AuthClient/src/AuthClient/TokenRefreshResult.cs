namespace AuthClient;

/// <summary>
/// Outcome of exchanging a refresh token: the new tokens and the account they belong to.
/// </summary>
internal sealed record TokenRefreshResult(bool Success, string? Error)
{
    public string? IdToken { get; init; }
    public string? RefreshToken { get; init; }
    public string? Email { get; init; }
    public string? DisplayName { get; init; }
    public string? LocalId { get; init; }
    public bool EmailVerified { get; init; }
}
