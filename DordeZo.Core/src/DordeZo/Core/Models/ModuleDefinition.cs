namespace DordeZo.Core.Models;

using Binary.Decoding;

/// <summary>
/// A module and the protocol its channel is opened with.
/// </summary>
public sealed record ModuleDefinition(string Name, ProtocolId Protocol);
