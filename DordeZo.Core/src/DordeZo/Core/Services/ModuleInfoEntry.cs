namespace DordeZo.Core.Services;

/// <summary>
/// One row of module info: its label and the formatted value.
/// </summary>
public sealed record ModuleInfoEntry(string Label, string Value);
