namespace AuthClient;

/// <summary>
/// Outcome of <see cref="CreditService.ExecuteWithCreditsAsync"/>: whether the operation ran and
/// succeeded, why not, and the spend's transaction id when credits were spent.
/// </summary>
public sealed record CreditResult(bool Succeeded, string? Message, string? TransactionId)
{
    public static CreditResult Fail(string message) => new(false, message, null);

    public static CreditResult Rejected(string? message, string? transactionId) => new(false, message, transactionId);

    public static CreditResult Canceled(string transactionId) => new(false, "Operation canceled.", transactionId);

    public static CreditResult OperationFailed(string transactionId) => new(false, "Operation failed.", transactionId);

    public static CreditResult Success(string transactionId) => new(true, null, transactionId);
}
