namespace DordeZo.Core.Services;

/// <summary>
/// Ensures only one module connection is active at a time across the whole app.
/// </summary>
public interface IConnectionArbiter
{
    /// <summary>
    /// Try to claim the exclusive device-connection lock for a module. Returns
    /// false if another module currently holds the lock.
    /// </summary>
    bool RequestConnection(string moduleName, string interfaceDll);

    /// <summary>
    /// Release the lock for a module.
    /// </summary>
    void ReleaseConnection(string moduleName);

    /// <summary>
    /// Name of the module currently holding the connection lock, or null if none.
    /// </summary>
    string? CurrentModule { get; }

    /// <summary>
    /// Whether the device connection lock is currently held.
    /// </summary>
    bool IsDeviceInUse { get; }
}
