using System;
using AceMonitor;

// Watches the folder named on the command line and prints each event until Enter.
internal sealed class Program : IMonitorEvents
{
    public void fileChanged(string file, MonitorChangeType changeType) => Console.WriteLine($"{changeType}: {file}");

    public void fileRenamed(string file, string oldFile) => Console.WriteLine($"Renamed: {oldFile} -> {file}");

    private static void Main(string[] args)
    {
        using (new FolderMonitor(new Program(), args))
        {
            Console.WriteLine("Watching " + string.Join(", ", args) + "; press Enter to stop.");
            Console.ReadLine();
        }
    }
}
