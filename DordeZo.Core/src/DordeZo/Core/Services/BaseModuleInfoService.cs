using Binary.Decoding;
using DordeZo.Core.J2534;
using Microsoft.Extensions.Logging;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DordeZo.Core.Services;

/// <summary>
/// Base implementation for module info read logic shared by all OEM modules.
/// Each OEM overrides <see cref="InfoDids"/> to define its specific DID list.
/// </summary>
public abstract class BaseModuleInfoService : IModuleInfoService
{
    protected readonly ILogger _logger;

    /// <summary>
    /// OEM-specific list of (DID byte, display name) pairs to read in Module Info.
    /// </summary>
    protected abstract IReadOnlyList<(byte Did, string Label)> InfoDids { get; }

    protected BaseModuleInfoService(ILogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// OEM-specific flag: whether to discover extended modules via
    /// DIDs listed in DID 0xDD. Default true.
    /// </summary>
    protected virtual bool DiscoverExtendedModules => true;

    /// <summary>
    /// Reads all configured module info DIDs via service 0x1A.
    /// Logs every DID queried, raw response, and decoded value.
    /// Decodes each value using the appropriate format (ASCII, decimal, hex, date).
    /// Discovers extended software modules listed in DID 0xDD when enabled.
    /// </summary>
    public virtual ModuleInfoReadResult ReadAllModuleInfo(
        IJ2534Interface iface, uint channelId, ProtocolId protocol,
        IProgress<string>? progress = null)
    {
        _logger.LogInformation("[MODINFO] === ReadAllModuleInfo START === {Count} DIDs to read, ChId={ChId}",
            InfoDids.Count, channelId);

        var entries = new List<ModuleInfoEntry>();
        int successCount = 0;
        int failCount = 0;

        // Phase 1: Read all known DIDs in InfoDids.
        foreach (var (did, label) in InfoDids)
        {
            progress?.Report($"Reading {label}…");

            // Clear the receive buffer before every DID request
            iface.Ioctl(channelId, IoctlId.CLEAR_RX_BUFFER);

            var data = ReadDidRaw(iface, channelId, protocol, did);

            string value;
            // Every configured DID still adds an entry, so the display shows "Not available"
            // rather than leaving the row out.
            if (data is null || data.Length == 0)
            {
                value = "Not available";
                failCount++;
                _logger.LogDebug("[MODINFO] DID 0x{Did:X2} ({Label}): NO DATA", did, label);
            }
            else
            {
                // DIDs 0xC0 to 0xCA are paired with the DLS DIDs 0xD0 to 0xDA, which are 0x10
                // higher. For example, 0xC3 reads its DLS from 0xD3.
                if (did >= 0xC0 && did <= 0xCA)
                {
                    // Part number DIDs carry their DLS at DID + 0x10
                    string pn = FormatDidValue(did, data);
                    byte dlsDid = (byte)(did + 0x10);
                    // The buffer is cleared again because the DLS read is a second request.
                    // Without this, a stale frame from the part number read could be taken as its
                    // reply.
                    iface.Ioctl(channelId, IoctlId.CLEAR_RX_BUFFER);
                    var dlsRaw = ReadDidRaw(iface, channelId, protocol, dlsDid);
                    string dls = dlsRaw is not null ? ToAscii(dlsRaw).Trim() : "";
                    // When the DLS read fails or returns only whitespace, the entry holds the part
                    // number alone.
                    value = string.IsNullOrEmpty(dls) ? pn : $"{pn} {dls}";
                    _logger.LogDebug(
                        "[MODINFO] DID 0x{Did:X2} ({Label}): {Value} + DLS 0x{Dls:X2}={DlsVal}",
                        did, label, pn, dlsDid, dls);
                }
                else
                {
                    value = FormatDidValue(did, data);
                    _logger.LogDebug("[MODINFO] DID 0x{Did:X2} ({Label}): {Value} (raw={Hex})",
                        did, label, value, BitConverter.ToString(data));
                }
                successCount++;
            }

            entries.Add(new ModuleInfoEntry(label, value));
        }

        // Phase 2: Discover extended software modules listed in DID 0xDD.
        // Each listed pair names a module PN DID and its DLS DID.
        if (DiscoverExtendedModules)
        {
            progress?.Report("Discovering extended software modules…");
            ReadExtendedModules(iface, channelId, protocol, entries, ref successCount, ref failCount);
        }

        // The total counts only InfoDids. Extended modules add to the success and failure counts
        // but not to the total, so Ok can be greater than Total.
        _logger.LogInformation("[MODINFO] === ReadAllModuleInfo DONE === {Ok}/{Total} DIDs read, {Fail} failed",
            successCount, InfoDids.Count, failCount);

        // With a non-empty InfoDids this never fires, because Phase 1 adds one entry per DID
        // whether or not the read succeeded.
        if (entries.Count == 0)
            return ModuleInfoReadResult.Failed("No module info DIDs could be read");

        progress?.Report("Module information read complete");
        return ModuleInfoReadResult.Success(entries);
    }

    /// <summary>
    /// Read DID 0xDD (software module list) and discover extended
    /// software modules. Each 2-byte pair in the response is (module_DID, DLS_DID).
    /// Reads module PN from module_DID and DLS from DLS_DID.
    /// </summary>
    private void ReadExtendedModules(
        IJ2534Interface iface, uint channelId, ProtocolId protocol,
        List<ModuleInfoEntry> entries, ref int successCount, ref int failCount)
    {
        // Read DID 0xDD to get the list of installed software module DIDs
        iface.Ioctl(channelId, IoctlId.CLEAR_RX_BUFFER);
        var ddData = ReadDidRaw(iface, channelId, protocol, 0xDD);

        // Fewer than two bytes cannot hold even one (module, DLS) pair.
        if (ddData is null || ddData.Length < 2)
        {
            _logger.LogDebug("[MODINFO] DID 0xDD not available or empty");
            return;
        }

        _logger.LogInformation("[MODINFO] DID 0xDD returned {Len} bytes: {Hex}",
            ddData.Length, BitConverter.ToString(ddData));

        // Build HashSet of DIDs already read in the base InfoDids list (O(1) lookups)
        var knownDids = new HashSet<byte>(InfoDids.Select(d => d.Did));

        // Parse 2-byte pairs: (module_DID, DLS_DID)
        for (int i = 0; i + 1 < ddData.Length; i += 2)
        {
            byte moduleDid = ddData[i];
            byte dlsDid = ddData[i + 1];

            // Skip DIDs already read in the base InfoDids list
            if (knownDids.Contains(moduleDid))
                continue;

            // Read module PN from module_DID
            iface.Ioctl(channelId, IoctlId.CLEAR_RX_BUFFER);
            var moduleData = ReadDidRaw(iface, channelId, protocol, moduleDid);

            // Only a missing response counts as a failure. An empty array is still formatted and
            // becomes "00000000".
            if (moduleData is null)
            {
                failCount++;
                _logger.LogDebug("[MODINFO] Extended module 0x{Did:X2} → NRC, skipping DLS 0x{Dls:X2}",
                    moduleDid, dlsDid);
                continue;
            }

            // Extended modules are always shown as decimal part numbers, whatever FormatDidValue
            // would choose for that DID.
            string modulePn = ToDecimalPartNumber(moduleData);

            // Read DLS text from dls_DID
            iface.Ioctl(channelId, IoctlId.CLEAR_RX_BUFFER);
            var dlsData = ReadDidRaw(iface, channelId, protocol, dlsDid);

            string dls = dlsData is not null ? ToAscii(dlsData).Trim() : "";

            // Format as "PN DLS"
            string extendedValue = string.IsNullOrEmpty(dls)
                ? modulePn
                : $"{modulePn} {dls}";

            // Use a descriptive label based on the module DID
            string extendedLabel = $"Software Module 0x{moduleDid:X2}";

            entries.Add(new ModuleInfoEntry(extendedLabel, extendedValue));
            successCount++;

            _logger.LogDebug("[MODINFO] Extended 0x{Did:X2}: {Value}",
                moduleDid, extendedValue);
        }
    }

    /// <summary>
    /// Low-level single-DID read via service 0x1A with retry logic + NRC 0x78 handling.
    /// The caller clears the receive buffer before each DID request.
    /// Any other negative response returns null immediately — DID not available on this module.
    /// </summary>
    /// <param name="iface">Active J2534 interface.</param>
    /// <param name="channelId">ECU channel ID.</param>
    /// <param name="protocol">Protocol of the channel.</param>
    /// <param name="did">DID byte to read (e.g. 0x93, 0x94).</param>
    /// <param name="maxAttempts">Max read attempts before declaring failure.</param>
    /// <param name="timeoutMs">Per-read timeout in ms.</param>
    /// <returns>Raw data bytes after [0x5A][DID], or null on NRC/timeout.</returns>
    protected virtual byte[]? ReadDidRaw(
        IJ2534Interface iface, uint channelId, ProtocolId protocol, byte did,
        int maxAttempts = 25, uint timeoutMs = 200)
    {
        // Build request: [0x1A][DID]
        byte[] request = { 0x1A, did };

        // Write the request
        CallResult writeResult = iface.WriteMsgs(channelId, request, protocol,
            TxFlags.Iso15765FramePad, 1000);

        // If the write fails, no reply can be expected, so the method returns at once instead of
        // polling.
        if (!writeResult.IsSuccess)
        {
            _logger.LogWarning("[MODINFO] DID 0x{Did:X2} write request FAILED: {Err}",
                did, writeResult.Code);
            return null;
        }

        // Read responses with retry loop
        for (int attempt = 0; attempt < maxAttempts; attempt++)
        {
            var readResult = iface.ReadMsgs(channelId, protocol, 1, timeoutMs);

            // Read failures and timeouts use up one attempt each and do not end the loop.
            if (!readResult.IsSuccess)
                continue;

            if (readResult.Value?.Data.Length >= 2)
            {
                var data = readResult.Value!.Data;

                // NRC 0x78 = requestCorrectlyReceived-ResponsePending: ECU busy, retry
                if (data.Length >= 3 && data[0] == 0x7F && data[1] == 0x1A && data[2] == 0x78)
                {
                    _logger.LogDebug("[MODINFO] DID 0x{Did:X2} pending (NRC 0x78), attempt {I}/{Max}",
                        did, attempt + 1, maxAttempts);
                    continue;
                }

                // Any other NRC — no further attempts needed
                if (data[0] == 0x7F)
                {
                    // A negative response that is only two bytes long carries no code, so 0 is
                    // logged in its place.
                    byte nrcCode = data.Length >= 3 ? data[2] : (byte)0;
                    _logger.LogDebug("[MODINFO] DID 0x{Did:X2} NRC=0x{Nrc:X2} ({Name}) → skipping",
                        did, nrcCode, MessageDescriber.DescribeService(nrcCode));
                    return null;
                }

                // Positive response: [0x5A][DID][data...]
                if (data[0] == 0x5A && data[1] == did && data.Length > 2)
                    return data[2..];
            }
        }

        _logger.LogDebug("[MODINFO] DID 0x{Did:X2} no response after {Max} attempts", did, maxAttempts);
        return null;
    }

    /// <summary>Format a DID value based on its characteristics. OEM-specific DID formats override this.</summary>
    protected virtual string FormatDidValue(byte did, byte[] data) => did switch
    {
        0x90 => ToAscii(data),                       // VIN_DATA - ASCII string
        0x92 => ToAscii(data),                       // ALFA_NUMERIC_VIN - ASCII string
        0x97 => ToAscii(data),                       // ECM_SERIAL_NUMBER - ASCII string
        0x98 => ToAscii(data),                       // ECM_PART_NUMBER - ASCII string
        0x99 => ParseProgrammingDate(data),          // CAL_PROG_DATE - date format
        0x9A => ToHex(data),                          // FM_MODE_ID - hex display
        0x9C or 0x9D => ToAsciiOrHex(data),          // IPC/IPMA serial - ASCII or hex
        0xA0 => ToDecimal(data),                      // IPC_FUEL_MILEAGE - decimal
        0xA1 => ToHex(data),                          // IPC_ENGINE_HOURS - hex display
        0xB0 => ToAscii(data),                        // TMC_PART - ASCII string
        0xB3 => ToAscii(data),                        // TMC_SERIAL - ASCII string
        0xB4 => ToAscii(data),                        // BENCH_SERIAL - ASCII string
        >= 0xC0 and <= 0xCA => ToDecimalPartNumber(data), // software part numbers - decimal
        0xCB or 0xCC => ToDecimalPartNumber(data),    // further part numbers - decimal
        >= 0xD0 and <= 0xDA => ToAscii(data),         // DLS strings - ASCII
        0xDF => ToHex(data),                          // hex display
        _ => ToAsciiOrHex(data)                       // default: ASCII or hex fallback
    };

    /// <summary>ASCII decode — trims trailing NUL characters and whitespace.</summary>
    protected static string ToAscii(byte[] data) =>
        Encoding.ASCII.GetString(data).TrimEnd('\0').Trim();

    /// <summary>Decimal string decode.</summary>
    protected static string ToDecimal(byte[] data)
    {
        // Empty data yields "0" rather than an empty string.
        if (data.Length == 0) return "0";
        ulong result = 0;
        foreach (byte b in data)
            result = (result << 8) | b;
        return result.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Decimal part number display: big-endian value rendered in decimal,
    /// zero-padded to 8 digits.
    /// </summary>
    protected static string ToDecimalPartNumber(byte[] data)
    {
        if (data.Length == 0) return "00000000";
        ulong result = 0;
        foreach (byte b in data) result = (result << 8) | b;
        // Padding only lengthens the text. For example, 0x00 0x01 0xE2 0x40 gives "00123456", and
        // values longer than 8 digits are kept in full.
        return result.ToString(CultureInfo.InvariantCulture).PadLeft(8, '0');
    }

    /// <summary>Hex display — space-separated hex bytes.</summary>
    protected static string ToHex(byte[] data) =>
        BitConverter.ToString(data).Replace("-", " ");

    /// <summary>ASCII with hex fallback when non-printable bytes are present.</summary>
    protected static string ToAsciiOrHex(byte[] data) =>
        data.All(b => b >= 0x20 && b <= 0x7E) ? ToAscii(data) : ToHex(data);

    /// <summary>
    /// Parse programming date from ECU DID 0x99. Supports multiple encodings:
    /// - ASCII "YYYY-MM-DD" or "YYYY/MM/DD"
    /// - ASCII "YYMMDD"
    /// - BCD 3-byte format: YY MM DD
    /// - BCD 4-byte format: CC YY MM DD
    /// Falls back to the printable text, or hex when there is none.
    /// </summary>
    protected static string ParseProgrammingDate(byte[] data)
    {
        int? year = null, month = null, day = null;

        // Try ASCII format first: "YYYY-MM-DD" or "YYYY/MM/DD" or "YYMMDD"
        string asciiStr = Encoding.ASCII.GetString(data).TrimEnd('\0').Trim();
        if (asciiStr.Length >= 10 && (asciiStr[4] == '-' || asciiStr[4] == '/') &&
            (asciiStr[7] == '-' || asciiStr[7] == '/'))
        {
            if (int.TryParse(asciiStr[..4], out int y) &&
                int.TryParse(asciiStr.Substring(5, 2), out int m) &&
                int.TryParse(asciiStr.Substring(8, 2), out int d))
            {
                year = y; month = m; day = d;
            }
        }
        else if (asciiStr.Length == 6 && asciiStr.All(char.IsDigit))
        {
            // YYMMDD format: two-digit year, month, day
            int y = int.Parse(asciiStr[..2]);
            // Two-digit years 00 to 79 map to 2000 to 2079 and 80 to 99 map to 1900 to 1999, so
            // "240315" becomes the 15th of March 2024.
            year = y <= 79 ? 2000 + y : 1900 + y;
            month = int.Parse(asciiStr.Substring(2, 2));
            day = int.Parse(asciiStr.Substring(4, 2));
        }

        // Try BCD 3-byte format: YY MM DD (year, month, day in packed BCD)
        if (year is null 
            && data.Length >= 3)
        {
            var y1 = BcdToInt(data[0]);
            var m1 = BcdToInt(data[1]);
            var d1 = BcdToInt(data[2]);
            if (y1.HasValue && m1.HasValue && m1.Value >= 1 && m1.Value <= 12
                && d1.HasValue && d1.Value >= 1 && d1.Value <= 31
                && !(data.Length >= 4 && d1.Value <= 12 && BcdToInt(data[3]) is >= 1 and <= 31))
            {
                // The BCD check runs only when no ASCII date matched, and the 3-byte layout is
                // tried before the 4-byte one. Bytes 0x24 0x03 0x15 give the 15th of March 2024. A
                // 4-byte value that also reads as CC YY MM DD is left to the 4-byte layout; any
                // other whose first three bytes pass this check is read as YY MM DD and its fourth
                // byte is ignored.
                year = y1 <= 79 ? 2000 + y1 : 1900 + y1;
                month = m1;
                day = d1;
            }

            // Try BCD 4-byte format: CC YY MM DD (century, year, month, day)
            if (year is null && data.Length >= 4)
            {
                var c1 = BcdToInt(data[0]);
                var y2 = BcdToInt(data[1]);
                var m2 = BcdToInt(data[2]);
                var d2 = BcdToInt(data[3]);
                if (c1.HasValue && y2.HasValue && m2.HasValue && m2.Value >= 1 && m2.Value <= 12
                    && d2.HasValue && d2.Value >= 1 && d2.Value <= 31)
                {
                    // Century and year are separate BCD bytes, so 0x20 0x24 0x03 0x15 gives 20 *
                    // 100 + 24 = 2024.
                    year = c1 * 100 + y2;
                    month = m2;
                    day = d2;
                }
            }
        }

        if (year.HasValue && month.HasValue && day.HasValue)
        {
            string[] monthNames = { "January", "February", "March", "April", "May", "June",
                "July", "August", "September", "October", "November", "December" };
            // The ASCII date path does not range-check the month, so months outside 1 to 12 are
            // shown as the raw number instead of indexing past the array.
            string monthName = month.Value >= 1 && month.Value <= 12 ? monthNames[month.Value - 1] : month.ToString()!;
            string ordinal = Ordinal(day.Value);
            return $"{ordinal} of {monthName} {year}";
        }

        // When no date was found, printable text is returned as it stands. Empty or wholly
        // non-printable data falls back to hex.
        if (asciiStr.Length <= 0 || !asciiStr.Any(c => c >= ' ' && c <= '~'))
            return ToHex(data);

        return asciiStr;

        static int? BcdToInt(byte b)
        {
            int hi = (b >> 4) & 0x0F;
            int lo = b & 0x0F;
            // Any nibble above 9 means the byte is not packed BCD and returns null, so that layout
            // is rejected. For example, 0x24 gives 24 and 0x2A gives null.
            return (hi <= 9 && lo <= 9) ? hi * 10 + lo : null;
        }
    }

    /// <summary>Ordinal suffix (1st, 2nd, 3rd, 4th...) for a day number.</summary>
    private static string Ordinal(int n)
    {
        int mod100 = n % 100;
        // The 11th, 12th and 13th take "th" even though their last digit is 1, 2 or 3.
        if (mod100 >= 11 && mod100 <= 13) return $"{n}th";
        int mod10 = n % 10;
        return mod10 switch { 1 => $"{n}st", 2 => $"{n}nd", 3 => $"{n}rd", _ => $"{n}th" };
    }
}
