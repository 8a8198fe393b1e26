/*
 * Models the application's global settings as a flat set of properties, each bound to a camelCase
 * JSON key by its attribute and given a default in its initializer. When System.Text.Json reads a
 * document that lacks a key, that property keeps its default. Clone returns a copy whose
 * properties can be set without changing the source.
 */
using System.Text.Json.Serialization;
using App.Strings;


namespace DordeZo.Core.Configuration;

/// <summary>
/// Application global settings model.
/// </summary>
public sealed class AppSettings
{
    // General
    [JsonPropertyName("autoConnect")]
    public bool AutoConnect { get; set; } = false;
    
    [JsonPropertyName("showWelcomeScreen")]
    public bool ShowWelcomeScreen { get; set; } = true;
    
    [JsonPropertyName("minimizeToTray")]
    public bool MinimizeToTray { get; set; } = false;
    
    [JsonPropertyName("autoClearLog")]
    public bool AutoClearLog { get; set; } = false;

    /// <summary>
    /// This flag is bound to a different key from AutoClearLog, so the two flags are read and
    /// written independently.
    /// </summary>
    [JsonPropertyName("autoClearLogs")]
    public bool AutoClearLogs { get; set; } = false;
    
    // Device
    [JsonPropertyName("defaultDevice")]
    public string DefaultDevice { get; set; } = StringCache.CachedString583();
    
    [JsonPropertyName("rememberDevice")]
    public bool RememberDevice { get; set; } = true;
    
    /// <summary>
    /// Both timeouts are in milliseconds, so reads default to 5000 ms and writes to 3000 ms.
    /// </summary>
    [JsonPropertyName("readTimeoutMs")]
    public int ReadTimeoutMs { get; set; } = 5000;
    
    [JsonPropertyName("writeTimeoutMs")]
    public int WriteTimeoutMs { get; set; } = 3000;
    
    [JsonPropertyName("autoDetectProtocol")]
    public bool AutoDetectProtocol { get; set; } = true;
    
    [JsonPropertyName("retryCount")]
    public int RetryCount { get; set; } = 3;

    [JsonPropertyName("strictCanIds")]
    public bool StrictCanIds { get; set; } = false;

    /// <summary>
    /// The calibration flash options start off, so two-part flashing and post-flash verification
    /// stay disabled unless a settings file turns them on.
    /// </summary>
    [JsonPropertyName("calibrationEnableTwoPartFlash")]
    public bool CalibrationEnableTwoPartFlash { get; set; } = false;

    [JsonPropertyName("calibrationPostFlashVerify")]
    public bool CalibrationPostFlashVerify { get; set; } = false;
    
    // Appearance
    [JsonPropertyName("theme")]
    public string Theme { get; set; } = StringCache.CachedString584();
    
    [JsonPropertyName("animations")]
    public bool Animations { get; set; } = true;
    
    [JsonPropertyName("tooltips")]
    public bool Tooltips { get; set; } = true;
    
    [JsonPropertyName("statusIcons")]
    public bool StatusIcons { get; set; } = true;
    
    [JsonPropertyName("showProgress")]
    public bool ShowProgress { get; set; } = true;
    
    [JsonPropertyName("confirmActions")]
    public bool ConfirmActions { get; set; } = true;

    [JsonPropertyName("rememberLogin")]
    public bool RememberLogin { get; set; } = false;

    /// <summary>
    /// Both login flags default to false. Nothing in this class ties AutoLogin to RememberLogin, so
    /// either can be set alone.
    /// </summary>
    [JsonPropertyName("autoLogin")]
    public bool AutoLogin { get; set; } = false;
    
    // Language & Regional
    [JsonPropertyName("language")]
    public string Language { get; set; } = StringCache.CachedString585();
    
    [JsonPropertyName("dateFormat")]
    public string DateFormat { get; set; } = StringCache.CachedString586();
    
    [JsonPropertyName("timeFormat")]
    public string TimeFormat { get; set; } = StringCache.CachedString587();
    
    // Advanced
    [JsonPropertyName("debugMode")]
    public bool DebugMode { get; set; } = false;

    [JsonPropertyName("showInternalErrors")]
    public bool ShowInternalErrors { get; set; } = false;
    
    [JsonPropertyName("logLevel")]
    public string LogLevel { get; set; } = StringCache.CachedString588();
    
    [JsonPropertyName("enableFileLogging")]
    public bool EnableFileLogging { get; set; } = true;
    
    /// <summary>
    /// This defaults to 10 megabytes, and LogRetentionDays below defaults to 30 days. Neither is
    /// range-checked here, so zero or negative values deserialize as given.
    /// </summary>
    [JsonPropertyName("maxLogSizeMb")]
    public int MaxLogSizeMb { get; set; } = 10;
    
    [JsonPropertyName("logRetentionDays")]
    public int LogRetentionDays { get; set; } = 30;
    
    [JsonPropertyName("compressLogs")]
    public bool CompressLogs { get; set; } = true;
    
    [JsonPropertyName("enableCaching")]
    public bool EnableCaching { get; set; } = true;

    /// <summary>
    /// This defaults to 512 iterations. Like the other int settings, it has no bounds check in this
    /// class.
    /// </summary>
    [JsonPropertyName("calibrationMaxIterations")]
    public int CalibrationMaxIterations { get; set; } = 512;

    [JsonPropertyName("calibrationAllowHeuristicSlots")]
    public bool CalibrationAllowHeuristicSlots { get; set; } = true;

    /// <summary>
    /// MemberwiseClone copies every field. The only reference fields are strings, which are
    /// immutable, so setting a property on the copy never affects the original.
    /// </summary>
    public AppSettings Clone() => (AppSettings)MemberwiseClone();
}
