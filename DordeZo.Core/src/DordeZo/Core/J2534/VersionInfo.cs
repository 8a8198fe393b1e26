namespace DordeZo.Core.J2534;

/// <summary>
/// Version strings read from the adapter.
/// </summary>
public sealed record VersionInfo(string Firmware, string Api, string Dll);
