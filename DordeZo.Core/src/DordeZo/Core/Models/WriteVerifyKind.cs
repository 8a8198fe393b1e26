namespace DordeZo.Core.Models;

/// <summary>
/// Outcome of a write-with-verify operation. A successful write that passes
/// read-back verification is <see cref="Verified"/>. A successful write whose
/// read-back does not match is a distinct failure mode and is NOT the same as
/// reporting success.
/// </summary>
public enum WriteVerifyKind
{
    /// <summary>
    /// Only Verified means the module holds the requested value.
    /// </summary>
    Verified,
    ValidationFailed,
    WriteFailed,
    /// <summary>
    /// The write was accepted but the read-back differed.
    /// </summary>
    VerificationFailed
}
