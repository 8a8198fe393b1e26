using System.Text.Json;
using DordeZo.Core.Configuration;
using Xunit;

namespace DordeZo.Tests.Core;

public class AppSettingsTests
{
    [Fact]
    public void RoundTripsThroughJsonNames()
    {
        var settings = new AppSettings { ReadTimeoutMs = 1234, AutoClearLogs = true, Theme = "t1", CompressLogs = false };

        string json = JsonSerializer.Serialize(settings);
        AppSettings back = JsonSerializer.Deserialize<AppSettings>(json)!;

        Assert.Contains("\"readTimeoutMs\":1234", json);
        Assert.Contains("\"autoClearLog\":false", json);
        Assert.Contains("\"autoClearLogs\":true", json);
        Assert.Equal((1234, false, true, "t1", false), (back.ReadTimeoutMs, back.AutoClearLog, back.AutoClearLogs, back.Theme, back.CompressLogs));
    }

    [Fact]
    public void MissingKeysKeepDefaults()
    {
        AppSettings settings = JsonSerializer.Deserialize<AppSettings>("{\"retryCount\":0}")!;

        Assert.Equal((0, 5000, 3000, true, 512, ""), (settings.RetryCount, settings.ReadTimeoutMs, settings.WriteTimeoutMs, settings.ShowWelcomeScreen, settings.CalibrationMaxIterations, settings.Theme));
    }

    [Fact]
    public void CloneIsIndependent()
    {
        var settings = new AppSettings();
        AppSettings clone = settings.Clone();

        clone.RetryCount = 9;
        clone.Language = "l1";

        Assert.Equal((3, ""), (settings.RetryCount, settings.Language));
        Assert.Equal((9, "l1"), (clone.RetryCount, clone.Language));
    }
}
