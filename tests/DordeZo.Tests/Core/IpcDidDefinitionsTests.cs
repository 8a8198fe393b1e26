using DordeZo.Core.Configuration;
using Xunit;

namespace DordeZo.Tests.Core;

public class IpcDidDefinitionsTests
{
    [Fact]
    public void EveryTableHasEightBitsPerByteFromBit7Down()
    {
        Assert.Equal([0x02, 0x03, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5, 0xA6, 0xA8], IpcDidDefinitions.Definitions.Keys.Order().Select(k => (int)k));
        foreach (var (id, definition) in IpcDidDefinitions.Definitions)
        {
            Assert.Equal(id, definition.Id);
            Assert.Equal(definition.Length * 8, definition.Bits.Count);
            Assert.Equal(
                Enumerable.Range(0, definition.Length * 8).Select(i => (i / 8, 7 - i % 8)),
                definition.Bits.Select(b => (b.ByteIndex, b.BitPosition)));
        }
    }
}
