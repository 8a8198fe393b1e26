using App.Text;

namespace AuthClient;

/// <summary>
/// Status values of a credit spend that end the wait for it. Confirmed is the same status value
/// CreditService compares against.
/// </summary>
public static class CreditSpendStatuses
{
    public static string Confirmed => AuthStrings.CreditStatusConfirmed();
    public const string Refunded = "refunded";
}
