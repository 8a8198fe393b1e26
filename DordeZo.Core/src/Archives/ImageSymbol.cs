namespace Archives;

/// <summary>
/// One symbol entry of an image info file: id, name, label and its 32-bit payload.
/// </summary>
public sealed class ImageSymbol
{
    private readonly int id;
    private readonly string name;
    private readonly string label;
    private readonly int payload;

    public ImageSymbol(int id, string name, string label, int payload)
    {
        this.id = id;
        this.name = name;
        this.label = label;
        this.payload = payload;
    }

    public int GetId()
    {
        return id;
    }

    public string GetName()
    {
        return name;
    }

    public string GetLabel()
    {
        return label;
    }

    public int GetPayload()
    {
        return payload;
    }
}
