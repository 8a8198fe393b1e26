/*
 * Holds one parsed image: the constructor stores the header, symbol list, raw bytes and a name
 * that defaults to "Unknown", and the getters return them as stored.
 */
namespace Archives;

/// <summary>
/// Parsed image info: name, header, symbols and the original bytes.
/// </summary>
public sealed class ImageInfo
{
    private readonly string name;
    private readonly ImageHeader header;
    private readonly IReadOnlyList<ImageSymbol> symbols;
    private readonly ReadOnlyMemory<byte> raw;

    /// <summary>
    /// ImageInfoReader.ReadImageInfo passes the chosen layout family name here, not a file name.
    /// </summary>
    public ImageInfo(ImageHeader header, IReadOnlyList<ImageSymbol> symbols, ReadOnlyMemory<byte> raw, string name = "Unknown")
    {
        this.name = name;
        this.header = header;
        this.symbols = symbols;
        this.raw = raw;
    }

    public ReadOnlyMemory<byte> Raw => raw;

    public string GetName()
    {
        return name;
    }

    public ImageHeader GetHeader()
    {
        return header;
    }

    public IReadOnlyList<ImageSymbol> GetSymbols()
    {
        return symbols;
    }
}
