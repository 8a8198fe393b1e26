namespace Binary.Decoding;

/// <summary>
/// Outcome of <see cref="ChecksumCalculator.AnalyzeFile"/>: the stored and the computed checksum
/// of one file.
/// </summary>
public sealed record ChecksumResult(string Path, int Length, ushort StoredChecksum, ushort ComputedChecksum, ChecksumAlgorithm Algorithm);

/// <summary>
/// <see cref="ChecksumCalculator.ComputeChecksum"/> treats any value other than the two
/// complements as the byte-swapped two's complement.
/// </summary>
public enum ChecksumAlgorithm
{
    OnesComplement,
    TwosComplement,
    SwappedTwosComplement,
}
