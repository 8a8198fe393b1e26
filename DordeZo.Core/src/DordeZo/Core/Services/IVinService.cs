namespace DordeZo.Core.Services;

using DordeZo.Core.J2534;
using DordeZo.Core.Models;
using Binary.Decoding;

/// <summary>
/// VIN read and write-with-verify against a single module.
/// </summary>
public interface IVinService
{
    /// <summary>
    /// Reads only and does not change the module or write an audit entry.
    /// </summary>
    VinResult ReadVin(IJ2534Interface iface, uint channelId, ProtocolId protocol);

    /// <summary>
    /// Validate and write the VIN, then read it back to verify.
    /// </summary>
    WriteVerifyResult WriteVinVerified(IJ2534Interface iface, uint channelId, ProtocolId protocol,
        string vin, IProgress<string>? progress = null);
}
