using System.Buffers.Binary;
using System.IO.Compression;
using System.Text;
using Archives;
using Xunit;

namespace DordeZo.Tests.Core;

public class ArchiveLoaderTests : IDisposable
{
    private readonly string dir = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(dir, true);

    // 16-byte entry: kind, sequence, then a big-endian 32-bit value (its second byte is the
    // single-byte code or bank).
    private static byte[] Rec(byte kind, byte seq, uint packed)
    {
        var r = new byte[16];
        r[0] = kind;
        r[1] = seq;
        BinaryPrimitives.WriteUInt32BigEndian(r.AsSpan(2), packed);
        return r;
    }

    private static byte[] Container(params byte[][] records)
    {
        var header = new byte[24];
        header[3] = 2; // slot count
        header[8] = 1; // option count
        return [.. header, .. records.SelectMany(r => r)];
    }

    // Counted image-info layout: count, four header strings, then name(13) label\0 payload(4) per
    // symbol from offset 304.
    private static byte[] ImageInfo(params string[] names)
    {
        var head = new byte[304];
        BinaryPrimitives.WriteInt32LittleEndian(head, names.Length);
        Encoding.ASCII.GetBytes("VEND\0MODL\0PROD\0REVN").CopyTo(head, 4);
        var data = new List<byte>(head);
        foreach (string name in names)
        {
            var field = new byte[13];
            Encoding.ASCII.GetBytes(name).CopyTo(field, 0);
            data.AddRange(field);
            data.AddRange(Encoding.ASCII.GetBytes("LABEL\0"));
            data.AddRange(BitConverter.GetBytes(0x11223344));
        }
        return data.ToArray();
    }

    private static byte[] Image(int length, byte fill = 0x11) => Enumerable.Repeat(fill, length).ToArray();

    private void Write(string name, byte[] data) => File.WriteAllBytes(Path.Combine(dir, name), data);

    [Fact]
    public void LoadsFolderWithContainerImageInfoAndImages()
    {
        Write("0info", ImageInfo("imga", "imgb"));
        Write("cont", Container(
            Rec(1, 0, 96 << 16), Rec(242, 1, 64), Rec(176, 2, 1 << 16), Rec(176, 3, 2 << 16),
            Rec(241, 4, 0x01020304), Rec(242, 5, 200), Rec(176, 6, 3 << 16), Rec(176, 7, 1 << 16)));
        byte[] imga = Image(40);
        BinaryPrimitives.WriteUInt32BigEndian(imga, 0x01000028); // variant one, length 40
        Write("imga", imga);
        Write("imgb", Image(50));
        Write("imgc", Image(190));
        Write("imgd", Image(10));

        ParsedRecord result = ArchiveLoader.LoadArchive(dir);

        Assert.Equal("cont", result.Description);
        Assert.Equal(8, result.Kind.GetEntries().Count);
        Assert.Equal("0info", result.Culture);
        Assert.Equal(["imga", "imgb"], result.Options!.GetSymbols().Select(s => s.GetName()));
        Assert.Equal((byte)96, result.GetFlag());
        Assert.Equal("0x60", result.Label);
        Assert.Equal([(byte)96], result.GetPayload());
        Assert.Equal([1, 2, 3], result.Offsets);
        Assert.Equal([(1, null, 64), (2, null, 64), (3, 0x01020304u, 200)],
            result.GetChunks().Values.Select(c => (c.GetBank(), c.GetVersion(), c.GetSize())));
        // imga and imgb by symbol name, imgc by the size of bank 3, imgd numbered.
        Assert.Equal([(1, "imga"), (2, "imgb"), (3, "imgc"), (4, "imgd")],
            result.Sections.Select(c => (c.GetCode(), c.GetName())));
        Assert.Equal(HeaderKind.VariantOne, result.Sections[0].GetHeader()!.GetKind());
        Assert.Null(result.Sections[1].GetHeader());
    }

    [Fact]
    public void UnknownDeclaredCodeFallsBackToNameCodeAndHeaderNamesMatchBanks()
    {
        // Fallback image info: the strings after the first four are the header names, zipped with
        // the sorted banks 10 and 20 as no symbol id is a bank.
        Write("0info", Encoding.ASCII.GetBytes("VEND\0MODL\0PROD\0REVN\0imgb\0imga"));
        Write("cont", Container(Rec(1, 0, 7 << 16), Rec(176, 1, 20 << 16), Rec(176, 2, 10 << 16)));
        Write("imga", Image(30));
        Write("imgb", Image(30));

        ParsedRecord result = ArchiveLoader.LoadArchive(dir);

        Assert.Equal([(10, "imgb"), (20, "imga")], result.Sections.Select(c => (c.GetCode(), c.GetName())));
        // With the name markers blank every name matches the first variant, 64.
        Assert.Equal((byte)64, result.GetFlag());
        Assert.Equal([(byte)64, (byte)7], result.GetPayload());
    }

    // Local file header (and data) as a zip without central directory holds it.
    private static byte[] LocalHeader(string name, byte[] data, ushort method = 0, ushort flags = 0, int sizeDelta = 0)
    {
        byte[] stored = data;
        if (method == 8)
        {
            using var ms = new MemoryStream();
            using (var deflate = new DeflateStream(ms, CompressionLevel.Optimal))
                deflate.Write(data);
            stored = ms.ToArray();
        }
        var h = new byte[30];
        BinaryPrimitives.WriteUInt32LittleEndian(h, 0x04034b50);
        BinaryPrimitives.WriteUInt16LittleEndian(h.AsSpan(6), flags);
        BinaryPrimitives.WriteUInt16LittleEndian(h.AsSpan(8), method);
        BinaryPrimitives.WriteInt32LittleEndian(h.AsSpan(18), stored.Length + sizeDelta);
        BinaryPrimitives.WriteInt32LittleEndian(h.AsSpan(22), data.Length);
        BinaryPrimitives.WriteUInt16LittleEndian(h.AsSpan(26), (ushort)name.Length);
        return [.. h, .. Encoding.ASCII.GetBytes(name), .. stored];
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LoadsZipWithOrWithoutCentralDirectory(bool centralDirectory)
    {
        byte[] container = Container(Rec(1, 0, 96 << 16), Rec(176, 1, 5 << 16));
        byte[] image = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("image data ", 20)));
        byte[] zip;
        if (centralDirectory)
        {
            using var ms = new MemoryStream();
            using (var archive = new ZipArchive(ms, ZipArchiveMode.Create))
            {
                foreach (var (name, data) in new[] { ("cont", container), ("dir/imgx", image) })
                {
                    using Stream s = archive.CreateEntry(name).Open();
                    s.Write(data);
                }
            }
            zip = ms.ToArray();
        }
        else
        {
            zip = [.. LocalHeader("cont", container), .. LocalHeader("dir/imgx", image, method: 8)];
        }
        // The zip extension is blank, so an extensionless file is read as a zip.
        Write("arch", zip);

        ParsedRecord result = ArchiveLoader.LoadArchive(Path.Combine(dir, "arch"));

        Assert.Equal("cont", result.Description);
        Candidate candidate = Assert.Single(result.Sections);
        Assert.Equal(("imgx", "dir/imgx"), (candidate.GetName(), candidate.GetSource()));
        Assert.Equal(image, candidate.GetData().ToArray());
    }

    [Theory]
    [InlineData(1, 0, 0, false)]
    [InlineData(8, 0, 0, false)]
    [InlineData(0, 9, 0, false)]
    [InlineData(0, 0, 1, false)]
    [InlineData(0, 0, 0, true)]
    public void BadLocalHeaderThrowsInvalidData(int flags, int method, int sizeDelta, bool badSignature)
    {
        byte[] zip = LocalHeader("cont", Container(Rec(1, 0, 96 << 16)), (ushort)method, (ushort)flags, sizeDelta);
        if (badSignature)
            zip[0] = 0;
        Write("arch", zip);

        Assert.Throws<InvalidDataException>(() => ArchiveLoader.LoadArchive(Path.Combine(dir, "arch")));
    }

    [Theory]
    [InlineData("missing")]
    [InlineData("empty")]
    [InlineData("zero-length")]
    [InlineData("extension")]
    [InlineData("short")]
    public void UnloadableInputThrowsLoadException(string input)
    {
        string path = input == "missing" ? Path.Combine(dir, "none") : dir;
        if (input == "zero-length")
            Write("cont", []);
        if (input == "extension")
            Write("cont.x", Container(Rec(1, 0, 96 << 16)));
        if (input == "short")
            Write("cont", new byte[23]);

        var error = Assert.Throws<LoadException>(() => ArchiveLoader.LoadArchive(path));
        if (input == "missing")
            Assert.Equal(path, error.Message);
    }
}
