/*
 * Wraps the auth manager's credit calls for action keys. A caller checks credit, then spends it to
 * get a request id, and can later refund that id or poll until its spend status settles. Failures
 * the auth manager reports come back as tuples with an error message, and each spend and refund
 * outcome is logged. Cost lookups and label decoration are passed through to the static cost
 * table.
 */
using DordeZo.Auth;
using DordeZo.Auth.Models;
using Microsoft.Extensions.Logging;

namespace AuthClient;

public class CreditGateway
{
    private readonly IAuthManager _authManager;
    private readonly ILogger<CreditGateway> _logger;

    public CreditGateway(IAuthManager authManager, ILogger<CreditGateway> logger)
    {
        _authManager = authManager;
        _logger = logger;
    }

    /// <summary>
    /// This only checks credit and spends nothing. With no current session it returns the login
    /// message without calling the auth manager and without logging.
    /// </summary>
    public virtual async Task<(bool Success, string? ErrorMessage)> CheckCreditAsync(string actionKey, CancellationToken cancellationToken = default)
    {
        if (_authManager.CurrentSession is null)
        {
            return (false, "Please log in to use DordeZo Cloud AI features.");
        }

        var (hasActive, remaining, subCost) = await _authManager.CheckCreditForActionAsync(actionKey, null, cancellationToken);
        if (!hasActive)
        {
            // Missing figures print as 0. For example, a null cost with 3 remaining gives "costs 0
            // AI credits. Your balance: 3".
            var message = $"Insufficient credits. This action costs {subCost ?? 0} AI credits. Your balance: {remaining ?? 0}";
            _logger.LogWarning("Subscription check failed for {Action}: {Message}", actionKey, message);
            return (false, message);
        }

        return (true, null);
    }

    public virtual async Task<(bool Success, string? RequestId, string? ErrorMessage)> SpendCreditsAsync(string actionKey, CancellationToken cancellationToken = default)
    {
        // No session test is made here, so the auth manager's result decides. The returned request
        // id is the value that RefundCreditsAsync and WaitForStatusAsync take.
        var result = await _authManager.SpendCreditsAsync(actionKey, null, cancellationToken);
        
        if (!result.Success)
        {
            _logger.LogWarning("Failed to spend credits for action {Action}: {Error}", actionKey, result.ErrorMessage);
            return (false, null, result.ErrorMessage);
        }

        _logger.LogInformation("Spent credits for action {Action}, request {RequestId}", actionKey, result.RequestId);
        return (true, result.RequestId, null);
    }

    /// <summary>
    /// Refunds the charge that SpendCreditsAsync returned as RequestId, so refund logs line up
    /// with spend logs by request.
    /// </summary>
    public virtual async Task<(bool Success, string? ErrorMessage)> RefundCreditsAsync(string requestId, string? reason = null, CancellationToken cancellationToken = default)
    {
        var (success, errorMessage) = await _authManager.RefundCreditsAsync(requestId, reason, cancellationToken);
        
        if (!success)
        {
            _logger.LogWarning("Failed to refund credits for request {RequestId}: {Error}", requestId, errorMessage);
        }
        else
        {
            _logger.LogInformation("Refunded credits for request {RequestId}. Reason: {Reason}", requestId, reason ?? "Not specified");
        }

        return (success, errorMessage);
    }

    public virtual async Task<string?> WaitForStatusAsync(string key, int maxAttempts = 10, int pollIntervalMs = 1500, CancellationToken cancellationToken = default)
    {
        // Polling needs the concrete AuthManager, so any other IAuthManager makes this return null
        // at once, the same value a timeout gives.
        var authManager = _authManager as AuthManager;
        if (authManager == null)
        {
            return null;
        }

        // With the defaults this makes up to 10 status calls, with a 1500 ms delay after each
        // unsettled one, about 15 s of waiting. A maxAttempts of 0 or less goes straight to the
        // timeout log. Cancelling makes Task.Delay throw instead of returning null.
        for (int i = 0; i < maxAttempts; i++)
        {
            var status = await authManager.GetCreditSpendStatusAsync(key, cancellationToken);
            // Only Confirmed and Refunded end the wait; any other status, including null, keeps
            // polling.
            if (status == CreditSpendStatuses.Confirmed || status == CreditSpendStatuses.Refunded)
            {
                return status;
            }
            
            await Task.Delay(pollIntervalMs, cancellationToken);
        }

        _logger.LogWarning("Timed out waiting for credit status for request {RequestId}", key);
        return null;
    }

    public static int? GetCost(string actionKey)
    {
        return CreditCosts.GetActionCost(actionKey);
    }

    /// <summary>
    /// For an action costing 2, the base text "Debug" becomes "Debug [2 CR]"; an unknown key leaves
    /// the text as it is.
    /// </summary>
    public static string DecorateLabel(string baseText, string actionKey)
    {
        return CreditCosts.DecorateLabelWithCost(baseText, actionKey);
    }
}
