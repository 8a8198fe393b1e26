// Stand-in for an OEM's module-info service, which this library leaves to its users: a
// BaseModuleInfoService with one OEM's InfoDids list.
using DordeZo.Core.Services;
using Microsoft.Extensions.Logging;

namespace Stubs;

public sealed class SampleModuleInfoService(ILogger logger) : BaseModuleInfoService(logger)
{
    protected override IReadOnlyList<(byte Did, string Label)> InfoDids { get; } =
    [
        (0x90, "VIN"),
        (0x97, "ECM Serial Number"),
        (0x99, "Programming Date"),
        (0x9A, "FM Mode ID"),
        (0x9C, "IPC Serial Number"),
        (0xA0, "Fuel Mileage"),
        (0xC0, "Software Part Number 1"),
        (0xC1, "Software Part Number 2"),
    ];
}
