namespace DordeZo.Core.Configuration;

/// <summary>
/// One diagnostic data identifier: its name, description, bit table and payload length in bytes.
/// </summary>
public sealed record DidDefinition(byte Id, string Name, string Description, IReadOnlyList<DidBitDefinition> Bits, int Length);

/// <summary>
/// One bit of a payload: bit position 7 to 0 within the byte at ByteIndex. Category may be null.
/// </summary>
public sealed record DidBitDefinition(int ByteIndex, int BitPosition, string Name, string? Category);
