namespace Archives;

/// <summary>
/// Assumed table, as the real one is not in the sources: the known codes are the seven variant
/// codes ArchiveLoader names (16, 40, 64, 96, 100, 128, 144), and a key's label is its code in hex
/// ("0x40") and its comment the code in decimal ("64").
/// </summary>
public static class KeyMapping
{
    private static readonly HashSet<byte> KnownCodes = [16, 40, 64, 96, 100, 128, 144];

    public static IReadOnlySet<byte> GetKnownCodes()
    {
        return KnownCodes;
    }

    /// <summary>
    /// Returns null for a code outside the known set.
    /// </summary>
    public static ByteKey? Find(byte code)
    {
        return KnownCodes.Contains(code) ? new ByteKey("0x" + code.ToString("X2"), code.ToString()) : null;
    }
}

/// <summary>
/// Label and comment of a known code.
/// </summary>
public sealed class ByteKey
{
    private readonly string label;
    private readonly string comment;

    public ByteKey(string label, string comment)
    {
        this.label = label;
        this.comment = comment;
    }

    public string GetLabel()
    {
        return label;
    }

    public string GetComment()
    {
        return comment;
    }
}
