using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace AceMonitor;

/// <summary>
/// COM clients find this callback interface by its GUID and call each method by its DispId and
/// parameter position, so changing any of them breaks existing event sinks.
/// </summary>
[SuppressMessage("Design", "CA1009:Declare event handlers correctly", Justification = "This is a COM interface")]
[Guid("2A9BB706-F9DE-4F20-BF94-6F5E42531970")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface IMonitorEvents
{
    /// <summary>
    /// Event triggered when a file in the monitored folders has changed.
    /// </summary>
    /// <param name="file">The full file path of the changed file.</param>
    /// <param name="changeType">The type of change that occurred.</param>
    [DispId(1)]
    void fileChanged(string file, MonitorChangeType changeType);

    /// <summary>
    /// Event triggered when a file in the monitored folders has been renamed.
    /// The order of the parameters is based on the .NET FileSystemWatcher class.
    /// </summary>
    /// <param name="file">The new file name.</param>
    /// <param name="oldFile">The old file name.</param>
    [DispId(2)]
    void fileRenamed(string file, string oldFile);
}
