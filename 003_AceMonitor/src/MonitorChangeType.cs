namespace AceMonitor;

/// <summary>
/// The kinds of change that IMonitorEvents.fileChanged reports, as FileSystemWatcher names them.
/// Renames have their own event (IMonitorEvents.fileRenamed).
/// </summary>
public enum MonitorChangeType
{
    Created = 1,
    Deleted = 2,
    Changed = 4,
}
