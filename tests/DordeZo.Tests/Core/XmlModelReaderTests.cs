using System.Xml.Linq;
using App.Strings;
using Archives;
using Xunit;

namespace DordeZo.Tests.Core;

[Collection("StringCache")]
public class XmlModelReaderTests
{
    // Element, attribute and value names are hidden strings: each slot gets the neutral token
    // "n" + slot (1850, a code compared upper-cased, gets "N1850").
    private static readonly int[] Slots = [39, 376, 519, 2103, .. Enumerable.Range(1832, 19)];

    [Fact]
    public void LoadsSectionsEntriesCountsAndCodeClasses()
    {
        string?[] saved = Slots.Select(i => StringCache.CachedStrings[i]).ToArray();
        string path = Path.GetTempFileName();
        try
        {
            foreach (int i in Slots)
                StringCache.CachedStrings[i] = i == 1850 ? "N1850" : "n" + i;
            static XElement Value(string key, string text) => new("n1849", new XAttribute("n2103", key), text);
            static XElement El(string name, string id, params object[] content) => new(name, new XAttribute("n1833", id), content);
            new XDocument(new XElement("root", new XAttribute("n1833", "R"), new XAttribute("n1847", "A1"), new XAttribute("n1848", "A2"),
                new XElement("wrap", El("n1832", "I1",
                    El("n1834", "G1", new XAttribute("n1835", "n1850"),
                        El("n1836", "n1837", El("n1842", "n1838", Value("n1839", " first "), Value("n1841", "v41"))),
                        El("n1836", "n1840", El("n1842", "n39", Value("n1841", "second")), El("n1842", "e3"))),
                    El("n1834", "G2", new XAttribute("n1835", "zz")))))).Save(path);

            Document document = XmlModelReader.LoadDocument(path);

            Assert.Equal(("R", "A1", "A2"), (document.Id, document.Attribute1, document.Attribute2));
            Assert.Equal(
                [new Section("I1", "G1", "n1850", "n376", "first", 2, 3, "second"), new Section("I1", "G2", "zz", "n519", "", 0, 0, "")],
                document.Sections);
            Assert.Equal(
                [new Entry("G1", "n1837", "n1838", "v41", "first", "", "", "", ""),
                 new Entry("G1", "n1840", "n39", "second", "", "", "", "", ""),
                 new Entry("G1", "n1840", "e3", "", "", "", "", "", "")],
                document.Entries);
        }
        finally
        {
            for (int i = 0; i < Slots.Length; i++)
                StringCache.CachedStrings[Slots[i]] = saved[i];
            File.Delete(path);
        }
    }

    [Fact]
    public void DocumentWithoutRootThrows()
    {
        Assert.Throws<InvalidDataException>(() => XmlModelReader.ParseDocument(new XDocument()));
    }
}
