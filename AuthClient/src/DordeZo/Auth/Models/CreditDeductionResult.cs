namespace DordeZo.Auth.Models;

/// <summary>
/// Outcome of a credit spend. RequestId is the key to poll for the spend's status.
/// </summary>
/// <param name="Success">Whether the spend was accepted.</param>
/// <param name="RequestId">The server's id for the spend.</param>
/// <param name="Balance">The balance after the spend, when known.</param>
/// <param name="ErrorMessage">Why the spend failed.</param>
public sealed record CreditDeductionResult(bool Success, string? RequestId, int? Balance, string? ErrorMessage)
{
    public CreditDeductionResult(bool success, string? errorMessage)
        : this(success, null, null, errorMessage)
    {
    }

    /// <summary>Set when the spend failed because the session's token is no longer accepted.</summary>
    public bool IsSessionExpired { get; init; }
}
