using System.Text;
using Archives;
using Binary.Decoding;
using DordeZo.Core.Models;
using DordeZo.Core.Services;
using Microsoft.Extensions.Logging.Abstractions;
using Stubs;
using Xunit;

namespace DordeZo.Tests.Device;

public class ModuleInfoTests
{
    private readonly SimulatedAdapter _sim = new();

    private async Task<ModuleInfoReadResult> ReadAllAsync()
    {
        var module = new ModuleDefinition("ECM", ProtocolId.Iso15765);
        using var connection = new AdapterConnectionManager(module, _ => new LoggingJ2534Interface(_sim, NullLogger.Instance));
        await connection.ConnectAsync("adapter");
        return new SampleModuleInfoService(NullLogger.Instance).ReadAllModuleInfo(connection.Interface!, connection.ChannelId, module.Protocol);
    }

    [Fact]
    public async Task ReadsEveryInfoDidWithDlsTextAndExtendedModules()
    {
        _sim.Dids[0x90] = "1FTEW1EP5MFA12345"u8.ToArray();
        _sim.Dids[0x99] = [0x24, 0x03, 0x15];
        _sim.PendingReplies[0x99] = 2;
        _sim.Dids[0x9A] = [0x01, 0xAB];
        _sim.Dids[0x9C] = "S123"u8.ToArray();
        _sim.Dids[0xA0] = [0x00, 0x01, 0xE2, 0x40];
        _sim.Dids[0xC0] = [0x00, 0x01, 0xE2, 0x40];
        _sim.Dids[0xD0] = "AA  "u8.ToArray();
        _sim.Dids[0xC1] = [0x05];
        _sim.Dids[0xD1] = "   "u8.ToArray();
        // Pairs (module DID, DLS DID): 0x90 is already listed, 0xE2 is missing.
        _sim.Dids[0xDD] = [0xE0, 0xF0, 0x90, 0xD0, 0xE2, 0xF2];
        _sim.Dids[0xE0] = [0x2A];
        _sim.Dids[0xF0] = "BB"u8.ToArray();

        ModuleInfoReadResult result = await ReadAllAsync();

        Assert.True(result.IsSuccess);
        Assert.Equal(
        [
            new("VIN", "1FTEW1EP5MFA12345"),
            new("ECM Serial Number", "Not available"),
            new("Programming Date", "15th of March 2024"),
            new("FM Mode ID", "01 AB"),
            new("IPC Serial Number", "S123"),
            new("Fuel Mileage", "123456"),
            new("Software Part Number 1", "00123456 AA"),
            new("Software Part Number 2", "00000005"),
            new ModuleInfoEntry("Software Module 0xE0", "00000042 BB"),
        ], result.Entries);
    }

    [Theory]
    [InlineData(0x99, "2023/11/02", null, "2nd of November 2023")]
    [InlineData(0x99, "991231", null, "31st of December 1999")]
    [InlineData(0x99, "2024-01-12", null, "12th of January 2024")]
    [InlineData(0x99, null, "20230601", "1st of June 2023")]
    [InlineData(0x99, "N/A", null, "N/A")]
    [InlineData(0x99, null, "0102", "01 02")]
    [InlineData(0x9C, null, "5300", "53 00")]
    public async Task FormatsValuesByDid(byte did, string? ascii, string? hex, string expected)
    {
        _sim.Dids[did] = ascii is null ? Convert.FromHexString(hex!) : Encoding.ASCII.GetBytes(ascii);

        ModuleInfoReadResult result = await ReadAllAsync();

        Assert.Equal(expected, result.Entries.Single(e => e.Value != "Not available").Value);
    }

    [Fact]
    public async Task GivesUpAfterTwentyFivePendingRepliesAndClearsWhatIsLeftBeforeTheNextDid()
    {
        _sim.Dids[0x90] = "1FTEW1EP5MFA12345"u8.ToArray();
        _sim.PendingReplies[0x90] = 25;
        // 0x97 is missing: after its pending replies the module answers 7F 1A 31.
        _sim.PendingReplies[0x97] = 30;
        _sim.Dids[0x99] = [0x24, 0x03, 0x15];

        ModuleInfoReadResult result = await ReadAllAsync();

        Assert.Equal(["Not available", "Not available", "15th of March 2024"], result.Entries.Take(3).Select(e => e.Value));
    }
}
