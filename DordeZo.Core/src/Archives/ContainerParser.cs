using App.Strings;

namespace Archives;

/// <summary>
/// Reads container files: a 24-byte header, then 16-byte entries, then raw trailing data.
/// </summary>
public static class ContainerParser
{
    private const int HeaderSize = 24;
    private const int EntrySize = 16;

    /// <summary>
    /// Reads a container and returns its header, entries and trailing raw bytes.
    /// </summary>
    public static ContainerFile ParseContainer(ReadOnlySpan<byte> data)
    {
        if (data.Length < HeaderSize)
            throw new ContainerException(StringCache.dom());

        ContainerHeader header = new ContainerHeader(data);
        int sectionOffset = header.GetSectionOffset();

        // A nonzero section offset inside the header would make entries overlap it, so only zero
        // (meaning absent) or values of at least 24 are accepted.
        if (sectionOffset != 0 && sectionOffset < HeaderSize)
            throw new ContainerException($"{StringCache.don()}{sectionOffset.ToString(StringCache.czc())}");

        // Header says no valid section offset; use file size
        int entrySectionEnd = sectionOffset != 0 ? sectionOffset : data.Length;

        List<ContainerEntry> entries = ReadEntries(data, entrySectionEnd);
        // With no section offset, raw data starts right after the last whole entry, e.g. 3 entries
        // give 24 + 3 * 16 = 72.
        int finalOffset = sectionOffset == 0 ? HeaderSize + entries.Count * EntrySize : sectionOffset;
        // A final offset at or past the end yields an empty array rather than a failed slice.
        byte[] raw = finalOffset >= data.Length ? [] : data[finalOffset..].ToArray();
        return new ContainerFile(header, entries, raw);
    }

    /// <summary>
    /// Reads a container from file path.
    /// </summary>
    public static ContainerFile ParseContainerFile(string filePath)
    {
        byte[] data = File.ReadAllBytes(filePath);
        return ParseContainer(data);
    }

    /// <summary>
    /// Finds the first kind-1 entry code other than 0 or 255, optionally limited to the preferred codes.
    /// </summary>
    public static byte? FindPreferredCode(ContainerFile container, IReadOnlySet<byte>? preferredCodes = null)
    {
        foreach (ContainerEntry entry in container.GetEntries())
        {
            // Only entries of kind 1 count as single-byte codes; 0x00 and
            // 0xFF are skipped as fillers.
            if (entry.GetKind() != 1) continue;
            byte code = entry.GetValue();
            if (code == 0x00 || code == 0xFF) continue;
            // A null set accepts any code; otherwise entries are still taken in file order, not in
            // the set's order.
            if (preferredCodes != null && !preferredCodes.Contains(code))
                continue;
            return code;
        }
        return null;
    }

    /// <summary>
    /// Parses the 16-byte entry region that follows the header.
    /// </summary>
    private static List<ContainerEntry> ReadEntries(ReadOnlySpan<byte> data, int endOffset)
    {
        var entries = new List<ContainerEntry>();
        int pos = HeaderSize;

        // A trailing partial entry shorter than 16 bytes is ignored rather than read.
        while (pos + EntrySize <= Math.Min(endOffset, data.Length))
        {
            var slice = data[pos..];
            entries.Add(new ContainerEntry(slice));
            pos += EntrySize;
        }
        return entries;
    }
}
