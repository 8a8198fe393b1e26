/*
 * Signs users in against a remote identity REST API and keeps one in-memory UserSession, which
 * login, token refresh, profile updates, credit billing and access-token management all read and
 * replace. Sessions start from email and password, from a refresh token in the secure credential
 * store, or from a raw ID token. Later calls reuse that session's ID token as a bearer token. Most
 * HTTP calls go through one retry pipeline, which builds a new request on each attempt. Listeners
 * registered through the add and remove methods are raised after each successful login, and the
 * credential store keeps refresh material across runs until a logout with device release deletes
 * it.
 */
using App.Text;
using DordeZo.Auth;
using DordeZo.Auth.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Polly;
using Polly.Retry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace AuthClient;

/// <summary>
/// Authentication manager that wraps the identity REST API (HTTP, Polly retry)
/// and exposes a session-centric API for client applications.
/// </summary>
public sealed partial class AuthManager : IAuthManager, IDisposable
{
    // ==================== Constants ====================

    private const string AuthBaseUrl = "https://identitytoolkit.googleapis.com/v1";
    private const string TokenBaseUrl = "https://securetoken.googleapis.com/v1";
    private const string FirestoreBaseUrl = "https://firestore.googleapis.com/v1";
    private const string FunctionsRegion = "us-central1";

    /// <summary>
    /// Keys under which values are kept in the secure credential store; CredKeyRefreshToken is the
    /// one the login, restore and refresh paths read or write.
    /// </summary>
    private const string CredKeyRefreshToken = "refresh_token";
    private const string CredKeyUserEmail = "user_email";
    private const string CredKeyUserPassword = "user_password";

    // ==================== Fields ====================

    private readonly AuthOptions _credentialsProvider;
    private readonly HttpClient httpClient;
    /// <summary>True when the constructor created httpClient, so Dispose must release it.</summary>
    private readonly bool ownsHttpClient;
    /// <summary>
    /// Persistent store shared across runs: a refresh token saved here is what
    /// LoginWithSavedSessionAsync and RefreshTokenAsync read back.
    /// </summary>
    private readonly ISecureCredentialStore _credentialStore;
    private readonly ILogger<AuthManager> logger;
    private readonly DeviceInfo DeviceInfo2;
    /// <summary>
    /// Retry pipeline for HTTP sends, built in the constructor: up to three retries after the first
    /// try, so at most four sends, with waits of 1 s, 2 s and 4 s between them. It retries on
    /// HttpRequestException, TaskCanceledException or a status in RetryStatusCodes; any other
    /// outcome is returned as is.
    /// </summary>
    private readonly ResiliencePipeline<HttpResponseMessage> _resiliencePipeline;

    /// <summary>
    /// Null means no session; login paths replace it with a new record and update paths copy it
    /// with a `with` expression.
    /// </summary>
    private UserSession? CurrentSession;
    /// <summary>
    /// Last balance read by GetCreditsAsync, reused until forceRefresh is passed or ClearSession
    /// resets it to null.
    /// </summary>
    private int? cachedCreditCost;
    /// <summary>
    /// Created with an initial and a maximum count of one, so at most one caller can hold it at a
    /// time.
    /// </summary>
    private readonly SemaphoreSlim gate = new(1, 1);
    private readonly ConcurrentDictionary<string, string> pendingTokens = new();

    /// <summary>
    /// Backing delegate for session listeners; it is changed only through compare-and-swap in the
    /// two methods below, and invokers read it once with ?. so a concurrent removal cannot null it
    /// mid-call.
    /// </summary>
    private EventHandler? SessionChanged;

    /// <summary>
    /// Adds a listener without a lock: it builds the combined delegate from the value it read and
    /// swaps it in only if the field still holds that value, looping when another thread changed it
    /// in between so no concurrent add or remove is lost.
    /// </summary>
    public void AddSessionChangedHandler(EventHandler handler)
    {
        EventHandler? observed = SessionChanged;
        EventHandler? expected;
        do
        {
            expected = observed;
            var combined = (EventHandler?)Delegate.Combine(expected, handler);
            observed = Interlocked.CompareExchange(ref SessionChanged, combined, expected);
        }
        while (observed != expected);
    }

    /// <summary>
    /// Mirror of the add method using Delegate.Remove; removing a handler that is not registered
    /// leaves the delegate unchanged and the loop ends after one pass.
    /// </summary>
    public void RemoveSessionChangedHandler(EventHandler handler)
    {
        EventHandler? observed = SessionChanged;
        EventHandler? expected;
        do
        {
            expected = observed;
            var reduced = (EventHandler?)Delegate.Remove(expected, handler);
            observed = Interlocked.CompareExchange(ref SessionChanged, reduced, expected);
        }
        while (observed != expected);
    }

    // ==================== Constructor ====================

    /// <summary>
    /// Initialises a new <see cref="AuthManager"/>.
    /// </summary>
    /// <param name="options">Service settings.</param>
    /// <param name="credentialStore">Secure store for refresh tokens.</param>
    /// <param name="logger">Logger instance.</param>
    /// <param name="httpClient">
    /// Optional <see cref="HttpClient"/>. When <c>null</c> a new instance is created internally.
    /// </param>
    public AuthManager(
        IOptions<AuthOptions> options,
        ISecureCredentialStore credentialStore,
        ILogger<AuthManager> logger,
        HttpClient? httpClient = null)
    {
        _credentialsProvider = options.Value;
        _credentialStore      = credentialStore;
        this.logger           = logger;
        // ownsHttpClient records whether the client was created here, so a caller-supplied
        // HttpClient is never marked for disposal by this class.
        this.httpClient       = httpClient ?? new HttpClient();
        ownsHttpClient        = httpClient is null;
        // The device info is gathered once per instance and kept for the object's lifetime.
        DeviceInfo2           = DeviceFingerprint.GetDeviceInfo(logger);

        // Polly v8 resilience pipeline: 3 attempts, exponential back-off (1 s, 2 s, 4 s)
        _resiliencePipeline = new ResiliencePipelineBuilder<HttpResponseMessage>()
            .AddRetry(new RetryStrategyOptions<HttpResponseMessage>
            {
                MaxRetryAttempts = 3,
                Delay            = TimeSpan.FromSeconds(1),
                BackoffType      = DelayBackoffType.Exponential,
                ShouldHandle     = args =>
                    ValueTask.FromResult(
                        args.Outcome.Exception is HttpRequestException or TaskCanceledException ||
                        (args.Outcome.Result is { } r && RetryStatusCodes.Contains(r.StatusCode))),
                OnRetry          = OnRetryAsync
            })
            .Build();

        // Missing settings are only logged; construction continues and later calls that build URLs
        // from them run with empty values.
        if (string.IsNullOrEmpty(_credentialsProvider.ApiKey))
            this.logger.LogError(AuthStrings.GetString86());
        if (string.IsNullOrEmpty(_credentialsProvider.ProjectId))
            this.logger.LogError(AuthStrings.GetString86());

        // Any value stored under this key is removed every time an instance is constructed, before
        // any login runs.
        if (_credentialStore.Exists(AuthStrings.GetString87()))
        {
            _credentialStore.Delete(AuthStrings.GetString87());
        }
    }

    // ==================== Public API ====================

    /// <inheritdoc />
    public bool HasSession => CurrentSession is not null;

    /// <inheritdoc />
    UserSession? IAuthManager.CurrentSession => CurrentSession;

    /// <inheritdoc />
    public SessionMode CurrentMode => CurrentSession?.Mode ?? SessionMode.Primary;

    /// <inheritdoc />
    public bool HasSavedSession => _credentialStore.Exists(AuthStrings.GetString88());

    /// <summary>
    /// Logs in with an administrator's email and password,
    /// then persists the refresh token.
    /// </summary>
    public async Task<AuthResult> LoginAsync(
        string email,
        string password,
        bool stealthMode = false,
        CancellationToken cancellationToken = default)
    {
        // Any exception from the steps below is logged and turned into a message by
        // GetFirebaseError, so callers get an AuthResult rather than a throw.
        try
        {
            logger.LogInformation("Admin login requested for: {Email}", email);

            // A null result means the credentials were rejected; that case gets its own message
            // instead of going through GetFirebaseError.
            var token = await SignInWithPasswordAsync(email, password, cancellationToken);
            if (token is null)
                return AuthResult.Failure("Invalid email or password");

            // Runs before the admin check, with the freshly issued ID token and user id.
            await HealAccountOnLoginAsync(token.IdToken, token.LocalId, cancellationToken);

            // Read before PersistSessionAsync runs, so isNewDevice reflects the store as it was
            // before this login.
            var existingRefreshToken = _credentialStore.Exists(CredKeyRefreshToken);

            // An account without admin access gets no session: CurrentSession is left as it was
            // and nothing is persisted.
            var (hasAdmin, isMaster) = await CheckMasterAccessAsync(token.IdToken, token.LocalId, cancellationToken);
            if (!hasAdmin)
                return AuthResult.Failure("No admin access for this account");

            CurrentSession = new UserSession(
                token.IdToken,
                token.RefreshToken,
                token.Email,
                token.DisplayName,
                token.LocalId,
                isMaster,
                stealthMode)
            {
                EmailVerified = token.EmailVerified
            };

            // The session is set before persisting, so HasSession is already true while
            // PersistSessionAsync runs and also if it throws into the catch below.
            await PersistSessionAsync(token, stealthMode, cancellationToken);

            logger.LogInformation("Admin login successful: {Email}", email);
            // Listeners run only after the session is built and persisted.
            SessionChanged?.Invoke(this, EventArgs.Empty);
            return AuthResult.SuccessResult(CurrentSession, isNewDevice: !existingRefreshToken, isAdminLogin: true);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Admin login failed");
            return AuthResult.Failure(GetFirebaseError(ex));
        }
    }

    /// <summary>
    /// Restores the session from the stored refresh token.
    /// </summary>
    public async Task<AuthResult> LoginWithSavedSessionAsync(
        CancellationToken cancellationToken = default)
    {
        // Loaded first so that an empty store fails fast, even when a session is already active.
        var refreshToken = _credentialStore.Load(CredKeyRefreshToken);
        if (string.IsNullOrEmpty(refreshToken))
            return AuthResult.Failure("No stored refresh token found");

        // An active session is returned as is, with no network call and no SessionChanged event.
        if (CurrentSession != null)
            return AuthResult.SuccessResult(CurrentSession);

        // Awaited outside the try below, so an exception from it reaches the caller instead of
        // becoming a failure result.
        await HealLegacyCredentialsAsync(cancellationToken);

        try
        {
            // The stored refresh token is exchanged for a new ID token; a failed exchange returns
            // its error or a default message.
            var tokenResult = await RefreshIdTokenAsync(refreshToken, cancellationToken);
            if (!tokenResult.Success)
                return AuthResult.Failure(tokenResult.Error ?? "Failed to refresh token");

            // Only the master flag is used here; unlike LoginAsync, a restored session is not
            // rejected when admin access is missing.
            var (_, isMaster) = await CheckMasterAccessAsync(tokenResult.IdToken!, tokenResult.LocalId!, cancellationToken);

            bool storedStealthMode = false;
            // Stealth mode comes from the user info; only a JSON literal true turns it on, and a
            // lookup error is logged while the value stays false.
            try
            {
                var userInfo = await GetUserInfoAsync(tokenResult.IdToken!, cancellationToken);
                if (userInfo?.RootElement.TryGetProperty("stealth_mode", out var stealthProp) == true)
                    storedStealthMode = stealthProp.ValueKind == JsonValueKind.True;
            }
            catch (Exception ex)
            {
                logger.LogWarning(ex, "Failed to retrieve stealth mode from Firestore, defaulting to false");
            }

            CurrentSession = new UserSession(
                tokenResult.IdToken!,
                tokenResult.RefreshToken!,
                tokenResult.Email!,
                tokenResult.DisplayName,
                tokenResult.LocalId!,
                isMaster,
                storedStealthMode
            ) { EmailVerified = tokenResult.EmailVerified };

            // The restored session is not persisted again; only listeners are told.
            SessionChanged?.Invoke(this, EventArgs.Empty);
            return AuthResult.SuccessResult(CurrentSession);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Failed to restore session");
            // Every exception in the restore path gets this one message, whatever its cause.
            return AuthResult.Failure("Session expired. Please log in again.");
        }
    }

    /// <summary>
    /// Signs in using a raw Firebase ID token — no email/password required.
    /// </summary>
    public async Task<AuthResult> LoginWithAccessTokenAsync(
        string idToken,
        bool stealthMode = false,
        CancellationToken cancellationToken = default)
    {
        // The ID token itself is validated by looking up the user; a null reply, a missing users
        // property or an empty array all fail with the same message.
        var userInfoEnv = await GetUserInfoAsync(idToken, cancellationToken);
        if (userInfoEnv is null || !userInfoEnv.RootElement.TryGetProperty("users", out var usersEl) || usersEl.GetArrayLength() == 0)
            return AuthResult.Failure("Invalid or expired ID token");

        // Only the first user in the array is read. GetProperty throws if email or localId is
        // absent, and this method has no catch, so that exception reaches the caller.
        var user    = usersEl[0];
        var email   = user.GetProperty("email").GetString() ?? "";
        var localId = user.GetProperty("localId").GetString() ?? "";
        var name    = user.TryGetProperty("displayName", out var n) ? n.GetString() : null;

        string? refreshToken = null;
        if (user.TryGetProperty("refreshToken", out var rt))
            refreshToken = rt.GetString();

        // Admin access is required here just as in LoginAsync.
        var (hasAdmin, isMaster) = await CheckMasterAccessAsync(idToken, localId, cancellationToken);
        if (!hasAdmin)
            return AuthResult.Failure("No admin access for this account");

        // With no refresh token in the response, the session holds "". A session from an access
        // token is a delegate session.
        CurrentSession = new UserSession(idToken, refreshToken ?? "", email, name, localId, isMaster, stealthMode) { Mode = SessionMode.Delegate };

        // A token is saved only when the lookup returned a non-empty one; otherwise the store
        // keeps whatever refresh token it held before.
        if (!string.IsNullOrEmpty(refreshToken))
            _credentialStore.Save(CredKeyRefreshToken, refreshToken);

        logger.LogInformation("Admin login via access token successful: {Email}", email);
        SessionChanged?.Invoke(this, EventArgs.Empty);
        // isNewDevice here reports whether the lookup reply carried a refresh token, not what the
        // store held earlier.
        return AuthResult.SuccessResult(CurrentSession, isNewDevice: refreshToken is not null, isAdminLogin: true);
    }

    /// <inheritdoc />
    public async Task<AuthResult> RefreshTokenAsync(CancellationToken cancellationToken = default)
    {
        if (CurrentSession is null)
            return AuthResult.Failure("No active session");

        // The refresh token comes from the credential store, not from CurrentSession.RefreshToken,
        // so a session created with "" can still refresh when the store has a token.
        var refreshToken = _credentialStore.Load(CredKeyRefreshToken);
        if (string.IsNullOrEmpty(refreshToken))
            return AuthResult.Failure("No refresh token available");

        var result = await RefreshIdTokenAsync(refreshToken, cancellationToken);
        if (!result.Success)
        {
            logger.LogWarning("Token refresh failed: {Error}", result.Error);
            return AuthResult.Failure(result.Error ?? "Token refresh failed");
        }

        // A refresh keeps the session even if admin access is gone; only the master flag is
        // updated.
        var (_, isMaster) = await CheckMasterAccessAsync(result.IdToken!, result.LocalId!, cancellationToken);

        bool stealthMode = false;
        // Stealth mode prefers the server value; when the property is missing or the lookup
        // throws, the current session's flag is carried over.
        try
        {
            var userInfo = await GetUserInfoAsync(result.IdToken!, cancellationToken);
            if (userInfo?.RootElement.TryGetProperty("stealth_mode", out var stealthProp) == true)
                stealthMode = stealthProp.ValueKind == JsonValueKind.True;
            else
                stealthMode = CurrentSession.StealthMode;
        }
        catch
        {
            stealthMode = CurrentSession.StealthMode;
        }

        // The arguments are evaluated before the assignment, so CurrentSession.Email still names
        // the old session; a missing new refresh token falls back to the stored one.
        CurrentSession = new UserSession(
            result.IdToken!, result.RefreshToken ?? refreshToken,
            result.Email ?? CurrentSession.Email, result.DisplayName,
            result.LocalId!, isMaster, stealthMode
        ) { EmailVerified = result.EmailVerified };

        // Runs after the in-memory swap; this path raises no SessionChanged event.
        await UpdateSessionInFirestoreAsync(CurrentSession, stealthMode, cancellationToken);
        return AuthResult.SuccessResult(CurrentSession);
    }

    /// <inheritdoc />
    public Task LogoutAsync(bool releaseDevice = false)
    {
        // Logout is synchronous; the returned task is already complete.
        ClearSession(releaseDevice);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Drops the in-memory session and the cached balance; stored credentials are deleted only when
    /// releaseDevice is true, so a plain logout still lets a later restore work from what stays in
    /// the store.
    /// </summary>
    private void ClearSession(bool releaseDevice)
    {
        CurrentSession = null;
        cachedCreditCost = null;
        if (releaseDevice)
        {
            _credentialStore.Delete(AuthStrings.GetString88());
            _credentialStore.Delete(AuthStrings.GetString89());
            _credentialStore.Delete(AuthStrings.GetString87());
        }
        logger.LogInformation(AuthStrings.GetString90());
    }

    /// <inheritdoc />
    public async Task<bool> IsTokenValidAsync(CancellationToken cancellationToken = default)
    {
        if (CurrentSession is null)
            return false;
        // With a session present, validity is whatever EnsureValidTokenAsync reports, which may
        // involve its own network work.
        return await EnsureValidTokenAsync(cancellationToken);
    }

    /// <summary>
    /// Updates the email address for the currently authenticated account via the Auth REST API.
    /// </summary>
    public async Task<(bool Success, string? Error)> UpdateEmailAsync(
        string email, string currentPassword, CancellationToken cancellationToken = default)
    {
        if (CurrentSession == null)
            return (false, "Not authenticated");

        try
        {
            // The current password is confirmed by a fresh sign-in before the change is sent; a
            // null result stops here with no update request.
            var verified = await SignInWithPasswordAsync(CurrentSession.Email, currentPassword, cancellationToken);
            if (verified is null)
                return (false, "Current password is incorrect");

            // Each attempt sends a request of its own: a sent request cannot be sent again.
            var session = CurrentSession;
            using var response = await _resiliencePipeline.ExecuteAsync(async ct =>
            {
                using var request = new HttpRequestMessage(HttpMethod.Post,
                    $"{AuthBaseUrl}/accounts:update?key={_credentialsProvider.ApiKey}");
                request.Headers.Add("Authorization", $"Bearer {session.IdToken}");
                request.Content = new StringContent(
                    JsonSerializer.Serialize(new { idToken = session.IdToken, email, returnSecureToken = true }),
                    Encoding.UTF8, "application/json");
                return await httpClient.SendAsync(request, ct);
            }, cancellationToken);
            // The body is read before the status check so a failure response can be logged in
            // full.
            var content = await response.Content.ReadAsStringAsync(cancellationToken);

            if (!response.IsSuccessStatusCode)
            {
                logger.LogError("Update email failed: {Content}", content);
                return (false, "Update failed");
            }

            // A successful update answers with a new ID token, which replaces the old one;
            // GetProperty throws if it is missing and the catch below turns that into an error.
            var doc = JsonDocument.Parse(content);
            var newToken = doc.RootElement.GetProperty("idToken").GetString()!;

            // The `with` copy keeps every other session field, including the refresh token, and
            // changes only email and ID token.
            CurrentSession = CurrentSession with { Email = email, IdToken = newToken };
            // The persisted record carries no display name and an email-verified flag of false for
            // the new address.
            await PersistSessionAsync(new TokenResponse(newToken, CurrentSession.RefreshToken ?? "", email, null, CurrentSession.Uid, false), CurrentSession.StealthMode, cancellationToken);

            logger.LogInformation("Email updated successfully");
            return (true, null);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Update email failed");
            return (false, GetFirebaseError(ex));
        }
    }

    /// <summary>
    /// Sets the display name to first and last name joined by a space and trimmed, so "Ana" and ""
    /// give "Ana" and two empty names give "". Uses the same update call and token handling as
    /// UpdateEmailAsync, but needs no password check.
    /// </summary>
    public async Task<(bool Success, string? Error)> UpdateProfileNamesAsync(
        string firstName, string lastName, CancellationToken cancellationToken = default)
    {
        if (CurrentSession == null) return (false, "Not authenticated");
        try
        {
            var displayName = $"{firstName} {lastName}".Trim();
            var session = CurrentSession;
            using var response = await _resiliencePipeline.ExecuteAsync(async ct =>
            {
                using var request = new HttpRequestMessage(HttpMethod.Post,
                    $"{AuthBaseUrl}/accounts:update?key={_credentialsProvider.ApiKey}");
                request.Headers.Add("Authorization", $"Bearer {session.IdToken}");
                request.Content = new StringContent(
                    JsonSerializer.Serialize(new { idToken = session.IdToken, displayName, returnSecureToken = true }),
                    Encoding.UTF8, "application/json");
                return await httpClient.SendAsync(request, ct);
            }, cancellationToken);
            var content = await response.Content.ReadAsStringAsync(cancellationToken);

            if (!response.IsSuccessStatusCode)
            {
                logger.LogError("Update display name failed: {Content}", content);
                return (false, "Update failed");
            }

            var doc      = JsonDocument.Parse(content);
            var newToken = doc.RootElement.GetProperty("idToken").GetString()!;
            // Only the ID token changes in memory; the new display name is written through
            // PersistSessionAsync, not into CurrentSession.
            CurrentSession = CurrentSession with { IdToken = newToken };
            var updatedToken = new TokenResponse(newToken, CurrentSession.RefreshToken ?? "", CurrentSession.Email, displayName, CurrentSession.Uid, CurrentSession.EmailVerified);
            await PersistSessionAsync(updatedToken, CurrentSession.StealthMode, cancellationToken);

            logger.LogInformation("Display name updated successfully");
            return (true, null);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Update display name failed");
            return (false, GetFirebaseError(ex));
        }
    }

    /// <inheritdoc />
    public async Task<(bool Success, string? Error)> ChangePasswordAsync(
        string currentPassword, string newPassword, CancellationToken cancellationToken = default)
    {
        if (CurrentSession is null)
            return (false, "Not authenticated");

        // The new password is checked locally before any network call, so a weak password costs no
        // request.
        var (validSecure, securityError) = ValidatePassword(newPassword);
        if (!validSecure)
            return (false, securityError);

        try
        {
            var verified = await SignInWithPasswordAsync(CurrentSession.Email, currentPassword, cancellationToken);
            if (verified is null)
                return (false, "Current password is incorrect");

            var session = CurrentSession;
            using var response = await _resiliencePipeline.ExecuteAsync(async ct =>
            {
                using var request = new HttpRequestMessage(HttpMethod.Post,
                    $"{AuthBaseUrl}/accounts:update?key={_credentialsProvider.ApiKey}");
                request.Headers.Add("Authorization", $"Bearer {session.IdToken}");
                request.Content = new StringContent(
                    JsonSerializer.Serialize(new { idToken = session.IdToken, password = newPassword, returnSecureToken = true }),
                    Encoding.UTF8, "application/json");
                return await httpClient.SendAsync(request, ct);
            }, cancellationToken);
            var content = await response.Content.ReadAsStringAsync(cancellationToken);

            if (!response.IsSuccessStatusCode)
            {
                logger.LogError("Change password failed: {Content}", content);
                return (false, "Failed to change password");
            }

            var doc      = JsonDocument.Parse(content);
            var newToken = doc.RootElement.GetProperty("idToken").GetString()!;
            CurrentSession = CurrentSession with { IdToken = newToken };
            // The persisted record after a password change has a null display name and an
            // email-verified flag of false.
            var updatedToken = new TokenResponse(newToken, CurrentSession.RefreshToken ?? "", CurrentSession.Email, null, CurrentSession.Uid, false);
            await PersistSessionAsync(updatedToken, CurrentSession.StealthMode, cancellationToken);

            logger.LogInformation("Password changed successfully");
            return (true, null);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Change password failed");
            return (false, GetFirebaseError(ex));
        }
    }

    /// <summary>Re-signs in with email + password to obtain a fresh ID token.</summary>
    public async Task<(bool Success, string? Error)> ReauthenticateAsync(
        string currentPassword,
        CancellationToken cancellationToken = default)
    {
        if (CurrentSession is null) return (false, "Not authenticated");

        try
        {
            // Success only confirms the password; the token returned by the sign-in is not stored,
            // so CurrentSession keeps its old ID token.
            var verified = await SignInWithPasswordAsync(CurrentSession.Email, currentPassword, cancellationToken);
            if (verified is null)
                return (false, "Current password is incorrect");
            return (true, null);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Re-authentication failed");
            return (false, GetFirebaseError(ex));
        }
    }

    /// <inheritdoc />
    public async Task<int?> GetCreditsAsync(bool forceRefresh = false, CancellationToken cancellationToken = default)
    {
        if (CurrentSession is null) return null;
        // Without forceRefresh a cached value is returned even if it is stale; the first call
        // after login or logout always goes to the server.
        if (!forceRefresh && cachedCreditCost is not null) return cachedCreditCost;

        if (!await EnsureValidTokenAsync(cancellationToken))
        {
            logger.LogError("GetCredits: Session token invalid — cannot query balance");
            return null;
        }

        var env = await GetUserInfoAsync(CurrentSession.IdToken, cancellationToken);
        // A missing or non-numeric credits property is read as 0, and that 0 is cached like a real
        // balance.
        var credits = env?.RootElement.TryGetProperty("credits", out var creditsProp) == true
            && creditsProp.ValueKind == JsonValueKind.Number
            ? creditsProp.GetInt32()
            : 0;
        cachedCreditCost = credits;

        logger.LogInformation("User credits: {Credits}", credits);
        return credits;
    }

    /// <inheritdoc />
    public async Task<(bool HasEnough, int? Balance, int? Cost)> CheckCreditForActionAsync(
        string actionType, int? cost = null, CancellationToken cancellationToken = default)
    {
        // Uses the cached balance when there is one, so a check right after a spend may not see
        // the deduction.
        var credits = await GetCreditsAsync(cancellationToken: cancellationToken);
        if (credits is null)
            return (false, null, null);

        // The action's price applies, and the setting only to an unpriced action. int.Parse throws
        // if the setting is not an integer. An equal balance counts as enough, so a balance of 1
        // with a cost of 1 passes.
        var actionCost  = cost ?? CreditCosts.GetActionCost(actionType) ?? int.Parse(_credentialsProvider.GetSetting("default_credit_cost") ?? "1");
        var hasEnough   = credits >= actionCost;

        return (hasEnough, credits, actionCost);
    }

    /// <inheritdoc />
    public async Task<CreditDeductionResult> SpendCreditsAsync(
        string actionType,
        int? cost = null,
        CancellationToken cancellationToken = default)
    {
        // The excluded action is matched case-insensitively and rejected before any billing call.
        if (CurrentSession is null)
            return new CreditDeductionResult(false, "No active session found. Please activate the app.");

        const string notInScopeAction = "label_checker_and_swissdent";
        if (string.Equals(actionType, notInScopeAction, StringComparison.OrdinalIgnoreCase))
            return new CreditDeductionResult(false, "This action is not billed on this app.");

        // On failure only a result marked as session-expired clears the session; any other failure
        // is passed back unchanged.
        var result = await SpendCreditsLockedAsync(actionType, cost, cancellationToken);
        if (result.Success)
            return result;

        if (!result.IsSessionExpired)
            return result;

        // Dropping the session makes HasSession false, so the caller must log in again before
        // billing works.
        CurrentSession = null;
        return new CreditDeductionResult(false, "Session expired. Please log in again.");
    }

    /// <inheritdoc />
    public async Task<(bool Success, string? Error)> RefundCreditsAsync(
        string requestId, string? reason = null, CancellationToken cancellationToken = default)
    {
        if (CurrentSession is null)
            return (false, "No active session found.");

        // The token is checked before the refund request; a failed check ends here without
        // contacting the billing endpoint.
        if (!await EnsureValidTokenAsync(cancellationToken))
            return (false, "Session expired. Please log in again.");

        const string defaultCoordinator = "xray-cloud-credits";
        // A coordinator id in settings overrides the built-in default; the reason defaults to
        // "app_denied" in the body while the log shows "(default)".
        var coordinatorId = _credentialsProvider.GetSetting("refund_credit_coordinator_id") ?? defaultCoordinator;
        var body = new
        {
            coordinator_id = coordinatorId,
            request_id     = requestId,
            reason         = reason ?? "app_denied"
        };

        var session = CurrentSession;
        var refundUid = CurrentSession.Uid;
        logger.LogInformation("RefundCredits: request={RequestId}, coordinator={Coordinator}, userId={UserId}, reason={Reason}",
            requestId, coordinatorId, refundUid, reason ?? "(default)");

        // Unlike the account updates, this call has no catch, so an exception that remains after
        // the retries reaches the caller.
        using var response = await _resiliencePipeline.ExecuteAsync(async ct =>
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, $"{_credentialsProvider.BillingV2Url}/refund-credit");
            request.Headers.Add("Authorization", $"Bearer {session.IdToken}");
            request.Content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
            return await httpClient.SendAsync(request, ct);
        }, cancellationToken);
        var content = await response.Content.ReadAsStringAsync(cancellationToken);

        if (!response.IsSuccessStatusCode)
        {
            logger.LogWarning("RefundCredits failed ({Status}): {Body}", response.StatusCode, content);
            // The server's own error message is preferred when TryReadConsumeErrorMessage can read
            // one.
            return (false, TryReadConsumeErrorMessage(content) ?? "Refund failed");
        }

        logger.LogInformation("RefundCredits completed: request={RequestId}", requestId);
        return (true, null);
    }

    // ==================== Access Tokens ====================

    /// <inheritdoc />
    public async Task<(bool Success, AccessToken? Token, string? Error)> GenerateAccessTokenAsync(
        int durationHours, bool isSingleUse, int? maxUses = null, CancellationToken cancellationToken = default)
    {
        if (CurrentSession is null) return (false, null, "Not authenticated");

        // The requested duration is normalized before it is sent, and the server's duration_hours,
        // when present, overrides it in the result.
        durationHours = NormalizeAccessTokenDurationHours(durationHours);

        var (ok, data, status, error) = await CallGeneratorCallableAsync(
            CurrentSession.IdToken, durationHours, isSingleUse, maxUses, cancellationToken);

        if (!ok || data == null)
            return (false, null, FriendlyFromStatus(status, error, "Generate access token"));

        var root      = data.RootElement;
        // Each field falls back when the reply lacks it: token ids to the error text, user id to
        // the session's uid, expiry to null.
        var tokenStr  = root.TryGetProperty("token",       out var t) ? t.GetString()! : error!;
        var jwt       = root.TryGetProperty("at_jwt_value",out var j) ? j.GetString()! : error!;
        var serverUid = root.TryGetProperty("user_id",     out var u) ? u.GetString()! : CurrentSession.Uid;
        var effective = root.TryGetProperty("duration_hours", out var dh) ? dh.GetInt32() : durationHours;
        // expires_at is read as Unix milliseconds and converted to local time; a non-integer value
        // gives no expiry.
        DateTime? exp = root.TryGetProperty("expires_at",  out var e) && e.TryGetInt64(out var ms)
            ? DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime : null;

        logger.LogInformation("Access token generated ({Duration}hr)", effective);
        // The duration is raised to at least 1, so a reply of 0 hours is reported as 1.
        return (true, new AccessToken(tokenStr, jwt, serverUid, Math.Max(1, effective), exp, isSingleUse, IsInvalid: false), null);
    }

    /// <inheritdoc />
    public async Task<(bool Success, IReadOnlyList<AccessToken>? Tokens, string? Error)> ListAccessTokensAsync(
        CancellationToken cancellationToken = default)
    {
        if (CurrentSession is null) return (false, null, "Not authenticated");

        var (ok, data, status, error) = await CallLookupCallableAsync(CurrentSession.IdToken, cancellationToken);
        if (!ok || data == null)
            return (false, null, FriendlyFromStatus(status, error, "List access tokens"));

        var root = data.RootElement;
        // The reply must hold all three arrays; if any is missing the whole list fails instead of
        // returning partial data.
        if (!root.TryGetProperty("active",  out var a) ||
            !root.TryGetProperty("expired", out var x) ||
            !root.TryGetProperty("revoked", out var r))
            return (false, null, "Malformed response from token-get");

        // Tokens are listed in the order active, expired, revoked; ToList runs the lazy decoder
        // before the method returns.
        var all = DecodeTokenArray(a)
            .Concat(DecodeTokenArray(x))
            .Concat(DecodeTokenArray(r))
            .ToList();
        return (true, all, null);

        IEnumerable<AccessToken> DecodeTokenArray(JsonElement array)
        {
            foreach (var el in array.EnumerateArray())
            {
                var tokenStr = el.TryGetProperty("token",       out var t) ? t.GetString()! : "";
                var jwt      = el.TryGetProperty("at_jwt_value", out var j) ? j.GetString()! : "";
                // The user id is read from the reply's root element, not from the array entry, so
                // every token in one reply gets the same id.
                var uid       = root.TryGetProperty("user_id",  out var u) ? u.GetString()! : "";
                // A token counts as invalid only when is_valid is the JSON literal false; a
                // missing property leaves it valid.
                bool isInv   = el.TryGetProperty("is_valid",    out var iv) && iv.ValueKind == JsonValueKind.False;
                // Only the JSON literal true marks a single-use token.
                bool isSingle = el.TryGetProperty("single_use", out var su) && su.ValueKind == JsonValueKind.True;
                var exp      = el.TryGetProperty("expires_at",  out var e) && e.TryGetInt64(out var ms)
                    ? DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime : (DateTime?)null;
                // Listed tokens carry a duration of 0, since the list reply is not read for one.
                yield return new AccessToken(tokenStr, jwt, uid, 0, exp, isSingle, isInv);
            }
        }
    }

    /// <inheritdoc />
    public async Task<(bool Success, string? Error)> RevokeAccessTokenAsync(
        string tokenId, CancellationToken cancellationToken = default)
    {
        if (CurrentSession is null) return (false, "Not authenticated");

        var (ok, data, status, error) = await CallRevokeCallableAsync(
            tokenId, CurrentSession.IdToken, cancellationToken);
        if (!ok || data == null)
            return (false, FriendlyFromStatus(status, error, "Revoke access token"));

        var root    = data.RootElement;
        // Only a success property that is true counts; GetBoolean throws if the property holds a
        // non-boolean value.
        if (!root.TryGetProperty("success", out var sp) || sp.GetBoolean() != true)
            return (false, "Malformed response from token-revoke");

        var message = root.TryGetProperty("message", out var msg) ? msg.GetString()! : "Revoked";
        logger.LogInformation("Revoked access token: {Message}", message);
        return (true, null);
    }

    // ==================== Private helpers ====================

    private static bool IsFlagSet(JsonElement element)
    {
        // True only for the JSON literal true; a missing property, false, or a string such as
        // "true" all give false.
        return element.TryGetProperty(AuthStrings.GetString91(), out var value)
            && value.ValueKind == JsonValueKind.True;
    }

    /// <summary>
    /// The server's error text is used unless it is null or equals GetString17; then the error code
    /// is matched against six known codes, and anything else gets the caller's fallback.
    /// </summary>
    private static string DescribeFailure(ApiResponse response, string fallback)
    {
        var error = response.Error;
        if (error != null && error != AuthStrings.GetString17())
            return response.Error;

        var code = response.Code;
        if (code == AuthStrings.GetString92()) return AuthStrings.GetString98();
        if (code == AuthStrings.GetString93()) return AuthStrings.GetString99();
        if (code == AuthStrings.GetString94()) return AuthStrings.GetString100();
        if (code == AuthStrings.GetString95()) return AuthStrings.GetString101();
        if (code == AuthStrings.GetString96()) return AuthStrings.GetString102();
        if (code == AuthStrings.GetString97()) return AuthStrings.GetString103();
        return fallback;
    }

    /// <summary>
    /// Order matters: TaskCanceledException derives from OperationCanceledException, so it must be
    /// tested first. A cancellation whose own token was not signalled gets the message
    /// GetString102; any other cancellation gets GetString104.
    /// </summary>
    private static string GetFirebaseError(Exception ex) => ex switch
    {
        TaskCanceledException canceled when !canceled.CancellationToken.IsCancellationRequested => AuthStrings.GetString102(),
        OperationCanceledException => AuthStrings.GetString104(),
        HttpRequestException => AuthStrings.GetString103(),
        JsonException => AuthStrings.GetString105(),
        _ => AuthStrings.GetString106()
    };

    /// <summary>
    /// Requires at least eight characters with at least one letter and one digit: "abcdefg1"
    /// passes, "abc1" fails on length and "abcdefgh" fails the second check.
    /// </summary>
    internal static (bool IsValid, string? Error) ValidatePassword(string password)
    {
        if (string.IsNullOrEmpty(password) || password.Length < 8)
            return (false, AuthStrings.GetString107());

        if (!password.Any(char.IsLetter) || !password.Any(char.IsDigit))
            return (false, AuthStrings.GetString108());

        return (true, null);
    }

    /// <summary>
    /// Falls back to GetString109 both when the assembly has no version and when reading it throws.
    /// </summary>
    private static string GetClientVersion()
    {
        try
        {
            return typeof(AuthManager).Assembly.GetName().Version?.ToString() ?? AuthStrings.GetString109();
        }
        catch
        {
            return AuthStrings.GetString109();
        }
    }

    /// <summary>
    /// Accepts a date string, a Unix number, or an object holding a seconds field under either of
    /// two names; any other shape, or a string that does not parse, gives null.
    /// </summary>
    private static DateTime? ParseTimestamp(JsonElement element)
    {
        if (element.ValueKind == JsonValueKind.String)
        {
            if (DateTime.TryParse(element.GetString(), out var parsed))
                return parsed;
        }
        else if (element.ValueKind == JsonValueKind.Number)
        {
            var value = element.GetInt64();
            // Numbers above 10^12 are taken as milliseconds and smaller ones as seconds:
            // 2_000_000_000_000 is read as milliseconds, 2_000_000_000 as seconds.
            if (value > 1_000_000_000_000L)
                return DateTimeOffset.FromUnixTimeMilliseconds(value).LocalDateTime;
            return DateTimeOffset.FromUnixTimeSeconds(value).LocalDateTime;
        }
        else if (element.ValueKind == JsonValueKind.Object)
        {
            if (element.TryGetProperty(AuthStrings.GetString110(), out var seconds) ||
                element.TryGetProperty(AuthStrings.GetString111(), out seconds))
                return DateTimeOffset.FromUnixTimeSeconds(seconds.GetInt64()).LocalDateTime;
        }
        return null;
    }

    private string BuildDocumentUrl(string path)
    {
        // The URL is built by plain concatenation around ProjectId, so path must start in the form
        // the preceding fragment expects; no separator is added here.
        return $"{AuthStrings.GetString112()}{AuthStrings.GetString113()}{_credentialsProvider.ProjectId}{AuthStrings.GetString114()}{path}";
    }
}
