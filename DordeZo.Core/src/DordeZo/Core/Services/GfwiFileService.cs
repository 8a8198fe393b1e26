/*
 * Converts a DID payload object to and from a compact binary container. Pack serializes the
 * payload to UTF-8 JSON, records its CRC-32, zlib-compresses it, XORs every compressed byte with a
 * random one-byte key and prefixes an 18-byte header. Unpack reverses those steps and checks
 * lengths and the checksum. Input too short for a header, or lacking the leading magic bytes, is
 * instead parsed as plain JSON. The JSON property names on the model classes fix the field names
 * in both forms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DordeZo.Core.Services;

public sealed class GfwiDidEntry
{
    [JsonPropertyName("enabled")]
    public List<string> Enabled { get; set; } = [];

    [JsonPropertyName("hex")]
    public string Hex { get; set; } = "";

    [JsonPropertyName("binary")]
    public string Binary { get; set; } = "";
}

public sealed class GfwiPayload
{
    [JsonPropertyName("type")]
    public string Type { get; set; } = "ipc_dids_v1";

    [JsonPropertyName("meta")]
    public GfwiMeta Meta { get; set; } = new();

    [JsonPropertyName("dids")]
    public Dictionary<string, GfwiDidEntry> Dids { get; set; } = [];
}

public sealed class GfwiMeta
{
    [JsonPropertyName("created")]
    public string Created { get; set; } = "";

    [JsonPropertyName("app")]
    public string App { get; set; } = "DordeZo";
}

public static class GfwiFileService
{
    private static readonly byte[] Magic = "GFWI"u8.ToArray();
    private const byte Version = 1;
    private const byte FlagCompressed = 0x01;
    private const byte FlagXor = 0x02;
    /// <summary>
    /// The 18 bytes are the four magic bytes, the version, the flags and three 32-bit fields. The
    /// XOR key byte follows them and is not counted, so Unpack checks for it separately.
    /// </summary>
    private const int HeaderSize = 18;

    public static byte[] Pack(GfwiPayload payload)
    {
        var json = JsonSerializer.SerializeToUtf8Bytes(payload, new JsonSerializerOptions
        {
            WriteIndented = false
        });
        // The CRC covers the uncompressed JSON, so Unpack can only verify it after removing the
        // XOR and decompressing.
        var crc = Crc32.HashToUInt32(json);
        var compressed = ZLibCompress(json);
        var xorKey = RandomNumberGenerator.GetBytes(1)[0];
        // A zero key would leave the data unchanged, and Unpack skips the XOR step when the key is
        // zero, so a fixed nonzero byte is used instead.
        if (xorKey == 0) xorKey = 0x5A;

        var obfuscated = new byte[compressed.Length];
        for (var i = 0; i < compressed.Length; i++)
            obfuscated[i] = (byte)(compressed[i] ^ xorKey);

        var flags = (byte)(FlagCompressed | FlagXor);
        using var ms = new MemoryStream();
        // BinaryWriter writes the uint fields little-endian, which matches the BitConverter reads
        // in Unpack on little-endian machines.
        using var bw = new BinaryWriter(ms);
        bw.Write(Magic);
        bw.Write(Version);
        bw.Write(flags);
        bw.Write((uint)json.Length);
        bw.Write((uint)compressed.Length);
        bw.Write(crc);
        bw.Write(xorKey);
        bw.Write(obfuscated);
        return ms.ToArray();
    }

    public static GfwiPayload Unpack(byte[] data)
    {
        // Anything shorter than 18 bytes, or not starting with the magic, falls back to plain
        // JSON; for example, a 10-byte input always goes to UnpackJson.
        if (data.Length < HeaderSize || !data.AsSpan(0, 4).SequenceEqual(Magic))
            return UnpackJson(data);

        var offset = 4;
        var version = data[offset++];
        var flags = data[offset++];
        if (version != Version)
            throw new InvalidDataException($"Unsupported GFWI version: {version}");

        var originalLen = BitConverter.ToUInt32(data, offset); offset += 4;
        var payloadLen = BitConverter.ToUInt32(data, offset); offset += 4;
        var crc = BitConverter.ToUInt32(data, offset); offset += 4;

        // The key byte is present only when the XOR flag is set. Without it, offset stays at 18
        // and the compressed bytes start right after the CRC.
        byte xorKey = 0;
        if ((flags & FlagXor) != 0)
        {
            if (data.Length < offset + 1) throw new InvalidDataException("Truncated GFWI header");
            xorKey = data[offset++];
        }

        // payloadLen is compared with the bytes actually remaining, so extra bytes after the
        // payload are ignored rather than rejected.
        if (data.Length - offset < payloadLen)
            throw new InvalidDataException("Compressed length mismatch");
        if (originalLen > Array.MaxLength)
            throw new InvalidDataException("Original length mismatch");
        var payload = new byte[(int)payloadLen];

        Array.Copy(data, offset, payload, 0, (int)payloadLen);
        if ((flags & FlagXor) != 0 && xorKey != 0)
        {
            for (var i = 0; i < payload.Length; i++)
                payload[i] = (byte)(payload[i] ^ xorKey);
        }

        // Using originalLen as the cap makes decompression fail as soon as output would exceed the
        // declared size. The next check catches output that comes out shorter.
        var json = ZLibDecompress(payload, originalLen);
        if (json.Length != originalLen)
            throw new InvalidDataException("Original length mismatch");
        if (Crc32.HashToUInt32(json) != crc)
            throw new InvalidDataException("CRC mismatch (file corrupted)");

        return JsonSerializer.Deserialize<GfwiPayload>(json)
               ?? throw new InvalidDataException("Invalid GFWI JSON payload");
    }

    private static GfwiPayload UnpackJson(byte[] data)
    {
        var json = System.Text.Encoding.UTF8.GetString(data);
        var payload = JsonSerializer.Deserialize<GfwiPayload>(json);
        // JSON without a non-empty dids map is rejected here, whereas the binary path accepts an
        // empty one.
        if (payload?.Dids == null || payload.Dids.Count == 0)
            throw new InvalidDataException("Invalid DID JSON format");
        return payload;
    }

    private static byte[] ZLibCompress(byte[] data)
    {
        using var ms = new MemoryStream();
        using (var zlib = new ZLibStream(ms, CompressionLevel.SmallestSize))
            zlib.Write(data);
        return ms.ToArray();
    }

    private static byte[] ZLibDecompress(byte[] data)
    {
        return ZLibDecompress(data, Array.MaxLength);
    }

    /// <summary>
    /// Reads in 80 KiB chunks and checks each chunk against maxLength before writing it, so the
    /// output never grows past the cap.
    /// </summary>
    private static byte[] ZLibDecompress(byte[] data, long maxLength)
    {
        using var ms = new MemoryStream(data);
        using var zlib = new ZLibStream(ms, CompressionMode.Decompress);
        using var output = new MemoryStream();
        var buffer = new byte[81920];
        int read;
        while ((read = zlib.Read(buffer, 0, buffer.Length)) > 0)
        {
            if (output.Length + read > maxLength)
                throw new InvalidDataException("Original length mismatch");
            output.Write(buffer, 0, read);
        }
        return output.ToArray();
    }
}
