namespace DordeZo.Auth;

/// <summary>
/// Keys of the billed actions, as priced in <see cref="CreditCosts"/> and sent to the billing
/// server. Keys must differ ignoring case, since the price table compares them that way.
/// </summary>
public static class DordeZoActions
{
    public const string Analyze = "analyze";
    public const string Codegen = "codegen";
    public const string Fix = "fix";
    public const string Refactor = "refactor";
    public const string Suggestcode = "suggestcode";
    public const string Exportcode = "exportcode";
    public const string Esp32Validate = "esp32_validate";
    public const string Esp32Code = "esp32_code";
    public const string Esp32Wokwi = "esp32_wokwi";
    public const string Esp32Fix = "esp32_fix";
    public const string Esp32Optimize = "esp32_optimize";
    public const string Esp32Explain = "esp32_explain";
    public const string Esp32Compile = "esp32_compile";
    public const string Esp32Debug = "esp32_debug";
    public const string Esp32CopilotSuggest = "esp32_copilot_suggest";
    public const string Esp32CopilotGenerate = "esp32_copilot_generate";
    public const string PrinterSnapshot = "printer_snapshot";
    public const string PrinterMove = "printer_move";
    public const string PrinterGcode = "printer_gcode";
    public const string PrinterTemps = "printer_temps";
    public const string PrinterCancel = "printer_cancel";
}
