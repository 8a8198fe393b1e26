// Stand-in for a J2534 pass-thru adapter (J2534Device over a vendor's native library, which is not
// run here) with one module on its bus. The module answers from its own state: its DID table, the
// pending replies it is asked to send first, and the transfer blocks it keeps.
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using Binary.Decoding;
using DordeZo.Core.J2534;

namespace Stubs;

public sealed class SimulatedAdapter : IJ2534Interface
{
    private const uint DeviceHandle = 1;
    private readonly Dictionary<uint, Channel> _channels = new();
    private bool _open;
    private uint _nextChannelId = 1;
    private uint _nextFilterId = 1;
    private int _receivedBytes;
    private readonly uint _requestId;
    private readonly uint _rawRequestId;
    private readonly uint _rawResponseId;

    /// <summary>
    /// The module listens on requestId (ISO 15765) and rawRequestId (single raw frames) and answers on
    /// responseId and rawResponseId. The adapter starts with the module's ids, as J2534Device does.
    /// </summary>
    public SimulatedAdapter(uint requestId = 0x7E0, uint responseId = 0x7E8, uint rawRequestId = 0x640, uint rawResponseId = 0x644)
    {
        (_requestId, ResponseId, _rawRequestId, _rawResponseId) = (requestId, responseId, rawRequestId, rawResponseId);
        SetIds(responseId, requestId);
    }

    public uint ResponseId { get; }

    /// <summary>
    /// The module's DIDs and their data. A DID not listed is answered 7F 1A 31.
    /// </summary>
    public Dictionary<byte, byte[]> Dids { get; } = new();

    /// <summary>
    /// How many 7F 1A 78 (response pending) replies the module sends before it answers a DID.
    /// </summary>
    public Dictionary<byte, int> PendingReplies { get; } = new();

    /// <summary>
    /// The 0x36 blocks the module took, each without its service byte.
    /// </summary>
    public List<byte[]> ReceivedBlocks { get; } = new();

    /// <summary>
    /// Block bytes the module's memory holds. A block that would pass it is refused with 7F 36 70.
    /// </summary>
    public int TransferCapacity { get; set; } = int.MaxValue;

    /// <summary>
    /// Every frame sent on the bus, 4-byte big-endian CAN id first.
    /// </summary>
    public List<byte[]> Transmitted { get; } = new();

    public uint BatteryMillivolts { get; set; } = 12600;

    public VersionInfo Version { get; set; } = new("0000", "04.04", "1.0");

    public uint RxId { get; private set; }

    public uint TxId { get; private set; }

    public ChannelState ApiVersion => ChannelState.Unknown;

    public void SetIds(uint rxId, uint txId) => (RxId, TxId) = (rxId, txId);

    public uint? ConfigValue(uint channelId, ConfigParameter parameter) =>
        _channels.TryGetValue(channelId, out var channel) && channel.Config.TryGetValue(parameter, out var value) ? value : null;

    public int FilterCount(uint channelId) => _channels.TryGetValue(channelId, out var channel) ? channel.Filters.Count : 0;

    public J2534Result<uint> Open()
    {
        _open = true;
        return J2534Result<uint>.Success(DeviceHandle);
    }

    public CallResult Close(uint deviceId)
    {
        if (!IsDevice(deviceId)) return CallResult.Failure(ReturnCode.InvalidDeviceId);
        _open = false;
        _channels.Clear();
        return CallResult.Success();
    }

    public J2534Result<VersionInfo> ReadVersion(uint deviceId) =>
        IsDevice(deviceId) ? J2534Result<VersionInfo>.Success(Version) : J2534Result<VersionInfo>.Failure(ReturnCode.InvalidDeviceId);

    public J2534Result<uint> Connect(uint deviceId, ProtocolId protocol, uint baudRate, uint flags = 0)
    {
        if (!IsDevice(deviceId)) return J2534Result<uint>.Failure(ReturnCode.InvalidDeviceId);
        uint channelId = _nextChannelId++;
        _channels[channelId] = new Channel(protocol);
        return J2534Result<uint>.Success(channelId);
    }

    public CallResult Disconnect(uint channelId) =>
        _channels.Remove(channelId) ? CallResult.Success() : CallResult.Failure(ReturnCode.InvalidChannelId);

    /// <summary>
    /// Drops the 4-byte id header, as J2534Device.ReadMsgs does.
    /// </summary>
    public J2534Result<PassThruMessage> ReadMsgs(uint channelId, ProtocolId protocol, uint numMsgs = 1, uint timeoutMs = 100) =>
        Read(channelId, protocol, timeoutMs, 4);

    public J2534Result<PassThruMessage> ReadMsgsRaw(uint channelId, ProtocolId protocol, uint numMsgs = 1, uint timeoutMs = 100) =>
        Read(channelId, protocol, timeoutMs, 0);

    /// <summary>
    /// Prefixes the adapter's TxId, as J2534Device.WriteMsgs does.
    /// </summary>
    public CallResult WriteMsgs(uint channelId, ReadOnlySpan<byte> data, ProtocolId protocol, TxFlags txFlags, uint timeoutMs = 1000)
    {
        byte[] frame = new byte[4 + data.Length];
        BinaryPrimitives.WriteUInt32BigEndian(frame, TxId);
        data.CopyTo(frame.AsSpan(4));
        return Send(channelId, protocol, frame);
    }

    public CallResult WriteCommonMsgs(uint channelId, ReadOnlySpan<byte> data, ProtocolId protocol, TxFlags txFlags, uint timeoutMs = 1000) =>
        Send(channelId, protocol, data.ToArray());

    /// <summary>
    /// The simulated adapter sends no periodic messages.
    /// </summary>
    public J2534Result<(ReturnCode MsgId, uint Id)> StartPeriodicMsg(uint channelId, ReadOnlySpan<byte> data, ProtocolId protocol, TxFlags txFlags, uint intervalMs = 100) =>
        J2534Result<(ReturnCode MsgId, uint Id)>.Failure(ReturnCode.NotSupported);

    public CallResult StopPeriodicMsg(uint channelId, uint msgId) => CallResult.Failure(ReturnCode.InvalidMsgId);

    public CallResult StartMsgFilter(uint channelId, ProtocolId protocol, TxFlags txFlags)
    {
        var result = StartMsgFilterEx(channelId, protocol, txFlags);
        return result.IsSuccess ? CallResult.Success() : CallResult.Failure(result.Code);
    }

    /// <summary>
    /// The flow-control filter passes the adapter's RxId, the whole 4-byte id compared.
    /// </summary>
    public J2534Result<uint> StartMsgFilterEx(uint channelId, ProtocolId protocol, TxFlags txFlags)
    {
        byte[] pattern = new byte[4];
        BinaryPrimitives.WriteUInt32BigEndian(pattern, RxId);
        return StartPassFilter(channelId, protocol, [0xFF, 0xFF, 0xFF, 0xFF], pattern, txFlags);
    }

    public J2534Result<uint> StartPassFilter(uint channelId, ProtocolId protocol, ReadOnlySpan<byte> mask, ReadOnlySpan<byte> pattern, TxFlags txFlags = TxFlags.None)
    {
        if (!TryGetChannel(channelId, protocol, out var channel, out var code)) return J2534Result<uint>.Failure(code);
        if (mask.Length != pattern.Length) return J2534Result<uint>.Failure(ReturnCode.InvalidMsg);
        uint filterId = _nextFilterId++;
        channel.Filters[filterId] = (mask.ToArray(), pattern.ToArray());
        return J2534Result<uint>.Success(filterId);
    }

    public CallResult StopMsgFilter(uint channelId, uint filterId) =>
        _channels.TryGetValue(channelId, out var channel) && channel.Filters.Remove(filterId)
            ? CallResult.Success()
            : CallResult.Failure(ReturnCode.InvalidFilterId);

    public CallResult Ioctl(uint handle, IoctlId id)
    {
        if (!_channels.TryGetValue(handle, out var channel)) return CallResult.Failure(ReturnCode.InvalidChannelId);
        if (id != IoctlId.CLEAR_RX_BUFFER) return CallResult.Failure(ReturnCode.NotSupported);
        channel.Rx.Clear();
        return CallResult.Success();
    }

    public CallResult IoctlSetConfig(uint handle, ConfigParameter parameter, uint value)
    {
        if (!_channels.TryGetValue(handle, out var channel)) return CallResult.Failure(ReturnCode.InvalidChannelId);
        channel.Config[parameter] = value;
        return CallResult.Success();
    }

    public double ReadVBatt(uint handle) => ReadVBattResult(handle) is { IsSuccess: true } result ? result.Value : 0;

    public J2534Result<double> ReadVBattResult(uint handle) =>
        IsDevice(handle) || _channels.ContainsKey(handle)
            ? J2534Result<double>.Success(BatteryMillivolts / 1000.0)
            : J2534Result<double>.Failure(ReturnCode.InvalidDeviceId);

    public void Dispose() => Close(DeviceHandle);

    private bool IsDevice(uint deviceId) => _open && deviceId == DeviceHandle;

    private bool TryGetChannel(uint channelId, ProtocolId protocol, [MaybeNullWhen(false)] out Channel channel, out ReturnCode code)
    {
        code = !_channels.TryGetValue(channelId, out channel) ? ReturnCode.InvalidChannelId
            : channel.Protocol != protocol ? ReturnCode.MsgProtocolId
            : ReturnCode.NoError;
        return code == ReturnCode.NoError;
    }

    /// <summary>
    /// Replies are queued when the request is sent, so an empty queue stays empty: the read waits out
    /// its timeout and reports an empty buffer.
    /// </summary>
    private J2534Result<PassThruMessage> Read(uint channelId, ProtocolId protocol, uint timeoutMs, int headerLength)
    {
        if (!TryGetChannel(channelId, protocol, out var channel, out var code)) return J2534Result<PassThruMessage>.Failure(code);
        if (channel.Rx.Count == 0)
        {
            Thread.Sleep((int)timeoutMs);
            return J2534Result<PassThruMessage>.Failure(ReturnCode.BufferEmpty);
        }

        return J2534Result<PassThruMessage>.Success(new PassThruMessage(channel.Rx.Dequeue()[headerLength..], 1));
    }

    /// <summary>
    /// A frame to the module's request id carries a whole request. A raw frame to its raw request id is laid out as
    /// MessageTransport.SendRequest writes it (id, service, length, payload) and is answered in the
    /// same layout, the reply six bytes a frame.
    /// </summary>
    private CallResult Send(uint channelId, ProtocolId protocol, byte[] frame)
    {
        if (!TryGetChannel(channelId, protocol, out var channel, out var code)) return CallResult.Failure(code);
        if (frame.Length < 5) return CallResult.Failure(ReturnCode.InvalidMsg);
        Transmitted.Add(frame);

        uint id = BinaryPrimitives.ReadUInt32BigEndian(frame);
        if (id == _requestId)
        {
            foreach (byte[] reply in Answer(frame[4..]))
                Deliver(channel, ResponseId, reply);
        }
        else if (id == _rawRequestId && frame.Length >= 6 && frame[5] <= frame.Length - 6)
        {
            byte serviceId = frame[4];
            foreach (byte[] reply in Answer([serviceId, .. frame[6..(6 + frame[5])]]))
            {
                foreach (byte[] chunk in reply.Chunk(6))
                    Deliver(channel, _rawResponseId, [serviceId, (byte)chunk.Length, .. chunk]);
            }
        }

        return CallResult.Success();
    }

    /// <summary>
    /// A reply reaches the adapter's receive queue only through a filter whose mask and pattern match
    /// its id bytes.
    /// </summary>
    private static void Deliver(Channel channel, uint id, byte[] data)
    {
        byte[] frame = new byte[4 + data.Length];
        BinaryPrimitives.WriteUInt32BigEndian(frame, id);
        data.CopyTo(frame, 4);
        foreach (var (mask, pattern) in channel.Filters.Values)
        {
            if (Enumerable.Range(0, mask.Length).All(i => i < frame.Length && (frame[i] & mask[i]) == (pattern[i] & mask[i])))
            {
                channel.Rx.Enqueue(frame);
                return;
            }
        }
    }

    private IEnumerable<byte[]> Answer(byte[] request)
    {
        switch (request[0])
        {
            case 0x1A when request.Length == 2:
                byte did = request[1];
                for (int i = 0; i < PendingReplies.GetValueOrDefault(did); i++)
                    yield return [0x7F, 0x1A, 0x78];
                yield return Dids.TryGetValue(did, out var data) ? [0x5A, did, .. data] : [0x7F, 0x1A, 0x31];
                break;
            case 0x36:
                byte[] block = request[1..];
                if (_receivedBytes + block.Length > TransferCapacity)
                {
                    yield return [0x7F, 0x36, 0x70];
                    break;
                }
                ReceivedBlocks.Add(block);
                _receivedBytes += block.Length;
                yield return [0x76, block.Length > 0 ? block[0] : (byte)0];
                break;
            default:
                yield return [0x7F, request[0], 0x11];
                break;
        }
    }

    private sealed class Channel(ProtocolId protocol)
    {
        public ProtocolId Protocol { get; } = protocol;
        public Queue<byte[]> Rx { get; } = new();
        public Dictionary<uint, (byte[] Mask, byte[] Pattern)> Filters { get; } = new();
        public Dictionary<ConfigParameter, uint> Config { get; } = new();
    }
}
