using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using App.Strings;
using Binary.Decoding;
using DordeZo.Core.J2534;
using DordeZo.Core.Models;
using DordeZo.Core.Services;
using Microsoft.Extensions.Logging;

namespace Archives;

/// <summary>
/// Request/response and block-transfer traffic over the connected pass-through channel.
/// </summary>
public sealed class MessageTransport : ChannelBase, IDisposable
{
    private readonly IConnectionManager _connectionManager;
    private readonly ILogger _logger;
    private readonly Action<string>? _trace;
    private bool _filtersInstalled;
    private uint _startAddress;
    private int _extraParameter;
    private readonly SemaphoreSlim _gate = new SemaphoreSlim(1, 1);
    private int _addressLength = 4;
    private bool _incrementAddress = true;

    public MessageTransport(IConnectionManager connectionManager, ILogger logger, Action<string>? trace = null)
    {
        _connectionManager = connectionManager ?? throw new ArgumentNullException(StringCache.dvt());
        _logger = logger;
        _trace = trace;
    }

    public IConnectionManager ConnectionManager => _connectionManager;

    public List<byte[]> SendRequest(uint canId, byte serviceId, ReadOnlySpan<byte> payload, int timeoutMs = 500, TxFlags flags = TxFlags.None)
    {
        EnsureConnected();
        // The frame has six payload bytes after the 4-byte ID, service byte and length byte, which
        // caps the payload at six.
        if (payload.Length == 0)
            throw new ArgumentException(StringCache.dvu(), StringCache.dvv());
        if (payload.Length > 6)
            throw new ArgumentException(StringCache.dvw(), StringCache.dvv());

        // The gate serialises requests so replies from one request are not read by another.
        _gate.Wait();
        try
        {
            IJ2534Interface api = _connectionManager.Interface;
            uint channelId = _connectionManager.ChannelId;
            ModuleDefinition module = _connectionManager.Module;
            // Filters are installed once per transport on the first request, before any read, so
            // replies can pass through.
            EnsureFilters(api, channelId, module.Protocol);

            // Layout: 4-byte big-endian CAN ID, service ID, payload length, then up to six payload
            // bytes; unused bytes stay zero.
            byte[] frame = new byte[12];
            frame[0] = (byte)((canId >> 24) & 0xFF);
            frame[1] = (byte)((canId >> 16) & 0xFF);
            frame[2] = (byte)((canId >> 8) & 0xFF);
            frame[3] = (byte)(canId & 0xFF);
            frame[4] = serviceId;
            frame[5] = (byte)payload.Length;
            payload.CopyTo(frame.AsSpan(6));

            Trace(StringCache.dvx() + ToHex(frame) + StringCache.dux() + ToHex(payload) + StringCache.dvy() + flags);

            CallResult writeResult = api.WriteCommonMsgs(channelId, frame, module.Protocol, flags, 1000u);
            if (!writeResult.IsSuccess)
                throw new InvalidOperationException(StringCache.dvz() + writeResult.Code);

            var responses = new List<byte[]>();
            var stopwatch = Stopwatch.StartNew();
            // The loop always runs until the timeout, collecting every reply rather than stopping
            // at the first.
            while (stopwatch.ElapsedMilliseconds < timeoutMs)
            {
                int remaining = Math.Max(1, timeoutMs - (int)stopwatch.ElapsedMilliseconds);
                // Reads are capped at 100 ms so the loop rechecks the deadline often; remaining
                // never drops below 1 ms.
                uint readTimeout = (uint)Math.Min(100, remaining);
                J2534Result<PassThruMessage> read = api.ReadMsgsRaw(channelId, module.Protocol, 1u, readTimeout);
                if (!read.IsSuccess)
                {
                    ReturnCode code = read.Code;
                    // Timeout and empty-buffer results only mean no reply yet; any other code
                    // aborts the request.
                    if (code != ReturnCode.Timeout && code != ReturnCode.BufferEmpty)
                        throw new InvalidOperationException(StringCache.dwa() + read.Code);
                }
                else
                {
                    byte[] data = read.Value.Data;
                    if (data.Length != 0)
                    {
                        responses.Add(data);
                        Trace(StringCache.dwb() + ToHex(data) + StringCache.dux() + ToHex(ExtractPayload(data, serviceId)));
                    }
                }
            }

            // An empty list is returned, not an exception, when nothing arrives before the
            // timeout.
            if (responses.Count == 0)
                Trace(StringCache.dwc() + timeoutMs + StringCache.dwd());

            return responses;
        }
        finally
        {
            _gate.Release();
        }
    }

    public bool TrySetConfig()
    {
        EnsureConnected();
        CallResult result = _connectionManager.Interface.IoctlSetConfig(_connectionManager.ChannelId, ConfigParameter.P1Max, 1u);
        if (result.IsSuccess)
        {
            Trace(StringCache.dwe());
            return true;
        }

        Trace(StringCache.dwf() + result.Code);
        return false;
    }

    // Sends one frame and waits for the final reply, collecting any "response pending" (7F xx 78) replies on the way.
    public (byte[] Response, List<byte[]> Pending) WriteAndReadFrame(ReadOnlySpan<byte> frame, int readTimeoutMs = 2000, int totalTimeoutMs = 30000)
    {
        // Unlike the request path, this neither takes the gate nor installs filters.
        EnsureConnected();
        IJ2534Interface api = _connectionManager.Interface;
        uint channelId = _connectionManager.ChannelId;
        ModuleDefinition module = _connectionManager.Module;

        Trace(StringCache.dwg() + ToHex(frame));
        CallResult writeResult = api.WriteMsgs(channelId, frame, module.Protocol, TxFlags.Iso15765FramePad, 1000u);
        if (!writeResult.IsSuccess)
            throw new InvalidOperationException(StringCache.dwh() + writeResult.Code);

        var pending = new List<byte[]>();
        var stopwatch = Stopwatch.StartNew();
        while (stopwatch.ElapsedMilliseconds < totalTimeoutMs)
        {
            int remaining = Math.Max(1, totalTimeoutMs - (int)stopwatch.ElapsedMilliseconds);
            uint readTimeout = (uint)Math.Min(readTimeoutMs, remaining);
            J2534Result<PassThruMessage> read = api.ReadMsgs(channelId, module.Protocol, 1u, readTimeout);
            if (!read.IsSuccess)
            {
                // A single read that times out ends the wait at once, even if the total timeout
                // has not run out.
                if (read.Code == ReturnCode.BufferEmpty || read.Code == ReturnCode.Timeout)
                {
                    Trace(StringCache.dwi() + stopwatch.ElapsedMilliseconds + StringCache.dwd());
                    throw new TimeoutException(StringCache.dwj() + stopwatch.ElapsedMilliseconds + StringCache.dwd());
                }

                throw new InvalidOperationException(StringCache.dwk() + read.Code);
            }

            PassThruMessage message = read.Value;
            if (message.Data.Length == 0)
                throw new TimeoutException(StringCache.dwl());

            // The third byte 0x78 of a negative reply asks the caller to keep waiting, so the loop
            // reads again instead of returning.
            if (message.Data.Length >= 3 && message.Data[0] == 0x7F && message.Data[2] == 0x78)
            {
                pending.Add(message.Data);
                Trace(StringCache.dwm() + ToHex(message.Data));
            }
            else
            {
                Trace(StringCache.dwn() + ToHex(message.Data));
                return (message.Data, pending);
            }
        }

        Trace(StringCache.dwo());
        throw new TimeoutException(StringCache.dwp());
    }

    // Splits the data into TransferData (0x36) blocks: optional sequence byte, optional address bytes, then the chunk.
    public List<byte[]> SendSegmentedMessage(
        ReadOnlyMemory<byte> data,
        int chunkSize = 1024,
        int startSequence = 1,
        bool includeSequence = true,
        int readTimeoutMs = 2000,
        int totalTimeoutMs = 180000,
        Action<int, int, int>? progressCallback = null,
        Action<int, byte[]>? pendingCallback = null)
    {
        EnsureConnected();
        var responses = new List<byte[]>();
        int total = data.Length;
        int sent = 0;
        int sequence = startSequence;
        int blockIndex = 0;
        // Each call starts again from the configured start address; progress from an earlier call
        // is not kept.
        uint address = _startAddress;

        while (sent < total)
        {
            // The last block carries what is left; 2500 bytes at 1024 per block go as 1024, 1024
            // and 452.
            int chunkLength = Math.Min(chunkSize, total - sent);
            ReadOnlySpan<byte> chunk = data.Slice(sent, chunkLength).Span;

            var frame = new List<byte> { 0x36 };
            if (includeSequence)
                frame.Add((byte)(sequence & 0xFF));
            // Address bytes are written big-endian using only the low addressLength bytes; a
            // length of 0 leaves them out.
            if (_addressLength > 0)
            {
                for (int shift = _addressLength - 1; shift >= 0; shift--)
                    frame.Add((byte)((address >> (shift * 8)) & 0xFF));
            }
            foreach (byte value in chunk)
                frame.Add(value);

            try
            {
                var (response, pending) = WriteAndReadFrame(frame.ToArray(), readTimeoutMs, totalTimeoutMs);
                responses.Add(response);
                foreach (byte[] pendingFrame in pending)
                    pendingCallback?.Invoke(blockIndex, pendingFrame);

                // A negative reply ends the transfer early and returns the responses gathered so
                // far, with that reply last.
                if (response.Length >= 1 && response[0] == 0x7F)
                {
                    // A negative reply too short to carry a code is logged as 0xFF.
                    int negativeCode = response.Length < 3 ? 0xFF : response[2];
                    _logger.LogError(StringCache.dwq(), blockIndex, negativeCode);
                    return responses;
                }
            }
            catch (TimeoutException)
            {
                _logger.LogError(StringCache.dwr(), blockIndex);
                // The timeout is logged with the block index and then rethrown to the caller.
                throw;
            }

            sent += chunkLength;
            // The sequence wraps to 0 after 0xFF, not back to the start value.
            sequence = (sequence + 1) & 0xFF;
            blockIndex++;
            // With incrementing off, every block carries the same start address.
            if (_incrementAddress)
                address += (uint)chunkLength;
            // Progress is reported only after a block is accepted, with bytes sent, total bytes
            // and blocks done.
            progressCallback?.Invoke(sent, total, blockIndex);
        }

        return responses;
    }

    public void Configure(uint startAddress, int addressLength, bool incrementAddress, int extraParameter)
    {
        // Taking the gate keeps these settings from changing while a request holds it.
        _gate.Wait();
        try
        {
            _startAddress = startAddress;
            _addressLength = addressLength;
            _incrementAddress = incrementAddress;
            _extraParameter = extraParameter;
        }
        finally
        {
            _gate.Release();
        }
    }

    public void Dispose()
    {
        _gate.Dispose();
    }

    private void EnsureConnected()
    {
        if (!_connectionManager.IsConnected || _connectionManager.Interface == null)
            throw new InvalidOperationException(StringCache.dws());
    }

    private void EnsureFilters(IJ2534Interface api, uint channelId, ProtocolId protocol)
    {
        if (_filtersInstalled)
            return;
        // The flag is set before installing, so a filter that fails is not retried on later
        // requests.
        _filtersInstalled = true;
        InstallPassFilter(api, channelId, protocol, 0x644u);
        InstallPassFilter(api, channelId, protocol, 0x64Cu);
    }

    private void InstallPassFilter(IJ2534Interface api, uint channelId, ProtocolId protocol, uint canId)
    {
        // The mask compares only the low two bytes of the ID, so only the low 16 bits of the CAN
        // ID must match.
        byte[] mask = { 0x00, 0x00, 0xFF, 0xFF };
        byte[] pattern =
        {
            (byte)((canId >> 24) & 0xFF),
            (byte)((canId >> 16) & 0xFF),
            (byte)((canId >> 8) & 0xFF),
            (byte)(canId & 0xFF),
        };

        J2534Result<uint> result = api.StartPassFilter(channelId, protocol, mask, pattern, TxFlags.None);
        if (result.IsSuccess)
        {
            Trace(StringCache.dwt() + canId.ToString(StringCache.dwu()) + StringCache.dwv() + result.Value);
            return;
        }

        Trace(StringCache.dwt() + canId.ToString(StringCache.dwu()) + StringCache.ddk() + result.Code);
    }

    private void Trace(string message)
    {
        _logger.LogInformation(StringCache.dww(), message);
        _trace?.Invoke(message);
    }

    private static string ToHex(ReadOnlySpan<byte> data)
    {
        return BitConverter.ToString(data.ToArray()).Replace('-', ' ');
    }

    private static byte[] ExtractPayload(ReadOnlySpan<byte> frame, byte serviceId)
    {
        if (frame.Length < 6)
            return Array.Empty<byte>();

        int length = frame[4];
        // A frame whose fifth byte is not the service ID is read as length then payload; a frame
        // that echoes the service ID is read with its length in the sixth byte.
        if (length >= 0 && length <= frame.Length - 5 && frame[4] != serviceId)
            return frame.Slice(5, length).ToArray();

        int echoedLength = frame[5];
        if (frame[4] == serviceId && echoedLength <= frame.Length - 6)
            return frame.Slice(6, echoedLength).ToArray();

        return Array.Empty<byte>();
    }
}
