namespace DordeZo.Auth;

/// <summary>
/// Secure credential storage.
/// </summary>
public interface ISecureCredentialStore
{
    /// <summary>
    /// Stores a credential securely.
    /// </summary>
    void Save(string key, string value);
    
    /// <summary>
    /// Loads a credential (returns null if not found).
    /// </summary>
    string? Load(string key);
    
    /// <summary>
    /// Deletes a credential.
    /// </summary>
    void Delete(string key);
    
    /// <summary>
    /// Checks if a credential exists.
    /// </summary>
    bool Exists(string key);
}
