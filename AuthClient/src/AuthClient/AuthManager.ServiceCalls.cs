using System.Buffers.Text;
using System.Globalization;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using App.Text;
using DordeZo.Auth;
using DordeZo.Auth.Models;
using Microsoft.Extensions.Logging;
using Polly.Retry;

namespace AuthClient;

public sealed partial class AuthManager : IAuthManager, IDisposable
{
    /// <summary>Statuses worth another attempt: timeouts, throttling and passing server faults.</summary>
    private static readonly HashSet<HttpStatusCode> RetryStatusCodes =
    [
        HttpStatusCode.RequestTimeout, HttpStatusCode.TooManyRequests, HttpStatusCode.InternalServerError,
        HttpStatusCode.BadGateway, HttpStatusCode.ServiceUnavailable, HttpStatusCode.GatewayTimeout
    ];

    /// <summary>Releases the gate, and the HttpClient when the constructor created it.</summary>
    public void Dispose()
    {
        gate.Dispose();
        if (ownsHttpClient)
            httpClient.Dispose();
    }

    private ValueTask OnRetryAsync(OnRetryArguments<HttpResponseMessage> args)
    {
        logger.LogWarning(args.Outcome.Exception, "Request retry {Attempt} in {Delay} after status {Status}",
            args.AttemptNumber + 1, args.RetryDelay, args.Outcome.Result?.StatusCode);
        return ValueTask.CompletedTask;
    }

    // ==================== Identity API ====================

    /// <summary>
    /// Signs in with email and password. A rejected sign-in gives null.
    /// </summary>
    private async Task<TokenResponse?> SignInWithPasswordAsync(string email, string password, CancellationToken cancellationToken)
    {
        using var response = await _resiliencePipeline.ExecuteAsync(async ct => await httpClient.PostAsJsonAsync(
                $"{AuthBaseUrl}/accounts:signInWithPassword?key={_credentialsProvider.ApiKey}",
                new { email, password, returnSecureToken = true }, ct),
            cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            logger.LogWarning("Password sign-in failed ({Status})", response.StatusCode);
            return null;
        }
        return await response.Content.ReadFromJsonAsync<TokenResponse>(cancellationToken);
    }

    /// <summary>
    /// Exchanges a refresh token for new tokens, then looks the account up for its email, name and
    /// verification state, which the token endpoint does not return.
    /// </summary>
    private async Task<TokenRefreshResult> RefreshIdTokenAsync(string refreshToken, CancellationToken cancellationToken)
    {
        var form = new Dictionary<string, string> { ["grant_type"] = "refresh_token", ["refresh_token"] = refreshToken };
        using var response = await _resiliencePipeline.ExecuteAsync(async ct => await httpClient.PostAsync(
                $"{TokenBaseUrl}/token?key={_credentialsProvider.ApiKey}", new FormUrlEncodedContent(form), ct),
            cancellationToken);
        if (!response.IsSuccessStatusCode)
            return new TokenRefreshResult(false, $"Failed to refresh token ({(int)response.StatusCode})");

        var tokens = await response.Content.ReadFromJsonAsync<StoredUser>(cancellationToken);
        if (string.IsNullOrEmpty(tokens?.IdToken))
            return new TokenRefreshResult(false, "Failed to refresh token");

        using var info = await GetUserInfoAsync(tokens.IdToken, cancellationToken);
        if (info is null || !info.RootElement.TryGetProperty("users", out var users) || users.GetArrayLength() == 0)
            return new TokenRefreshResult(false, "Failed to load the account");

        var user = users[0];
        return new TokenRefreshResult(true, null)
        {
            IdToken       = tokens.IdToken,
            RefreshToken  = tokens.RefreshToken,
            Email         = user.TryGetProperty("email", out var e) ? e.GetString() : null,
            DisplayName   = user.TryGetProperty("displayName", out var n) ? n.GetString() : null,
            LocalId       = user.TryGetProperty("localId", out var id) ? id.GetString() : null,
            EmailVerified = user.TryGetProperty("emailVerified", out var v) && v.ValueKind == JsonValueKind.True
        };
    }

    /// <summary>
    /// Looks the account up ("users" array), with the fields of the user's profile document laid
    /// flat beside it, so stealth_mode and credits read as plain JSON values. A rejected lookup
    /// gives null; the profile is optional and a failure to read it is only logged.
    /// </summary>
    private async Task<JsonDocument?> GetUserInfoAsync(string idToken, CancellationToken cancellationToken)
    {
        using var response = await _resiliencePipeline.ExecuteAsync(async ct => await httpClient.PostAsJsonAsync(
                $"{AuthBaseUrl}/accounts:lookup?key={_credentialsProvider.ApiKey}", new { idToken }, ct),
            cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            logger.LogWarning("Account lookup failed ({Status})", response.StatusCode);
            return null;
        }

        var info = JsonNode.Parse(await response.Content.ReadAsStringAsync(cancellationToken))!.AsObject();
        var uid = info["users"] is JsonArray { Count: > 0 } users ? users[0]?["localId"]?.GetValue<string>() : null;
        if (uid is null)
            return JsonDocument.Parse(info.ToJsonString());
        try
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, BuildDocumentUrl(AuthStrings.UsersPathPrefix() + uid));
            request.Headers.Authorization = new AuthenticationHeaderValue(AuthStrings.agg(), idToken);
            using var profile = await httpClient.SendAsync(request, cancellationToken);
            var fields = profile.IsSuccessStatusCode
                ? JsonNode.Parse(await profile.Content.ReadAsStringAsync(cancellationToken))?["fields"]?.AsObject()
                : null;
            foreach (var (name, value) in fields ?? new JsonObject())
            {
                // Each value is typed, e.g. {"integerValue": "5"}; integers come as strings.
                var typed = value?.AsObject().FirstOrDefault();
                JsonNode? flat = typed?.Key switch
                {
                    "integerValue" => JsonValue.Create(long.Parse(typed.Value.Value!.ToString(), CultureInfo.InvariantCulture)),
                    "booleanValue" or "doubleValue" or "stringValue" => typed.Value.Value?.DeepClone(),
                    _ => null
                };
                if (flat is not null && !info.ContainsKey(name))
                    info[name] = flat;
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            logger.LogWarning(ex, "Failed to read the user profile");
        }
        return JsonDocument.Parse(info.ToJsonString());
    }

    /// <summary>
    /// Asks the server what the account may do: the "admin" and "master" custom claims that the
    /// account lookup reports for this uid. No answer, or an answer for another account, grants
    /// nothing.
    /// </summary>
    private async Task<(bool HasAdmin, bool IsMaster)> CheckMasterAccessAsync(string idToken, string uid, CancellationToken cancellationToken)
    {
        using var info = await GetUserInfoAsync(idToken, cancellationToken);
        if (info is null || !info.RootElement.TryGetProperty("users", out var users) || users.GetArrayLength() == 0)
            return (false, false);

        var user = users[0];
        if (!user.TryGetProperty("localId", out var id) || id.GetString() != uid ||
            !user.TryGetProperty("customAttributes", out var attributes) || attributes.ValueKind != JsonValueKind.String)
            return (false, false);

        // customAttributes is the claims object serialised as a string.
        using var claims = JsonDocument.Parse(attributes.GetString()!);
        if (claims.RootElement.ValueKind != JsonValueKind.Object)
            return (false, false);
        bool Claim(string name) => claims.RootElement.TryGetProperty(name, out var c) && c.ValueKind == JsonValueKind.True;
        return (Claim("admin"), Claim("master"));
    }

    /// <summary>
    /// Runs before the admin check: creates the user's profile document when the account has none
    /// yet, so later profile reads and writes find it. Best effort: a failure is only logged.
    /// </summary>
    private async Task HealAccountOnLoginAsync(string idToken, string uid, CancellationToken cancellationToken)
    {
        try
        {
            // The precondition makes this a no-op for an account whose document exists.
            using var request = new HttpRequestMessage(HttpMethod.Patch,
                BuildDocumentUrl(AuthStrings.UsersPathPrefix() + uid) + "?currentDocument.exists=false");
            request.Headers.Authorization = new AuthenticationHeaderValue(AuthStrings.agg(), idToken);
            request.Content = JsonContent.Create(new Envelope<Dictionary<string, object>>(new()));
            using var response = await httpClient.SendAsync(request, cancellationToken);
            logger.LogDebug("Profile document check for {Uid}: {Status}", uid, response.StatusCode);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            logger.LogWarning(ex, "Account heal failed for {Uid}", uid);
        }
    }

    /// <summary>
    /// Removes the email and password that older versions stored; the refresh token replaces them.
    /// </summary>
    private Task HealLegacyCredentialsAsync(CancellationToken cancellationToken)
    {
        foreach (var key in new[] { CredKeyUserEmail, CredKeyUserPassword })
        {
            if (_credentialStore.Exists(key))
                _credentialStore.Delete(key);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Stores the refresh token so the session can be restored, and writes the stealth-mode setting
    /// to the user's profile.
    /// </summary>
    private async Task PersistSessionAsync(TokenResponse token, bool stealthMode, CancellationToken cancellationToken)
    {
        if (!string.IsNullOrEmpty(token.RefreshToken))
            _credentialStore.Save(CredKeyRefreshToken, token.RefreshToken);
        if (CurrentSession is not null)
            await UpdateSessionInFirestoreAsync(CurrentSession, stealthMode, cancellationToken);
    }

    /// <summary>
    /// Writes the session's stealth-mode setting to the user's profile document. Best effort: the
    /// session is already in place, so a failure is only logged.
    /// </summary>
    private async Task UpdateSessionInFirestoreAsync(UserSession session, bool stealthMode, CancellationToken cancellationToken)
    {
        try
        {
            await PatchUserAsync(AuthStrings.UsersPathPrefix() + session.Uid,
                new Dictionary<string, object> { ["stealth_mode"] = new { booleanValue = stealthMode } },
                "stealth_mode", cancellationToken);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            logger.LogWarning(ex, "Failed to update the session in the user profile");
        }
    }

    /// <summary>
    /// True while the session's ID token has more than a minute left (its JWT exp claim);
    /// otherwise the session is refreshed and the refresh's outcome returned.
    /// </summary>
    private async Task<bool> EnsureValidTokenAsync(CancellationToken cancellationToken)
    {
        var session = CurrentSession;
        if (session is null)
            return false;

        var parts = session.IdToken.Split('.');
        try
        {
            if (parts.Length == 3)
            {
                using var payload = JsonDocument.Parse(Base64Url.DecodeFromChars(parts[1]));
                if (payload.RootElement.TryGetProperty("exp", out var exp) && ParseTimestamp(exp) > DateTime.Now.AddMinutes(1))
                    return true;
            }
        }
        catch (Exception ex) when (ex is FormatException or JsonException or InvalidOperationException)
        {
            logger.LogDebug(ex, "Unreadable ID token, refreshing");
        }

        return (await RefreshTokenAsync(cancellationToken)).Success;
    }

    // ==================== Credits ====================

    /// <summary>
    /// Spends the action's credits through the billing service, one spend at a time. The spend is
    /// sent once: a retry could charge twice.
    /// </summary>
    private async Task<CreditDeductionResult> SpendCreditsLockedAsync(string actionType, int? cost, CancellationToken cancellationToken)
    {
        if (!await EnsureValidTokenAsync(cancellationToken))
            return new CreditDeductionResult(false, "Session expired. Please log in again.") { IsSessionExpired = true };

        await gate.WaitAsync(cancellationToken);
        try
        {
            var session = CurrentSession;
            if (session is null)
                return new CreditDeductionResult(false, "No active session found. Please activate the app.");

            using var request = new HttpRequestMessage(HttpMethod.Post, $"{_credentialsProvider.BillingV2Url}/consume-credit");
            request.Headers.Add("Authorization", $"Bearer {session.IdToken}");
            request.Content = JsonContent.Create(new { action = actionType, amount = cost ?? CreditCosts.GetActionCost(actionType) });

            using var response = await httpClient.SendAsync(request, cancellationToken);
            var content = await response.Content.ReadAsStringAsync(cancellationToken);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return new CreditDeductionResult(false, "Session expired. Please log in again.") { IsSessionExpired = true };
            if (!response.IsSuccessStatusCode)
            {
                logger.LogWarning("ConsumeCredits failed ({Status}): {Body}", response.StatusCode, content);
                return new CreditDeductionResult(false, TryReadConsumeErrorMessage(content) ?? "Credit spend failed");
            }

            // The balance changed, so the next read fetches it again.
            cachedCreditCost = null;
            using var doc = JsonDocument.Parse(content);
            var requestId = doc.RootElement.TryGetProperty("request_id", out var id) ? id.GetString() : null;
            logger.LogInformation("ConsumeCredits completed: action={Action}, request={RequestId}", actionType, requestId);
            return new CreditDeductionResult(true, requestId, null, null);
        }
        finally
        {
            gate.Release();
        }
    }

    /// <summary>
    /// The billing status of a spend (see <see cref="CreditSpendStatuses"/>), or null when there is
    /// no session or no answer.
    /// </summary>
    public async Task<string?> GetCreditSpendStatusAsync(string requestId, CancellationToken cancellationToken = default)
    {
        var session = CurrentSession;
        if (session is null)
            return null;

        try
        {
            using var response = await _resiliencePipeline.ExecuteAsync(async ct =>
            {
                using var request = new HttpRequestMessage(HttpMethod.Get,
                    $"{_credentialsProvider.BillingV2Url}/credit-status?request_id={Uri.EscapeDataString(requestId)}");
                request.Headers.Add("Authorization", $"Bearer {session.IdToken}");
                return await httpClient.SendAsync(request, ct);
            }, cancellationToken);
            if (!response.IsSuccessStatusCode)
                return null;

            using var doc = JsonDocument.Parse(await response.Content.ReadAsStringAsync(cancellationToken));
            return doc.RootElement.TryGetProperty("status", out var status) ? status.GetString() : null;
        }
        catch (Exception ex) when (ex is HttpRequestException or JsonException)
        {
            logger.LogWarning(ex, "Credit status check failed for {RequestId}", requestId);
            return null;
        }
    }

    /// <summary>
    /// The server's message from a billing error body: "error" as text, "error.message" or
    /// "message". Null when the body is not JSON or has none.
    /// </summary>
    private static string? TryReadConsumeErrorMessage(string content)
    {
        try
        {
            using var doc = JsonDocument.Parse(content);
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
                return null;
            if (root.TryGetProperty("error", out var error))
            {
                if (error.ValueKind == JsonValueKind.String)
                    return error.GetString();
                if (error.ValueKind == JsonValueKind.Object && error.TryGetProperty("message", out var m) && m.ValueKind == JsonValueKind.String)
                    return m.GetString();
            }
            return root.TryGetProperty("message", out var message) && message.ValueKind == JsonValueKind.String ? message.GetString() : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    // ==================== Functions ====================

    /// <summary>A token lasts at least one hour.</summary>
    private static int NormalizeAccessTokenDurationHours(int hours) => Math.Max(1, hours);

    private async Task<(bool Ok, JsonDocument? Data, int Status, string? Error)> CallGeneratorCallableAsync(
        string idToken, int durationHours, bool isSingleUse, int? maxUses, CancellationToken cancellationToken) =>
        ToCallableResult(await CallFunctionAsync("token-generate",
            new { duration_hours = durationHours, single_use = isSingleUse, max_uses = maxUses }, idToken, cancellationToken));

    private async Task<(bool Ok, JsonDocument? Data, int Status, string? Error)> CallLookupCallableAsync(
        string idToken, CancellationToken cancellationToken) =>
        ToCallableResult(await CallFunctionAsync("token-get", new { }, idToken, cancellationToken));

    private async Task<(bool Ok, JsonDocument? Data, int Status, string? Error)> CallRevokeCallableAsync(
        string tokenId, string idToken, CancellationToken cancellationToken) =>
        ToCallableResult(await CallFunctionAsync("token-revoke", new { token = tokenId }, idToken, cancellationToken));

    private static (bool Ok, JsonDocument? Data, int Status, string? Error) ToCallableResult(ApiResponse response) =>
        (response.Success, response.Data is { } data ? JsonDocument.Parse(data.GetRawText()) : null, response.StatusCode, response.Error);

    private Task<ApiResponse> InvokeFunctionAsync(string name, object payload, bool requireAuth, CancellationToken cancellationToken)
    {
        if (requireAuth && CurrentSession is null)
            return Task.FromResult(new ApiResponse(false, null, "Not authenticated", null));
        return CallFunctionAsync(name, payload, requireAuth ? CurrentSession!.IdToken : null, cancellationToken);
    }

    /// <summary>
    /// Calls a callable function of the project in the functions' region: the payload goes as
    /// {"data": payload}, the answer is {"result": …} or {"error": {"message", "status"}}.
    /// </summary>
    private async Task<ApiResponse> CallFunctionAsync(string name, object payload, string? idToken, CancellationToken cancellationToken)
    {
        var url = $"https://{FunctionsRegion}-{_credentialsProvider.ProjectId}.cloudfunctions.net/{name}";
        int status = 0;
        try
        {
            using var response = await _resiliencePipeline.ExecuteAsync(async ct =>
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = JsonContent.Create(new { data = payload }) };
                if (idToken is not null)
                    request.Headers.Add("Authorization", $"Bearer {idToken}");
                return await httpClient.SendAsync(request, ct);
            }, cancellationToken);
            status = (int)response.StatusCode;

            using var doc = JsonDocument.Parse(await response.Content.ReadAsStringAsync(cancellationToken));
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
                return new ApiResponse(false, null, null, null, status);
            if (response.IsSuccessStatusCode && root.TryGetProperty("result", out var result))
                return new ApiResponse(true, result.Clone(), null, null, status);

            string? message = null, code = null;
            if (root.TryGetProperty("error", out var error) && error.ValueKind == JsonValueKind.Object)
            {
                message = error.TryGetProperty("message", out var m) ? m.GetString() : null;
                code = error.TryGetProperty("status", out var s) ? s.GetString() : null;
            }
            return new ApiResponse(false, null, message, code, status);
        }
        catch (Exception ex) when (ex is HttpRequestException or JsonException)
        {
            logger.LogWarning(ex, "Function {Name} failed", name);
            return new ApiResponse(false, null, null, null, status);
        }
    }

    /// <summary>Maps a failed function call to a message for the user.</summary>
    private static string FriendlyFromStatus(int status, string? error, string operation) => status switch
    {
        0 => $"{operation} failed: the server could not be reached.",
        401 => "Session expired. Please log in again.",
        403 => $"{operation} is not allowed for this account.",
        429 => "Too many requests. Please try again later.",
        >= 500 => $"{operation} failed: server error ({status}).",
        _ => error ?? $"{operation} failed ({status})"
    };

    /// <summary>
    /// Posts to a token function at an absolute URL. A rejected call gives null.
    /// </summary>
    private async Task<JsonDocument?> PostFunctionAsync(string url, object body, CancellationToken cancellationToken)
    {
        using var response = await _resiliencePipeline.ExecuteAsync(
            async ct => await httpClient.PostAsJsonAsync(url, body, ct), cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            logger.LogWarning("Token function failed ({Status})", response.StatusCode);
            return null;
        }
        return await JsonDocument.ParseAsync(await response.Content.ReadAsStreamAsync(cancellationToken), cancellationToken: cancellationToken);
    }

    // ==================== API and profile ====================

    /// <summary>
    /// Posts to an API route on the signed-in user's behalf (the session's ID token joins the
    /// body). Null when the call failed; otherwise the response's success flag.
    /// </summary>
    private async Task<bool?> CallApiAsync(string route, Dictionary<string, object> body, CancellationToken cancellationToken)
    {
        if (CurrentSession is { } session)
            body["idToken"] = session.IdToken;
        using var doc = await ReadJsonDocumentAsync(body, route, cancellationToken);
        return doc is null ? null : IsFlagSet(doc.RootElement);
    }

    /// <summary>Sets one text field of a user document.</summary>
    private Task PatchUserFieldAsync(string resourcePath, string field, string value, CancellationToken cancellationToken) =>
        PatchUserAsync(resourcePath, new Dictionary<string, object> { [field] = new JsonValue<string>(value) }, field, cancellationToken);
}
