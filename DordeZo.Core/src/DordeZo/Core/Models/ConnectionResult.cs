namespace DordeZo.Core.Models;

public sealed record ConnectionResult(ConnectionResultKind Kind, string? Message = null);
