using System.Text;
using DordeZo.Core.Services;
using Xunit;

namespace DordeZo.Tests.Core;

public class GfwiFileServiceTests
{
    private static GfwiPayload Payload() => new()
    {
        Meta = { Created = "2026-01-02" },
        Dids = { ["A1"] = new GfwiDidEntry { Enabled = ["bit0"], Hex = "01", Binary = "00000001" } },
    };

    [Fact]
    public void PackThenUnpackRoundTrips()
    {
        byte[] file = GfwiFileService.Pack(Payload());

        GfwiPayload back = GfwiFileService.Unpack(file);

        Assert.Equal("GFWI"u8.ToArray(), file[..4]);
        Assert.Equal(("ipc_dids_v1", "2026-01-02", "DordeZo"), (back.Type, back.Meta.Created, back.Meta.App));
        GfwiDidEntry entry = back.Dids["A1"];
        Assert.Equal(["bit0"], entry.Enabled);
        Assert.Equal(("01", "00000001"), (entry.Hex, entry.Binary));
    }

    [Fact]
    public void UnpacksPlainJson()
    {
        GfwiPayload payload = GfwiFileService.Unpack(Encoding.UTF8.GetBytes("{\"dids\":{\"02\":{\"hex\":\"FF\"}}}"));

        Assert.Equal("FF", payload.Dids["02"].Hex);
    }

    [Theory]
    [InlineData("crc", "CRC mismatch (file corrupted)")]
    [InlineData("version", "Unsupported GFWI version: 2")]
    [InlineData("{}", "Invalid DID JSON format")]
    [InlineData("{\"dids\":{}}", "Invalid DID JSON format")]
    public void CorruptOrEmptyInputThrows(string input, string message)
    {
        byte[] data = input.StartsWith('{') ? Encoding.UTF8.GetBytes(input) : GfwiFileService.Pack(Payload());
        if (input == "crc")
            data[14] ^= 0xFF;
        if (input == "version")
            data[4] = 2;

        Assert.Equal(message, Assert.Throws<InvalidDataException>(() => GfwiFileService.Unpack(data)).Message);
    }
}
