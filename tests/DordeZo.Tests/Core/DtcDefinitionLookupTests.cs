using DordeZo.Core.Services;
using Xunit;

namespace DordeZo.Tests.Core;

public class DtcDefinitionLookupTests
{
    [Fact]
    public void DisplayTextJoinsCodeAndDescription()
    {
        Assert.Equal("C3252 - Catalyst Deterioration - Bank 1", DtcDefinitionLookup.GetDisplayText(0x7252));
    }

    [Theory]
    [InlineData(0x0123u, "P0123")]
    [InlineData(0x4123u, "C0123")]
    [InlineData(0x8123u, "B0123")]
    [InlineData(0xF1ABu, "U31AB")]
    [InlineData(0xABCD0123u, "P0123")]
    public void FormatCodeTakesLetterFromTopTwoBitsOfLow16(uint raw, string expected)
    {
        Assert.Equal(expected, DtcDefinitionLookup.FormatCode(raw));
    }

    [Fact]
    public void UnknownCodeHasNoDescriptionAndDisplaysCodeAlone()
    {
        Assert.Null(DtcDefinitionLookup.GetDescription(0x0123));
        Assert.Equal("P0123", DtcDefinitionLookup.GetDisplayText(0x0123));
        Assert.Equal("Catalyst Deterioration - Bank 2", DtcDefinitionLookup.GetDescription(0x10007253));
    }
}
