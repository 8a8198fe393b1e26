using System.Buffers.Binary;
using System.Text;
using Archives;
using Xunit;

namespace DordeZo.Tests.Core;

public class ImageInfoReaderTests
{
    private static void Put(byte[] data, int offset, string text) => Encoding.ASCII.GetBytes(text).CopyTo(data, offset);

    private static IEnumerable<(int, string, string, int)> Symbols(ImageInfo info)
        => info.GetSymbols().Select(s => (s.GetId(), s.GetName(), s.GetLabel(), s.GetPayload()));

    // Counted layout: uint32 count, header strings, then name(13) label\0 payload(4) from 304.
    private static byte[] Counted(int count, params (string Name, string Label, int Payload)[] symbols)
    {
        var head = new byte[304];
        BinaryPrimitives.WriteInt32LittleEndian(head, count);
        Put(head, 4, "VEND\0MODL\0PROD\0REVN\0XTRA");
        var data = new List<byte>(head);
        foreach (var (name, label, payload) in symbols)
        {
            var field = new byte[13];
            Encoding.ASCII.GetBytes(name).CopyTo(field, 0);
            data.AddRange([.. field, .. Encoding.ASCII.GetBytes(label + "\0"), .. BitConverter.GetBytes(payload)]);
        }
        return data.ToArray();
    }

    [Fact]
    public void ReadsCountedLayout()
    {
        ImageInfo info = ImageInfoReader.ReadImageInfo(Counted(2, ("imga", "LBLA", 0x11223344), ("imgb", "LBLB", 0x55)));

        Assert.Equal([(1, "imga", "LBLA", 0x11223344), (2, "imgb", "LBLB", 0x55)], Symbols(info));
        ImageHeader header = info.GetHeader();
        Assert.Equal(("VEND", "MODL", "PROD", "REVN"), (header.GetVendor(), header.GetModel(), header.GetProduct(), header.GetRevision()));
        Assert.Equal(["XTRA", "imga", "LBLA", "imgb", "LBLB"], header.GetNames());
    }

    [Fact]
    public void ReadsSequentialLayoutSkippingBlankAndCutRecords()
    {
        // Three records from 310: a full one, a blank one (skipped), and one cut to 60 bytes.
        var data = new byte[310 + 2 * 96 + 60];
        data[0] = 3;
        Put(data, 310, "symA");
        Put(data, 310 + 50, "labelA");
        data[310 + 90] = 42;
        BinaryPrimitives.WriteInt32LittleEndian(data.AsSpan(310 + 92), 0x0A0B0C0D);
        Put(data, 310 + 192, "symC");
        Put(data, 310 + 242, "labelC");

        ImageInfo info = ImageInfoReader.ReadImageInfo(data);

        Assert.Equal([(42, "symA", "labelA", 0x0A0B0C0D), (2, "symC", "labelC", 0)], Symbols(info));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(120)] // long enough to pass the sequential layout's size check
    public void ReadsTableLayout(int count)
    {
        var data = new byte[10 + count * 72];
        Put(data, 0, "TABLE\0");
        BinaryPrimitives.WriteInt32LittleEndian(data.AsSpan(6), count);
        for (int i = 0; i < count; i++)
        {
            BinaryPrimitives.WriteInt32LittleEndian(data.AsSpan(10 + i * 72), 100 + i);
            Put(data, 14 + i * 72, "table_symbol_" + i);
            BinaryPrimitives.WriteInt32LittleEndian(data.AsSpan(78 + i * 72), i);
        }

        ImageInfo info = ImageInfoReader.ReadImageInfo(data);

        Assert.Equal(count, info.GetSymbols().Count);
        Assert.Equal((100 + count - 1, "table_symbol_" + (count - 1), "", count - 1), Symbols(info).Last());
    }

    [Fact]
    public void LayoutMissingAnEntryFallsBackToStrings()
    {
        // The count says three but only two entries follow, so the counted layout is rejected as a
        // whole and every printable run of more than three characters becomes a symbol from id 0.
        ImageInfo info = ImageInfoReader.ReadImageInfo(Counted(3, ("imga", "LBLA", 0x11223344), ("imgb", "LBLB", 0x55)));

        Assert.Equal(
            ["VEND", "MODL", "PROD", "REVN", "XTRA", "imga", "LBLA", "imgb", "LBLB"],
            info.GetSymbols().Select(s => s.GetName()));
        Assert.Equal((8, "", 0), (info.GetSymbols()[8].GetId(), info.GetSymbols()[8].GetLabel(), info.GetSymbols()[8].GetPayload()));
    }
}
