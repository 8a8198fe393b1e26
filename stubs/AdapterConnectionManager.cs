// Stand-in for the caller's side of a connection, which this library leaves to its users: an
// IConnectionManager over any IJ2534Interface. It opens the adapter, connects a channel with the
// module's protocol and starts the flow-control filter for the adapter's ids.
using Binary.Decoding;
using DordeZo.Core.J2534;
using DordeZo.Core.Models;
using DordeZo.Core.Services;

namespace Stubs;

/// <summary>
/// openInterface makes the adapter from the library name ConnectAsync is given, e.g.
/// dll => new J2534Device(dll, rxId, txId).
/// </summary>
public sealed class AdapterConnectionManager(ModuleDefinition module, Func<string, IJ2534Interface> openInterface, uint baudRate = 500000) : IConnectionManager
{
    private volatile bool _connected;
    private uint _deviceId;

    public ModuleDefinition Module { get; } = module;

    public bool IsConnected => _connected;

    public bool IsConnectedSnapshot => _connected;

    public IJ2534Interface? Interface { get; private set; }

    public uint ChannelId { get; private set; }

    public Task<ConnectionResult> ConnectAsync(string interfaceDll, IProgress<string>? progress = null, CancellationToken ct = default)
    {
        if (_connected) return Task.FromResult(new ConnectionResult(ConnectionResultKind.AlreadyConnected));
        if (ct.IsCancellationRequested) return Task.FromResult(new ConnectionResult(ConnectionResultKind.Cancelled));

        IJ2534Interface iface = openInterface(interfaceDll);
        J2534Result<uint> open = iface.Open();
        J2534Result<uint> channel = open.IsSuccess ? iface.Connect(open.Value, Module.Protocol, baudRate) : J2534Result<uint>.Failure(open.Code);
        CallResult filter = channel.IsSuccess ? iface.StartMsgFilter(channel.Value, Module.Protocol, TxFlags.Iso15765FramePad) : CallResult.Failure(channel.Code);
        if (!filter.IsSuccess)
        {
            if (open.IsSuccess) iface.Close(open.Value);
            iface.Dispose();
            return Task.FromResult(new ConnectionResult(ConnectionResultKind.Failed, filter.Code.ToString()));
        }

        (Interface, _deviceId, ChannelId) = (iface, open.Value, channel.Value);
        _connected = true;
        progress?.Report($"Connected to {Module.Name}");
        return Task.FromResult(new ConnectionResult(ConnectionResultKind.Success));
    }

    public void Disconnect()
    {
        if (Interface is null) return;
        _connected = false;
        Interface.Disconnect(ChannelId);
        Interface.Close(_deviceId);
        Interface.Dispose();
        Interface = null;
    }

    public Task DisconnectAsync(CancellationToken ct = default)
    {
        Disconnect();
        return Task.CompletedTask;
    }

    /// <summary>
    /// No job reboots a module, so this stand-in does not.
    /// </summary>
    public Task<(bool Success, string Message)> RebootModuleAsync(IProgress<string>? progress = null, CancellationToken ct = default) =>
        Task.FromResult((false, "Reboot is not supported by this connection manager"));

    public void Dispose() => Disconnect();
}
