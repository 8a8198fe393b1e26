using System.Buffers.Binary;
using System.Text;

namespace Archives;

/// <summary>
/// Assumed descriptor layout, as the real format is not in the sources: byte 0 the code, bytes 1
/// to 4 the version (big-endian, like the container), byte 5 the chunk count n, then n 5-byte
/// chunks (bank byte, big-endian 32-bit size), then optional UTF-8 text to the end.
/// </summary>
public static class HeaderDecoder
{
    private const int FixedSize = 6;
    private const int ChunkSize = 5;

    /// <summary>
    /// Returns null, with a null text, when the data is too short for its chunk count. The text
    /// is the trailing part trimmed, or null when that is blank.
    /// </summary>
    public static TableHeader? Decode(ReadOnlySpan<byte> data, out string? text)
    {
        text = null;
        if (data.Length < FixedSize)
            return null;
        int count = data[5];
        int textStart = FixedSize + count * ChunkSize;
        if (data.Length < textStart)
            return null;

        uint version = BinaryPrimitives.ReadUInt32BigEndian(data.Slice(1, 4));
        var chunks = new List<ChunkInfo>(count);
        for (int i = 0; i < count; i++)
        {
            ReadOnlySpan<byte> chunk = data.Slice(FixedSize + i * ChunkSize, ChunkSize);
            chunks.Add(new ChunkInfo(chunk[0], version, BinaryPrimitives.ReadInt32BigEndian(chunk.Slice(1))));
        }
        string trailing = Encoding.UTF8.GetString(data.Slice(textStart)).Trim();
        text = trailing.Length > 0 ? trailing : null;
        return new TableHeader(data[0], version, chunks);
    }

    /// <summary>
    /// Chunks keyed by bank; a repeated bank keeps its first chunk, as the container's chunks do.
    /// </summary>
    public static Dictionary<int, ChunkInfo> Decode(TableHeader header)
    {
        var chunks = new Dictionary<int, ChunkInfo>();
        foreach (ChunkInfo chunk in header.Chunks)
            chunks.TryAdd(chunk.GetBank(), chunk);
        return chunks;
    }
}

/// <summary>
/// A decoded descriptor: code, version and the chunks it declares.
/// </summary>
public sealed class TableHeader
{
    public TableHeader(byte code, uint version, IReadOnlyList<ChunkInfo> chunks)
    {
        Code = code;
        Version = version;
        Chunks = chunks;
    }

    public byte Code { get; }

    public uint Version { get; }

    public IReadOnlyList<ChunkInfo> Chunks { get; }
}
