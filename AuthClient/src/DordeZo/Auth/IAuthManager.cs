using DordeZo.Auth.Models;

namespace DordeZo.Auth;

/// <summary>
/// Authentication manager.
/// Handles login, token refresh, profile updates, and session management.
/// </summary>
public interface IAuthManager
{
    /// <summary>
    /// Current authenticated session (or null if not logged in).
    /// </summary>
    UserSession? CurrentSession { get; }
    
    /// <summary>
    /// Adds a handler that is notified when the session changes.
    /// </summary>
    void AddSessionChangedHandler(EventHandler value);
    
    /// <summary>
    /// Removes a handler that was notified when the session changes.
    /// </summary>
    void RemoveSessionChangedHandler(EventHandler value);
    
    // ── Authentication ───────────────────────────────────────────────────
    
    /// <summary>
    /// Logs in with email and password.
    /// </summary>
    Task<AuthResult> LoginAsync(
        string email,
        string password,
        bool remember = false,
        CancellationToken ct = default);
    
    /// <summary>
    /// Logs in using a saved session.
    /// </summary>
    Task<AuthResult> LoginWithSavedSessionAsync(CancellationToken ct = default);
    
    /// <summary>
    /// Logs in using an access token.
    /// </summary>
    Task<AuthResult> LoginWithAccessTokenAsync(
        string token,
        bool remember = false,
        CancellationToken ct = default);
    
    /// <summary>
    /// Refreshes the access token using the refresh token.
    /// </summary>
    Task<AuthResult> RefreshTokenAsync(CancellationToken ct = default);
    
    /// <summary>
    /// Logs out and optionally clears the saved refresh token.
    /// </summary>
    Task LogoutAsync(bool clearRefreshToken = false);
    
    /// <summary>
    /// Checks if the current token is still valid.
    /// </summary>
    Task<bool> IsTokenValidAsync(CancellationToken ct = default);
    
    // ── User Profile ─────────────────────────────────────────────────────
    
    /// <summary>
    /// Updates the user's email address (requires current password for verification).
    /// </summary>
    Task<(bool Success, string? Error)> UpdateEmailAsync(
        string newEmail,
        string currentPassword,
        CancellationToken ct = default);
    
    /// <summary>
    /// Updates the user's first and last name.
    /// </summary>
    Task<(bool Success, string? Error)> UpdateProfileNamesAsync(
        string firstName,
        string lastName,
        CancellationToken ct = default);
    
    /// <summary>
    /// Changes the user's password.
    /// </summary>
    Task<(bool Success, string? Error)> ChangePasswordAsync(
        string currentPassword,
        string newPassword,
        CancellationToken ct = default);
    
    /// <summary>
    /// Re-authenticates with the current password.
    /// </summary>
    Task<(bool Success, string? Error)> ReauthenticateAsync(
        string currentPassword,
        CancellationToken ct = default);
    
    // ── Credits and Billing ──────────────────────────────────────────────
    
    /// <summary>
    /// Gets the user's current credit balance.
    /// </summary>
    Task<int?> GetCreditsAsync(bool forceRefresh = false, CancellationToken ct = default);
    
    /// <summary>
    /// Checks if the user has enough credits for a specific action.
    /// </summary>
    /// <param name="actionKey">Action key.</param>
    /// <param name="amount">Specific amount to check.</param>
    Task<(bool HasEnough, int? Balance, int? Cost)> CheckCreditForActionAsync(
        string actionKey,
        int? amount = null,
        CancellationToken ct = default);
    
    /// <summary>
    /// Deducts credits for a service action.
    /// </summary>
    /// <param name="actionKey">Action key.</param>
    /// <param name="amount">Specific amount to deduct.</param>
    Task<CreditDeductionResult> SpendCreditsAsync(
        string actionKey,
        int? amount = null,
        CancellationToken ct = default);
    
    /// <summary>
    /// Refunds credits for a previous deduction.
    /// </summary>
    Task<(bool Success, string? Error)> RefundCreditsAsync(
        string requestId,
        string? reason = null,
        CancellationToken ct = default);
    
    // ── Access Tokens ────────────────────────────────────────────────────
    
    /// <summary>
    /// Generates an access token.
    /// </summary>
    Task<(bool Success, AccessToken? Token, string? Error)> GenerateAccessTokenAsync(
        int durationMinutes,
        bool singleUse,
        int? reuseLimit = null,
        CancellationToken ct = default);
    
    /// <summary>
    /// Lists all access tokens for the current user.
    /// </summary>
    Task<(bool Success, IReadOnlyList<AccessToken>? Tokens, string? Error)> ListAccessTokensAsync(
        CancellationToken ct = default);
    
    /// <summary>
    /// Revokes an access token.
    /// </summary>
    Task<(bool Success, string? Error)> RevokeAccessTokenAsync(
        string tokenId,
        CancellationToken ct = default);
}
