/*
 * Turns an image info byte buffer into an ImageInfo. ReadImageInfo takes a 16-bit little-endian
 * length from the first two bytes, gathers printable ASCII runs for the header fields, then tries
 * three binary frame-entry layouts in a fixed order (counted, marked table, sequential). When none
 * yields entries, it falls back to names taken from the string block. Each layout reader returns
 * an empty list on any mismatch, which is what hands control to the next one.
 */
using System.Text;
using App.Strings;

namespace Archives;

/// <summary>
/// Reads image info files: header strings, symbol entries and the raw bytes.
/// </summary>
public static class ImageInfoReader
{
    public static ImageInfo ReadImageInfo(ReadOnlySpan<byte> data)
    {
        // Little-endian: bytes 0x10 0x02 give 0x0210 = 528; buffers shorter than two bytes give 0.
        int frameDataLength = data.Length >= 2
            ? data[0] | (data[1] << 8)
            : 0;

        // Collect strings from the string block
        var strings = CollectStringBlock(data);

        // Extract header fields
        var header = ExtractHeader(frameDataLength, strings, data);

        // The family name returned here becomes the ImageInfo name.
        var (familyName, frameEntries) = ExtractFrameEntries(data, strings);

        // ToArray copies the span, so the result does not depend on the caller's buffer.
        return new ImageInfo(header, frameEntries, data.ToArray(), familyName);
    }

    public static ImageInfo ReadImageInfoFile(string filePath)
    {
        byte[] data = File.ReadAllBytes(filePath);
        return ReadImageInfo(data);
    }

    /// <summary>
    /// Extracts ASCII printable sequences longer than three characters (string block).
    /// </summary>
    private static List<string> CollectStringBlock(ReadOnlySpan<byte> data)
    {
        var result = new List<string>();
        int current = -1;
        var builder = new StringBuilder();

        for (int i = 0; i < data.Length; i++)
        {
            byte b = data[i];
            if (b is >= 32 and <= 126)
            {
                if (current < 0) current = i;
                builder.Append((char)b);
            }
            else
            {
                // A run ends at any byte outside 32..126, and only runs of four or more characters
                // are kept, so "ABC" followed by a zero byte is dropped but "ABCD" is kept.
                if (builder.Length > 3)
                    result.Add(builder.ToString());
                builder.Clear();
                current = -1;
            }
        }
        // Flushes a run that reaches the end of the buffer.
        if (builder.Length > 3)
            result.Add(builder.ToString());

        return result;
    }

    private static ImageHeader ExtractHeader(int frameDataLength, List<string> strings, ReadOnlySpan<byte> data)
    {
        // Strings map by position to vendor, model, product and revision; missing ones take the
        // cached default, and everything from the fifth string onward becomes a frame label.
        string vendor = strings.Count > 0 ? strings[0] : StringCache.CachedString583();
        string model = strings.Count > 1 ? strings[1] : StringCache.CachedString583();
        string product = strings.Count > 2 ? strings[2] : StringCache.CachedString583();
        string revision = strings.Count > 3 ? strings[3] : StringCache.CachedString583();
        var frameLabels = strings.Count > 4 ? strings.Skip(4).ToArray() : Array.Empty<string>();

        // Optional 16-bit value at offset 402
        int? extra = null;
        if (data.Length >= 404)
        {
            int value = data[402] | (data[403] << 8);
            // Zero is treated as absent, leaving extra null.
            if (value > 0) extra = value;
        }

        return new ImageHeader(frameDataLength, vendor, model, product, revision, extra, frameLabels);
    }

    /// <summary>
    /// Parses the frame entry block: counted, marked table or sequential layout, else string block fallback.
    /// </summary>
    private static (string FamilyName, IReadOnlyList<ImageSymbol> Entries) ExtractFrameEntries(ReadOnlySpan<byte> data, IReadOnlyList<string> strings)
    {
        // A layout is accepted as soon as it yields any entry, so the order of these calls decides
        // which parser wins.
        var entriesList = ReadCountedFrameEntries(data);
        if (entriesList.Count > 0)
            return (StringCache.dox(), entriesList);

        // The marked table goes before the sequential layout, whose count byte would read a
        // table's leading 'T' as 84 records.
        var markerList = ReadMarkerFrameEntries(data);
        if (markerList.Count > 0)
            return (StringCache.doz(), markerList);

        var seqList = ReadSequentialFrameEntries(data);
        if (seqList.Count > 0)
            return (StringCache.doy(), seqList);

        // Last resort: string block fragments as placeholder frame names
        var fallback = strings
            .Where(s => s.EndsWith(StringCache.dkp(), StringComparison.OrdinalIgnoreCase) ||
                        s.EndsWith(StringCache.dkq(), StringComparison.OrdinalIgnoreCase) ||
                        s.EndsWith(StringCache.dkr(), StringComparison.OrdinalIgnoreCase));

        // Fallback symbols get ids 0, 1, 2 and so on in string order, a default label and payload
        // 0.
        return (StringCache.dpa(), fallback.Select((name, i) => new ImageSymbol(i, name, StringCache.CachedString583(), 0)).ToArray());
    }

    private static List<ImageSymbol> ReadCountedFrameEntries(ReadOnlySpan<byte> data)
    {
        if (data.Length < 304)
            return new List<ImageSymbol>();
        // The count is the first four bytes in machine byte order and must be 1..128.
        uint count = BitConverter.ToUInt32(data.Slice(0, 4));
        if (count == 0 || count > 128)
            return new List<ImageSymbol>();

        // Records start at offset 304: a 13-byte name, zero padding, a NUL-terminated label,
        // padding, a 4-byte payload, then padding.
        int p = 304;
        var list = new List<ImageSymbol>((int)count);
        for (int i = 0; i < (int)count && p < data.Length; i++)
        {
            string name = ReadFixedString(data, p, Math.Min(13, data.Length - p));
            // A name without one of the recognised suffixes rejects the whole layout, not just
            // this record.
            if (!IsCommonSymbolName(name))
                return new List<ImageSymbol>();

            p += Math.Min(13, data.Length - p);
            SkipSentinel(data, ref p);
            // NUL-terminated label follows the name
            int labelStart = p;
            while (p < data.Length && data[p] != 0) p++;
            string label = labelStart < data.Length
                ? Encoding.ASCII.GetString(data.Slice(labelStart, p - labelStart)).Trim()
                : StringCache.CachedString583();
            // Steps past the label's terminating NUL.
            if (p < data.Length) p++;

            SkipSentinel(data, ref p);

            if (p + 4 > data.Length)
                return new List<ImageSymbol>();

            int payload = BitConverter.ToInt32(data.Slice(p, 4));
            p += 4;

            SkipSentinel(data, ref p);
            list.Add(new ImageSymbol(i + 1, name, label, payload));
        }

        // A buffer that ends early (count 3 but only two records read) gives an empty list, so the
        // next layout is tried.
        return list.Count == (int)count ? list : new List<ImageSymbol>();
    }

    private static List<ImageSymbol> ReadSequentialFrameEntries(ReadOnlySpan<byte> data)
    {
        if (data.Length < 310)
            return new List<ImageSymbol>();

        // The count is the first byte alone, so it must be 1..128.
        int count = data[0];
        if (count <= 0 || count > 128)
            return new List<ImageSymbol>();

        // Allows the last record to be up to 96 bytes short: count 2 on a 406-byte buffer passes
        // because 310 + 192 = 502 is not above 406 + 96 = 502.
        if (310 + count * 96 > data.Length + 96)
            return new List<ImageSymbol>();

        var list = new List<ImageSymbol>(count);
        for (int i = 0; i < count; i++)
        {
            int start = 310 + i * 96;
            if (start >= data.Length)
                break;
            int available = Math.Min(96, data.Length - start);
            var slice = data.Slice(start, available);

            // Each 96-byte record holds the name in bytes 0..49, the label in 50..81, the id at
            // byte 90 and a little-endian payload at 92..95.
            string symbol = ReadFixedString(slice, 0, Math.Min(50, slice.Length));
            // A blank name skips only this record; later records are still read.
            if (string.IsNullOrWhiteSpace(symbol))
                continue;
            string label = slice.Length > 50 ? ReadFixedString(slice, 50, Math.Min(32, slice.Length - 50)) : StringCache.CachedString583();
            // The id falls back to the record index when the slice ends before byte 90.
            int id = slice.Length > 90 ? slice[90] : i;
            int payload = 0;
            if (slice.Length >= 96)
                payload = slice[92] | (slice[93] << 8) | (slice[94] << 16) | (slice[95] << 24);

            list.Add(new ImageSymbol(id, symbol, label, payload));
        }

        return list;
    }

    private static List<ImageSymbol> ReadMarkerFrameEntries(ReadOnlySpan<byte> data)
    {
        // Requires the six-byte "TABLE" marker with its trailing NUL, followed by a four-byte
        // count.
        if (data.Length < 10 || !data.Slice(0, 6).SequenceEqual("TABLE\0"u8))
            return new List<ImageSymbol>();

        int count = BitConverter.ToInt32(data.Slice(6, 4));
        if (count <= 0 || count > 128)
            return new List<ImageSymbol>();

        var list = new List<ImageSymbol>(count);
        int p = 10;
        // Records are 72 bytes from offset 10 (4-byte id, 64-byte name, 4-byte payload); the loop
        // stops early once a full record no longer fits.
        for (int i = 0; i < count && p + 72 <= data.Length; i++, p += 72)
        {
            int id = BitConverter.ToInt32(data.Slice(p, 4));
            string symbol = ReadFixedString(data.Slice(p + 4, 64), 0, 64);
            int payload = BitConverter.ToInt32(data.Slice(p + 68, 4));
            if (!string.IsNullOrWhiteSpace(symbol))
                list.Add(new ImageSymbol(id, symbol, StringCache.CachedString583(), payload));
        }

        return list;
    }

    private static string ReadFixedString(ReadOnlySpan<byte> source, int offset, int maxLength)
    {
        if (offset >= source.Length || maxLength <= 0)
            return StringCache.CachedString583();

        // Reads at most maxLength bytes from offset, stopping at the first NUL; a zero length or
        // an out-of-range offset yields the cached default string.
        int available = Math.Min(source.Length, offset + maxLength);
        int len = 0;
        for (int i = offset; i < available; i++)
        {
            if (source[i] == 0)
                break;
            len++;
        }

        return len == 0
            ? StringCache.CachedString583()
            : Encoding.ASCII.GetString(source.Slice(offset, len)).Trim();
    }

    private static void SkipSentinel(ReadOnlySpan<byte> data, ref int pos)
    {
        // Advances past a run of zero bytes; pos is unchanged when the current byte is nonzero.
        while (pos < data.Length && data[pos] == 0)
            pos++;
    }

    private static bool IsCommonSymbolName(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return false;
        // A case-insensitive suffix test against the same three endings the string-block fallback
        // filters on.
        return value.EndsWith(StringCache.dkp(), StringComparison.OrdinalIgnoreCase)
               || value.EndsWith(StringCache.dkq(), StringComparison.OrdinalIgnoreCase)
               || value.EndsWith(StringCache.dkr(), StringComparison.OrdinalIgnoreCase);
    }
}
