/*
 * Wraps a J2534 pass-through adapter. Open yields the device id that ReadVersion, Connect and
 * Close take. Connect yields the channel id used for reads, writes, periodic messages, filters and
 * Disconnect. Results come back as J2534Result or CallResult.
 */
namespace DordeZo.Core.J2534;

using System.Runtime.InteropServices;
using Binary.Decoding;

public interface IJ2534Interface : IDisposable
{
    uint RxId { get; }
    uint TxId { get; }
    /// <summary>
    /// The adapter kind detected on Open.
    /// </summary>
    ChannelState ApiVersion { get; }
    /// <summary>
    /// Sets the values that RxId and TxId report.
    /// </summary>
    void SetIds(uint rxId, uint txId);
    J2534Result<uint> Open();
    CallResult Close(uint deviceId);
    J2534Result<VersionInfo> ReadVersion(uint deviceId);
    J2534Result<uint> Connect(uint deviceId, ProtocolId protocol, uint baudRate, uint flags = 0);
    CallResult Disconnect(uint channelId);
    J2534Result<PassThruMessage> ReadMsgs(uint channelId, ProtocolId protocol, uint numMsgs = 1, uint timeoutMs = 100);
    J2534Result<PassThruMessage> ReadMsgsRaw(uint channelId, ProtocolId protocol, uint numMsgs = 1, uint timeoutMs = 100);
    CallResult WriteMsgs(uint channelId, ReadOnlySpan<byte> data, ProtocolId protocol, TxFlags txFlags, uint timeoutMs = 1000);
    CallResult WriteCommonMsgs(uint channelId, ReadOnlySpan<byte> data, ProtocolId protocol, TxFlags txFlags, uint timeoutMs = 1000);
    J2534Result<(ReturnCode MsgId, uint Id)> StartPeriodicMsg(uint channelId, ReadOnlySpan<byte> data, ProtocolId protocol, TxFlags txFlags, uint intervalMs = 100);
    CallResult StopPeriodicMsg(uint channelId, uint msgId);
    CallResult StartMsgFilter(uint channelId, ProtocolId protocol, TxFlags txFlags);
    J2534Result<uint> StartMsgFilterEx(uint channelId, ProtocolId protocol, TxFlags txFlags);
    /// <summary>
    /// Takes a mask and a pattern and returns the new filter id, which StopMsgFilter accepts.
    /// </summary>
    J2534Result<uint> StartPassFilter(uint channelId, ProtocolId protocol, ReadOnlySpan<byte> mask, ReadOnlySpan<byte> pattern, TxFlags txFlags = TxFlags.None);
    CallResult StopMsgFilter(uint channelId, uint filterId);
    CallResult Ioctl(uint handle, IoctlId id);
    CallResult IoctlSetConfig(uint handle, ConfigParameter parameter, uint value);
    /// <summary>
    /// Returns the voltage alone; ReadVBattResult wraps it in a J2534Result so that a failed read
    /// can be told apart.
    /// </summary>
    double ReadVBatt(uint handle);
    J2534Result<double> ReadVBattResult(uint handle);
}

/// <summary>
/// Wrapper for SCONFIG_LIST structure used in J2534 Ioctl calls.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct SConfigList
{
    /// <summary>
    /// Sequential layout keeps NumOfParams ahead of ConfigPtr, the field order that native
    /// SCONFIG_LIST marshaling relies on.
    /// </summary>
    public uint NumOfParams;
    public nint ConfigPtr;
}
