using Archives;
using Binary.Decoding;
using DordeZo.Core.Models;
using Microsoft.Extensions.Logging.Abstractions;
using Stubs;
using Xunit;

namespace DordeZo.Tests.Device;

public class MessageTransportTests
{
    private readonly SimulatedAdapter _sim = new();
    private readonly AdapterConnectionManager _connection;
    private readonly MessageTransport _transport;

    public MessageTransportTests()
    {
        _connection = new AdapterConnectionManager(new ModuleDefinition("ECM", ProtocolId.Iso15765), _ => _sim);
        _transport = new MessageTransport(_connection, NullLogger.Instance);
    }

    [Fact]
    public async Task SendRequestWritesOneFrameAndCollectsEveryReply()
    {
        await _connection.ConnectAsync("adapter");
        byte[] vin = "1FTEW1EP5MFA12345"u8.ToArray();
        _sim.Dids[0x90] = vin;

        List<byte[]> replies = _transport.SendRequest(0x640, 0x1A, [0x90], timeoutMs: 30);
        _transport.SendRequest(0x640, 0x1A, [0x91], timeoutMs: 10);

        Assert.Equal("000006401A01900000000000", Convert.ToHexString(_sim.Transmitted[0]));
        // The 19-byte reply comes back six bytes a frame.
        Assert.Equal(4, replies.Count);
        Assert.All(replies, r => Assert.Equal("000006441A", Convert.ToHexString(r[..5])));
        Assert.Equal([0x5A, 0x90, .. vin], replies.SelectMany(r => r[6..(6 + r[5])]));
        // One flow-control filter from the connection, the two pass filters once.
        Assert.Equal(3, _sim.FilterCount(_connection.ChannelId));
    }

    [Theory]
    [InlineData(0, true, typeof(ArgumentException))]
    [InlineData(7, true, typeof(ArgumentException))]
    [InlineData(1, false, typeof(InvalidOperationException))]
    public async Task SendRequestRefusesBadPayloadsAndClosedConnections(int payloadLength, bool connect, Type expected)
    {
        if (connect) await _connection.ConnectAsync("adapter");

        Assert.Throws(expected, () => _transport.SendRequest(0x640, 0x1A, new byte[payloadLength], timeoutMs: 10));
        Assert.Empty(_sim.Transmitted);
    }

    [Fact]
    public async Task WriteAndReadFrameCollectsPendingRepliesAndTimesOut()
    {
        await _connection.ConnectAsync("adapter");
        _sim.Dids[0x99] = [0x24, 0x03, 0x15];
        _sim.PendingReplies[0x99] = 2;

        var (response, pending) = _transport.WriteAndReadFrame([0x1A, 0x99], readTimeoutMs: 20, totalTimeoutMs: 200);

        Assert.Equal("5A99240315", Convert.ToHexString(response));
        Assert.Equal(["7F1A78", "7F1A78"], pending.Select(Convert.ToHexString));

        // Addressed to an id no module listens on, nothing comes back.
        _connection.Interface!.SetIds(_sim.ResponseId, 0x7E1);
        Assert.Throws<TimeoutException>(() => _transport.WriteAndReadFrame([0x1A, 0x99], readTimeoutMs: 20, totalTimeoutMs: 200));
    }

    [Fact]
    public async Task SendSegmentedMessageSendsNumberedAddressedBlocks()
    {
        await _connection.ConnectAsync("adapter");
        _transport.Configure(0x00010000, 3, incrementAddress: true, 0);
        var progress = new List<(int, int, int)>();

        List<byte[]> responses = _transport.SendSegmentedMessage(Enumerable.Range(1, 10).Select(i => (byte)i).ToArray(),
            chunkSize: 4, readTimeoutMs: 20, totalTimeoutMs: 200, progressCallback: (s, t, b) => progress.Add((s, t, b)));

        Assert.Equal(["7601", "7602", "7603"], responses.Select(Convert.ToHexString));
        Assert.Equal(["0101000001020304", "0201000405060708", "03010008090A"], _sim.ReceivedBlocks.Select(Convert.ToHexString));
        Assert.Equal([(4, 10, 1), (8, 10, 2), (10, 10, 3)], progress);
    }

    [Theory]
    [InlineData(2, false, false, 1, "00200102,00200304")]
    [InlineData(0, true, true, 0xFF, "FF0102,000304")]
    public async Task SegmentLayoutFollowsConfiguration(int addressLength, bool increment, bool includeSequence, int startSequence, string blocks)
    {
        await _connection.ConnectAsync("adapter");
        _transport.Configure(0x20, addressLength, increment, 0);

        _transport.SendSegmentedMessage(new byte[] { 1, 2, 3, 4 }, chunkSize: 2, startSequence, includeSequence, readTimeoutMs: 20, totalTimeoutMs: 200);

        Assert.Equal(blocks.Split(','), _sim.ReceivedBlocks.Select(Convert.ToHexString));
    }

    [Fact]
    public async Task SendSegmentedMessageStopsAtANegativeReply()
    {
        await _connection.ConnectAsync("adapter");
        _transport.Configure(0, 4, incrementAddress: true, 0);
        _sim.TransferCapacity = 16;
        var progress = new List<int>();

        List<byte[]> responses = _transport.SendSegmentedMessage(new byte[12], chunkSize: 4, readTimeoutMs: 20, totalTimeoutMs: 200,
            progressCallback: (s, _, _) => progress.Add(s));

        Assert.Equal(["7601", "7F3670"], responses.Select(Convert.ToHexString));
        Assert.Single(_sim.ReceivedBlocks);
        Assert.Equal([4], progress);
    }

    [Fact]
    public async Task TrySetConfigSetsP1MaxAndReportsARefusal()
    {
        await _connection.ConnectAsync("adapter");

        Assert.True(_transport.TrySetConfig());
        Assert.Equal(1u, _sim.ConfigValue(_connection.ChannelId, ConfigParameter.P1Max));

        // The adapter dropped the channel while the connection still holds it.
        _sim.Disconnect(_connection.ChannelId);
        Assert.False(_transport.TrySetConfig());
    }
}
