using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;

namespace Archives;

/// <summary>
/// Assumed header layout, as the real variants are not in the sources: bytes 0 to 3 read
/// big-endian, whose high byte is the variant tag (1 to 4 for VariantOne to VariantFour) and whose
/// low 24 bits are the image length, which must equal the data length.
/// </summary>
public static class BinaryHeaderReader
{
    public static bool TryParse(ReadOnlySpan<byte> data, [NotNullWhen(true)] out HeaderInfo? info)
    {
        info = null;
        if (data.Length < 4)
            return false;
        uint word = BinaryPrimitives.ReadUInt32BigEndian(data);
        uint tag = word >> 24;
        if (tag < 1 || tag > 4 || (word & 0xFFFFFFu) != data.Length)
            return false;
        info = new HeaderInfo((HeaderKind)tag);
        return true;
    }
}

public enum HeaderKind
{
    VariantOne = 1,
    VariantTwo = 2,
    VariantThree = 3,
    VariantFour = 4,
}

/// <summary>
/// Binary header recognised at the start of an image.
/// </summary>
public sealed class HeaderInfo
{
    private readonly HeaderKind kind;

    public HeaderInfo(HeaderKind kind)
    {
        this.kind = kind;
    }

    public HeaderKind GetKind()
    {
        return kind;
    }
}
