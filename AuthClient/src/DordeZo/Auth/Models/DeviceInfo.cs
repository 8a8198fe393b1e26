namespace DordeZo.Auth.Models;

/// <summary>
/// Represents device information including its ID and fingerprint.
/// </summary>
/// <param name="DeviceId">The unique identifier for the device.</param>
/// <param name="Fingerprint">The fingerprint string calculated for the device.</param>
public sealed record DeviceInfo(string DeviceId, string Fingerprint);
