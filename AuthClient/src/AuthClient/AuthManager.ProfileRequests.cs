/*
 * Handles token refresh, profile edits and JSON posts against the auth service for the shared
 * session held in CurrentSession. RefreshAsync serializes its session update behind gate and gets
 * new tokens from RequestTokenAsync. The email and display-name updates first resolve a session
 * and then hand off to the class's session and API helpers. SendAndReadAsync and
 * ReadJsonDocumentAsync build the same client-id URL, send through the resilience pipeline, and
 * turn failures into logged nulls instead of exceptions.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using App.Text;
using DordeZo.Auth;
using DordeZo.Auth.Models;

namespace AuthClient;

public sealed partial class AuthManager : IAuthManager, IDisposable
{
    /// <summary>
    /// Holds gate for the whole read-modify-write, so two concurrent refreshes cannot both spend
    /// the same refresh token or overwrite each other's session.
    /// </summary>
    public async Task<AuthResult> RefreshAsync(CancellationToken cancellationToken = default)
    {
        await gate.WaitAsync(cancellationToken);
        try
        {
            if (CurrentSession == null)
                return AuthResult.Failure(AuthStrings.agl());
            var token = await RequestTokenAsync(CurrentSession.RefreshToken, cancellationToken);
            if (token == null) return AuthResult.Failure(AuthStrings.aje());
            // The response may omit a refresh token; in that case the existing one is kept and
            // only the ID token is replaced.
            CurrentSession = CurrentSession with { IdToken = token.IdToken, RefreshToken = token.RefreshToken ?? CurrentSession.RefreshToken };
            return AuthResult.SuccessResult(CurrentSession);
        }
        finally { gate.Release(); }
    }

    /// <summary>
    /// Returns null only for a non-success status. Transport or JSON errors are not caught here, so
    /// they reach RefreshAsync while it still holds the gate, and its finally block releases it.
    /// </summary>
    private async Task<StoredUser?> RequestTokenAsync(string grantValue, CancellationToken ct)
    {
        var url = AuthStrings.ajq() + _credentialsProvider.GetClientId();
        var content = new FormUrlEncodedContent(new[]
        {
            new KeyValuePair<string, string>(AuthStrings.ajr(), AuthStrings.ady()),
            new KeyValuePair<string, string>(AuthStrings.ady(), grantValue),
        });

        var response = await _resiliencePipeline.ExecuteAsync(async token => await httpClient.PostAsync(url, content, token), ct);
        if (!response.IsSuccessStatusCode)
        {
            logger.LogWarning(AuthStrings.ajs(), (int)response.StatusCode);
            return null;
        }
        return await response.Content.ReadFromJsonAsync<StoredUser>(ct);
    }

    public async Task<(bool ok, string? error)> UpdateEmailAsync(CancellationToken ct, string email)
    {
        var session = await GetSessionAsync(ct);
        if (session == null) return (false, AuthStrings.agl());

        // The session's email is set from the returned record rather than from the argument, so
        // the stored value is whatever the server reports.
        var record = await FetchFlaggedRecordAsync(session.Email, email, ct);
        if (record == null) return (false, AuthStrings.ajp());

        await UpdateSessionAsync(current => current with { Email = record.Email }, ct);
        return (true, null);
    }

    public async Task<(bool ok, string? error)> UpdateDisplayNameAsync(CancellationToken ct, string displayName, string alias)
    {
        var session = await GetSessionAsync(ct);
        if (session == null) return (false, AuthStrings.agl());

        if (string.IsNullOrWhiteSpace(displayName))
            return (false, AuthStrings.ajt());

        var body = new Dictionary<string, object> { [AuthStrings.aju()] = displayName };
        // The alias is sent only when it is non-blank. A blank alias leaves that field out of the
        // body.
        if (!string.IsNullOrWhiteSpace(alias))
            body[AuthStrings.ajv()] = alias;

        var ok = await CallApiAsync(AuthStrings.ajw(), body, ct);

        // Only a null result counts as failure. Any non-null value, including false, is reported
        // as success.
        if (!ok.HasValue) return (false, AuthStrings.ajx());

        // Drops the cached credit cost after the display-name change succeeds.
        cachedCreditCost = null;
        return (true, null);
    }

    /// <summary>
    /// Does nothing without a session and never throws on an HTTP error; it only logs. Unlike the
    /// other senders, it skips the resilience pipeline.
    /// </summary>
    public async Task PatchUserAsync(string resourcePath, Dictionary<string, object> body, string ids, CancellationToken ct)
    {
        var session = CurrentSession;
        if (session == null) return;

        var envelope = new Envelope<Dictionary<string, object>>(body);
        // For example, ids " ab, cd" become "AB" and "CD", joined with the configured separator.
        var joined = string.Join(AuthStrings.ajh(), ids.Split(',').Select(x => x.Trim().ToUpperInvariant()));
        using var req = new HttpRequestMessage(HttpMethod.Patch, BuildDocumentUrl(resourcePath) + AuthStrings.aji() + joined);
        req.Headers.Authorization = new AuthenticationHeaderValue(AuthStrings.agg(), session.IdToken);
        req.Content = JsonContent.Create(envelope);

        var response = await httpClient.SendAsync(req, ct);
        if (!response.IsSuccessStatusCode)
        {
            var errorBody = string.Empty;
            // A failure while reading the error body is ignored, so the warning is still logged,
            // with an empty body.
            try { errorBody = await response.Content.ReadAsStringAsync(ct); } catch { }
            // The body is cut to its first 300 characters to keep log entries bounded.
            logger.LogWarning(AuthStrings.ajj(), (int)response.StatusCode, resourcePath, ids, errorBody.Length > 300 ? errorBody[..300] : errorBody);
        }
    }

    /// <summary>
    /// Catches every exception, including cancellation, logs it, and returns null. Callers cannot
    /// tell a failed request from an empty result.
    /// </summary>
    private async Task<T?> SendAndReadAsync<T>(object context, string route, CancellationToken ct) where T : class
    {
        var url = $"{AuthStrings.ajk()}{AuthStrings.ajl()}{route}{AuthStrings.ajm()}{_credentialsProvider.GetClientId()}";

        try
        {
            var response = await _resiliencePipeline.ExecuteAsync(async token => await httpClient.PostAsJsonAsync(url, context, token), ct);
            if (!response.IsSuccessStatusCode)
            {
                logger.LogWarning(AuthStrings.ajn(), (int)response.StatusCode);
                return null;
            }
            return await response.Content.ReadFromJsonAsync<T>(ct);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, AuthStrings.ajo());
            return null;
        }
    }

    /// <summary>
    /// The caller owns the returned JsonDocument and must dispose it, because it holds pooled
    /// buffers.
    /// </summary>
    public async Task<JsonDocument?> ReadJsonDocumentAsync(object context, string route, CancellationToken ct)
    {
        var url = $"{AuthStrings.ajk()}{AuthStrings.ajl()}{route}{AuthStrings.ajm()}{_credentialsProvider.GetClientId()}";

        try
        {
            var response = await _resiliencePipeline.ExecuteAsync(async token => await httpClient.PostAsJsonAsync(url, context, token), ct);
            if (!response.IsSuccessStatusCode)
            {
                logger.LogWarning(AuthStrings.ajn(), (int)response.StatusCode);
                return null;
            }

            var stream = await response.Content.ReadAsStreamAsync(ct);
            return await JsonDocument.ParseAsync(stream, cancellationToken: ct);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, AuthStrings.ajo());
            return null;
        }
    }
}
