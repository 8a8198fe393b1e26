namespace Archives;

/// <summary>
/// Parsed container: header, entries in file order and the raw bytes after the entry region.
/// </summary>
public sealed class ContainerFile
{
    private readonly ContainerHeader header;
    private readonly IReadOnlyList<ContainerEntry> entries;
    private readonly ReadOnlyMemory<byte> raw;

    public ContainerFile(ContainerHeader header, IReadOnlyList<ContainerEntry> entries, byte[] raw)
    {
        this.header = header;
        this.entries = entries;
        this.raw = raw;
    }

    public ReadOnlyMemory<byte> Raw => raw;

    public ContainerHeader GetHeader()
    {
        return header;
    }

    public IReadOnlyList<ContainerEntry> GetEntries()
    {
        return entries;
    }
}
