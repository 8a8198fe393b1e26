namespace Archives;

/// <summary>
/// Result of <see cref="ArchiveLoader.LoadArchive"/>. The member names do not tell what they
/// hold, so each one says it.
/// </summary>
public sealed class ParsedRecord
{
    private byte? code;
    private IReadOnlyList<byte> declaredCodes = [];
    private IReadOnlyDictionary<int, ChunkInfo> chunks = new Dictionary<int, ChunkInfo>();
    private IReadOnlyDictionary<string, object> attributes = new Dictionary<string, object>();

    /// <summary>
    /// The path that was loaded.
    /// </summary>
    public required string Title { get; init; }

    /// <summary>
    /// Name of the entry chosen as the container.
    /// </summary>
    public required string Description { get; init; }

    /// <summary>
    /// The parsed container.
    /// </summary>
    public required ContainerFile Kind { get; init; }

    /// <summary>
    /// Name of the metadata entry, or null when there is none.
    /// </summary>
    public string? Culture { get; set; }

    /// <summary>
    /// Image info read from the metadata entry, or null when it is absent or unreadable.
    /// </summary>
    public ImageInfo? Options { get; set; }

    /// <summary>
    /// Image candidates, ordered by code.
    /// </summary>
    public IReadOnlyList<Candidate> Sections { get; set; } = [];

    /// <summary>
    /// Distinct nonzero bank numbers of the container, ascending.
    /// </summary>
    public IReadOnlyList<int> Offsets { get; set; } = [];

    /// <summary>
    /// Label of the detected code's key, or null.
    /// </summary>
    public string? Label { get; set; }

    /// <summary>
    /// Comment of the detected code's key, or null.
    /// </summary>
    public string? Comment { get; set; }

    /// <summary>
    /// The detected code, or null when none was found.
    /// </summary>
    public void SetFlag(byte? value)
    {
        code = value;
    }

    public byte? GetFlag()
    {
        return code;
    }

    /// <summary>
    /// The container's declared codes, with the detected code first when it was not declared.
    /// </summary>
    public void SetPayload(IReadOnlyList<byte> value)
    {
        declaredCodes = value;
    }

    public IReadOnlyList<byte> GetPayload()
    {
        return declaredCodes;
    }

    /// <summary>
    /// Chunks keyed by bank, from the descriptor or else from the container.
    /// </summary>
    public void SetAttributes(IReadOnlyDictionary<int, ChunkInfo> value)
    {
        chunks = value;
    }

    public IReadOnlyDictionary<int, ChunkInfo> GetChunks()
    {
        return chunks;
    }

    /// <summary>
    /// Named values: header source and text, image name and variant counts.
    /// </summary>
    public void SetAttributes(IReadOnlyDictionary<string, object> value)
    {
        attributes = value;
    }

    public IReadOnlyDictionary<string, object> GetAttributes()
    {
        return attributes;
    }
}
