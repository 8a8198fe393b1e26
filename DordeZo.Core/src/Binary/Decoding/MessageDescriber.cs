/*
 * Maps single diagnostic bytes to display text taken from StringCache; a byte with no entry gets a
 * cached prefix followed by its two-digit hex value. DescribeProtocol names request service bytes
 * for the logging wrapper's DecodeRequest. DescribeNegativeResponse formats messages starting with
 * 0x7F for DecodeMessage, calling DescribeService on the third byte.
 */
using App.Strings;

namespace Binary.Decoding;

/// <summary>
/// Describes diagnostic service IDs and negative response codes.
/// </summary>
public static class MessageDescriber
{
    /// <summary>
    /// Only the listed bytes have a dedicated cached string; any other value, such as 0x40, returns
    /// the fallback prefix followed by "40".
    /// </summary>
    public static string DescribeService(byte code)
    {
        return code switch
        {
            0x10 => StringCache.CachedString524(),
            0x11 => StringCache.CachedString525(),
            0x12 => StringCache.CachedString526(),
            0x13 => StringCache.CachedString527(),
            0x14 => StringCache.CachedString528(),
            0x21 => StringCache.CachedString529(),
            0x22 => StringCache.CachedString530(),
            0x24 => StringCache.CachedString531(),
            0x25 => StringCache.CachedString532(),
            0x26 => StringCache.CachedString533(),
            0x31 => StringCache.CachedString534(),
            0x33 => StringCache.CachedString535(),
            0x35 => StringCache.CachedString536(),
            0x36 => StringCache.CachedString537(),
            0x37 => StringCache.CachedString538(),
            0x70 => StringCache.CachedString539(),
            0x71 => StringCache.CachedString540(),
            0x72 => StringCache.CachedString541(),
            0x73 => StringCache.CachedString542(),
            0x78 => StringCache.CachedString543(),
            0x7E => StringCache.CachedString544(),
            0x7F => StringCache.CachedString545(),
            _ => $"{StringCache.CachedString546()}{code:X2}"
        };
    }

    /// <summary>
    /// Returns null unless the message starts with 0x7F and has at least three bytes; bytes after
    /// the third are ignored. For {0x7F, 0x22, 0x31} the text contains "22", then "31", then
    /// DescribeService(0x31).
    /// </summary>
    public static string? DescribeNegativeResponse(byte[] bytes)
    {
        // 7F [SID] [NRC]
        if (bytes.Length > 0 && bytes[0] == 0x7F && bytes.Length >= 3)
        {
             byte wrappedSid = bytes[1];
             byte nrc = bytes[2];
             // Three cached strings surround the two hex bytes and the description, and a literal
             // ")" closes the text.
             return $"{StringCache.CachedString547()}{wrappedSid:X2}{StringCache.CachedString548()}{nrc:X2}{StringCache.CachedString549()}{DescribeService(nrc)})";
        }
        return null;
    }

    /// <summary>
    /// Same pattern as DescribeService over a different set of bytes: 0x99, for instance, returns
    /// the fallback prefix followed by "99".
    /// </summary>
    public static string DescribeProtocol(byte sid)
    {
        return sid switch
        {
            0x01 => StringCache.CachedString550(),
            0x10 => StringCache.CachedString551(),
            0x14 => StringCache.CachedString552(),
            0x19 => StringCache.CachedString553(),
            0x1A => StringCache.CachedString554(),
            0x20 => StringCache.CachedString555(),
            0x22 => StringCache.CachedString556(),
            0x23 => StringCache.CachedString422(),
            0x27 => StringCache.CachedString418(),
            0x2E => StringCache.CachedString557(),
            0x2F => StringCache.CachedString558(),
            0x31 => StringCache.CachedString559(),
            0x34 => StringCache.CachedString560(),
            0x36 => StringCache.CachedString423(),
            0x37 => StringCache.CachedString561(),
            0x3B => StringCache.CachedString562(),
            0x3E => StringCache.CachedString563(),
            0xA2 => StringCache.CachedString564(),
            0xA5 => StringCache.CachedString565(),
            0xAE => StringCache.CachedString566(),
            0xFF => StringCache.CachedString567(),
            _ => $"{StringCache.CachedString568()}{sid:X2}"
        };
    }
}
