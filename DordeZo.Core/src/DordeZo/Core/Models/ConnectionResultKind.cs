/*
 * Outcomes of a connection attempt, from success through busy, failed or cancelled.
 */
namespace DordeZo.Core.Models;

public enum ConnectionResultKind
{
    Success,
    AlreadyConnected,
    AlreadyInProgress,
    DeviceInUse,
    Failed,
    Cancelled
}
