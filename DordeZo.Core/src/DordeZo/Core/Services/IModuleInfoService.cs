namespace DordeZo.Core.Services;

using DordeZo.Core.J2534;
using Binary.Decoding;

/// <summary>
/// Needs an already open channel and does not open or close it.
/// </summary>
public interface IModuleInfoService
{
    /// <summary>
    /// Reads every known info descriptor and aggregates a <see cref="ModuleInfoReadResult"/>.
    /// </summary>
    ModuleInfoReadResult ReadAllModuleInfo(IJ2534Interface iface, uint channelId, ProtocolId protocol, IProgress<string>? progress = null);
}
