using App.Strings;
using Binary.Decoding;
using Xunit;

namespace DordeZo.Tests.Core;

[Collection("StringCache")]
public class ChecksumCalculatorTests : IDisposable
{
    private readonly string path = Path.GetTempFileName();

    public void Dispose() => File.Delete(path);

    [Fact]
    public void AnalyzeFileComparesStoredWithComputed()
    {
        // Words after the stored checksum sum to 0x1235; its two's complement is 0xEDCB.
        File.WriteAllBytes(path, [0xED, 0xCB, 0x12, 0x34, 0x00, 0x01]);

        ChecksumResult result = ChecksumCalculator.AnalyzeFile(path, ChecksumAlgorithm.TwosComplement);

        Assert.Equal(new ChecksumResult(path, 6, 0xEDCB, 0xEDCB, ChecksumAlgorithm.TwosComplement), result);
    }

    [Theory]
    [InlineData(ChecksumAlgorithm.OnesComplement, 0xEDCA)]
    [InlineData(ChecksumAlgorithm.TwosComplement, 0xEDCB)]
    [InlineData(ChecksumAlgorithm.SwappedTwosComplement, 0xCBED)]
    [InlineData((ChecksumAlgorithm)99, 0xCBED)]
    public void ComputeSkipsStoredWordAndWrapsAt16Bits(ChecksumAlgorithm algorithm, int expected)
    {
        // 0xFFFF + 0x1236 wraps to 0x1235.
        Assert.Equal((ushort)expected, ChecksumCalculator.ComputeChecksum([0xAA, 0xBB, 0xFF, 0xFF, 0x12, 0x36], algorithm));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(3)]
    public void TooShortOrOddLengthFileThrows(int length)
    {
        File.WriteAllBytes(path, new byte[length]);

        Assert.Throws<InvalidDataException>(() => ChecksumCalculator.AnalyzeFile(path, ChecksumAlgorithm.TwosComplement));
    }

    [Fact]
    public void WriteStoredChecksumRewritesFirstTwoBytesAndKeepsFirstBackup()
    {
        // The backup suffix is a hidden string: a neutral token stands in for it here.
        string? saved = StringCache.CachedStrings[2279];
        StringCache.CachedStrings[2279] = ".n2279";
        try
        {
            File.WriteAllBytes(path, [0x00, 0x00, 0x12, 0x34]);

            ChecksumCalculator.WriteStoredChecksum(path, 0xABCD);
            ChecksumCalculator.WriteStoredChecksum(path, 0x1111);

            Assert.Equal([0x11, 0x11, 0x12, 0x34], File.ReadAllBytes(path));
            Assert.Equal([0x00, 0x00, 0x12, 0x34], File.ReadAllBytes(path + ".n2279"));
        }
        finally
        {
            StringCache.CachedStrings[2279] = saved;
            File.Delete(path + ".n2279");
        }
    }
}
