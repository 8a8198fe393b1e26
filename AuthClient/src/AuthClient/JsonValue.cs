namespace AuthClient;

/// <summary>
/// A typed document value, written as {"stringValue": value}.
/// </summary>
internal sealed record JsonValue<T>(T StringValue);
