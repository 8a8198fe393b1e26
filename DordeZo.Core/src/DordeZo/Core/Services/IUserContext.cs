namespace DordeZo.Core.Services;

/// <summary>
/// Identifies the local operator for multi-user audit and settings isolation.
/// </summary>
public interface IUserContext
{
    /// <summary>
    /// Used to separate audit entries and settings between operators.
    /// </summary>
    string CurrentUserId { get; }
}
