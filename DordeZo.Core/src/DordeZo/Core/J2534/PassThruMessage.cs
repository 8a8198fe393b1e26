namespace DordeZo.Core.J2534;

/// <summary>
/// A received message: its bytes and the number of messages the read reported.
/// </summary>
public sealed record PassThruMessage(byte[] Data, uint Count)
{
    /// <summary>
    /// What a read returns when nothing arrived.
    /// </summary>
    public static PassThruMessage Empty() => new([], 0);
}
