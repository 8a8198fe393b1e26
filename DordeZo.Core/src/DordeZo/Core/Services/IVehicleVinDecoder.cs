/*
 * Tries to decode a VIN string into a VehicleIdentity and reports whether it succeeded.
 */
namespace DordeZo.Core.Services;

using DordeZo.Core.Models;

public interface IVehicleVinDecoder
{
    bool TryDecode(string vin, out VehicleIdentity? identity);
}
