namespace DordeZo.Core.Services;

/// <summary>
/// Outcome of <see cref="IModuleInfoService.ReadAllModuleInfo"/>: the entries read, or why none were.
/// </summary>
public sealed record ModuleInfoReadResult(bool IsSuccess, IReadOnlyList<ModuleInfoEntry> Entries, string? ErrorMessage)
{
    public static ModuleInfoReadResult Success(IReadOnlyList<ModuleInfoEntry> entries) => new(true, entries, null);

    public static ModuleInfoReadResult Failed(string errorMessage) => new(false, [], errorMessage);
}
