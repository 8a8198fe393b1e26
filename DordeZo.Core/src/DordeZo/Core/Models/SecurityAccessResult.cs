namespace DordeZo.Core.Models;

public sealed record SecurityAccessResult(SecurityAccessKind Kind, string? Message = null);

/// <summary>
/// The seed the module sent, with the same kinds as the key step.
/// </summary>
public sealed record SeedRequestResult(SecurityAccessKind Kind, byte[] Seed, string? Message = null);
