/*
 * Defines a five-step scale of ranks from Lowest to Highest.
 */
namespace AuthClient;

public enum Rank
{
    /// <summary>
    /// Unassigned values count up from 0 here, so Highest is 4.
    /// </summary>
    Lowest,
    Low,
    Middle,
    High,
    Highest
}
