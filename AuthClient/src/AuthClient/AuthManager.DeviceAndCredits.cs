/*
 * Ties the signed-in user's session to device and credit operations: it writes this device's
 * fingerprint onto the user record, checks tokens through a remote function, fetches records,
 * deducts credits, reports usage and checks whether the device has been suspended. Each operation
 * starts from CurrentSession and does nothing, or returns a failure, when no one is signed in.
 * Credit deduction posts a new document whose id is a nonce and then clears cachedCreditCost.
 * Usage logging and revocation checks catch every exception and log it at debug level, so their
 * callers never see a throw.
 */
namespace AuthClient;

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using App.Text;
using DordeZo.Auth;
using DordeZo.Auth.Models;

public sealed partial class AuthManager : IAuthManager, IDisposable
{
    /// <summary>
    /// Does nothing without a session. Otherwise it writes the fingerprint and a UTC timestamp
    /// under one of two pairs of field names, depending on whether reason equals aim().
    /// </summary>
    public async Task RecordDeviceAsync(string reason, CancellationToken cancellationToken = default(CancellationToken))
    {
        if (CurrentSession == null)
            return;
        // Both keys are picked by the same comparison, so the fingerprint field and timestamp
        // field always come from the same pair.
        string serverKey = reason == AuthStrings.aim() ? AuthStrings.ahz() : AuthStrings.ahy();
        string timestampKey = reason == AuthStrings.aim() ? AuthStrings.ajz() : AuthStrings.ajy();
        var payload = new Dictionary<string, object>()
        {
            [serverKey] = new { stringValue = DeviceInfo2.Fingerprint },
            [timestampKey] = new { timestampValue = DateTime.UtcNow.ToString(AuthStrings.agq()) }
        };
        // The two field names are joined by the aka() separator and passed to PatchUserAsync
        // beside the payload.
        string signatureInput = serverKey + AuthStrings.aka() + timestampKey;
        await PatchUserAsync(AuthStrings.agr() + CurrentSession.Uid, payload, signatureInput, cancellationToken);
    }

    /// <summary>
    /// Returns (true, null) on success, or false with a user-facing message. A blank key is
    /// rejected before any network call.
    /// </summary>
    async Task<(bool, string?)> ValidateTokenAsync(string key, CancellationToken cancellationToken = default(CancellationToken))
    {
        if (string.IsNullOrWhiteSpace(key))
            return (false, AuthStrings.akb());
        ApiResponse response = await InvokeFunctionAsync(AuthStrings.akc(), new { key = key }, true, cancellationToken);
        // A failed call, or a successful one with no data, gets the message from DescribeFailure,
        // with akd() as the fallback.
        if (!response.Success || !response.Data.HasValue)
            return (false, DescribeFailure(response, AuthStrings.akd()));
        JsonElement data = response.Data.GetValueOrDefault();
        if (!IsFlagSet(data))
        {
            // The code is read only when it is a JSON string; a missing or non-string code becomes
            // aik(), which then falls through to the generic message.
            string code = data.TryGetProperty(AuthStrings.ahu(), out JsonElement codeElement) && codeElement.ValueKind == JsonValueKind.String
                ? codeElement.GetString() ?? AuthStrings.aik()
                : AuthStrings.aik();
            // Two known codes get their own messages, and any other code gets akd().
            string message = code == AuthStrings.ake() ? AuthStrings.akg()
                : code == AuthStrings.akf() ? AuthStrings.akh()
                : AuthStrings.akd();
            return (false, message);
        }
        // A validated key is dropped from pendingTokens; TryRemove is a no-op if the key is
        // absent.
        pendingTokens.TryRemove(key, out _);
        return (true, null);
    }

    public async Task<RecordResult?> FetchRecordAsync(string name, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Sends the name with normalize set, and passes the nullable result from SendAndReadAsync
        // through unchanged.
        return await SendAndReadAsync<RecordResult>(new
        {
            key = name,
            normalize = true
        }, AuthStrings.aki(), cancellationToken);
    }

    public async Task<RecordResult?> FetchFlaggedRecordAsync(string name, string value, CancellationToken cancellationToken = default(CancellationToken))
    {
        return await SendAndReadAsync<RecordResult>(new
        {
            key1 = name,
            key2 = value,
            normalize = true
        }, AuthStrings.akj(), cancellationToken);
    }

    public async Task<UserSession?> GetSessionAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
        // The read happens while gate is held, so it is serialized with other code that takes
        // gate. If WaitAsync is cancelled it throws before the try, so Release is never called for
        // a wait that was not acquired.
        await gate.WaitAsync(cancellationToken);
        try
        {
            return CurrentSession;
        }
        finally
        {
            gate.Release();
        }
    }

    public async Task<CreditDeductionResult> DeductCreditsAsync(string actionName, int? creditLimit = null, CancellationToken cancellationToken = default(CancellationToken))
    {
        UserSession? userSession = await GetSessionAsync(cancellationToken);
        if ((object?)userSession == null)
            return new CreditDeductionResult(false, null, null, AuthStrings.agl());
        // An explicit creditLimit overrides the cost table: a limit of 5 deducts 5 whatever the
        // action is. With no limit and no table entry, the action name is appended to akk() and a
        // failure is returned.
        int? num = creditLimit ?? CreditCosts.GetActionCost(actionName);
        if (!num.HasValue)
        {
            bool flag = false;
            string text = AuthStrings.akk() + actionName;
            return new CreditDeductionResult(flag, null, null, text);
        }

        return await PostCreditDeductionAsync(actionName, num.Value, cancellationToken);
    }

    async Task<CreditDeductionResult> PostCreditDeductionAsync(string actionName, int amount, CancellationToken cancellationToken = default(CancellationToken))
    {
        // CurrentSession is read again here without gate, so a session cleared after
        // DeductCreditsAsync checked it still gives a failure and not a null dereference.
        UserSession? user = CurrentSession;
        if (user == null)
            return new CreditDeductionResult(false, null, null, AuthStrings.agl());
        // The nonce is the uid, the akl() separator and Unix milliseconds; for uid "u1" at 1234 ms
        // it is "u1" + akl() + "1234". It becomes the document id and is returned on success.
        string nonce = user.Uid + AuthStrings.akl() + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        string idHash = DeviceFingerprint.ComputeHash(user.Uid, DeviceInfo2.Fingerprint);
        var credBody = new
        {
            fields = new
            {
                uid = new { stringValue = user.Uid },
                actionName = new { stringValue = actionName },
                status = new { stringValue = AuthStrings.akm() },
                fingerprint = new { stringValue = DeviceInfo2.Fingerprint },
                idHash = new { stringValue = idHash },
                createdAt = new { timestampValue = DateTime.UtcNow.ToString(AuthStrings.agq()) }
            }
        };
        // The nonce is escaped because it is placed into the URL.
        string url = BuildDocumentUrl(AuthStrings.akn()) + AuthStrings.ako() + Uri.EscapeDataString(nonce);
        using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
        // The session's IdToken is sent with the scheme from agg().
        request.Headers.Authorization = new global::System.Net.Http.Headers.AuthenticationHeaderValue(AuthStrings.agg(), user.IdToken);
        request.Content = JsonContent.Create(credBody);
        using HttpResponseMessage resp = await httpClient.SendAsync(request, cancellationToken);

        if (!resp.IsSuccessStatusCode)
        {
            // Reading the error body is best effort: a failed read leaves it empty and does not
            // hide the status code.
            string responseBody = string.Empty;
            try
            {
                responseBody = await resp.Content.ReadAsStringAsync(cancellationToken);
            }
            catch
            {
            }

            // The logged body is cut to its first 400 characters.
            logger.LogWarning(AuthStrings.akp(), (int)resp.StatusCode, actionName, nonce, responseBody.Length > 400 ? responseBody.Substring(0, 400) : responseBody);
            bool flag = false;
            string text = $"{AuthStrings.akq()}{(int)resp.StatusCode}{AuthStrings.akr()}";
            return new CreditDeductionResult(flag, null, null, text);
        }

        // On success cachedCreditCost is cleared, so the earlier cached value is not reused after
        // a deduction.
        cachedCreditCost = null;
        return new CreditDeductionResult(true, nonce, null, null);
    }

    async Task LogUsageAsync(string action, string detail, string source, CancellationToken cancellationToken)
    {
        if (CurrentSession == null)
            return;
        try
        {
            string idHash = DeviceFingerprint.ComputeHash(CurrentSession.Uid, DeviceInfo2.Fingerprint);
            string fingerprint = DeviceInfo2.Fingerprint;
            string deviceInfo = $"{Environment.OSVersion.Platform}{AuthStrings.aks()}{Environment.OSVersion.Version}";
            string appVersion = GetClientVersion();

            // Sends device details plus the action, detail and source. The response is not needed,
            // so it is disposed at once.
            var body = new { IdHash = idHash, Fingerprint = fingerprint, DeviceInfo = deviceInfo, AppVersion = appVersion, Action = action, Detail = detail, Source = source };
            (await ReadJsonDocumentAsync(body, AuthStrings.akt(), cancellationToken))?.Dispose();
        }
        catch (Exception ex)
        {
            // Every failure, including a network error, is logged at debug level and swallowed.
            logger.LogDebug(ex, AuthStrings.aku());
        }
    }

    async Task CheckRevocationAsync(CancellationToken cancellationToken)
    {
        if (CurrentSession == null)
            return;
        try
        {
            string idHash = DeviceFingerprint.ComputeHash(CurrentSession.Uid, DeviceInfo2.Fingerprint);
            string fingerprint = DeviceInfo2.Fingerprint;
            string deviceInfo = $"{Environment.OSVersion.Platform}{AuthStrings.aks()}{Environment.OSVersion.Version}";
            string appVersion = GetClientVersion();

            // Sends the same device fields as usage logging, without the action fields.
            var body = new { IdHash = idHash, Fingerprint = fingerprint, DeviceInfo = deviceInfo, AppVersion = appVersion };
            using JsonDocument? result = await ReadJsonDocumentAsync(body, AuthStrings.akv(), cancellationToken);
            if (result != null)
            {
                JsonElement root = result.RootElement;
                // Only a JSON literal true counts. A string such as "true", a false value or a
                // missing property leaves the session in place.
                if (root.TryGetProperty(AuthStrings.akw(), out JsonElement suspendedElement) && suspendedElement.ValueKind == JsonValueKind.True)
                {
                    logger.LogWarning(AuthStrings.akx(), Array.Empty<object>());
                    // The session is cleared before SessionChanged is raised, so handlers already
                    // see the signed-out state.
                    ClearSession(true);
                    try
                    {
                        SessionChanged?.Invoke(this, EventArgs.Empty);
                    }
                    catch (Exception ex2)
                    {
                        // A handler that throws is logged here as a warning, so the exception does
                        // not reach the outer catch.
                        logger.LogWarning(ex2, AuthStrings.aky(), Array.Empty<object>());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            logger.LogDebug(ex, AuthStrings.akz(), Array.Empty<object>());
        }
    }
}
