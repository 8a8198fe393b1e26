namespace AuthClient;

/// <summary>
/// A document body: the typed field values under "fields".
/// </summary>
internal sealed record Envelope<T>(T Fields);
