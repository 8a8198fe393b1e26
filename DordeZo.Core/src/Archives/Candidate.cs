namespace Archives;

/// <summary>
/// An image entry of an archive with the bank code assigned to it and its binary header, if one
/// was recognised.
/// </summary>
public sealed class Candidate
{
    private readonly int code;
    private readonly string name;
    private readonly int size;
    private readonly ReadOnlyMemory<byte> data;
    private readonly string source;
    private readonly HeaderInfo? header;

    public Candidate(int code, string name, int size, ReadOnlyMemory<byte> data, string source, HeaderInfo? header)
    {
        this.code = code;
        this.name = name;
        this.size = size;
        this.data = data;
        this.source = source;
        this.header = header;
    }

    public int GetCode()
    {
        return code;
    }

    public string GetName()
    {
        return name;
    }

    public int GetSize()
    {
        return size;
    }

    public ReadOnlyMemory<byte> GetData()
    {
        return data;
    }

    public string GetSource()
    {
        return source;
    }

    public HeaderInfo? GetHeader()
    {
        return header;
    }
}
