/*
 * Builds a Document from an XML tree as two flat lists, one Section per group element and one
 * Entry per entry element. ParseDocument walks matching elements under the root, then each one's
 * group elements, then each group's child elements and their entry elements. Missing attributes
 * and values become one shared cached fallback string instead of null. FindValue and ReadValue
 * pick child elements by a case-insensitive attribute match, and ClassifyCode turns a group's code
 * into a label stored on its Section. LoadDocument only reads the file and hands the tree to
 * ParseDocument.
 */
using System.Xml.Linq;
using App.Strings;
namespace Archives;
/// <summary>
/// Reads <see cref="Document"/> from an XML document.
/// </summary>
public static class XmlModelReader
{
    /// <summary>
    /// Loads the XML document at the given path and parses it.
    /// </summary>
    /// <param name="path">The document path.</param>
    /// <returns>The parsed document.</returns>
    public static Document LoadDocument(string path)
    {
        // Load and parse exceptions from XDocument.Load reach the caller unchanged.
        return ParseDocument(XDocument.Load(path));
    }
    /// <summary>
    /// See <see cref="LoadDocument(string)"/>.
    /// </summary>
    /// <param name="document">The parsed document.</param>
    /// <returns>See the path overload.</returns>
    /// <exception cref="InvalidDataException"><paramref name="document"/> has no root element.</exception>
    public static Document ParseDocument(XDocument document)
    {
        // A tree without a root element is rejected before any list is built.
        XElement root = document.Root ?? throw new InvalidDataException(StringCache.CachedString1831());
        List<Section> sections = [];
        List<Entry> entries = [];
        // Descendants searches at any depth, not only the root's direct children, while groups are
        // taken only as direct children of each matched element.
        foreach (XElement item in root.Descendants(StringCache.CachedString1832()))
        {
            string itemId = (string?)item.Attribute(StringCache.CachedString1833()) ?? StringCache.CachedString583();
            foreach (XElement group in item.Elements(StringCache.CachedString1834()))
            {
                string groupId = (string?)group.Attribute(StringCache.CachedString1833()) ?? StringCache.CachedString583();
                string code = (string?)group.Attribute(StringCache.CachedString1835()) ?? StringCache.CachedString583();
                List<XElement> children = group.Elements(StringCache.CachedString1836()).ToList();
                // FindValue searches the same children as the loop below, so the values it reads
                // also appear among the entries.
                string firstValue = FindValue(group, StringCache.CachedString1837(), StringCache.CachedString1838(), StringCache.CachedString1839());
                string secondValue = FindValue(group, StringCache.CachedString1840(), StringCache.GetString39(), StringCache.CachedString1841());
                // Counts entry elements across all children of this group; children holding 2, 0
                // and 1 entries give three children and an entryCount of 3.
                int entryCount = 0;
                foreach (XElement child in children)
                {
                    string childId = (string?)child.Attribute(StringCache.CachedString1833()) ?? StringCache.CachedString583();
                    foreach (XElement entry in child.Elements(StringCache.CachedString1842()))
                    {
                        entryCount++;
                        string entryId = (string?)entry.Attribute(StringCache.CachedString1833()) ?? StringCache.CachedString583();
                        // Each Entry carries the group, child and entry ids but not the item id,
                        // so it links back to its Section only through groupId.
                        entries.Add(new(groupId, childId, entryId,
                            ReadValue(entry, StringCache.CachedString1841()),
                            ReadValue(entry, StringCache.CachedString1839()),
                            ReadValue(entry, StringCache.CachedString1843()),
                            ReadValue(entry, StringCache.CachedString1844()),
                            ReadValue(entry, StringCache.CachedString1845()),
                            ReadValue(entry, StringCache.CachedString1846())));
                    }
                }
                // The Section is added after its entries, so both lists follow document order.
                sections.Add(new(itemId, groupId, code, ClassifyCode(code), firstValue, children.Count, entryCount, secondValue));
            }
        }
        // The root's own attributes are read last; each missing one becomes the fallback.
        return new Document(
            (string?)root.Attribute(StringCache.CachedString1833()) ?? StringCache.CachedString583(),
            (string?)root.Attribute(StringCache.CachedString1847()) ?? StringCache.CachedString583(),
            (string?)root.Attribute(StringCache.CachedString1848()) ?? StringCache.CachedString583(),
            sections,
            entries
        );
    }
    /// <summary>
    /// Two-step lookup: the first child element whose id matches outerName ignoring case, then
    /// inside it the first entry element whose id matches innerName. Later duplicates are ignored,
    /// and a miss at either level returns the fallback.
    /// </summary>
    private static string FindValue(XElement element, string outerName, string innerName, string valueName)
    {
        XElement? outer = element
            .Elements(StringCache.CachedString1836())
            .FirstOrDefault(e => string.Equals((string?)e.Attribute(StringCache.CachedString1833()), outerName, StringComparison.OrdinalIgnoreCase));
        XElement? inner = outer?
            .Elements(StringCache.CachedString1842())
            .FirstOrDefault(e => string.Equals((string?)e.Attribute(StringCache.CachedString1833()), innerName, StringComparison.OrdinalIgnoreCase));
        if (inner is not null)
        {
            return ReadValue(inner, valueName);
        }
        return StringCache.CachedString583();
    }
    /// <summary>
    /// Returns the trimmed text of the first value element whose attribute matches ignoring case.
    /// Value joins all descendant text, and an empty element yields an empty string rather than the
    /// fallback.
    /// </summary>
    private static string ReadValue(XElement element, string attributeValue)
    {
        return element
            .Elements(StringCache.CachedString1849())
            .FirstOrDefault(e => string.Equals((string?)e.Attribute(StringCache.CachedString2103()), attributeValue, StringComparison.OrdinalIgnoreCase))?
            .Value.Trim() ?? StringCache.CachedString583();
    }
    private static string ClassifyCode(string value)
    {
        // Upper-casing with the invariant culture makes the ordinal comparisons below insensitive
        // to input case; the first matching branch wins.
        string code = value.ToUpperInvariant();
        if (code == StringCache.CachedString1850())
            return StringCache.CachedString376();
        if (code == StringCache.CachedString1851())
            return StringCache.CachedString1871();
        if (code == StringCache.CachedString1852())
            return StringCache.CachedString1866();
        if (code == StringCache.CachedString1853())
            return StringCache.CachedString384();
        if (code == StringCache.CachedString1854())
            return StringCache.CachedString1431();
        if (code == StringCache.CachedString1855())
            return StringCache.CachedString1872();
        if (code == StringCache.CachedString1856())
            return StringCache.CachedString382();
        if (code == StringCache.CachedString1857())
            return StringCache.CachedString1867();
        if (code == StringCache.CachedString1858())
            return StringCache.CachedString1868();
        if (code == StringCache.CachedString1859())
            return StringCache.CachedString1869();
        if (code == StringCache.CachedString1860())
            return StringCache.CachedString374();
        if (code == StringCache.CachedString1861())
            return StringCache.CachedString1870();
        if (code == StringCache.CachedString1862())
            return StringCache.CachedString1874();
        if (code == StringCache.CachedString1863())
            return StringCache.CachedString1873();
        if (code == StringCache.CachedString1864())
            return StringCache.CachedString1875();
        if (code == StringCache.CachedString1865())
            return StringCache.CachedString1876();
        // Codes that match no branch split in two: blank or whitespace-only input returns the
        // fallback, anything else one catch-all label.
        return string.IsNullOrWhiteSpace(value) ? StringCache.CachedString583() : StringCache.CachedString519();
    }
}
