/*
 * Runs the refresh and sync commands through the command manager singleton against a host that the
 * tests build themselves. Host writes a text project database to a temporary folder, sets the
 * client flags and makes a newly opened application the active one. Background runs start the
 * console at AcCoreConsolePath; some tests put shell scripts in its place to hold it or stall it,
 * then restore the default path. The client flags, the active application, the console path and
 * the native version are all static and shared, which is why the class is in the "native core"
 * collection that runs its tests one at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AceMgdUtils;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Electrical.Mechatronics;
using Autodesk.Electrical.Project;
using Autodesk.Mechatronics.Core;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests.ElectricalMechatronics;

/// <summary>The commands run through the manager against a host that these tests play.</summary>
[Collection("native core")]
public class CommandTests
{
    /// <summary>
    /// Tab-separated project database text with one drawing and a component of local id 1 (K1,
    /// installation A, location L1, pins A1 and A2). It also holds a terminal of id 2 on tag strip
    /// X1 with one level numbered 1, and a wire record; the tests assert these values after
    /// loading.
    /// </summary>
    private const string Db = "PROJECTDB\nDWG\t1\ts.dwg\nCOMP\t1\tK1\tINST=A\tLOC=L1\nOCC\t1\tSchematic\tNormal\nPIN\tA1\t1\nPIN\tA2\t2\n"
        + "TERM\t2\tX1-1\tTAGSTRIP=X1\nLEVEL\tTERM=1\nOCC\t1\tSchTerminal\tNormal\t1\t1\nWIRE\t1\tA1\t2\t1\t100\n";

    /// <summary>
    /// Read once when the type loads, so a test that points the path at a script can still run the
    /// real console and restore the path afterwards.
    /// </summary>
    private static readonly string DefaultConsole = EMXDataCmdManager.AcCoreConsolePath;

    /// <summary>
    /// Returns a unique path without creating it; callers create a folder or a file there, or test
    /// whether it exists.
    /// </summary>
    private static string Temp() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    /// <summary>An opened shared project whose database is the given text, made the host's active one.</summary>
    private static ACEApplication Host(string db = Db)
    {
        // Each call builds a fresh store and replaces the previous host in the global data, so a
        // test can switch to a broken database partway through.
        string dir = Temp();
        Directory.CreateDirectory(dir);
        string dbPath = Path.Combine(dir, "prj.db");
        File.WriteAllText(dbPath, db);
        Guid guid = Guid.NewGuid();
        // Opens every gate a sync checks (online, valid link file, location palette shown); the
        // sync test then closes one gate at a time after calling this.
        ClientApp.MtLocalStorePath = dir;
        ClientApp.AceLocalProjectGuid = guid;
        ClientApp.Offline = false;
        ClientApp.ValidLinkFile = ClientApp.LocationPaletteShown = true;
        var app = new ACEApplication();
        app.SetLocalStorePath(dir);
        app.SetProjectLocalGUID(guid.ToString());
        app.SetProjectActivateMode(1);
        Assert.True(app.OpenProject("prj", dbPath));
        // The commands find the application, the project and the navigation manager through the
        // global data, so all three are replaced here. The new NavManager makes each status check
        // start from its initial state.
        ClientGlobalData.GetInstance().MtApplicationMgr.ActiveApplication = app;
        ClientGlobalData.GetInstance().ActiveProject = new Project(dbPath, guid.ToString());
        ClientGlobalData.GetInstance().ClientNavMgr = new NavManager();
        return app;
    }

    private static EMXCommandReturnStatus Run(EMXDataUpdateCommand cmd)
    {
        EMXCommandReturnStatus? status = null;
        // Blocks on the task that RunCommand returns and reads the status that its callback
        // delivered. status.Value throws if the callback never ran.
        EMXDataCmdManager.GetInstance().RunCommand(cmd, s => status = s).Wait();
        return status.Value;
    }

    /// <summary>
    /// Looks the component up by local id only; the tests rely on this returning null when the
    /// design no longer holds that id.
    /// </summary>
    private static Component Get(Application app, ulong id) => app.CurrentDesign.GetComponent(new CompositeElementId { LocalId = (nuint)id });

    /// <summary>
    /// Treats a missing folder as empty, so the before and after snapshots compare equal whether or
    /// not the folder ever existed.
    /// </summary>
    private static string[] Entries(string folder) => Directory.Exists(folder) ? Directory.GetFileSystemEntries(folder) : new string[0];

    /// <summary>A shell script in the console's place.</summary>
    private static string ConsoleScript(string body)
    {
        // Adds a shebang line and sets the execute bit, so that the script can be started directly
        // as if it were the console executable.
        string script = Temp() + ".sh";
        File.WriteAllText(script, "#!/bin/sh\n" + body + "\n");
        Process.Start("chmod", "+x " + script).WaitForExit();
        return script;
    }

    /// <summary>The registry nodes of isolated console runs, below the product's key.</summary>
    private static string[] IsolatedNodes()
    {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\AppDataLow\Software\Autodesk\ACADE\CoreUser"))
        {
            // Returns an empty array when the key does not exist, so a missing key and a key with
            // no subkeys compare alike.
            return key?.GetSubKeyNames() ?? new string[0];
        }
    }

    /// <summary>
    /// Swaps Console.Out for a string writer and restores the original in finally, so a throwing
    /// action cannot leave the console redirected for later tests.
    /// </summary>
    private static string CaptureConsole(Action action)
    {
        TextWriter original = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(original);
        }
        return output.ToString();
    }

    [Fact]
    public void ForegroundRefreshVerifiesAndLoadsTheDatabase()
    {
        ACEApplication app = Host();
        // Set a second earlier than now, so the later check only asks that the refresh stamp is
        // newer than a moment before the run.
        DateTime before = DateTime.Now.AddSeconds(-1);

        Assert.Equal(EMXCommandReturnStatus.Success, Run(new RefreshUpdateCommand(EMXCommandRunningMode.ForceSynchronous)));

        // The last LISP call the host received must be the verify command, which the refresh
        // invokes before it loads the database.
        Assert.Equal("wd_mdb2_WFRM2ALL_verify", Autodesk.AutoCAD.ApplicationServices.Core.Application.InvokedLisp.Last().AsArray()[0].Value);
        Assert.Equal(new[] { "A1", "A2" }, Get(app, 1).Pins.Select(p => p.Name));
        Assert.Equal("L1", Get(app, 1).Location.LocationCode);
        Assert.Equal("1", ((Terminal)Get(app, 2)).Levels[0].Number);
        Assert.True(ClientApp.RefreshTimestamp > before);
        // A foreground refresh loads into the same application and does not swap the active one.
        Assert.Same(app, ClientGlobalData.GetInstance().MtApplicationMgr.ActiveApplication);

        // A database that can't be read fails the refresh.
        Host("not a project database\n");
        Assert.Equal(EMXCommandReturnStatus.Fail, Run(new RefreshUpdateCommand(EMXCommandRunningMode.ForceSynchronous)));
    }

    [Fact]
    public void BackgroundRefreshRunsTheConsoleOnTempCopiesAndSwitchesApplications()
    {
        // These are the temporary folders a background run uses. They and the isolated registry
        // nodes are recorded before the run, so the test can show the run leaves nothing behind.
        string tempData = Path.Combine(Path.GetTempPath(), "EMXData"), tempConsole = Path.Combine(Path.GetTempPath(), "EMXCoreConsole");
        string[] dataBefore = Entries(tempData), consoleBefore = Entries(tempConsole), nodesBefore = IsolatedNodes();
        ACEApplication app = Host();

        Assert.Equal(EMXCommandReturnStatus.Success, Run(new RefreshUpdateCommand(EMXCommandRunningMode.ForceAsynchronous)));

        Application active = ClientGlobalData.GetInstance().MtApplicationMgr.ActiveApplication;
        // A background run loads into a new application and makes it the active one; the old
        // application's design no longer holds component 1.
        Assert.NotSame(app, active);
        Assert.Equal(2, Get(active, 1).Pins.Length);
        Assert.Null(Get(app, 1));
        // The temporary copies, the console's isolated folders and its registry nodes must all be
        // gone once the run has ended.
        Assert.Equal(dataBefore, Entries(tempData));
        Assert.Equal(consoleBefore, Entries(tempConsole));
        Assert.Equal(nodesBefore, IsolatedNodes());

        // A database that the console can't open: it exits non-zero and the run fails.
        ACEApplication broken = Host("not a project database\n");
        Assert.Equal(EMXCommandReturnStatus.Fail, Run(new RefreshUpdateCommand(EMXCommandRunningMode.ForceAsynchronous)));
        // On failure the switch does not happen, so the broken host stays active and the temporary
        // data is still cleaned up.
        Assert.Same(broken, ClientGlobalData.GetInstance().MtApplicationMgr.ActiveApplication);
        Assert.Equal(dataBefore, Entries(tempData));
    }

    [Fact]
    public void ShareSyncIsGatedSyncsAndReportsAVersionMismatch()
    {
        // Host reopens every gate on each pass, and each action then closes exactly one. Any
        // closed gate must cancel the sync and leave the location view marked refreshable.
        foreach (Action hostState in new Action[] { () => ClientApp.Offline = true, () => ClientApp.ValidLinkFile = false, () => ClientApp.LocationPaletteShown = false })
        {
            Host();
            hostState();
            Assert.Equal(EMXCommandReturnStatus.Cancel, Run(new SyncUpdateCommand(EMXCommandRunningMode.ForceSynchronous)));
            Assert.Equal(NavManager.LocationViewStatus.Refreshable, ClientGlobalData.GetInstance().ClientNavMgr.Status);
        }

        ACEApplication app = Host();
        Assert.Equal(EMXCommandReturnStatus.Success, Run(new SyncUpdateCommand(EMXCommandRunningMode.ForceSynchronous)));
        // A successful sync links the local component to a peer and puts the location view back to
        // normal.
        Assert.True(Get(app, 1).Id.IsLinked);
        Assert.Equal(NavManager.LocationViewStatus.Normal, ClientGlobalData.GetInstance().ClientNavMgr.Status);

        ulong current = NativeMethods.CurrentVersion;
        try
        {
            // Raising the native version by one makes the sync report a mismatch; with current 5
            // the output must read "mt_our_version_details 6, mt_their_version_details 5". The
            // finally block puts the shared static back so that other tests see the real version.
            NativeMethods.CurrentVersion = current + 1;
            EMXCommandReturnStatus status = EMXCommandReturnStatus.Success;
            string output = CaptureConsole(() => status = Run(new SyncUpdateCommand(EMXCommandRunningMode.ForceSynchronous)));
            Assert.Equal(EMXCommandReturnStatus.Fail, status);
            Assert.Equal(NavManager.LocationViewStatus.Refreshable, ClientGlobalData.GetInstance().ClientNavMgr.Status);
            Assert.Contains("mt_our_version_details " + (current + 1) + ", mt_their_version_details " + current, output);
        }
        finally
        {
            NativeMethods.CurrentVersion = current;
        }
    }

    [Fact]
    public void CancelEndsTheConsoleAndReportsCancel()
    {
        // The script writes "<pid> <folder>" into this file so the test can find the console
        // process and its isolated folder.
        string pidFile = Temp();
        ACEApplication app = Host();
        // The console makes its isolated folder, the ninth argument, then waits to be killed.
        EMXDataCmdManager.AcCoreConsolePath = ConsoleScript("mkdir \"$9\"\necho $$ \"$9\" > " + pidFile + "\nexec sleep 60");
        // The host runs and cancels the command on its UI thread, where the command's code after
        // its await runs only when that thread pumps its messages.
        SynchronizationContext previous = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
        try
        {
            EMXCommandReturnStatus? status = null;
            Task run = EMXDataCmdManager.GetInstance().RunCommand(new RefreshUpdateCommand(EMXCommandRunningMode.ForceAsynchronous), s => status = s);
            // Waits up to ten seconds for the file; the redirection creates it before echo writes
            // to it, so the extra pause gives the content time to arrive.
            for (int i = 0; i < 100 && !File.Exists(pidFile); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(200);
            // Splits at the first space only, so a folder path that contains spaces stays whole.
            string[] console = File.ReadAllText(pidFile).Trim().Split(new[] { ' ' }, 2);
            int pid = int.Parse(console[0]);
            Assert.True(Directory.Exists(console[1]));

            // Cancel returns once the background work has ended and removed the isolated folder.
            Assert.True(EMXDataCmdManager.GetInstance().CancelCmd());
            Assert.False(Directory.Exists(console[1]));
            Stopwatch waited = Stopwatch.StartNew();
            // Pumps UI messages for up to ten seconds so that the command's continuation can run;
            // blocking on the task here would keep that continuation from ever running.
            while (!run.IsCompleted && waited.ElapsedMilliseconds < 10000)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(run.IsCompleted);
            Assert.Equal(EMXCommandReturnStatus.Cancel, status);
            // GetProcessById throws ArgumentException when no process has that id, which shows the
            // console was ended.
            Assert.Throws<ArgumentException>(() => Process.GetProcessById(pid));
            Assert.Same(app, ClientGlobalData.GetInstance().MtApplicationMgr.ActiveApplication);
            // With nothing running any more, a second cancel reports false.
            Assert.False(EMXDataCmdManager.GetInstance().CancelCmd());
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(previous);
            EMXDataCmdManager.AcCoreConsolePath = DefaultConsole;
        }
    }

    [Fact]
    public void ForegroundChangedDuringABackgroundRunKeepsItAndTakesOnlyTheSyncTime()
    {
        string go = Temp();
        ACEApplication app = Host();
        DateTime before = DateTime.Now.AddSeconds(-1);
        // The script holds the console until the go file exists and then runs the default console
        // with the same arguments. This gives the test a window in which to change the foreground
        // data during the run.
        EMXDataCmdManager.AcCoreConsolePath = ConsoleScript("while [ ! -f " + go + " ]; do sleep 0.05; done\nexec mono \"" + DefaultConsole + "\" \"$@\"");
        try
        {
            EMXCommandReturnStatus? status = null;
            Task run = EMXDataCmdManager.GetInstance().RunCommand(new SyncUpdateCommand(EMXCommandRunningMode.ForceAsynchronous), s => status = s);
            // Changes the foreground application's documents while the background console is still
            // waiting.
            app.UpdateDocuments(null, null, null);
            // Creating the go file lets the held console continue.
            File.WriteAllText(go, string.Empty);

            Assert.True(run.Wait(30000));
            Assert.Equal(EMXCommandReturnStatus.Success, status);
            // Because the foreground changed during the run, the active application is kept: its
            // emptied design stays, and only its last synchronized time is taken from the run.
            Assert.Same(app, ClientGlobalData.GetInstance().MtApplicationMgr.ActiveApplication);
            Assert.Null(Get(app, 1));
            Assert.True(app.CurrentDesign.GetLastSynchronizedTime() > before);
        }
        finally
        {
            EMXDataCmdManager.AcCoreConsolePath = DefaultConsole;
        }
    }

    [Fact]
    public void PerfMessageReachesTheEditorOnceWhenLoggingIsOn()
    {
        try
        {
            // With logging on, a second Dispose must print nothing more. The pattern expects a
            // newline, the message type, two digits of seconds, three digits of milliseconds and a
            // closing newline.
            EMXDataCmdManager.PerfLogOutput = true;
            string output = CaptureConsole(() =>
            {
                var messager = new PerfDebugMessager(PerfMessageType.EMXBackgroundCancelPerf);
                messager.Dispose();
                messager.Dispose();
            });
            Assert.Matches(@"^\nEMXBackgroundCancelPerf: \d\d\(s\)\d\d\d\(ms\)\n$", output);

            EMXDataCmdManager.PerfLogOutput = false;
            // With logging off, creating and disposing a messager writes nothing to the console.
            Assert.Equal(string.Empty, CaptureConsole(() => new PerfDebugMessager(PerfMessageType.EMXBackgroundCancelPerf).Dispose()));
        }
        finally
        {
            EMXDataCmdManager.PerfLogOutput = false;
        }
    }
}
