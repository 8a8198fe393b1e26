/*
 * Derives a hex identifier for the current machine by hashing, with SHA-256, a fixed-order list of
 * hardware and registry IDs, the machine name and a random 32-byte secret kept in a local
 * application-data file. Each ID lookup catches its own failure and yields null, so a fingerprint
 * still forms when sources are missing, though it then differs from one built with them.
 * GetDeviceInfo returns that hash with a readable machine ID, and ComputeHash rehashes it with a
 * mode string so that each mode gets its own value.
 */
using DordeZo.Auth.Models;
using Microsoft.Extensions.Logging;

namespace AuthClient;

public static class DeviceFingerprint
{
    /// <summary>
    /// Changing this separator changes every fingerprint and every ComputeHash result.
    /// </summary>
    private const string Separator = "␞";

    private static readonly string KeyDir = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "DordeZo");
    /// <summary>
    /// This file holds the persisted secret; deleting or replacing it changes the raw fingerprint
    /// the next time one is built.
    /// </summary>
    private static readonly string KeyFilePath = Path.Combine(KeyDir, "fp1.bin");

    public static DeviceInfo GetDeviceInfo(ILogger? logger = null)
    {
        var (os, raw) = BuildRawFingerprint(logger);
        return new DeviceInfo(os, raw);
    }

    /// <summary>
    /// The output is 64 uppercase hex characters, and the same raw value with different modes gives
    /// unrelated hashes. A null or empty argument throws.
    /// </summary>
    public static string ComputeHash(string raw, string mode)
    {
        ArgumentException.ThrowIfNullOrEmpty(raw);
        ArgumentException.ThrowIfNullOrEmpty(mode);

        var combined = raw + Separator + mode;
        return Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(combined)));
    }

    private static (string Os, string Raw) BuildRawFingerprint(ILogger? logger)
    {
        var machineGuid = TryGetMachineGuid(logger);
        var biosUuid = TryGetBiosUuid(logger);
        var profileGuid = TryGetWindowsProfileGuid(logger);
        var machineSecret = GetOrCreateMachineSecret(logger);

        // The Os value is the first non-blank of the product UUID, the registry MachineGuid and
        // the machine name; the BIOS UUID is never used for it.
        var os = !string.IsNullOrWhiteSpace(machineGuid)
            ? machineGuid
            : !string.IsNullOrWhiteSpace(profileGuid)
                ? profileGuid
                : Environment.MachineName;

        // Missing IDs become empty strings so each field keeps its position. The order and the
        // "fp1" tag are part of the hashed input, so changing either changes every fingerprint.
        var components = new string[]
        {
            "fp1",
            machineGuid ?? string.Empty,
            biosUuid ?? string.Empty,
            profileGuid ?? string.Empty,
            Environment.MachineName ?? string.Empty,
            Convert.ToHexString(machineSecret)
        };

        var concat = string.Join(Separator, components);
        // raw is itself a SHA-256 hex string, so callers never see the IDs or the secret.
        var raw = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(concat)));

        // Logs only whether each ID was found, never the ID itself.
        logger?.LogDebug(
            "fp1 components: guid={G} uuid={U} profile={P}",
            !string.IsNullOrWhiteSpace(machineGuid),
            !string.IsNullOrWhiteSpace(biosUuid),
            !string.IsNullOrWhiteSpace(profileGuid));

        return (os, raw);
    }

    private static string? TryGetMachineGuid(ILogger? logger)
    {
        try
        {
            using var searcher = new System.Management.ManagementObjectSearcher(
                @"SELECT UUID FROM Win32_ComputerSystemProduct");
            // Returns the first non-blank UUID that is not NotSettable. Any exception, such as WMI
            // being unavailable, gives null.
            foreach (var obj in searcher.Get())
            {
                var uuid = obj["UUID"]?.ToString();
                if (!string.IsNullOrWhiteSpace(uuid) && uuid != "NotSettable")
                {
                    return uuid;
                }
            }
        }
        catch (Exception ex)
        {
            logger?.LogDebug(ex, "Machine GUID unavailable");
        }

        return null;
    }

    private static string? TryGetBiosUuid(ILogger? logger)
    {
        try
        {
            using var searcher = new System.Management.ManagementObjectSearcher(
                @"SELECT UUID FROM Win32_BIOS");
            foreach (var obj in searcher.Get())
            {
                var uuid = obj["UUID"]?.ToString()?.Trim();
                // Placeholder values, and UUIDs that start with eight zeros, are treated as
                // absent.
                if (!string.IsNullOrWhiteSpace(uuid)
                    && !uuid.Equals("NotSet", StringComparison.OrdinalIgnoreCase)
                    && !uuid.Equals("NotAvailable", StringComparison.OrdinalIgnoreCase)
                    && !uuid.StartsWith("00000000", StringComparison.OrdinalIgnoreCase))
                {
                    return uuid;
                }
            }
        }
        catch (Exception ex)
        {
            logger?.LogDebug(ex, "BIOS UUID unavailable");
        }

        return null;
    }

    private static string? TryGetWindowsProfileGuid(ILogger? logger)
    {
        try
        {
            // Opens the 64-bit registry view explicitly, so a 32-bit process reads the same key a
            // 64-bit one does.
            using var baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(
                Microsoft.Win32.RegistryHive.LocalMachine,
                Microsoft.Win32.RegistryView.Registry64);
            using var subKey = baseKey.OpenSubKey(@"Software\Microsoft\Cryptography");
            // A value stored as anything other than a string becomes null and counts as missing.
            var value = subKey?.GetValue("MachineGuid") as string;
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value;
            }
        }
        catch (Exception ex)
        {
            logger?.LogDebug(ex, "Windows profile GUID unavailable");
        }

        return null;
    }

    private static byte[] GetOrCreateMachineSecret(ILogger? logger)
    {
        try
        {
            if (File.Exists(KeyFilePath))
            {
                var bytes = File.ReadAllBytes(KeyFilePath);
                // Only a file of exactly 32 bytes is reused; a file of any other size is
                // overwritten with a fresh secret below.
                if (bytes.Length == 32)
                {
                    return bytes;
                }

                logger?.LogWarning("Fingerprint key file has wrong size {Size}", bytes.Length);
            }

            Directory.CreateDirectory(KeyDir);
            var secret = System.Security.Cryptography.RandomNumberGenerator.GetBytes(32);
            File.WriteAllBytes(KeyFilePath, secret);
            logger?.LogInformation("Generated new fingerprint key");
            return secret;
        }
        catch (Exception ex)
        {
            logger?.LogWarning(ex, "Failed to persist machine secret, using per-session fallback");
            // This fallback is the SHA-256 of a fixed prefix plus the machine name, so it is 32
            // bytes like a real secret and is the same on each call for a given machine name.
            return System.Security.Cryptography.SHA256.HashData(
                System.Text.Encoding.UTF8.GetBytes("DordeZo:fp1:" + Environment.MachineName));
        }
    }
}
