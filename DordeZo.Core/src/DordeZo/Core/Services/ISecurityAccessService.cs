/*
 * Runs security access over an open J2534 channel. It can do this in one call with an algorithm
 * and table, or in steps: RequestSeed first, then SendKey or SendKeyBytes with the computed key.
 */
namespace DordeZo.Core.Services;

using DordeZo.Core.J2534;
using DordeZo.Core.Models;
using Binary.Decoding;

public interface ISecurityAccessService
{
    SecurityAccessResult PerformSecurityAccess(IJ2534Interface iface, uint channelId, ProtocolId protocol,
        int algorithm, ReadOnlySpan<byte> table);

    /// <summary>Step 1: Request seed.</summary>
    SeedRequestResult RequestSeed(IJ2534Interface iface, uint channelId, ProtocolId protocol);

    /// <summary>Step 2: Send computed key.</summary>
    SecurityAccessResult SendKey(IJ2534Interface iface, uint channelId, ProtocolId protocol,
        ushort seed, ushort key);

    /// <summary>
    /// Sends the key as raw bytes, for keys that do not fit the ushort taken by SendKey.
    /// </summary>
    SecurityAccessResult SendKeyBytes(IJ2534Interface iface, uint channelId, ProtocolId protocol, byte[] keyBytes);

    /// <summary>
    /// Perform security access with a five-byte seed/key exchange.
    /// </summary>
    SecurityAccessResult PerformFiveByteSecurityAccess(IJ2534Interface iface, uint channelId, ProtocolId protocol,
        int algorithm);
}
