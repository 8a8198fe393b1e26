using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using App.Strings;
using Binary.Decoding;

namespace Archives;

public static class ArchiveLoader
{
    private static readonly string[] SupportedExtensions =
    [
        StringCache.SupportedExtension1(),
        StringCache.SupportedExtension2(),
        StringCache.SupportedExtension3()
    ];

    private static readonly HashSet<int> KnownRecordTypes =
    [
        1,
        16,
        26,
        37,
        39,
        52,
        54,
        55,
        83,
        132,
        162,
        174,
        176,
        241,
        242,
        252
    ];

    private static readonly HashSet<int> PreferredRecordTypes =
    [
        52,
        54,
        176
    ];

    private static readonly Dictionary<byte, string[]> NameMarkers = new()
    {
        [64] =
        [
            StringCache.Variant64Marker1(),
            StringCache.Variant64Marker2(),
            StringCache.Variant64Marker3(),
            StringCache.Variant64Marker4()
        ],
        [96] =
        [
            StringCache.Variant96Marker1(),
            StringCache.Variant96Marker2(),
            StringCache.Variant96Marker3(),
            StringCache.Variant96Marker4(),
            StringCache.Variant96Marker5()
        ],
        [128] =
        [
            StringCache.Variant128Marker1(),
            StringCache.Variant128Marker2(),
            StringCache.Variant128Marker3(),
            StringCache.Variant128Marker4(),
            StringCache.Variant128Marker5(),
            StringCache.Variant128Marker6()
        ],
        [16] =
        [
            StringCache.Variant16Marker1(),
            StringCache.Variant16Marker2(),
            StringCache.Variant16Marker3()
        ],
        [100] =
        [
            StringCache.Variant100Marker1(),
            StringCache.Variant100Marker2(),
            StringCache.Variant100Marker3()
        ],
        [40] =
        [
            StringCache.Variant40Marker1(),
            StringCache.Variant40Marker2()
        ],
        [144] =
        [
            StringCache.Variant144Marker1(),
            StringCache.Variant144Marker2()
        ]
    };

    public static ParsedRecord LoadArchive(string path)
    {
        if (!File.Exists(path) && !Directory.Exists(path))
        {
            throw new LoadException(StringCache.MissingPathMessage() + path);
        }
        List<ArchiveEntry> entries = EnumerateEntries(path).ToList();
        if (entries.Count == 0)
        {
            throw new LoadException(StringCache.NoEntriesMessage());
        }
        var (containerEntry, container) = SelectContainer(entries);
        if (containerEntry == null || container == null)
        {
            throw new LoadException(StringCache.NoContainerMessage());
        }
        byte? code = ContainerParser.FindPreferredCode(container, KeyMapping.GetKnownCodes());
        ByteKey? key = code.HasValue ? KeyMapping.Find(code.Value) : null;
        ArchiveEntry? metadataEntry = FindMetadataEntry(entries);
        ImageInfo? imageInfo = null;
        if (metadataEntry != null)
        {
            try
            {
                imageInfo = ImageInfoReader.ReadImageInfo(metadataEntry.Payload.Span);
            }
            catch
            {
            }
        }
        List<int> bankValues = CollectBankValues(container);
        ArchiveEntry? descriptorEntry = entries.FirstOrDefault(s => string.Equals(Path.GetFileName(s.GetName()), StringCache.DescriptorFileName(), StringComparison.OrdinalIgnoreCase));
        TableHeader? header = null;
        string? headerText = null;
        bool fromDescriptor = false;
        if (descriptorEntry != null)
        {
            header = HeaderDecoder.Decode(descriptorEntry.Payload.Span, out headerText);
        }
        Dictionary<int, ChunkInfo> chunks;
        if (header != null)
        {
            chunks = HeaderDecoder.Decode(header);
            fromDescriptor = true;
        }
        else
        {
            chunks = BuildChunks(container);
        }
        Dictionary<string, HeaderInfo> variants = ReadVariants(entries, containerEntry, metadataEntry);
        List<Candidate> candidates = BuildCandidates(entries, containerEntry, metadataEntry, bankValues, chunks, imageInfo, variants);
        List<byte> declaredCodes = CollectDeclaredCodes(container);
        if (!code.HasValue)
        {
            code = DetectCodeFromNames(containerEntry, imageInfo, entries);
            key = (code.HasValue ? KeyMapping.Find(code.Value) : null);
        }
        if (!code.HasValue)
        {
            byte? headerCode = header?.Code;
            if (headerCode.HasValue)
            {
                byte value = headerCode.GetValueOrDefault();
                code = value;
                key = KeyMapping.Find(value);
            }
        }
        if (code.HasValue && !declaredCodes.Contains(code.Value))
        {
            declaredCodes.Insert(0, code.Value);
        }
        Dictionary<string, object> attributes = new Dictionary<string, object>(BuildAttributes(imageInfo, variants))
        {
            [StringCache.HeaderSourceKey()] = (fromDescriptor ? StringCache.DescriptorSourceValue() : StringCache.ContainerSourceValue())
        };
        if (headerText != null)
        {
            attributes[StringCache.HeaderTextKey()] = headerText;
        }
        if (header != null)
        {
            attributes[StringCache.HeaderValueKey()] = header.Version;
        }
        ParsedRecord result = new ParsedRecord
        {
            Title = path,
            Description = containerEntry.GetName(),
            Kind = container
        };
        result.Culture = metadataEntry?.GetName();
        result.Options = imageInfo;
        result.Sections = candidates;
        result.Offsets = bankValues;
        result.SetFlag(code);
        result.Label = key?.GetLabel();
        result.Comment = key?.GetComment();
        result.SetPayload(declaredCodes);
        result.SetAttributes(chunks);
        result.SetAttributes(attributes);
        return result;
    }

    private static IEnumerable<ArchiveEntry> EnumerateEntries(string path)
    {
        if (File.Exists(path) && Path.GetExtension(path).Equals(StringCache.ZipExtension(), StringComparison.OrdinalIgnoreCase))
        {
            foreach (ArchiveEntry entry in ReadZipEntries(path))
            {
                yield return entry;
            }
            yield break;
        }
        if (Directory.Exists(path))
        {
            foreach (string item in from file in Directory.EnumerateFiles(path, StringCache.AllFilesPattern(), SearchOption.AllDirectories)
                     orderby file
                     select file)
            {
                byte[] data = File.ReadAllBytes(item);
                if (data.Length != 0)
                {
                    string relativePath = Path.GetRelativePath(path, item);
                    yield return new ArchiveEntry(Path.GetFileName(item), data, relativePath);
                }
            }
            yield break;
        }
        if (File.Exists(path))
        {
            byte[] fileData = File.ReadAllBytes(path);
            if (fileData.Length != 0)
            {
                yield return new ArchiveEntry(Path.GetFileName(path), fileData, Path.GetFileName(path));
            }
        }
    }

    private static IReadOnlyList<ArchiveEntry> ReadZipEntries(string path)
    {
        try
        {
            using ZipArchive zipArchive = ZipFile.OpenRead(path);
            List<ArchiveEntry> list = new List<ArchiveEntry>();
            foreach (ZipArchiveEntry item in from zipEntry in zipArchive.Entries
                     where !string.IsNullOrEmpty(zipEntry.Name) && zipEntry.Length > 0
                     select zipEntry)
            {
                using Stream entryStream = item.Open();
                using MemoryStream memoryStream = new MemoryStream();
                entryStream.CopyTo(memoryStream);
                byte[] data = memoryStream.ToArray();
                list.Add(new ArchiveEntry(item.Name, data, item.FullName));
            }
            return list;
        }
        catch (InvalidDataException)
        {
            return ScanLocalHeaders(path);
        }
    }

    private static IReadOnlyList<ArchiveEntry> ScanLocalHeaders(string path)
    {
        byte[] fileBytes = File.ReadAllBytes(path);
        List<ArchiveEntry> list = new List<ArchiveEntry>();
        int next;
        for (int offset = 0; offset + 30 <= fileBytes.Length; offset = next)
        {
            uint signature = BinaryPrimitives.ReadUInt32LittleEndian(fileBytes.AsSpan(offset, 4));
            if (signature == 0x2014b50u || signature == 0x6054b50u)
            {
                break;
            }
            if (signature != 0x4034b50u)
            {
                throw new InvalidDataException(StringCache.InvalidLocalHeaderMessage() + offset.ToString(StringCache.HexOffsetFormat()));
            }
            ushort flags = BinaryPrimitives.ReadUInt16LittleEndian(fileBytes.AsSpan(offset + 6, 2));
            ushort method = BinaryPrimitives.ReadUInt16LittleEndian(fileBytes.AsSpan(offset + 8, 2));
            uint compressedSize = BinaryPrimitives.ReadUInt32LittleEndian(fileBytes.AsSpan(offset + 18, 4));
            uint uncompressedSize = BinaryPrimitives.ReadUInt32LittleEndian(fileBytes.AsSpan(offset + 22, 4));
            ushort nameLength = BinaryPrimitives.ReadUInt16LittleEndian(fileBytes.AsSpan(offset + 26, 2));
            ushort extraLength = BinaryPrimitives.ReadUInt16LittleEndian(fileBytes.AsSpan(offset + 28, 2));
            if ((flags & 1) != 0)
            {
                throw new InvalidDataException(StringCache.EncryptedEntryMessage());
            }
            if ((flags & 8) != 0)
            {
                throw new InvalidDataException(StringCache.DataDescriptorMessage());
            }
            int nameOffset = offset + 30;
            int dataOffset = nameOffset + nameLength + extraLength;
            next = checked(dataOffset + (int)compressedSize);
            if (next > fileBytes.Length)
            {
                throw new InvalidDataException(StringCache.EntryOverflowMessage());
            }
            string entryPath = Encoding.UTF8.GetString(fileBytes, nameOffset, nameLength).Replace('\\', '/');
            string fileName = Path.GetFileName(entryPath);
            if (!string.IsNullOrEmpty(fileName) && compressedSize > 0)
            {
                byte[] data = Decompress(fileBytes.AsSpan(dataOffset, (int)compressedSize), method, checked((int)uncompressedSize));
                list.Add(new ArchiveEntry(fileName, data, entryPath));
            }
        }
        return list;
    }

    private static byte[] Decompress(ReadOnlySpan<byte> data, ushort method, int size)
    {
        if (method == 0)
        {
            return data.ToArray();
        }
        if (method != 8)
        {
            throw new InvalidDataException(StringCache.UnsupportedCompressionMessage() + method);
        }
        using MemoryStream stream = new MemoryStream(data.ToArray());
        using DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress);
        using MemoryStream memoryStream = ((size > 0) ? new MemoryStream(size) : new MemoryStream());
        deflateStream.CopyTo(memoryStream);
        return memoryStream.ToArray();
    }

    private static (ArchiveEntry? Entry, ContainerFile? Container) SelectContainer(IReadOnlyList<ArchiveEntry> entries)
    {
        ArchiveEntry? bestEntry = null;
        ContainerFile? bestContainer = null;
        int bestScore = -1;
        foreach (ArchiveEntry item in entries)
        {
            string extension = Path.GetExtension(item.GetName()).ToLowerInvariant();
            if (!string.IsNullOrEmpty(extension) && !SupportedExtensions.Contains(extension))
            {
                continue;
            }
            ContainerFile container;
            try
            {
                container = ContainerParser.ParseContainer(item.Payload.Span);
            }
            catch
            {
                continue;
            }
            int score = ScoreContainer(container);
            if (score > bestScore)
            {
                bestScore = score;
                bestEntry = item;
                bestContainer = container;
            }
        }
        return (Entry: bestEntry, Container: bestContainer);
    }

    private static ArchiveEntry? FindMetadataEntry(IReadOnlyList<ArchiveEntry> entries)
    {
        return entries.FirstOrDefault(s => s.GetName().EndsWith(StringCache.MetadataSuffix(), StringComparison.OrdinalIgnoreCase));
    }

    private static int ScoreContainer(ContainerFile container)
    {
        HashSet<int> kinds = new HashSet<int>(from s in container.GetEntries()
                                                select s.GetKind());
        int score = container.GetEntries().Count;
        score += 250 * kinds.Intersect(KnownRecordTypes).Count();
        if (kinds.Overlaps(PreferredRecordTypes))
        {
            score += 750;
        }
        ushort slotCount = container.GetHeader().GetSlotCount();
        if (slotCount > 0 && slotCount <= 256)
        {
            score += 500;
        }
        if (container.GetHeader().GetOptionCount() > 0)
        {
            score += 100;
        }
        if (KeyMapping.GetKnownCodes().Contains((byte)(container.GetHeader().GetCode() & 0xFFu)))
        {
            score += 400;
        }
        return score;
    }

    private static List<int> CollectBankValues(ContainerFile container)
    {
        return (from s in container.GetEntries()
                where s.GetKind() == 176 && s.GetValue() != 0
                select (int)s.GetValue()).Distinct().OrderBy(s => s)
            .ToList();
    }

    private static Dictionary<int, ChunkInfo> BuildChunks(ContainerFile container)
    {
        Dictionary<int, ChunkInfo> chunks = new Dictionary<int, ChunkInfo>();
        uint? version = null;
        int? size = null;
        foreach (ContainerEntry item in container.GetEntries().OrderBy(s => s.GetSequence()))
        {
            switch (item.GetKind())
            {
                case 241:
                    version = ReadWord(item);
                    break;
                case 242:
                    size = (int)ReadWord(item);
                    break;
                case 176:
                    {
                        if (item.GetValue() == 0)
                        {
                            break;
                        }
                        int bank = item.GetValue();
                        chunks.TryAdd(bank, new ChunkInfo(bank, version, size));
                        break;
                    }
            }
        }
        return chunks;
    }

    private static List<Candidate> BuildCandidates(IReadOnlyList<ArchiveEntry> entries, ArchiveEntry containerEntry, ArchiveEntry? metadataEntry, IReadOnlyList<int> bankValues, IReadOnlyDictionary<int, ChunkInfo> chunks, ImageInfo? imageInfo, IReadOnlyDictionary<string, HeaderInfo> variants)
    {
        List<Candidate> list = [];
        HashSet<int> used = [];
        int nextCode = 1;
        Dictionary<string, int> nameIndex = BuildNameIndex(imageInfo, bankValues);
        Dictionary<int, List<int>> codesBySize = new Dictionary<int, List<int>>();
        foreach (var (bank, chunk) in chunks)
        {
            int? chunkSize = chunk.GetSize();
            if (chunkSize.HasValue && chunkSize.Value > 0)
            {
                if (!codesBySize.ContainsKey(chunkSize.Value))
                {
                    codesBySize[chunkSize.Value] = [];
                }
                codesBySize[chunkSize.Value].Add(bank);
            }
        }
        foreach (ArchiveEntry entry in entries)
        {
            if (entry == containerEntry || entry == metadataEntry)
            {
                continue;
            }
            string extension = Path.GetExtension(entry.GetName()).ToLowerInvariant();
            if (!SupportedExtensions.Contains(extension) || entry.Payload.Length == 0)
            {
                continue;
            }
            int? byName = MatchByName(entry, nameIndex, used);
            int? code;
            if (!byName.HasValue)
            {
                int? bySize = MatchBySize(entry.Payload.Length, codesBySize, used);
                code = (bySize.HasValue ? bySize : ParseCodeFromName(entry.GetName()));
            }
            else
            {
                code = byName;
            }
            if (!code.HasValue || used.Contains(code.Value))
            {
                while (used.Contains(nextCode))
                {
                    nextCode++;
                }
                code = nextCode++;
            }
            used.Add(code.Value);
            variants.TryGetValue(entry.GetName(), out var variant);
            list.Add(new Candidate(code.Value, entry.GetName(), entry.Payload.Length, entry.Payload, entry.Origin, variant));
        }
        list.Sort((left, right) => left.GetCode().CompareTo(right.GetCode()));
        return list;
    }

    private static Dictionary<string, HeaderInfo> ReadVariants(IReadOnlyList<ArchiveEntry> entries, ArchiveEntry containerEntry, ArchiveEntry? metadataEntry)
    {
        Dictionary<string, HeaderInfo> dictionary = new Dictionary<string, HeaderInfo>(StringComparer.OrdinalIgnoreCase);
        foreach (ArchiveEntry item in entries)
        {
            if (item == containerEntry || item == metadataEntry)
            {
                continue;
            }
            string extension = Path.GetExtension(item.GetName()).ToLowerInvariant();
            if (SupportedExtensions.Contains(extension) && BinaryHeaderReader.TryParse(item.Payload.Span, out var info))
            {
                dictionary[item.GetName()] = info;
            }
        }
        return dictionary;
    }

    private static IReadOnlyDictionary<string, object> BuildAttributes(ImageInfo? imageInfo, IReadOnlyDictionary<string, HeaderInfo> variants)
    {
        Dictionary<string, object> dictionary = [];
        if (imageInfo != null)
        {
            dictionary[StringCache.ImageNameKey()] = imageInfo.GetName();
        }
        dictionary[StringCache.VariantCountKey()] = variants.Count;
        dictionary[StringCache.VariantOneCountKey()] = variants.Values.Count(v => v.GetKind() == HeaderKind.VariantOne);
        dictionary[StringCache.VariantTwoCountKey()] = variants.Values.Count(v => v.GetKind() == HeaderKind.VariantTwo);
        dictionary[StringCache.VariantThreeCountKey()] = variants.Values.Count(v => v.GetKind() == HeaderKind.VariantThree);
        dictionary[StringCache.VariantFourCountKey()] = variants.Values.Count(v => v.GetKind() == HeaderKind.VariantFour);
        return dictionary;
    }

    private static List<byte> CollectDeclaredCodes(ContainerFile container)
    {
        List<byte> list = [];
        HashSet<byte> seen = [];
        foreach (ContainerEntry item in container.GetEntries().OrderBy(s => s.GetSequence()))
        {
            if (item.GetKind() == 1)
            {
                byte value = item.GetValue();
                bool ignored = value == 0 || value == byte.MaxValue;
                if (!ignored && seen.Add(value))
                {
                    list.Add(value);
                }
            }
        }
        return list;
    }

    private static byte? DetectCodeFromNames(ArchiveEntry containerEntry, ImageInfo? imageInfo, IReadOnlyList<ArchiveEntry> entries)
    {
        List<string> list =
        [
            containerEntry.GetName(),
            containerEntry.Origin ?? StringCache.CachedString583()
        ];
        foreach (ArchiveEntry item in entries)
        {
            list.Add(item.GetName());
        }
        if (imageInfo?.GetHeader() != null)
        {
            ImageHeader header = imageInfo.GetHeader();
            list.Add(header.GetVendor());
            list.Add(header.GetModel());
            list.Add(header.GetProduct());
            list.Add(header.GetRevision());
            foreach (string name in header.GetNames())
            {
                list.Add(name);
            }
        }
        string joined = string.Join(StringCache.CachedString373(), list).ToLowerInvariant();
        foreach (var (code, markers) in NameMarkers)
        {
            if (markers.Any(t => joined.Contains(t, StringComparison.Ordinal)))
            {
                return code;
            }
        }
        return null;
    }

    private static int? ParseCodeFromName(string name)
    {
        string input = Path.GetFileNameWithoutExtension(name);
        Match match = Regex.Match(input, StringCache.NumberPattern());
        if (match.Success && int.TryParse(match.Groups[1].Value, out var number) && number > 0 && number < 256)
        {
            return number;
        }
        match = Regex.Match(input, StringCache.NamedNumberPattern(), RegexOptions.IgnoreCase);
        if (match.Success && int.TryParse(match.Groups[1].Value, out var namedNumber) && namedNumber > 0 && namedNumber < 256)
        {
            return namedNumber;
        }
        return null;
    }

    private static Dictionary<string, int> BuildNameIndex(ImageInfo? imageInfo, IReadOnlyList<int> bankValues)
    {
        Dictionary<string, int> dictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        if (imageInfo == null || bankValues.Count == 0)
        {
            return dictionary;
        }
        if (imageInfo.GetSymbols().Count > 0)
        {
            foreach (ImageSymbol item in imageInfo.GetSymbols())
            {
                if (item.GetId() > 0 && !string.IsNullOrWhiteSpace(item.GetName()) && bankValues.Contains(item.GetId()))
                {
                    dictionary[item.GetName()] = item.GetId();
                }
            }
            if (dictionary.Count > 0)
            {
                return dictionary;
            }
        }
        IReadOnlyList<string> names = imageInfo.GetHeader().GetNames();
        if (names == null || names.Count <= 0)
        {
            return dictionary;
        }
        List<string> list = names.Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => s.Trim())
            .ToList();
        for (int i = 0; i < Math.Min(bankValues.Count, list.Count); i++)
        {
            dictionary[list[i]] = bankValues[i];
        }
        return dictionary;
    }

    private static int? MatchByName(ArchiveEntry entry, Dictionary<string, int> nameIndex, HashSet<int> used)
    {
        if (nameIndex.Count == 0)
        {
            return null;
        }
        string[] names =
        [
            entry.GetName(),
            Path.GetFileName(entry.Origin ?? StringCache.CachedString583())
        ];
        foreach (string name in names)
        {
            if (nameIndex.TryGetValue(name, out var value) && !used.Contains(value))
            {
                return value;
            }
        }
        return null;
    }

    private static int? MatchBySize(int length, Dictionary<int, List<int>> codesBySize, HashSet<int> used)
    {
        List<int> list = codesBySize.Where(kvp => Math.Abs(kvp.Key - length) <= 32)
            .SelectMany(kvp => kvp.Value).Where(s => !used.Contains(s)).ToList();
        if (list.Count != 1)
        {
            return null;
        }
        return list[0];
    }

    private static uint ReadWord(ContainerEntry entry)
    {
        return entry.PackedValue();
    }
}
