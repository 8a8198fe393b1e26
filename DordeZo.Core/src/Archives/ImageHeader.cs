namespace Archives;

/// <summary>
/// Header of an image info file: the first four printable strings as vendor, model, product and
/// revision, the later strings as names, plus the leading length word and the optional value at
/// offset 402.
/// </summary>
public sealed class ImageHeader
{
    private readonly int frameDataLength;
    private readonly string vendor;
    private readonly string model;
    private readonly string product;
    private readonly string revision;
    private readonly int? extra;
    private readonly IReadOnlyList<string> names;

    public ImageHeader(int frameDataLength, string vendor, string model, string product, string revision, int? extra, IReadOnlyList<string> names)
    {
        this.frameDataLength = frameDataLength;
        this.vendor = vendor;
        this.model = model;
        this.product = product;
        this.revision = revision;
        this.extra = extra;
        this.names = names;
    }

    public int GetFrameDataLength()
    {
        return frameDataLength;
    }

    public string GetVendor()
    {
        return vendor;
    }

    public string GetModel()
    {
        return model;
    }

    public string GetProduct()
    {
        return product;
    }

    public string GetRevision()
    {
        return revision;
    }

    public int? GetExtra()
    {
        return extra;
    }

    public IReadOnlyList<string> GetNames()
    {
        return names;
    }
}
