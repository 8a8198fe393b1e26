namespace Archives;

/// <summary>
/// One bank with the version and size that were in force when it was declared; either may be
/// absent.
/// </summary>
public sealed class ChunkInfo
{
    private readonly int bank;
    private readonly uint? version;
    private readonly int? size;

    public ChunkInfo(int bank, uint? version, int? size)
    {
        this.bank = bank;
        this.version = version;
        this.size = size;
    }

    public int GetBank()
    {
        return bank;
    }

    public uint? GetVersion()
    {
        return version;
    }

    public int? GetSize()
    {
        return size;
    }
}
