namespace DordeZo.Core.Services;

/// <summary>Audit log of every write operation against any module.</summary>
public interface IAuditLogger
{
    /// <summary>
    /// Called for each write against any module, whatever its outcome.
    /// </summary>
    void LogWriteOperation(AuditEntry entry);
    IReadOnlyList<AuditEntry> GetRecentEntries(int count = 50);
    Task FlushAndCloseAsync(CancellationToken ct = default);
}
