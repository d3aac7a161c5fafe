// Plays the host of 002: sets up the active project and its mechatronics application from a
// project data file, runs a refresh and a share sync through the command manager, in the
// foreground and in the background, then prints what the current design holds and answers.
using System;
using System.IO;
using System.Linq;
using AceMgdUtils;
using Autodesk.Electrical.Database;
using Autodesk.Electrical.Mechatronics;
using Autodesk.Mechatronics.Core;

internal static class Program
{
    private static unsafe int Main(string[] args)
    {
        // Exits with 2 on bad usage, 1 if any command reports anything but Success, and 0
        // otherwise.
        if (args.Length != 1 || !File.Exists(args[0]))
        {
            Console.Error.WriteLine("usage: MechatronicsExample <project data file>");
            return 2;
        }
        string dbPath = Path.GetFullPath(args[0]);
        // A fresh GUID per run names the store folder in its "N" form (32 hex digits, no hyphens),
        // so runs never share a store; the same GUID is also given to the application and the
        // project.
        Guid guid = Guid.NewGuid();
        ClientApp.MtLocalStorePath = Path.Combine(Path.GetTempPath(), "EMXExample", guid.ToString("N"));
        ClientApp.AceLocalProjectGuid = guid;
        Directory.CreateDirectory(ClientApp.MtLocalStorePath);

        // The project file and its database are the same data file here.
        ACEApplication app = new ACEApplication();
        app.SetLocalStorePath(ClientApp.MtLocalStorePath);
        app.SetProjectLocalGUID(guid.ToString());
        // The project name is the file name without its extension, so a path ending in demo.db
        // gives "demo".
        app.OpenProject(Path.GetFileNameWithoutExtension(dbPath), dbPath);
        ClientGlobalData.GetInstance().MtApplicationMgr.ActiveApplication = app;
        ClientGlobalData.GetInstance().ActiveProject = new Autodesk.Electrical.Project.Project(dbPath, guid.ToString());

        bool allSucceeded = true;
        // Runs four commands, refresh then sync, first in synchronous and then in asynchronous
        // mode; Wait blocks so each finishes before the next one starts.
        foreach (EMXCommandRunningMode mode in new[] { EMXCommandRunningMode.ForceSynchronous, EMXCommandRunningMode.ForceAsynchronous })
        {
            foreach (EMXDataUpdateCommand cmd in new EMXDataUpdateCommand[] { new RefreshUpdateCommand(mode), new SyncUpdateCommand(mode) })
            {
                string name = cmd.CommandType + (cmd.IsAsyncMode ? " (background)" : " (foreground)");
                EMXDataCmdManager.GetInstance().RunCommand(cmd, status =>
                {
                    Console.WriteLine(name + ": " + status);
                    // With &=, a single failure keeps allSucceeded false for the rest of the run.
                    allSucceeded &= status == EMXCommandReturnStatus.Success;
                }).Wait();
            }
        }

        Design design = ClientGlobalData.GetInstance().MtApplicationMgr.ActiveApplication.CurrentDesign;
        // Opens the same file a second time to list its tags and wires. connect's result is
        // ignored, so if reading fails the lists are empty and nothing is printed.
        ProjectStore store = new ProjectStore(dbPath);
        store.connect();
        foreach (ComponentTag tag in store.ComponentTags)
        {
            // Looks up the component id of the tag's first occurrence; a tag without occurrences
            // makes Occurrences[0] throw ArgumentOutOfRangeException.
            Autodesk.Mechatronics.Core.Component comp = design.GetComponent(new CompositeElementId { LocalId = (nuint)tag.Occurrences[0].Component.Id });
            if (comp == null)
            {
                Console.WriteLine(tag.Name + ": not in the design");
                continue;
            }
            Console.WriteLine(tag.Name + " at " + comp.Location.InstallationCode + "+" + comp.Location.LocationCode + (comp.IsInSync() ? ", in sync" : ", not in sync") + " with its peer");
            // A null Pins is treated as having no pins.
            foreach (ComponentPin pin in comp.Pins ?? new ComponentPin[0])
            {
                Console.WriteLine("  pin " + pin.Name + " at " + pin.Position);
            }
            Autodesk.Mechatronics.Core.Terminal term = comp as Autodesk.Mechatronics.Core.Terminal;
            // Only terminals with at least one level print the strip line, which also reads the
            // level at pin 0.
            if (term != null && term.NumOfLevels > 0)
            {
                Console.WriteLine("  strip " + term.OverriddenName + ", levels " + string.Join(", ", term.Levels.Select(l => l.Number + (l.Label == null ? "" : " (" + l.Label + ")"))) + "; level at pin 0: " + term.get_LevelAtPin(0).Number);
            }
        }
        foreach (WireConnection wire in store.Connections)
        {
            // The directed wire runs from FromId to ToId, and its peer holds the same two ends in
            // reverse order.
            DirectedWire directed = new DirectedWire(design, null) { ThisCompId = Id(wire.FromId), OtherCompId = Id(wire.ToId), Direction = WireDirection.Out };
            UndirectedWire peer = new UndirectedWire(design, null) { FirstCompId = Id(wire.ToId), SecondCompId = Id(wire.FromId) };
            Console.WriteLine("wire " + wire.WireNo + ": from " + directed.FromCompId.LocalId + " to " + directed.ToCompId.LocalId
                + (directed.IsPeerFromToCompInsLocMatching(peer) ? ", its peer's ends match" : ", its peer's ends do not match") + " in installation and location");
        }
        return allSucceeded ? 0 : 1;
    }

    /// <summary>
    /// The conversion to nuint is unchecked, so in a 32-bit process an id above uint.MaxValue keeps
    /// only its low 32 bits.
    /// </summary>
    private static CompositeElementId Id(ulong id) => new CompositeElementId { LocalId = (nuint)id };
}
