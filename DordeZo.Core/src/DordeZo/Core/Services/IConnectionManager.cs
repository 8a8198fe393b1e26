namespace DordeZo.Core.Services;

using DordeZo.Core.J2534;
using DordeZo.Core.Models;

/// <summary>
/// Owns one module's adapter and channel. Dispose releases them.
/// </summary>
public interface IConnectionManager : IDisposable
{
    ModuleDefinition Module { get; }
    /// <summary>
    /// Read on the owning thread. Other threads use IsConnectedSnapshot.
    /// </summary>
    bool IsConnected { get; }

    /// <summary>
    /// Snapshot of <see cref="IsConnected"/> that is safe to read from any thread.
    /// </summary>
    bool IsConnectedSnapshot { get; }
    /// <summary>
    /// Nullable, so check for null before issuing calls through it.
    /// </summary>
    IJ2534Interface? Interface { get; }
    /// <summary>
    /// Pass together with Interface to the service calls that take a channel id.
    /// </summary>
    uint ChannelId { get; }

    /// <summary>Connect to the vehicle's module via the named J2534 interface DLL.</summary>
    Task<ConnectionResult> ConnectAsync(string interfaceDll, IProgress<string>? progress = null, CancellationToken ct = default);

    /// <summary>Disconnect the open channel (if any).</summary>
    void Disconnect();

    /// <summary>Disconnect asynchronously.</summary>
    Task DisconnectAsync(CancellationToken ct = default);

    /// <summary>Reboot the module. Returns success and a message.</summary>
    Task<(bool Success, string Message)> RebootModuleAsync(IProgress<string>? progress = null, CancellationToken ct = default);
}
