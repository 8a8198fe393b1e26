namespace DordeZo.Auth.Models;

/// <summary>
/// Session mode indicating whether the user logged in directly or via access token.
/// </summary>
public enum SessionMode
{
    /// <summary>Direct login.</summary>
    Primary,
    
    /// <summary>Login via access token.</summary>
    Delegate
}
