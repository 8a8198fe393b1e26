// Stand-in for DPAPI (System.Security.Cryptography.ProtectedData) on non-Windows builds, where the
// real API throws PlatformNotSupportedException. AuthClient.csproj compiles this file in place of the
// package when not building on Windows. Data is sealed with AES-GCM under a random 256-bit key kept
// in a per-user key file (created on first use, mode 600); the entropy is bound in as associated data.
// A wrong key, wrong entropy or damaged data fails with CryptographicException, as DPAPI does.
namespace System.Security.Cryptography;

internal enum DataProtectionScope
{
    CurrentUser,
    LocalMachine
}

internal static class ProtectedData
{
    private const int NonceSize = 12;
    private const int TagSize = 16;

    private static readonly string KeyPath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
        ".protected-data", "user.key");

    /// <summary>Output is nonce, tag, then ciphertext.</summary>
    public static byte[] Protect(byte[] userData, byte[]? optionalEntropy, DataProtectionScope scope)
    {
        ArgumentNullException.ThrowIfNull(userData);
        var output = new byte[NonceSize + TagSize + userData.Length];
        var nonce = output.AsSpan(0, NonceSize);
        RandomNumberGenerator.Fill(nonce);
        using var aes = new AesGcm(GetKey(), TagSize);
        aes.Encrypt(nonce, userData, output.AsSpan(NonceSize + TagSize), output.AsSpan(NonceSize, TagSize), optionalEntropy);
        return output;
    }

    public static byte[] Unprotect(byte[] encryptedData, byte[]? optionalEntropy, DataProtectionScope scope)
    {
        ArgumentNullException.ThrowIfNull(encryptedData);
        if (encryptedData.Length < NonceSize + TagSize)
            throw new CryptographicException("The data is invalid.");
        var plain = new byte[encryptedData.Length - NonceSize - TagSize];
        using var aes = new AesGcm(GetKey(), TagSize);
        aes.Decrypt(encryptedData.AsSpan(0, NonceSize), encryptedData.AsSpan(NonceSize + TagSize),
            encryptedData.AsSpan(NonceSize, TagSize), plain, optionalEntropy);
        return plain;
    }

    /// <summary>
    /// Reads the user's key, or creates it with a random value. The key is written to a file of its
    /// own and then moved into place, so no reader sees it half written; a concurrent first use
    /// whose move loses falls back to reading the key the other caller moved there.
    /// </summary>
    private static byte[] GetKey()
    {
        if (File.Exists(KeyPath))
            return File.ReadAllBytes(KeyPath);

        var dir = Path.GetDirectoryName(KeyPath)!;
        var options = new FileStreamOptions { Mode = FileMode.CreateNew, Access = FileAccess.Write };
        if (OperatingSystem.IsWindows())
            Directory.CreateDirectory(dir);
        else
        {
            Directory.CreateDirectory(dir, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            options.UnixCreateMode = UnixFileMode.UserRead | UnixFileMode.UserWrite;
        }

        var key = RandomNumberGenerator.GetBytes(32);
        var written = $"{KeyPath}.{Guid.NewGuid():N}";
        using (var stream = new FileStream(written, options))
            stream.Write(key);
        try
        {
            File.Move(written, KeyPath);
            return key;
        }
        catch (IOException) when (File.Exists(KeyPath))
        {
            File.Delete(written);
            return File.ReadAllBytes(KeyPath);
        }
    }
}
