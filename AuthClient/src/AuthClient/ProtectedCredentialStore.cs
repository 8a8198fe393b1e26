/*
 * Stores string values in one file per key, each encrypted with DPAPI under the current user's
 * scope. Every public method first calls MigrateOldFilenameIfNeeded, which renames a file saved
 * under the older sanitized-name scheme to the hashed name that GetFilePath returns, so callers
 * never see the naming change. The storage directory is fixed and created at construction.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace AuthClient;

/// <summary>
/// Secure credential storage implementation using Windows DPAPI encryption.
/// Credentials are encrypted with user-specific keys and stored in %LOCALAPPDATA%.
/// </summary>
public sealed class ProtectedCredentialStore : DordeZo.Auth.ISecureCredentialStore
{
    private readonly string _storageDir;
    private readonly ILogger<ProtectedCredentialStore> _logger;

    public ProtectedCredentialStore(ILogger<ProtectedCredentialStore> logger)
        : this(logger, null)
    {
    }

    /// <summary>
    /// A non-null directory replaces the default folder under local application data; the public
    /// constructor passes null to get the default.
    /// </summary>
    internal ProtectedCredentialStore(ILogger<ProtectedCredentialStore> logger, string? storageDirOverride)
    {
        _logger = logger;
        _storageDir = storageDirOverride
            ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                Constants.LocalAppDataFolder,
                Constants.CredentialFolderName);

        // CreateDirectory does nothing if the folder already exists, so repeated construction is
        // harmless.
        Directory.CreateDirectory(_storageDir);
    }

    /// <summary>
    /// Saves encrypted credentials to disk using DPAPI.
    /// </summary>
    public void Save(string key, string value)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(key);
        ArgumentNullException.ThrowIfNull(value);

        // Migrating before writing moves any legacy file to the hashed name, so the old copy is
        // not left behind next to the new one.
        MigrateOldFilenameIfNeeded(key);

        // Encrypt with DPAPI (user-scoped)
        byte[] encryptedData = ProtectedData.Protect(
            Encoding.UTF8.GetBytes(value),
            null,
            DataProtectionScope.CurrentUser);

        string filePath = GetFilePath(key);
        // WriteAllBytes overwrites an existing file, so saving the same key twice keeps only the
        // latest value.
        File.WriteAllBytes(filePath, encryptedData);

        _logger.LogDebug("Saved encrypted credential for key: {Key}", key);
    }

    /// <summary>
    /// Loads and decrypts credentials from disk.
    /// </summary>
    /// <returns>Decrypted credential value, or null if not found or decryption fails.</returns>
    public string? Load(string key)
    {
        MigrateOldFilenameIfNeeded(key);

        string filePath = GetFilePath(key);

        if (!File.Exists(filePath))
        {
            return null;
        }

        try
        {
            byte[] encryptedData = File.ReadAllBytes(filePath);
            byte[] decryptedData = ProtectedData.Unprotect(
                encryptedData,
                null,
                DataProtectionScope.CurrentUser);

            return Encoding.UTF8.GetString(decryptedData);
        }
        catch (CryptographicException ex)
        {
            // Only decryption failures become null here; I/O errors from ReadAllBytes still reach
            // the caller.
            _logger.LogWarning(ex, "Failed to decrypt credential for key: {Key}. File may be corrupted or from another user.", key);
            return null;
        }
    }

    /// <summary>
    /// Deletes stored credentials from disk.
    /// </summary>
    public void Delete(string key)
    {
        MigrateOldFilenameIfNeeded(key);

        string filePath = GetFilePath(key);

        if (File.Exists(filePath))
        {
            File.Delete(filePath);
            _logger.LogDebug("Deleted credential for key: {Key}", key);
        }
    }

    /// <summary>
    /// Checks if credentials exist for the given key.
    /// </summary>
    public bool Exists(string key)
    {
        MigrateOldFilenameIfNeeded(key);
        return File.Exists(GetFilePath(key));
    }

    private string GetFilePath(string key)
    {
        // URL-safe hash (hex-only) to avoid filesystem and host restrictions.
        byte[] hashBytes = SHA256.HashData(Encoding.UTF8.GetBytes(key));
        // The 32-byte SHA-256 digest becomes 64 lowercase hex characters, so a key of any length
        // or character set maps to a valid, fixed-length filename.
        string safeKey = Convert.ToHexString(hashBytes).ToLowerInvariant();
        return Path.Combine(_storageDir, $"{safeKey}.cred");
    }

    private string GetLegacyFilePath(string key)
    {
        // Every character other than a letter, a digit or an underscore becomes an underscore, so
        // "a.b" and "a-b" both map to "a_b.cred".
        string safeKey = string.Concat(key.Select(c => char.IsLetterOrDigit(c) || c == '_' ? c : '_'));
        return Path.Combine(_storageDir, $"{safeKey}.cred");
    }

    private void MigrateOldFilenameIfNeeded(string key)
    {
        try
        {
            string oldPath = GetLegacyFilePath(key);
            string newPath = GetFilePath(key);

            // This guard stops a file from being moved onto itself.
            if (oldPath == newPath)
            {
                return;
            }

            // If a hashed file already exists, the legacy file is left in place rather than
            // overwriting the newer data.
            if (File.Exists(oldPath) && !File.Exists(newPath))
            {
                File.Move(oldPath, newPath);
                _logger.LogInformation("Migrated credential storage filename for key: {Key}", key);
            }
        }
        catch (Exception ex)
        {
            // The failure is logged but not rethrown, so the calling operation goes on using the
            // hashed path.
            _logger.LogWarning(ex, "Failed to migrate legacy credential filename for key: {Key}", key);
        }
    }
}
