/*
 * Wraps another IJ2534Interface, forwards every call to it with the same arguments, and returns
 * the inner result as it is, writing log entries around each call. Open, Close, Connect and
 * Disconnect log at Information. Routine traffic and filter calls log at Debug, and failures log
 * at Warning; the LogResult helper handles calls that return a plain CallResult. Read and write
 * payloads are logged as hex and, for ReadMsgs and WriteMsgs, annotated by DecodeMessage or
 * DecodeRequest, which switch on the first byte and take names from MessageDescriber. Hex for
 * Debug entries is built only after checking that Debug logging is enabled.
 */
using Microsoft.Extensions.Logging;
using DordeZo.Core.J2534;
using Binary.Decoding;

namespace Archives;

/// <summary>
/// Decorator that adds logging to any IJ2534Interface implementation.
/// </summary>
public sealed class LoggingJ2534Interface(IJ2534Interface inner, ILogger logger) : IJ2534Interface
{
    /// <summary>
    /// The wrapped implementation that receives every call; Dispose passes through to it, so
    /// disposing the wrapper also disposes this instance.
    /// </summary>
    private readonly IJ2534Interface _inner = inner;
    private readonly ILogger _logger = logger;
    #region VCI Lifecycle

    /// <summary>
    /// The ID and version properties read straight from the inner interface and write no log
    /// entries.
    /// </summary>
    public uint RxId => _inner.RxId;

    public uint TxId => _inner.TxId;

    public ChannelState ApiVersion => _inner.ApiVersion;

    /// <summary>
    /// Logs the requested IDs before delegating, so the entry is written even if the inner call
    /// throws.
    /// </summary>
    public void SetIds(uint rxId, uint txId)
    {
        _logger.LogDebug("Updating CAN IDs: RxId={RxId}, TxId={TxId}", rxId, txId);
        _inner.SetIds(rxId, txId);
    }
    /// <summary>
    /// On success the value is logged as the device ID, which callers then pass to Close,
    /// ReadVersion and Connect; on failure only the code is logged, and the failed result is still
    /// returned.
    /// </summary>
    public J2534Result<uint> Open()
    {
        _logger.LogInformation("Opening J2534 interface...");
        J2534Result<uint> result = _inner.Open();
        
        if (result.IsSuccess)
            _logger.LogInformation("Opened successfully, DevId={DevId}", result.Value);
        else
            _logger.LogWarning("Failed to open: {Error}", result.Code);
            
        return result;
    }

    /// <summary>
    /// Logs the intent first, then the outcome through LogResult: Debug on success, Warning with
    /// the code on failure.
    /// </summary>
    public CallResult Close(uint devId)
    {
        _logger.LogInformation("Closing J2534 interface, DevId={DevId}", devId);
        CallResult result = _inner.Close(devId);
        LogResult("Close", result);
        return result;
    }

    /// <summary>
    /// Failures are not logged here; the caller sees them only through the returned result.
    /// </summary>
    public J2534Result<VersionInfo> ReadVersion(uint devId)
    {
        J2534Result<VersionInfo> result = _inner.ReadVersion(devId);
        if (result.IsSuccess)
            _logger.LogDebug("Version: FW={Firmware}, DLL={Dll}, API={Api}",
                result.Value.Firmware, result.Value.Dll, result.Value.Api);
        return result;
    }

    #endregion

    #region Channel Management

    /// <summary>
    /// Flags are printed in hex, so flags = 2048 appears as "Flags=0x800"; the channel ID returned
    /// on success is what the later channel calls take.
    /// </summary>
    public J2534Result<uint> Connect(uint devId, ProtocolId protocol, uint baud, uint flags = 0)
    {
        _logger.LogInformation("Connecting: DevId={DevId}, Protocol={Protocol}, Baud={Baud}, Flags=0x{Flags:X}",
            devId, protocol, baud, flags);
        J2534Result<uint> result = _inner.Connect(devId, protocol, baud, flags);
        
        if (result.IsSuccess)
            _logger.LogInformation("Connected: ChannelId={ChannelId}", result.Value);
        else
            _logger.LogWarning("Connect failed: {Error}", result.Code);
            
        return result;
    }

    public CallResult Disconnect(uint channelId)
    {
        _logger.LogInformation("Disconnecting channel {ChannelId}", channelId);
        CallResult result = _inner.Disconnect(channelId);
        LogResult("Disconnect", result);
        return result;
    }

    /// <summary>
    /// A successful read with a payload is logged at Debug as hex plus a decoded summary, while a
    /// successful empty read logs nothing. BufferEmpty and Timeout are normal polling outcomes and
    /// stay silent; any other failure logs a Warning, whatever the Debug level.
    /// </summary>
    public J2534Result<PassThruMessage> ReadMsgs(uint channelId, ProtocolId protocol, uint numMsgs = 1, uint timeout = 100)
    {
        J2534Result<PassThruMessage> result = _inner.ReadMsgs(channelId, protocol, numMsgs, timeout);
        
        // Decode message in debug mode
        if (_logger.IsEnabled(LogLevel.Debug) && result.IsSuccess && result.Value.Data.Length > 0)
        {
            var bytes = result.Value.Data;
            // Produces dash-separated pairs, e.g. bytes 62 F1 90 give "62-F1-90".
            string hex = BitConverter.ToString(bytes);
            // Received data is read as a response, so DecodeMessage is used here, while WriteMsgs
            // uses DecodeRequest.
            string decoded = DecodeMessage(bytes);
            _logger.LogDebug("RX [Ch={ChannelId}, Timeout={Timeout}ms, Len={Length}]: {Hex} | {Decoded}",
                channelId, timeout, bytes.Length, hex, decoded);
        }
        else if (!result.IsSuccess && result.Code != ReturnCode.BufferEmpty && result.Code != ReturnCode.Timeout)
        {
            // Only log unexpected errors, not empty buffer/timeout which are normal
            _logger.LogWarning("ReadMsgs failed: Ch={ChannelId}, Timeout={Timeout}ms, Error={Error}",
                channelId, timeout, result.Code);
        }
        
        return result;
    }

    /// <summary>
    /// Unlike ReadMsgs, this logs only the hex with no decoded summary, and it never logs a
    /// failure.
    /// </summary>
    public J2534Result<PassThruMessage> ReadMsgsRaw(uint channelId, ProtocolId protocol, uint numMsgs = 1, uint timeout = 100)
    {
        J2534Result<PassThruMessage> result = _inner.ReadMsgsRaw(channelId, protocol, numMsgs, timeout);
        if (_logger.IsEnabled(LogLevel.Debug) && result.IsSuccess && result.Value.Data.Length > 0)
            _logger.LogDebug("RX RAW [Ch={ChannelId}, Len={Length}]: {Data}",
                channelId, result.Value.Data.Length, 
                BitConverter.ToString(result.Value.Data));
        return result;
    }

    /// <summary>
    /// The request is logged before it is sent, so in the log it comes before any reply that
    /// ReadMsgs records. On failure the payload is formatted again without a Debug check, so the
    /// Warning always carries the bytes.
    /// </summary>
    public CallResult WriteMsgs(uint channelId, ReadOnlySpan<byte> data, ProtocolId protocol, TxFlags txFlags, uint timeout = 1000)
    {
        if (_logger.IsEnabled(LogLevel.Debug))
        {
            // The span is copied into an array because BitConverter.ToString and DecodeRequest
            // both take byte[].
            var bytes = data.ToArray();
            string hex = BitConverter.ToString(bytes);
            string decoded = DecodeRequest(bytes);
            _logger.LogDebug("TX [Ch={ChannelId}, Len={Length}]: {Hex} | {Decoded}", 
                channelId, bytes.Length, hex, decoded);
        }
        
        CallResult result = _inner.WriteMsgs(channelId, data, protocol, txFlags, timeout);
        
        if (!result.IsSuccess)
            _logger.LogWarning("WriteMsgs failed: {Error}, Data={Data}", 
                result.Code, BitConverter.ToString(data.ToArray()));
                
        return result;
    }

    /// <summary>
    /// Logs only hex with no decoded summary, and its failure Warning carries just the code, not
    /// the payload.
    /// </summary>
    public CallResult WriteCommonMsgs(uint channelId, ReadOnlySpan<byte> data, ProtocolId protocol, TxFlags txFlags, uint timeout = 1000)
    {
        if (_logger.IsEnabled(LogLevel.Debug))
            _logger.LogDebug("TX Common [Ch={ChannelId}, Len={Length}]: {Data}", channelId, data.Length, BitConverter.ToString(data.ToArray()));
        
        CallResult result = _inner.WriteCommonMsgs(channelId, data, protocol, txFlags, timeout);
        if (!result.IsSuccess)
            _logger.LogWarning("WriteCommonMsgs failed: {Error}", result.Code);
            
        return result;
    }

    #endregion

    #region Message Filters

    /// <summary>
    /// Only the Id half of the returned tuple is logged, labelled as the filter ID; a failure is
    /// not logged.
    /// </summary>
    public J2534Result<(ReturnCode MsgId, uint Id)> StartPeriodicMsg(uint channelId, ReadOnlySpan<byte> data, ProtocolId protocol, TxFlags txFlags, uint timeInterval = 100)
    {
        if (_logger.IsEnabled(LogLevel.Debug))
            _logger.LogDebug("StartPeriodic [Ch={ChannelId}, Interval={Interval}ms]: {Data}", 
                channelId, timeInterval, BitConverter.ToString(data.ToArray()));
        
        J2534Result<(ReturnCode MsgId, uint Id)> result = _inner.StartPeriodicMsg(channelId, data, protocol, txFlags, timeInterval);
        
        if (result.IsSuccess)
            _logger.LogDebug("Periodic started: Filter={FilterId}", result.Value.Id);
            
        return result;
    }

    /// <summary>
    /// Logs the request and then returns the inner result without logging whether it succeeded.
    /// </summary>
    public CallResult StopPeriodicMsg(uint channelId, uint filter)
    {
        _logger.LogDebug("StopPeriodic [Ch={ChannelId}]: Filter={FilterId}", channelId, filter);
        return _inner.StopPeriodicMsg(channelId, filter);
    }

    /// <summary>
    /// The outcome goes through LogResult, so success is logged at Debug and failure at Warning.
    /// </summary>
    public CallResult StartMsgFilter(uint channelId, ProtocolId protocol, TxFlags txFlags)
    {
        _logger.LogDebug("StartFilter [Ch={ChannelId}, Protocol={Protocol}]", 
            channelId, protocol);
            
        CallResult result = _inner.StartMsgFilter(channelId, protocol, txFlags);
        LogResult("StartMsgFilter", result);
        return result;
    }

    /// <summary>
    /// On success the value is the new filter ID; on failure a Warning records the code.
    /// </summary>
    public J2534Result<uint> StartMsgFilterEx(uint channelId, ProtocolId protocol, TxFlags txFlags)
    {
        _logger.LogDebug("StartFilterEx [Ch={ChannelId}, Protocol={Protocol}]", 
            channelId, protocol);
            
        J2534Result<uint> result = _inner.StartMsgFilterEx(channelId, protocol, txFlags);
        
        if (result.IsSuccess)
            _logger.LogDebug("Filter started: Id={FilterId}", result.Value);
        else
            _logger.LogWarning("StartMsgFilterEx failed: {Error}", result.Code);
            
        return result;
    }

    /// <summary>
    /// Mask and pattern are both logged as hex; a failure is returned without a log entry.
    /// </summary>
    public J2534Result<uint> StartPassFilter(uint channelId, ProtocolId protocol, ReadOnlySpan<byte> pMask, ReadOnlySpan<byte> pPattern, TxFlags txFlags = default)
    {
        if (_logger.IsEnabled(LogLevel.Debug))
            _logger.LogDebug("StartPassFilter [Ch={ChannelId}]: Mask={Mask}, Pattern={Pattern}", 
                channelId, BitConverter.ToString(pMask.ToArray()), BitConverter.ToString(pPattern.ToArray()));
            
        J2534Result<uint> result = _inner.StartPassFilter(channelId, protocol, pMask, pPattern, txFlags);
        if (result.IsSuccess)
            _logger.LogDebug("PassFilter started: Id={FilterId}", result.Value);
        return result;
    }

    /// <summary>
    /// Like StopPeriodicMsg, the outcome is returned without being logged.
    /// </summary>
    public CallResult StopMsgFilter(uint channelId, uint filter)
    {
        _logger.LogDebug("StopFilter [Ch={ChannelId}]: Filter={FilterId}", channelId, filter);
        return _inner.StopMsgFilter(channelId, filter);
    }

    #endregion

    #region Configuration
    
    /// <summary>
    /// Success adds nothing beyond the Debug request entry; only a failure produces a Warning.
    /// </summary>
    public CallResult Ioctl(uint channelId, IoctlId ioctlId)
    {
         _logger.LogDebug("Ioctl [Ch={ChannelId}]: {ID}", channelId, ioctlId);
         CallResult result = _inner.Ioctl(channelId, ioctlId);
         if (!result.IsSuccess)
             _logger.LogWarning("Ioctl Type failed: {Id} -> {Error}", ioctlId, result.Code);
         return result;
    }

    public CallResult IoctlSetConfig(uint channelId, ConfigParameter ioctlId, uint value)
    {
        _logger.LogDebug("IoctlSetConfig [Ch={ChannelId}]: {ID}={Value}", channelId, ioctlId, value);
        CallResult result = _inner.IoctlSetConfig(channelId, ioctlId, value);
        if (!result.IsSuccess)
             _logger.LogWarning("Ioctl Set failed: {Id}={Value} -> {Error}", ioctlId, value, result.Code);
        return result;
    }

    /// <summary>
    /// The inner call returns a bare double with no status, so the value is always logged at Debug;
    /// ReadVBattResult is the variant that carries a result code.
    /// </summary>
    public double ReadVBatt(uint channelId)
    {
        double voltage = _inner.ReadVBatt(channelId);
        _logger.LogDebug("ReadVBatt: {Voltage}V", voltage);
        return voltage;
    }

    public J2534Result<double> ReadVBattResult(uint channelId)
    {
        J2534Result<double> result = _inner.ReadVBattResult(channelId);
        if (result.IsSuccess)
            _logger.LogDebug("ReadVBatt Success: {Voltage}V", result.Value);
        else
             _logger.LogWarning("ReadVBatt failed: {Error}", result.Code);
        return result;
    }
    #endregion

    public void Dispose()
    {
        _inner.Dispose();
    }
    
    #region Helpers
    
    /// <summary>
    /// Shared outcome logger: success at Debug, failure at Warning with the result code.
    /// </summary>
    private void LogResult(string operation, CallResult result)
    {
        if (result.IsSuccess)
            _logger.LogDebug("{Operation} succeeded", operation);
        else
            _logger.LogWarning("{Operation} failed: {Error}", operation, result.Code);
    }

    /// <summary>
    /// Builds a one-line summary of an outgoing request: the first byte selects the case, and its
    /// name comes from MessageDescriber.DescribeProtocol. Every case that reads further bytes first
    /// checks the length, so short messages fall through to the bare name. For example, {0x22,
    /// 0xF1, 0x90} gives "name | ID: 0xF190", and {0x2E, 0xF1, 0x90, 0x01, 0x02} gives "name | ID:
    /// 0xF190 | Len=2".
    /// </summary>
    private static string DecodeRequest(byte[] bytes)
    {
        if (bytes.Length == 0) return "Empty Message";

        byte svc = bytes[0];
        string name = MessageDescriber.DescribeProtocol(svc);

        // The 0x3E F1 case is tested before the single-byte 0x3E case. {0x3E, 0xF1, 0x05, 0xAA}
        // gives "Tester Present (0x3E F1) | ID: 0x05 | Len=1", while a two-byte 0x3E message
        // matches neither and yields only the name.
        return svc switch
        {
            0x1A when bytes.Length >= 2 => $"{name} | ID: 0x{bytes[1]:X2}",
            0x22 when bytes.Length >= 3 => $"{name} | ID: 0x{bytes[1]:X2}{bytes[2]:X2}",
            0x27 when bytes.Length >= 2 => bytes[1] == 1 ? name + " | Level: Lock" : name + " | Level: Unlock",
            0x2E when bytes.Length >= 3 => $"{name} | ID: 0x{bytes[1]:X2}{bytes[2]:X2} | Len={bytes.Length - 3}",
            0x3B when bytes.Length >= 2 => $"{name} | ID: 0x{bytes[1]:X2} | Len={bytes.Length - 2}",
            0x3E when bytes.Length >= 3 && bytes[1] == 0xF1 => $"Tester Present (0x3E F1) | ID: 0x{bytes[2]:X2} | Len={bytes.Length - 3}",
            0x3E when bytes.Length == 1 => "Tester Present (0x3E) Request",
            0x10 when bytes.Length >= 2 => $"{name} | Type: 0x{bytes[1]:X2}",
            0xA2 => name,
            0xA5 when bytes.Length >= 2 => $"{name} | Type: 0x{bytes[1]:X2}",
            0xAE when bytes.Length >= 2 => $"{name} | Type: 0x{bytes[1]:X2}",
            0x23 when bytes.Length >= 2 => name + " (0x23)",
            _ => name
        };
    }

    /// <summary>
    /// Builds a one-line summary of a received message. Anything of at least three bytes starting
    /// with 0x7F goes to MessageDescriber.DescribeNegativeResponse, with fixed text if that returns
    /// null. Other first bytes map to fixed labels, and unmatched ones give "Unknown Service (0xNN)
    /// | Len=n". For example, {0x62, 0xF1, 0x90, 0x41, 0x42} gives "DID=0xF190 | Len=2".
    /// </summary>
    private static string DecodeMessage(byte[] bytes)
    {
        if (bytes.Length == 0) return "Empty Message";
        
        // Wrapper Specific Enhancement for 0x7F
        if (bytes.Length > 0 && bytes[0] == 0x7F && bytes.Length >= 3)
            return MessageDescriber.DescribeNegativeResponse(bytes) ?? "Negative Response";
        
        // Specific Enhancements for UI overrides
        byte svc = bytes[0];
        // 0x67 is split on its second byte: 0x01 shows bytes[2] and bytes[3] only when at least
        // four bytes exist, 0x02 gives a fixed label, and any other second byte falls to the
        // unknown case.
        return svc switch
        {
             0x5A when bytes.Length >= 2 => $"ReadDataByPID (0x5A) | PID=0x{bytes[1]:X2} | Len={bytes.Length-2}",
             0x62 when bytes.Length >= 3 => $"ReadDataByVID (0x62) | DID=0x{bytes[1]:X2}{bytes[2]:X2} | Len={bytes.Length-3}",
             0x67 when bytes.Length >= 2 && bytes[1] == 0x01 => bytes.Length < 4 ? "SecurityAccess (0x67) Seed Response (Zero Seed?)" : $"SecurityAccess (0x67) Seed=0x{bytes[2]:X2}{bytes[3]:X2}",
             0x67 when bytes.Length >= 2 && bytes[1] == 0x02 => "SecurityAccess (0x67) Key Result",
             0x6E when bytes.Length >= 3 => $"WriteDataByVID (0x6E) DID=0x{bytes[1]:X2}{bytes[2]:X2}",
             0x7B when bytes.Length >= 2 => $"IOControl (0x7B) DID=0x{bytes[1]:X2}",
             0x7E => "TesterPresent (0x7E) ACK",
             0xE2 => "MonitorVar (0xE2) ACK",
             0x50 when bytes.Length >= 2 => $"VID (0x50) ACK PID=0x{bytes[1]:X2}",
             0xE5 when bytes.Length >= 2 => $"MA (0xE5) ACK PID=0x{bytes[1]:X2}",
             0xEE when bytes.Length >= 2 => $"MB (0xEE) ACK PID=0x{bytes[1]:X2}",
             0x63 => "PATS Status Comm",
             _ => $"Unknown Service (0x{svc:X2}) | Len={bytes.Length}"
        };
    }

    #endregion
}
