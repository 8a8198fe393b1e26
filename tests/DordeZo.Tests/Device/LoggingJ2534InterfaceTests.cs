using Archives;
using Binary.Decoding;
using Microsoft.Extensions.Logging;
using Stubs;
using Xunit;

namespace DordeZo.Tests.Device;

public class LoggingJ2534InterfaceTests
{
    private readonly CapturingLogger _logger = new();

    [Fact]
    public void ForwardsCallsAndLogsDecodedTrafficAtDebug()
    {
        var sim = new SimulatedAdapter();
        sim.Dids[0x90] = "VIN1"u8.ToArray();
        using var wrapper = new LoggingJ2534Interface(sim, _logger);

        uint device = wrapper.Open().GetValueOrThrow();
        uint channel = wrapper.Connect(device, ProtocolId.Iso15765, 500000).GetValueOrThrow();
        wrapper.StartMsgFilter(channel, ProtocolId.Iso15765, TxFlags.Iso15765FramePad).EnsureSuccess();
        wrapper.WriteMsgs(channel, [0x1A, 0x90], ProtocolId.Iso15765, TxFlags.Iso15765FramePad).EnsureSuccess();
        byte[] reply = wrapper.ReadMsgs(channel, ProtocolId.Iso15765, 1, 10).GetValueOrThrow().Data;
        // An empty buffer is normal and not a warning.
        Assert.Equal(ReturnCode.BufferEmpty, wrapper.ReadMsgs(channel, ProtocolId.Iso15765, 1, 0).Code);

        Assert.Equal(12.6, wrapper.ReadVBattResult(device).GetValueOrThrow());
        Assert.Equal("000007E01A90", Convert.ToHexString(sim.Transmitted.Single()));
        Assert.Equal("5A9056494E31", Convert.ToHexString(reply));
        Assert.Contains(_logger.Lines, l => l.Level == LogLevel.Debug && l.Message.StartsWith("TX [Ch=1, Len=2]: 1A-90 |") && l.Message.EndsWith("| ID: 0x90"));
        Assert.Contains((LogLevel.Debug, "RX [Ch=1, Timeout=10ms, Len=6]: 5A-90-56-49-4E-31 | ReadDataByPID (0x5A) | PID=0x90 | Len=4"), _logger.Lines);
        Assert.Contains((LogLevel.Debug, "ReadVBatt Success: 12.6V"), _logger.Lines);
        Assert.DoesNotContain(_logger.Lines, l => l.Level >= LogLevel.Warning);
    }

    [Fact]
    public void LogsFailuresAtWarningAndThrowsOutcomeExceptionWhenEnsured()
    {
        using var wrapper = new LoggingJ2534Interface(new SimulatedAdapter(), _logger);

        CallResult write = wrapper.WriteMsgs(9, [0x1A, 0x90], ProtocolId.Iso15765, TxFlags.None);
        var read = wrapper.ReadMsgs(9, ProtocolId.Iso15765, 1, 0);
        var battery = wrapper.ReadVBattResult(9);

        var error = Assert.Throws<OutcomeException>(() => write.EnsureSuccess("write"));
        Assert.Equal((ReturnCode.InvalidChannelId, "write"), (error.Code, error.Message));
        Assert.Equal(ReturnCode.InvalidChannelId, Assert.Throws<OutcomeException>(() => read.GetValueOrThrow()).Code);
        Assert.Equal(ReturnCode.InvalidDeviceId, Assert.Throws<OutcomeException>(() => battery.GetValueOrThrow()).Code);
        Assert.Equal(
            ["WriteMsgs failed: InvalidChannelId, Data=1A-90", "ReadMsgs failed: Ch=9, Timeout=0ms, Error=InvalidChannelId", "ReadVBatt failed: InvalidDeviceId"],
            _logger.Lines.Where(l => l.Level == LogLevel.Warning).Select(l => l.Message));
    }

    private sealed class CapturingLogger : ILogger
    {
        public List<(LogLevel Level, string Message)> Lines { get; } = new();

        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter) =>
            Lines.Add((logLevel, formatter(state, exception)));
    }
}
