namespace Archives;

/// <summary>
/// The XML model read by <see cref="XmlModelReader"/>: the root's id and two attributes, then the
/// sections and entries in document order.
/// </summary>
public sealed record Document(string Id, string Attribute1, string Attribute2, IReadOnlyList<Section> Sections, IReadOnlyList<Entry> Entries);

/// <summary>
/// One group of an item: its code and category, the two looked-up values, and the child and entry
/// counts.
/// </summary>
public sealed record Section(string ItemId, string GroupId, string Code, string Category, string FirstValue, int ChildCount, int EntryCount, string SecondValue);

/// <summary>
/// One entry of a group's child, with its six values in the reader's order.
/// </summary>
public sealed record Entry(string GroupId, string ChildId, string EntryId, string Value1, string Value2, string Value3, string Value4, string Value5, string Value6);
