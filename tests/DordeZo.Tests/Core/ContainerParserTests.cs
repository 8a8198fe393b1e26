using System.Buffers.Binary;
using Archives;
using Xunit;

namespace DordeZo.Tests.Core;

public class ContainerParserTests
{
    // 24-byte header (code at 4, section offset at 12), then entries of kind, sequence, 0, value.
    private static byte[] Container(ushort sectionOffset, byte[] tail, params (byte Kind, byte Value)[] entries)
    {
        var data = new byte[24 + entries.Length * 16];
        BinaryPrimitives.WriteUInt32BigEndian(data.AsSpan(4), 0x00000060);
        BinaryPrimitives.WriteUInt16BigEndian(data.AsSpan(12), sectionOffset);
        for (int i = 0; i < entries.Length; i++)
        {
            data[24 + i * 16] = entries[i].Kind;
            data[24 + i * 16 + 1] = (byte)i;
            data[24 + i * 16 + 3] = entries[i].Value;
        }
        return [.. data, .. tail];
    }

    [Fact]
    public void ParsesContainerFile()
    {
        string path = Path.GetTempFileName();
        try
        {
            File.WriteAllBytes(path, Container(0, [9, 8, 7], (1, 96), (176, 5)));

            ContainerFile container = ContainerParser.ParseContainerFile(path);

            Assert.Equal(0x60u, container.GetHeader().GetCode());
            Assert.Equal([(1, 96), (176, 5)], container.GetEntries().Select(e => (e.GetKind(), (int)e.GetValue())));
            Assert.Equal([9, 8, 7], container.Raw.ToArray());
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Theory]
    [InlineData(0, 3, 5)]      // entries run to the end, the partial tail is raw
    [InlineData(40, 1, 37)]    // entries end at the offset, raw starts there
    [InlineData(1000, 3, 0)]   // an offset past the end reads to the end
    public void SectionOffsetEndsEntriesAndStartsRaw(int offset, int entries, int rawLength)
    {
        ContainerFile container = ContainerParser.ParseContainer(Container((ushort)offset, [1, 2, 3, 4, 5], (1, 1), (1, 2), (1, 3)));

        Assert.Equal(entries, container.GetEntries().Count);
        Assert.Equal(rawLength, container.Raw.Length);
    }

    [Theory]
    [InlineData(23, 0)]
    [InlineData(40, 1)]
    [InlineData(40, 23)]
    public void ShortInputOrOffsetInsideHeaderThrows(int length, int offset)
    {
        byte[] data = Container((ushort)offset, new byte[16])[..length];

        Assert.Throws<ContainerException>(() => ContainerParser.ParseContainer(data));
    }

    [Fact]
    public void PreferredCodeIsFirstKindOneCodeInFileOrder()
    {
        ContainerFile container = ContainerParser.ParseContainer(Container(0, [], (2, 3), (1, 0), (1, 0xFF), (1, 7), (1, 96)));

        Assert.Equal((byte)7, ContainerParser.FindPreferredCode(container));
        Assert.Equal((byte)96, ContainerParser.FindPreferredCode(container, new HashSet<byte> { 96, 3 }));
        Assert.Null(ContainerParser.FindPreferredCode(container, new HashSet<byte> { 3 }));
    }
}
