/*
 * Turns a raw numeric code into a five-character code string and, for keys in a fixed table, a
 * description; each public method reads only the low 16 bits.
 */
using System.Collections.Frozen;

namespace DordeZo.Core.Services;

public static class DtcDefinitionLookup
{
    private static readonly FrozenDictionary<ushort, string> Definitions =
        FrozenDictionary.ToFrozenDictionary(
        [
            new KeyValuePair<ushort, string>(0x7252, "Catalyst Deterioration - Bank 1"),
            new KeyValuePair<ushort, string>(0x7253, "Catalyst Deterioration - Bank 2"),
        ]);

    public static string FormatCode(uint rawCode)
    {
        var lookupKey = GetLookupKey(rawCode);
        // The top two bits pick the letter; for example, key 0x7252 gives type 1, d 3, e 2 and fg
        // 0x52, formatted as C3252.
        var type = (lookupKey >> 14) & 0x03;
        var c = type switch
        {
            0 => 'P',
            1 => 'C',
            2 => 'B',
            _ => 'U'
        };
        var d = (lookupKey >> 12) & 0x03;
        var e = (lookupKey >> 8) & 0x0F;
        var fg = lookupKey & 0xFF;

        return string.Format("{0}{1:X1}{2:X1}{3:X2}", c, d, e, fg);
    }

    public static string? GetDescription(uint rawCode)
    {
        // Returns null for any key absent from the table, which GetDisplayText relies on to show
        // the bare code.
        return Definitions.TryGetValue(GetLookupKey(rawCode), out var description) ? description : null;
    }

    public static string GetDisplayText(uint rawCode)
    {
        var code = FormatCode(rawCode);
        var description = GetDescription(rawCode);

        return description is null ? code : $"{code} - {description}";
    }

    private static ushort GetLookupKey(uint rawCode)
    {
        // The upper 16 bits are discarded, so raw codes differing only there format and look up
        // identically.
        return (ushort)(rawCode & 0xFFFF);
    }
}
