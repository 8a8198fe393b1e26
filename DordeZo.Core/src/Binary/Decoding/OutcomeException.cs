namespace Binary.Decoding;

/// <summary>
/// Thrown by <see cref="CallResult.EnsureSuccess"/> and <see cref="J2534Result{T}.GetValueOrThrow"/>
/// for a failed result; Code is the native return code it carried.
/// </summary>
public sealed class OutcomeException(ReturnCode code, string message) : Exception(message)
{
    public ReturnCode Code { get; } = code;
}
