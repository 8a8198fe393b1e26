/*
 * Runs a caller's operation behind a credit spend. The action key is looked up in CreditCosts,
 * checked and spent through CreditGateway, and the spend's status is awaited before the operation
 * runs. The status decides what follows: a rejected spend stops before the operation, while a
 * confirmed spend is refunded if the operation is cancelled, throws or returns false. Any other
 * status still lets the operation run, with a warning, but nothing is refunded afterwards.
 * RefundAsync logs its own failures instead of throwing, so a failed refund never replaces the
 * result already chosen.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using App.Text;
using DordeZo.Auth;
using Microsoft.Extensions.Logging;

namespace AuthClient
{
    /// <summary>
    /// Orchestrates the credit lifecycle for a committed action: reserve credits,
    /// execute the caller's action, and refund the reservation on failure.
    /// </summary>
    public sealed class CreditService
    {
        private readonly CreditGateway creditGateway;
        private readonly ILogger<CreditService> logger;

        /// <summary>Creates the service.</summary>
        /// <param name="creditGateway">Gateway used for credit server calls.</param>
        /// <param name="logger">Logger for diagnostics.</param>
        public CreditService(
            CreditGateway creditGateway,
            ILogger<CreditService> logger)
        {
            this.creditGateway = creditGateway;
            this.logger = logger;
        }

        /// <summary>
        /// Checks and spends the action's credits, waits for the spend to be confirmed,
        /// then runs the operation. Confirmed credits are refunded when the operation
        /// is cancelled, throws or reports failure.
        /// </summary>
        /// <param name="action">Key for <see cref="CreditCosts.GetActionCost"/>.</param>
        /// <param name="operation">The operation to run once credits are spent.</param>
        /// <param name="token">Cancellation token.</param>
        public async Task<CreditResult> ExecuteWithCreditsAsync(
            string action,
            Func<CancellationToken, Task<bool>> operation,
            CancellationToken token = default)
        {
            ArgumentException.ThrowIfNullOrEmpty(action);
            ArgumentNullException.ThrowIfNull(operation);

            // An unknown key fails here, before any gateway call is made.
            var cost = CreditCosts.GetActionCost(action);
            if (cost is null)
            {
                logger.LogError("Unknown credit action key: {Key}", action);
                return CreditResult.Fail($"Unknown credit action key '{action}'.");
            }

            // The check comes before the spend, so a failed check returns without creating any
            // transaction.
            var (consumed, errorMessage) = await creditGateway.CheckCreditAsync(action, token);
            if (!consumed)
            {
                logger.LogWarning("Credit consumption failed for '{Key}': {Error}", action, errorMessage);
                return CreditResult.Fail(errorMessage ?? "Credit consumption failed.");
            }

            var (spent, transactionId, spendError) = await creditGateway.SpendCreditsAsync(action, token);
            // A spend counts only with a non-empty transaction id, because the status wait, every
            // refund and every later result are keyed by it.
            if (!spent || string.IsNullOrEmpty(transactionId))
            {
                logger.LogError(AuthStrings.CreditSpendFailedLog(), action, spendError);
                // Null is passed as the transaction id because no usable one exists at this point.
                return CreditResult.Rejected(spendError, null);
            }

            var status = await creditGateway.WaitForStatusAsync(transactionId, 8, 500, token);
            if (status == AuthStrings.CreditStatusRejected())
            {
                logger.LogError(AuthStrings.CreditRejectedLog(), action);
                return CreditResult.Rejected(AuthStrings.CreditRejectedMessage(), transactionId);
            }

            // Any status other than the rejected and confirmed values leaves confirmed false. The
            // operation still runs, but none of the refund branches below will fire.
            var confirmed = status == AuthStrings.CreditStatusConfirmed();
            if (!confirmed)
            {
                logger.LogWarning(AuthStrings.CreditUnconfirmedLog(), action);
            }

            bool succeeded;
            try
            {
                succeeded = await operation(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // A cancellation only triggers a refund when the spend was confirmed; the result
                // is Canceled either way.
                if (confirmed)
                {
                    // CancellationToken.None lets the refund go out even though the caller's token
                    // has already been cancelled.
                    await RefundAsync(transactionId, AuthStrings.RefundReasonCanceled(), CancellationToken.None);
                }
                return CreditResult.Canceled(transactionId);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, AuthStrings.OperationFailedLog(), action);
                if (confirmed)
                {
                    await RefundAsync(transactionId, AuthStrings.RefundReasonFailed(), CancellationToken.None);
                }
                return CreditResult.OperationFailed(transactionId);
            }

            // A false result is handled like a thrown failure: refund if confirmed, then
            // OperationFailed with the same transaction id.
            if (!succeeded)
            {
                if (confirmed)
                {
                    await RefundAsync(transactionId, AuthStrings.RefundReasonUnsuccessful(), CancellationToken.None);
                }
                return CreditResult.OperationFailed(transactionId);
            }

            return CreditResult.Success(transactionId);
        }

        /// <summary>
        /// Callers pass the transaction id and a refund reason as the userId and action arguments.
        /// Every exception is caught and logged, so the caller's chosen result is always returned.
        /// </summary>
        private async Task RefundAsync(string userId, string action, CancellationToken token)
        {
            try
            {
                var (refunded, error) = await creditGateway.RefundCreditsAsync(userId, action, token);
                // A refund the gateway reports as failed is logged only and never retried here.
                if (!refunded)
                {
                    logger.LogError(AuthStrings.RefundFailedLog(), userId, action, error);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, AuthStrings.RefundErrorLog(), userId, action);
            }
        }
    }
}
