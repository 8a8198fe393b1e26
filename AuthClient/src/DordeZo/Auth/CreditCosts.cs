/*
 * Holds a fixed, case-insensitive table of credit costs per action key and turns a cost into a
 * label such as "2 CR" or a suffixed caption. Keys not in the table have no cost: lookups give
 * null, and labels stay empty or leave the text unchanged.
 */
using DordeZo.Auth.Models;

namespace DordeZo.Auth;

public static class CreditCosts
{
    /// <summary>
    /// Indexer initializers assign rather than add, so two constants with the same value would keep
    /// the later cost instead of throwing.
    /// </summary>
    private static readonly Dictionary<string, int> ActionCosts = new(StringComparer.OrdinalIgnoreCase)
    {
        [DordeZoActions.Analyze] = 1,
        [DordeZoActions.Codegen] = 1,
        [DordeZoActions.Fix] = 1,
        [DordeZoActions.Refactor] = 1,
        [DordeZoActions.Suggestcode] = 1,
        [DordeZoActions.Exportcode] = 1,
        [DordeZoActions.Esp32Validate] = 1,
        [DordeZoActions.Esp32Code] = 1,
        [DordeZoActions.Esp32Wokwi] = 1,
        [DordeZoActions.Esp32Fix] = 1,
        [DordeZoActions.Esp32Optimize] = 1,
        [DordeZoActions.Esp32Explain] = 1,
        [DordeZoActions.Esp32Compile] = 1,
        [DordeZoActions.Esp32Debug] = 2,
        [DordeZoActions.Esp32CopilotSuggest] = 2,
        [DordeZoActions.Esp32CopilotGenerate] = 2,
        [DordeZoActions.PrinterSnapshot] = 1,
        [DordeZoActions.PrinterMove] = 1,
        [DordeZoActions.PrinterGcode] = 1,
        [DordeZoActions.PrinterTemps] = 2,
        [DordeZoActions.PrinterCancel] = 2
    };

    public static int? GetActionCost(string actionKey)
    {
        // A null key throws ArgumentNullException; an unknown key returns null rather than 0.
        if (ActionCosts.TryGetValue(actionKey, out var cost))
        {
            return cost;
        }
        return null;
    }

    public static string GetCreditLabel(string actionKey, string format = "{0} CR")
    {
        var cost = GetActionCost(actionKey);
        if (cost == null)
        {
            return string.Empty;
        }
        // The cost is passed as argument 0, so a cost of 2 with the default format gives "2 CR".
        return string.Format(format, cost.Value);
    }

    public static string DecorateLabelWithCost(string baseText, string actionKey)
    {
        var label = GetCreditLabel(actionKey, "{0} CR");
        if (!string.IsNullOrEmpty(label))
        {
            return baseText + " [" + label + "]";
        }
        return baseText;
    }

    public static IReadOnlyDictionary<string, int> ListAllCosts()
    {
        // Returns the table itself as a read-only view, not a copy.
        return ActionCosts;
    }
}
