namespace DordeZo.Core.Services;

using DordeZo.Core.Models;

/// <summary>
/// One write against a module, with the operator who ran it and its outcome.
/// </summary>
public sealed record AuditEntry(DateTimeOffset Timestamp, string UserId, string ModuleName, string Operation, WriteVerifyKind Outcome);
