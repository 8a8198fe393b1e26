namespace AuthClient;

/// <summary>
/// Where local files live: under local application data, in the same folder as the device key.
/// </summary>
internal static class Constants
{
    public const string LocalAppDataFolder = "DordeZo";

    /// <summary>The folder that holds the encrypted credential files.</summary>
    public const string CredentialFolderName = "credentials";
}
