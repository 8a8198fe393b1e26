/*
 * Outcomes of a security access attempt: unlocked, already unlocked or failed.
 */
namespace DordeZo.Core.Models;

using Binary.Decoding;

public enum SecurityAccessKind
{
    Unlocked,
    AlreadyUnlocked,
    Failed
}
