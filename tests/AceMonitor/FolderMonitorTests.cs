/*
 * Checks that a folder monitor reports each kind of file event once it is attached to a fresh
 * temporary folder. A sink records every callback as one text line, and the test creates, appends
 * to, renames and deletes a file, waiting after each step for the matching line. The monitor is
 * disposed before the folder is removed.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using AceMonitor;
using Xunit;

namespace Security.Tests.AceMonitor;

public class FolderMonitorTests
{
    /// <summary>
    /// Collects the monitor's callbacks as text lines that the test can look for, such as "Created
    /// &lt;path&gt;" or "Renamed &lt;old&gt; -&gt; &lt;new&gt;". A concurrent queue is used because
    /// the callbacks can arrive on a thread other than the test's.
    /// </summary>
    private sealed class Sink : IMonitorEvents
    {
        public readonly ConcurrentQueue<string> Events = new();
        public void fileChanged(string file, MonitorChangeType changeType) => Events.Enqueue($"{changeType} {file}");
        public void fileRenamed(string file, string oldFile) => Events.Enqueue($"Renamed {oldFile} -> {file}");
    }

    /// <summary>
    /// Polls for the exact line at most 100 times, 50 ms apart, which is about five seconds. It
    /// returns false instead of throwing, so a missing event fails the following assert rather than
    /// hanging the test.
    /// </summary>
    private static bool WaitFor(Sink sink, string text)
    {
        for (int i = 0; i < 100; i++)
        {
            if (sink.Events.Contains(text)) return true;
            Thread.Sleep(50);
        }
        return false;
    }

    [Fact]
    public void ReportsCreateChangeRenameAndDelete()
    {
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string a = Path.Combine(folder, "a.txt"), b = Path.Combine(folder, "b.txt");
        var sink = new Sink();
        using (new FolderMonitor(sink, folder))
        {
            File.WriteAllText(a, "one");
            Assert.True(WaitFor(sink, $"Created {a}"));
            // Waits over a second before appending, so that the append falls in a later second
            // than the file's creation.
            Thread.Sleep(1100);
            File.AppendAllText(a, "two");
            Assert.True(WaitFor(sink, $"Changed {a}"));
            // Mono's File.Move links and unlinks; mv renames, as a user does.
            System.Diagnostics.Process.Start("mv", $"{a} {b}").WaitForExit();
            Assert.True(WaitFor(sink, $"Renamed {a} -> {b}"));
            File.Delete(b);
            Assert.True(WaitFor(sink, $"Deleted {b}"));
        }
        // The folder is deleted recursively only after the using block has disposed the monitor,
        // so this removal is not among the events the test checks.
        Directory.Delete(folder, true);
    }
}
