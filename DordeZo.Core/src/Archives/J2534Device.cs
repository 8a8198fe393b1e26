/*
 * Wraps a pass-through vehicle interface driver that is loaded at runtime as a native library. The
 * constructor loads the library, binds each export to a StdCall delegate and derives the CAN ID
 * bytes used for filters and writes. Open returns a device ID that Connect and Close take, and
 * Connect returns the channel ID used by reads, writes, filters, periodic messages and ioctls.
 * Open also records a device state parsed from the firmware string, and IoctlSetConfig uses that
 * state to translate configuration parameters. Every call returns a CallResult or J2534Result that
 * carries the driver's return code.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using App.Strings;
using Binary.Decoding;
using DordeZo.Core.J2534;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Archives;

/// <summary>
/// Holds one loaded library plus two sets of ID bytes derived by SetIds: the device ID drives the
/// filter pattern, and the connect ID drives the flow-control bytes and the header that WriteMsgs
/// prepends.
/// </summary>
public sealed class J2534Device : IJ2534Interface, IDisposable
{
    private readonly NativeLibraryHandle _transport;
    private readonly ILogger<J2534Device> _logger;
    /// <summary>
    /// Set before SetIds runs in the constructor, because BuildIdTuple reads it to decide between
    /// two-byte and four-byte ID headers.
    /// </summary>
    private readonly bool _isFd;
    private readonly bool _padShortMessages;
    private bool _disposed;
    /// <summary>
    /// Stays at its default value until Open succeeds; it becomes Unknown when the version read
    /// fails.
    /// </summary>
    private ChannelState _deviceState;
    private readonly OpenDelegate _open;
    private readonly CloseDelegate _close;
    private readonly ConnectDelegate _connect;
    private readonly DisconnectDelegate _disconnect;
    private readonly ReadMsgsDelegate _readMsgs;
    private readonly WriteMsgsDelegate _writeMsgs;
    private readonly StartMsgFilterDelegate _startMsgFilter;
    private readonly StartPassFilterDelegate _startPassFilter;
    private readonly IoctlDelegate _ioctl;
    private readonly ReadVersionDelegate _readVersion;
    private readonly StartPeriodicMsgDelegate _startPeriodicMsg;
    private readonly StopPeriodicMsgDelegate _stopPeriodicMsg;
    private readonly StopMsgFilterDelegate _stopMsgFilter;
    private uint _sourceId;
    private uint _destinationId;
    public ChannelState GetDeviceState() => _deviceState;

    public bool IsPadShortMessages() => _padShortMessages;

    public uint GetSourceId() => _sourceId;

    public uint GetDestinationId() => _destinationId;

    /// <summary>
    /// RxId reports the 29-bit value derived from deviceId, and TxId reports the value derived from
    /// connectId.
    /// </summary>
    public uint RxId => _sourceId;

    public uint TxId => _destinationId;

    /// <summary>
    /// Returns the same device state as GetDeviceState, not a version string.
    /// </summary>
    public ChannelState ApiVersion => _deviceState;

    /// <summary>
    /// These placeholders are replaced by SetIds before the constructor returns. The filter sizes
    /// are 2 or 4 and set how many ID bytes a filter uses.
    /// </summary>
    private byte[] _normalFullId = new byte[4];
    private byte[] _normalPattern = new byte[4];
    private byte[] _flowControlFullId = new byte[4];
    private byte[] _flowControlPattern = new byte[4];
    private int _normalFilterSize = 4;
    private int _flowControlFilterSize = 4;

    public J2534Device(
        string transportPath,
        uint deviceId,
        uint connectId,
        bool isFd = false,
        ILogger<J2534Device>? logger = null,
        bool padShortMessages = false)
    {
        _logger = logger ?? NullLogger<J2534Device>.Instance;
        _isFd = isFd;
        _padShortMessages = padShortMessages;

        // The path is checked first, so a missing file raises FileNotFoundException before any
        // native load is attempted.
        if (!File.Exists(transportPath))
            throw new FileNotFoundException(StringCache.TransportMissingMessage() + transportPath, transportPath);

        _transport = new NativeLibraryHandle();
        // The handle must be assigned before the GetDelegate calls below, since each lookup reads
        // it. A missing export makes NativeLibrary.GetExport throw, which aborts construction.
        _transport.AssignHandle(NativeLibrary.Load(transportPath));

        _open = GetDelegate<OpenDelegate>(StringCache.OpenExportName());
        _close = GetDelegate<CloseDelegate>(StringCache.CloseExportName());
        _connect = GetDelegate<ConnectDelegate>(StringCache.ConnectExportName());
        _disconnect = GetDelegate<DisconnectDelegate>(StringCache.DisconnectExportName());
        _readMsgs = GetDelegate<ReadMsgsDelegate>(StringCache.ReadMsgsExportName());
        _writeMsgs = GetDelegate<WriteMsgsDelegate>(StringCache.WriteMsgsExportName());
        _startPeriodicMsg = GetDelegate<StartPeriodicMsgDelegate>(StringCache.StartPeriodicMsgExportName());
        _stopPeriodicMsg = GetDelegate<StopPeriodicMsgDelegate>(StringCache.StopPeriodicMsgExportName());
        _startMsgFilter = GetDelegate<StartMsgFilterDelegate>(StringCache.StartMsgFilterExportName());
        _ioctl = GetDelegate<IoctlDelegate>(StringCache.IoctlExportName());
        _readVersion = GetDelegate<ReadVersionDelegate>(StringCache.ReadVersionExportName());
        // Resolves the same export as _startMsgFilter, but through a signature whose flow-control
        // argument is a raw pointer, so StartPassFilter can pass IntPtr.Zero.
        _startPassFilter = GetDelegate<StartPassFilterDelegate>(StringCache.StartMsgFilterExportName());
        _stopMsgFilter = GetDelegate<StopMsgFilterDelegate>(StringCache.StopMsgFilterExportName());

        SetIds(deviceId, connectId);
    }

    /// <summary>
    /// Can be called again after construction to retarget the IDs. Both IDs are first masked to 29
    /// bits, so higher bits are dropped; for example, 0xFFFFFFFF becomes 0x1FFFFFFF.
    /// </summary>
    public void SetIds(uint deviceId, uint connectId)
    {
        var (deviceBytes, deviceFullId, deviceSize) = BuildIdTuple(deviceId & 0x1FFFFFFFu);
        var (connectBytes, connectFullId, connectSize) = BuildIdTuple(connectId & 0x1FFFFFFFu);
        _sourceId = deviceId & 0x1FFFFFFFu;
        _destinationId = connectId & 0x1FFFFFFFu;
        _normalPattern = deviceBytes;
        _normalFullId = deviceFullId;
        _normalFilterSize = deviceSize;
        _flowControlPattern = connectBytes;
        _flowControlFullId = connectFullId;
        _flowControlFilterSize = connectSize;
    }

    /// <summary>
    /// Returns the ID as a big-endian four-byte array and a header of 2 or 4 bytes. With FD enabled
    /// and id 0x7E0, the full ID is {00,00,07,E0} and the header is {07,E0} with size 2. Without
    /// FD, the header is a copy of all four bytes.
    /// </summary>
    private (byte[] Header, byte[] FullId, int Size) BuildIdTuple(uint id)
    {
        var clean = Math.Max(0u, id & 0x1FFFFFFFu);
        bool compact = _isFd && clean <= 0x7FF;
        int size = compact ? 2 : 4;
        byte[] header = new byte[size];
        byte[] full = new byte[4];
        full[0] = (byte)((clean >> 24) & 0xFF);
        full[1] = (byte)((clean >> 16) & 0xFF);
        full[2] = (byte)((clean >> 8) & 0xFF);
        full[3] = (byte)(clean & 0xFF);
        if (compact)
        {
            header[0] = (byte)((clean >> 8) & 0xFF);
            header[1] = (byte)(clean & 0xFF);
        }
        else
        {
            Array.Copy(full, header, 4);
        }
        return (header, full, size);
    }

    public J2534Result<uint> Open()
    {
        // The driver receives a null name pointer. The device state is updated only when the
        // driver returns NoError; otherwise it keeps its previous value.
        var rc = (ReturnCode)_open(IntPtr.Zero, out var deviceId);
        _logger.LogDebug(StringCache.OpenLogMessage(), rc, deviceId);
        if (rc == ReturnCode.NoError)
        {
            var versionResult = ReadVersion(deviceId);
            if (versionResult.IsSuccess)
            {
                _deviceState = ParseDeviceType(versionResult.Value!.Firmware);
                _logger.LogInformation(StringCache.DeviceTypeLogMessage(), _deviceState, versionResult.Value!.Firmware);
            }
            else
            {
                _deviceState = ChannelState.Unknown;
                _logger.LogWarning(StringCache.ReadVersionFailedLogMessage(), versionResult.Code);
            }
        }
        return rc == ReturnCode.NoError ? J2534Result<uint>.Success(deviceId) : J2534Result<uint>.Failure(rc);
    }

    /// <summary>
    /// Keeps the first four digit characters of the firmware string in order and compares them with
    /// the cached tokens. For example, "v1.2.3-45" gives "1234". Null, empty or whitespace input,
    /// or a token that matches nothing, gives Unknown.
    /// </summary>
    public static ChannelState ParseDeviceType(string firmware)
    {
        if (string.IsNullOrWhiteSpace(firmware)) return ChannelState.Unknown;
        var token = new string(firmware.Where(char.IsDigit).Take(4).ToArray());
        if (token == StringCache.Stm32Token1() || token == StringCache.Stm32Token2() || token == StringCache.Stm32Token3())
            return ChannelState.Stm32;
        if (token == StringCache.Esp32Token1() || token == StringCache.Esp32Token2() || token == StringCache.Esp32Token3())
            return ChannelState.Esp32;
        return ChannelState.Unknown;
    }

    public CallResult Close(uint deviceId)
    {
        var rc = _close(deviceId);
        _logger.LogDebug(StringCache.CloseLogMessage(), deviceId, (ReturnCode)rc);
        return ToResult(rc);
    }

    public J2534Result<VersionInfo> ReadVersion(uint deviceId)
    {
        // Allocates three 80-byte unmanaged buffers for the firmware, API and DLL strings. The
        // finally block frees them whether the call succeeds, fails or throws.
        var buf0 = Marshal.AllocHGlobal(80);
        var buf1 = Marshal.AllocHGlobal(80);
        var buf2 = Marshal.AllocHGlobal(80);
        try
        {
            var rc = (ReturnCode)_readVersion(deviceId, buf0, buf1, buf2);
            if (rc != ReturnCode.NoError) return J2534Result<VersionInfo>.Failure(rc);
            // Each buffer is read as a null-terminated ANSI string, with a cached fallback string
            // when the conversion returns null.
            string fw = Marshal.PtrToStringAnsi(buf0) ?? StringCache.CachedString583(), api = Marshal.PtrToStringAnsi(buf1) ?? StringCache.CachedString583(), dll = Marshal.PtrToStringAnsi(buf2) ?? StringCache.CachedString583();
            return J2534Result<VersionInfo>.Success(new VersionInfo(fw, api, dll));
        }
        finally { Marshal.FreeHGlobal(buf0); Marshal.FreeHGlobal(buf1); Marshal.FreeHGlobal(buf2); }
    }

    public J2534Result<uint> Connect(uint deviceId, ProtocolId protocol, uint baudRate, uint flags = 0)
    {
        // The managed parameter order (protocol, baudRate, flags) differs from the native order
        // (protocol, flags, baudRate). The arguments are rearranged here to match the delegate.
        var rc = (ReturnCode)_connect(deviceId, (uint)protocol, flags, baudRate, out var connectId);
        _logger.LogDebug(StringCache.ConnectLogMessage(), deviceId, protocol, baudRate, flags, rc, connectId);
        return rc == ReturnCode.NoError ? J2534Result<uint>.Success(connectId) : J2534Result<uint>.Failure(rc);
    }

    public CallResult Disconnect(uint connectId)
    {
        var rc = _disconnect(connectId);
        _logger.LogDebug(StringCache.DisconnectLogMessage(), connectId, (ReturnCode)rc);
        return ToResult(rc);
    }

    /// <summary>
    /// Returns the payload with the four-byte ID header stripped; ReadMsgsRaw keeps the header.
    /// Both discard the message count that ReadMsgsInternal reports.
    /// </summary>
    public J2534Result<PassThruMessage> ReadMsgs(uint channelId, ProtocolId protocol, uint count = 1, uint timeoutMs = 100) =>
        ReadMsgsInternal(channelId, protocol, count, timeoutMs, includeTxStatus: false, out _);

    public J2534Result<PassThruMessage> ReadMsgsRaw(uint channelId, ProtocolId protocol, uint count = 1, uint timeoutMs = 100) =>
        ReadMsgsInternal(channelId, protocol, count, timeoutMs, includeTxStatus: true, out _);

    private J2534Result<PassThruMessage> ReadMsgsInternal(uint channelId, ProtocolId protocol, uint count, uint timeoutMs, bool includeTxStatus, out uint inFlight)
    {
        inFlight = 0;
        var msg = PassThruMsg.Create();
        msg.ProtocolId = (uint)protocol;
        var inOut = count;
        // Makes up to 50 reads. Each read whose RxStatus is not clear is logged and skipped, and
        // the requested count is restored before the next read because the driver overwrites
        // inOut.
        for (int attempt = 0; attempt < 50; attempt++)
        {
            var rc = (ReturnCode)_readMsgs(channelId, ref msg, ref inOut, timeoutMs);
            // An empty buffer, or a successful read that reports zero messages, counts as "nothing
            // to read" and succeeds with an empty message. Callers cannot tell it apart from the
            // exhausted-retries case.
            if (rc == ReturnCode.BufferEmpty || (rc == ReturnCode.NoError && inOut == 0)) return J2534Result<PassThruMessage>.Success(PassThruMessage.Empty());
            if (rc != ReturnCode.NoError) return J2534Result<PassThruMessage>.Failure(rc);
            // Records the count the driver reported for the read that is about to be returned.
            inFlight = inOut;
            var rx = (RxStatusFlags)msg.RxStatus;
            if (IsRxStatusClear(rx))
            {
                return includeTxStatus ? ExtractRaw(msg, inOut) : ExtractRxIndications(msg, inOut);
            }

            _logger.LogTrace(StringCache.SkippedReadLogMessage(), includeTxStatus ? StringCache.RawReadLabel() : StringCache.IndicationReadLabel(), rx, attempt);
            inOut = count;
        }
        _logger.LogWarning(StringCache.ReadAttemptsExhaustedLogMessage(), includeTxStatus ? StringCache.RawReadLabel() : StringCache.IndicationReadLabel(), 50);
        return J2534Result<PassThruMessage>.Success(PassThruMessage.Empty());
    }

    /// <summary>
    /// Treats a padding-error indication as clear, so such frames are returned rather than skipped.
    /// </summary>
    public static bool IsRxStatusClear(RxStatusFlags rx)
    {
        return rx == RxStatusFlags.None || rx == RxStatusFlags.Iso15765PaddingError;
    }

    /// <summary>
    /// Drops the first four bytes, which hold the ID, from the message data. For example, DataSize
    /// 12 yields 8 payload bytes. A DataSize of 4 or less yields an empty array.
    /// </summary>
    private static J2534Result<PassThruMessage> ExtractRxIndications(PassThruMsg msg, uint inFlight)
    {
        int len = (int)msg.DataSize - 4;
        if (len <= 0) return J2534Result<PassThruMessage>.Success(new PassThruMessage(Array.Empty<byte>(), inFlight));
        var data = new byte[len];
        Array.Copy(msg.Data, 4, data, 0, len);
        return J2534Result<PassThruMessage>.Success(new PassThruMessage(data, inFlight));
    }

    /// <summary>
    /// Copies exactly DataSize bytes, ID header included.
    /// </summary>
    private static J2534Result<PassThruMessage> ExtractRaw(PassThruMsg msg, uint inFlight)
    {
        var full = new byte[(int)msg.DataSize]; Array.Copy(msg.Data, full, msg.DataSize);
        return J2534Result<PassThruMessage>.Success(new PassThruMessage(full, inFlight));
    }

    /// <summary>
    /// Prepends the flow-control header, which is 2 or 4 bytes depending on BuildIdTuple. With FD
    /// and connect ID 0x7E0, the 3-byte payload {01,02,03} is sent as {07,E0,01,02,03}.
    /// </summary>
    public CallResult WriteMsgs(uint channelId, ReadOnlySpan<byte> payload, ProtocolId protocol, TxFlags flags, uint timeout = 1000)
    {
        var combined = new byte[_flowControlPattern.Length + payload.Length];
        _flowControlPattern.CopyTo(combined, 0);
        payload.CopyTo(combined.AsSpan(_flowControlPattern.Length));
        return SendRaw(channelId, combined, protocol, flags, timeout);
    }

    /// <summary>
    /// Sends the payload unchanged, so the caller must supply any ID bytes itself.
    /// </summary>
    public CallResult WriteCommonMsgs(uint channelId, ReadOnlySpan<byte> payload, ProtocolId protocol, TxFlags flags, uint timeout = 1000)
        => SendRaw(channelId, payload.ToArray(), protocol, flags, timeout);

    public J2534Result<(ReturnCode, uint)> StartPeriodicMsg(uint channelId, ReadOnlySpan<byte> payload, ProtocolId protocol, TxFlags flags, uint intervalMs = 100)
    {
        var msg = PassThruMsg.Create(protocol, flags);
        // The payload is copied straight into the message buffer and its length becomes DataSize;
        // no ID header is added.
        payload.CopyTo(msg.Data);
        msg.DataSize = (uint)payload.Length;
        var rc = (ReturnCode)_startPeriodicMsg(channelId, ref msg, out var id, intervalMs);
        return rc == ReturnCode.NoError ? J2534Result<(ReturnCode, uint)>.Success((rc, id)) : J2534Result<(ReturnCode, uint)>.Failure(rc);
    }

    public CallResult StopPeriodicMsg(uint channelId, uint msgId) => ToResult(_stopPeriodicMsg(channelId, msgId));

    public CallResult StartMsgFilter(uint channelId, ProtocolId protocol, TxFlags flags)
    {
        var result = StartMsgFilterInternal(channelId, protocol, flags);
        return result.IsSuccess ? CallResult.Success() : CallResult.Failure(result.Code);
    }

    public J2534Result<uint> StartMsgFilterEx(uint channelId, ProtocolId protocol, TxFlags flags)
        => StartMsgFilterInternal(channelId, protocol, flags);

    /// <summary>
    /// When padding is enabled, first tries a filter of _normalFilterSize bytes and logs a warning
    /// if that fails. In every case it ends with a four-byte attempt, whose result is returned.
    /// </summary>
    private J2534Result<uint> StartMsgFilterInternal(uint channelId, ProtocolId protocol, TxFlags flags)
    {
        if (_padShortMessages)
        {
            var compactResult = StartMsgFilterWithSize(channelId, protocol, flags, _normalFilterSize);
            if (compactResult.IsSuccess) return compactResult;
            _logger.LogWarning(StringCache.CompactFilterFailedLogMessage(), compactResult.Code);
        }

        return StartMsgFilterWithSize(channelId, protocol, flags, 4);
    }

    /// <summary>
    /// Builds the mask, pattern and flow-control messages, each of filterSize bytes. The pattern
    /// comes from the device ID and the flow-control bytes from the connect ID.
    /// </summary>
    private J2534Result<uint> StartMsgFilterWithSize(uint channelId, ProtocolId protocol, TxFlags flags, int filterSize)
    {
        var mask = PassThruMsg.Create(protocol, flags);
        var pat = PassThruMsg.Create(protocol, flags);
        var fc = PassThruMsg.Create(protocol, flags);
        mask.DataSize = (uint)filterSize;
        pat.DataSize = (uint)filterSize;
        fc.DataSize = (uint)filterSize;

        byte[] fullMask;
        int idOffset;
        // A four-byte filter ignores the two upper bytes when the normal ID is compact. For
        // example, for ID 0x7E8 the mask is {00,00,FF,FF} against the pattern {00,00,07,E8}.
        if (filterSize == 4)
        {
            fullMask = _normalFilterSize <= 2
                ? new byte[] { 0x00, 0x00, 0xFF, 0xFF }
                : new byte[] { 0xFF, 0xFF, 0xFF, 0xFF };
        }
        else
        {
            fullMask = new byte[filterSize];
            for (int i = 0; i < filterSize; i++) fullMask[i] = 0xFF;
        }

        // For a two-byte filter the offset is 2, so the low two bytes of the full ID are used. For
        // example, {00,00,07,E8} gives {07,E8}.
        idOffset = 4 - filterSize;
        for (int i = 0; i < filterSize; i++)
        {
            mask.Data[i] = fullMask[i];
            pat.Data[i] = _normalFullId[filterSize == 4 ? i : idOffset + i];
            fc.Data[i] = _flowControlFullId[filterSize == 4 ? i : idOffset + i];
        }

        // The filter type constant is passed as given, together with all three messages.
        var rc = (ReturnCode)_startMsgFilter(channelId, 3, ref mask, ref pat, ref fc, out var filterId);
        _logger.LogDebug(StringCache.StartMsgFilterLogMessage(), channelId, filterSize, rc, filterId);
        return rc == ReturnCode.NoError ? J2534Result<uint>.Success(filterId) : J2534Result<uint>.Failure(rc);
    }

    public J2534Result<uint> StartPassFilter(uint channelId, ProtocolId protocol, ReadOnlySpan<byte> mask, ReadOnlySpan<byte> pattern, TxFlags flags = default)
    {
        // Mask and pattern are copied as given, with their own lengths. No flow-control message is
        // sent.
        var maskMsg = PassThruMsg.Create(protocol, flags); var patMsg = PassThruMsg.Create(protocol, flags);
        maskMsg.DataSize = (uint)mask.Length; patMsg.DataSize = (uint)pattern.Length;
        mask.CopyTo(maskMsg.Data); pattern.CopyTo(patMsg.Data);
        var rc = (ReturnCode)_startPassFilter(channelId, 1, ref maskMsg, ref patMsg, IntPtr.Zero, out var id);
        return rc == ReturnCode.NoError ? J2534Result<uint>.Success(id) : J2534Result<uint>.Failure(rc);
    }

    public CallResult StopMsgFilter(uint channelId, uint filterId)
    {
        var rc = _stopMsgFilter(channelId, filterId);
        _logger.LogDebug(StringCache.StopMsgFilterLogMessage(), channelId, filterId, (ReturnCode)rc);
        return ToResult(rc);
    }

    public CallResult Ioctl(uint channelId, IoctlId ioctl) => ToResult(_ioctl(channelId, (uint)ioctl, IntPtr.Zero, IntPtr.Zero));

    /// <summary>
    /// Maps the parameter using the state recorded by Open, so a call made before Open maps it with
    /// the default state. The structs live on this method's stack, and their addresses are valid
    /// only for the duration of the native call.
    /// </summary>
    public unsafe CallResult IoctlSetConfig(uint channelId, ConfigParameter param, uint value)
    {
        var j2534Param = param.ToNativeParameter(GetDeviceState());
        var cfg = new SConfig(j2534Param, value); var list = new SConfigList { NumOfParams = 1, ConfigPtr = (IntPtr)(&cfg) };
        var data = (IntPtr)(&list); var ret = IntPtr.Zero;
        var rc = _ioctl(channelId, (uint)IoctlId.SET_CONFIG, data, ret);
        var status = (ReturnCode)rc;
        _logger.LogDebug(StringCache.SetConfigLogMessage(), param, value, j2534Param, GetDeviceState(), status);
        return ToResult(rc);
    }

    /// <summary>
    /// Returns 0 on failure after logging a warning, so a failed read and a zero reading give the
    /// same value.
    /// </summary>
    public double ReadVBatt(uint channelId) { var result = ReadVBattResult(channelId); if (!result.IsSuccess) _logger.LogWarning(StringCache.ReadVBattFailedLogMessage(), result.Code); return result.IsSuccess ? result.Value : 0; }

    /// <summary>
    /// The driver writes millivolts into mv; for example, 12600 becomes 12.6 volts.
    /// </summary>
    public unsafe J2534Result<double> ReadVBattResult(uint channelId)
    {
        // The address of the stack local is handed to the driver as the output pointer, and no
        // input is passed.
        uint mv = 0; var ret = (IntPtr)(&mv);
        var rc = (ReturnCode)_ioctl(channelId, (uint)IoctlId.READ_VBATT, IntPtr.Zero, ret);
        return rc == ReturnCode.NoError ? J2534Result<double>.Success(mv / 1000.0) : J2534Result<double>.Failure(rc);
    }

    // Helpers & Delegate Factory
    private CallResult SendRaw(uint channelId, byte[] payload, ProtocolId protocol, TxFlags flags, uint timeout)
    {
        var msg = PassThruMsg.Create(protocol, flags);
        // Padding applies only when it is enabled, the protocol is Can and the payload has 1 to 7
        // bytes. DataSize is then raised to 8, so the bytes after the payload in msg.Data are sent
        // too. A 3-byte payload goes out as 8 bytes, and an empty payload goes out with DataSize
        // 0.
        if (_padShortMessages && protocol == ProtocolId.Can && payload.Length > 0 && payload.Length < 8)
        {
            Array.Copy(payload, msg.Data, payload.Length);
            msg.DataSize = 8u;
        }
        else
        {
            Array.Copy(payload, msg.Data, payload.Length);
            msg.DataSize = (uint)payload.Length;
        }
        // One message is written, and the count the driver writes back is not checked.
        var count = 1u;
        return ToResult(_writeMsgs(channelId, ref msg, ref count, timeout));
    }

    /// <summary>
    /// Resolves the named export from the loaded library and wraps it as a delegate of type T. The
    /// signature of T must match the native function.
    /// </summary>
    private T GetDelegate<T>(string exportName) where T : Delegate => Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(_transport.DangerousGetHandle(), exportName));
    private static CallResult ToResult(int rc) { var status = (ReturnCode)rc; return status == ReturnCode.NoError ? CallResult.Success() : CallResult.Failure(status); }
    /// <summary>
    /// Later calls return immediately. Every delegate points into this library, so none may be
    /// invoked after the library is released.
    /// </summary>
    public void Dispose() { if (_disposed) return; _disposed = true; _transport.Dispose(); }

    /// <summary>
    /// These delegates use the StdCall convention, and each returns the driver's integer return
    /// code, which is cast to ReturnCode by the callers.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int OpenDelegate(IntPtr name, out uint deviceId);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int CloseDelegate(uint deviceId);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int ConnectDelegate(uint deviceId, uint protocolId, uint flags, uint baudRate, out uint channelId);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int DisconnectDelegate(uint channelId);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int ReadMsgsDelegate(uint channelId, ref PassThruMsg msg, ref uint numMsgs, uint timeout);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int WriteMsgsDelegate(uint channelId, ref PassThruMsg msg, ref uint numMsgs, uint timeout);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int StartPeriodicMsgDelegate(uint channelId, ref PassThruMsg msg, out uint msgId, uint interval);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int StopPeriodicMsgDelegate(uint channelId, uint msgId);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int StartMsgFilterDelegate(uint channelId, uint filterType, ref PassThruMsg mask, ref PassThruMsg pattern, ref PassThruMsg flowControl, out uint filterId);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int IoctlDelegate(uint channelId, uint ioctlId, IntPtr input, IntPtr output);
    /// <summary>
    /// The three pointers receive the firmware, API and DLL version strings, in the order
    /// ReadVersion reads them back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int ReadVersionDelegate(uint id, IntPtr f, IntPtr a, IntPtr d);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int StartPassFilterDelegate(uint channelId, uint filterType, ref PassThruMsg mask, ref PassThruMsg pattern, IntPtr flowControl, out uint filterId);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] private delegate int StopMsgFilterDelegate(uint channelId, uint filterId);
}
