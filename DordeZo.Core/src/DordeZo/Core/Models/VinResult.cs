namespace DordeZo.Core.Models;

public sealed record VinResult(bool IsSuccess, string Vin, string? Message = null);

public sealed record WriteVerifyResult(WriteVerifyKind Kind, string? Message = null);

public sealed record VehicleIdentity(string Vin, string Make, string Model, int ModelYear);
