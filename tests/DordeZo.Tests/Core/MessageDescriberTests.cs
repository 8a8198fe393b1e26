using Binary.Decoding;
using Xunit;

namespace DordeZo.Tests.Core;

// The names are hidden strings, blank here: a listed code describes as "", an unlisted one as its
// two hex digits.
public class MessageDescriberTests
{
    [Fact]
    public void NegativeResponseShowsServiceAndCodeDescribedFromTheCodeTable()
    {
        // 0x01 is listed as a service id but not as a code, so its code text is the hex fallback.
        Assert.Equal("220101)", MessageDescriber.DescribeNegativeResponse([0x7F, 0x22, 0x01]));
    }

    [Theory]
    [InlineData(0x78, "", "78")]
    [InlineData(0x01, "01", "")]
    [InlineData(0x99, "99", "99")]
    public void UnlistedCodesAndServicesFallBackToHex(byte value, string asCode, string asService)
    {
        Assert.Equal(asCode, MessageDescriber.DescribeService(value));
        Assert.Equal(asService, MessageDescriber.DescribeProtocol(value));
    }

    [Theory]
    [InlineData(new byte[0])]
    [InlineData(new byte[] { 0x7F, 0x22 })]
    [InlineData(new byte[] { 0x62, 0x22, 0x01 })]
    public void NonNegativeOrShortFrameHasNoDescription(byte[] frame)
    {
        Assert.Null(MessageDescriber.DescribeNegativeResponse(frame));
    }
}
