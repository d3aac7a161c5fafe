/*
 * Forwards file system events from one FileSystemWatcher per folder to a caller's IMonitorEvents
 * sink. Creations, changes and deletions go to fileChanged, and renames go to fileRenamed with the
 * new path first. FileSystemWatcher raises events on thread-pool threads, so the sink can be
 * called from several threads at once.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace AceMonitor;

/// <summary>
/// Watches the given folders and raises IMonitorEvents on the sink that the caller hands in.
/// </summary>
public sealed class FolderMonitor : IDisposable
{
    private readonly IMonitorEvents m_sink;
    private readonly List<FileSystemWatcher> m_watchers = new();

    public FolderMonitor(IMonitorEvents sink, params string[] folders)
    {
        m_sink = sink;
        foreach (string folder in folders)
        {
            // A folder that does not exist makes this constructor throw ArgumentException.
            var watcher = new FileSystemWatcher(folder);
            watcher.Created += OnChanged;
            watcher.Changed += OnChanged;
            watcher.Deleted += OnChanged;
            watcher.Renamed += (_, e) => m_sink.fileRenamed(e.FullPath, e.OldFullPath);
            watcher.EnableRaisingEvents = true;
            m_watchers.Add(watcher);
        }
    }

    private void OnChanged(object sender, FileSystemEventArgs e)
    {
        // The cast keeps the numeric WatcherChangeTypes value (Created 1, Deleted 2, Changed 4),
        // which is only meaningful if MonitorChangeType uses the same numbers.
        m_sink.fileChanged(e.FullPath, (MonitorChangeType)e.ChangeType);
    }

    /// <summary>Stops watching.</summary>
    public void Dispose()
    {
        foreach (FileSystemWatcher watcher in m_watchers)
        {
            watcher.Dispose();
        }
        m_watchers.Clear();
    }
}
