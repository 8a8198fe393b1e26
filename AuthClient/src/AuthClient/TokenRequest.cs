namespace AuthClient;

/// <summary>
/// A token function's request: the caller's ID token, the value to apply and whether new tokens
/// are wanted back.
/// </summary>
internal sealed record TokenRequest<T1, T2, T3>(T1 IdToken, T2 Value, T3 ReturnSecureToken);
