using System;
using System.Buffers.Binary;
using System.IO;
using App.Strings;

namespace Binary.Decoding;

/// <summary>
/// 16-bit word-sum checksum over a firmware image. The stored checksum sits big-endian in the
/// first two bytes; the sum covers every following 16-bit big-endian word.
/// </summary>
public static class ChecksumCalculator
{
    public static ChecksumResult AnalyzeFile(string path, ChecksumAlgorithm algorithm)
    {
        byte[] data = File.ReadAllBytes(path);
        // The first two bytes hold the stored checksum, so a shorter file has nowhere to store it.
        if (data.Length < 2)
            throw new InvalidDataException(StringCache.czm());
        // An odd length would leave a trailing byte outside any 16-bit word.
        if ((data.Length & 1) != 0)
            throw new InvalidDataException(StringCache.czn());

        ushort stored = BinaryPrimitives.ReadUInt16BigEndian(data);
        ushort computed = ComputeChecksum(data, algorithm);
        return new ChecksumResult(path, data.Length, stored, computed, algorithm);
    }

    // Keeps a one-time backup next to the file, then overwrites the stored checksum in place.
    public static void WriteStoredChecksum(string path, ushort checksum)
    {
        string backupPath = path + StringCache.czo();
        // The backup is only made on the first write, so it keeps the image as it was before any
        // rewrite.
        if (!File.Exists(backupPath))
            File.Copy(path, backupPath, false);

        using FileStream stream = File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
        Span<byte> buffer = stackalloc byte[2];
        BinaryPrimitives.WriteUInt16BigEndian(buffer, checksum);
        stream.Position = 0;
        stream.Write(buffer);
    }

    /// <summary>
    /// Any algorithm value other than the two complements falls through to the byte-swapped two's
    /// complement.
    /// </summary>
    public static ushort ComputeChecksum(ReadOnlySpan<byte> data, ChecksumAlgorithm algorithm)
    {
        return algorithm switch
        {
            ChecksumAlgorithm.OnesComplement => OnesComplement(data),
            ChecksumAlgorithm.TwosComplement => TwosComplement(data),
            _ => SwappedTwosComplement(data),
        };
    }

    private static ushort SwappedTwosComplement(ReadOnlySpan<byte> data)
        => SwapBytes(TwosComplement(data));

    private static ushort OnesComplement(ReadOnlySpan<byte> data)
        => (ushort)(SumWords(data) ^ 0xFFFF);

    /// <summary>
    /// Two's complement is the ones' complement plus one, wrapping at 16 bits; a word sum of 0x1234
    /// gives 0xEDCB + 1 = 0xEDCC.
    /// </summary>
    private static ushort TwosComplement(ReadOnlySpan<byte> data)
        => (ushort)((ushort)(SumWords(data) ^ 0xFFFF) + 1);

    private static ushort SumWords(ReadOnlySpan<byte> data)
    {
        ushort sum = 0;
        // Starting at offset 2 skips the stored checksum, so rewriting it never changes the
        // computed value.
        for (int offset = 2; offset + 1 < data.Length; offset += 2)
        {
            // Reading little-endian then swapping yields the big-endian word; the ushort sum wraps
            // modulo 0x10000.
            sum += SwapBytes(BinaryPrimitives.ReadUInt16LittleEndian(data.Slice(offset, 2)));
        }
        return sum;
    }

    private static ushort SwapBytes(ushort value)
        => (ushort)(((value & 0xFF) << 8) | ((value & 0xFF00) >> 8));
}
