/*
 * Tests the native core bindings through small projects built in fresh store folders. Comp and
 * Term build component and terminal data; OpenApp opens a project and Load feeds it a single
 * drawing at installation A, location L1. The tests then check sync status against the stored
 * snapshot, terminal levels, wire ends and peer matching, ids and version objects, and application
 * copying, syncing and events. Tests that change NativeMethods.CurrentVersion share a collection
 * that disables parallel runs, because that value is static.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Autodesk.Mechatronics.Core;
using Xunit;

namespace Security.Tests.MechatronicsCore;

/// <summary>Tests that change the native core's version run one at a time.</summary>
[CollectionDefinition("native core", DisableParallelization = true)]
public class NativeCoreCollection
{
}

/// <summary>
/// Shares the non-parallel collection because some tests here set NativeMethods.CurrentVersion.
/// </summary>
[Collection("native core")]
public class CoreTests
{
    /// <summary>
    /// Each pin's POSITION is its zero-based index, so the pins "A1" and "A2" get positions 0 and
    /// 1.
    /// </summary>
    private static ComponentData Comp(string id, string tag, params string[] pins)
    {
        var comp = new ComponentData { PinData = new Collection<ComponentPinData>() };
        comp.SetAttributeValue(ComponentData.ID, id);
        comp.SetAttributeValue(ComponentData.TAG, tag);
        for (int i = 0; i < pins.Length; i++)
        {
            var pin = new ComponentPinData();
            pin.SetAttributeValue(ComponentPinData.NAME, pins[i]);
            pin.SetAttributeValue(ComponentPinData.POSITION, i.ToString());
            comp.PinData.Add(pin);
        }
        return comp;
    }

    /// <summary>
    /// Every terminal made here is on tag strip X1, which later shows up as the terminal's
    /// OverriddenName; each number becomes one level, in order.
    /// </summary>
    private static TerminalData Term(string id, string tag, params string[] numbers)
    {
        var term = new TerminalData { LevelData = new Collection<TerminalLevelData>() };
        term.SetAttributeValue(ComponentData.ID, id);
        term.SetAttributeValue(ComponentData.TAG, tag);
        term.SetAttributeValue(ComponentData.TAGSTRIP, "X1");
        foreach (string number in numbers)
        {
            var level = new TerminalLevelData();
            level.SetAttributeValue(TerminalLevelData.NUMBER, number);
            term.LevelData.Add(level);
        }
        return term;
    }

    /// <summary>An opened project whose design holds the components of one drawing (INST A, LOC L1).</summary>
    internal static ACEApplication OpenApp(string store, params ComponentData[] comps)
    {
        var app = new ACEApplication();
        app.SetLocalStorePath(store);
        app.SetProjectLocalGUID("prj");
        // The project file does not need to exist for the open to succeed, and the assert makes a
        // failed open stop the test here.
        Assert.True(app.OpenProject("prj", Path.Combine(store, "prj.wdp")));
        Load(app, comps);
        return app;
    }

    internal static void Load(Application app, params ComponentData[] comps)
    {
        // The whole component set goes into one drawing, dwg1. Calling Load again feeds a new
        // drawing set, which the next sync compares against the stored snapshot.
        var drawing = new DrawingData { Comps = new Collection<ComponentData>(comps) };
        drawing.SetAttributeValue(DrawingData.NAME, "dwg1");
        drawing.SetAttributeValue(DrawingData.INSTALLATION, "A");
        drawing.SetAttributeValue(DrawingData.LOCATION, "L1");
        app.UpdateDocuments(new Collection<DrawingData> { drawing }, null, null);
    }

    private static string NewStore() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    private static CompositeElementId Local(ulong id) => new CompositeElementId { LocalId = (nuint)id };

    [Fact]
    public void ComponentAnswersAgainstItsPeer()
    {
        ComponentData jack = Comp("3", "P1", "1");
        jack.SetAttributeValue(ComponentData.POLARIZATION, "jack");
        ACEApplication app = OpenApp(NewStore(), Comp("1", "K1", "A1", "A2"), jack);
        // The first sync links each component to a peer and records the snapshot that later syncs
        // compare with.
        Assert.Equal(EMXSyncStatus.EMXSYNC_SUCCESS, app.syncSnapshot());

        Component k1 = app.CurrentDesign.GetComponent(Local(1));
        Assert.True(k1.Id.IsLinked);
        Assert.True(k1.IsInSync());
        // A pin sub-element is in sync after the first sync, but asking a plain component about
        // terminal levels answers false.
        Assert.True(k1.IsSubElementInSync(typeof(ComponentPin), 1, 1));
        Assert.False(k1.IsSubElementInSync(typeof(TerminalLevel), 0, 0));
        Assert.True(k1.IsMatchingWithPeer());
        // Only the component whose POLARIZATION is "jack" is a paired jack connector.
        Assert.True(app.CurrentDesign.GetComponent(Local(3)).IsPairedJackConnector());
        Assert.False(k1.IsPairedJackConnector());
        Assert.Equal(1u, k1.get_PinIndex(k1.Pins[1]));
        // Asking for the index of a pin that does not belong to the component throws instead of
        // returning a value.
        Assert.Throws<InvalidOperationException>(() => k1.get_PinIndex(new ComponentPin { Name = "Z" }));
        Assert.Null(k1.OverriddenName);
        Assert.Null(k1[0]);

        // The next sync compares with the stored snapshot: a changed pin is out of sync.
        Load(app, Comp("1", "K1", "A1", "B2"), jack);
        Assert.Equal(EMXSyncStatus.EMXSYNC_SUCCESS, app.syncSnapshot());
        k1 = app.CurrentDesign.GetComponent(Local(1));
        Assert.False(k1.IsInSync());
        // Pin 0 (A1) is unchanged and stays in sync; pin 1 changed from A2 to B2 and does not.
        Assert.True(k1.IsSubElementInSync(typeof(ComponentPin), 0, 0));
        Assert.False(k1.IsSubElementInSync(typeof(ComponentPin), 1, 1));
        Assert.False(k1.IsMatchingWithPeer());
    }

    [Fact]
    public void TerminalLevelsAnswerByIndexAndPin()
    {
        ACEApplication app = OpenApp(NewStore(), Term("2", "T1", "1", "2"), Term("4", "T2"));
        app.syncSnapshot();
        var t1 = (Terminal)app.CurrentDesign.GetComponent(Local(2));
        Assert.Equal(2u, t1.NumOfLevels);
        Assert.Equal(new[] { "1", "2" }, Array.ConvertAll(t1.Levels, l => l.Number));
        // The argument is a zero-based pin index: pin 1 gives the second level, and pin 2 is past
        // the two levels and throws.
        Assert.Equal("2", t1.get_LevelAtPin(1).Number);
        Assert.Throws<IndexOutOfRangeException>(() => t1.get_LevelAtPin(2));
        Assert.True(t1.IsSubElementInSync(typeof(TerminalLevel), 1, 1));
        Assert.False(t1.IsSubElementInSync(typeof(ComponentPin), 0, 0));
        Assert.Equal("X1", t1.OverriddenName);
        // A terminal made with no numbers has null Levels rather than an empty array.
        Assert.Null(((Terminal)app.CurrentDesign.GetComponent(Local(4))).Levels);
    }

    [Fact]
    public unsafe void WiresGiveTheirEndsAndCompareInstallationAndLocation()
    {
        ComponentData other = Comp("2", "K2");
        other.SetAttributeValue(ComponentData.LOCATION, "L2");
        ACEApplication app = OpenApp(NewStore(), Comp("1", "K1"), other, Comp("3", "K3"));
        Design design = app.CurrentDesign;
        CompositeElementId a = Local(1), b = Local(2), c = Local(3);

        // With Out the wire runs from this component to the other one, and In swaps the two ends.
        // An undirected wire always runs from its first component to its second.
        var wire = new DirectedWire(design, null) { ThisCompId = a, OtherCompId = b, Direction = WireDirection.Out };
        Assert.Equal((a.LocalId, b.LocalId), (wire.FromCompId.LocalId, wire.ToCompId.LocalId));
        wire.Direction = WireDirection.In;
        Assert.Equal((b.LocalId, a.LocalId), (wire.FromCompId.LocalId, wire.ToCompId.LocalId));
        var undirected = new UndirectedWire(design, null) { FirstCompId = a, SecondCompId = b };
        Assert.Equal((a.LocalId, b.LocalId), (undirected.FromCompId.LocalId, undirected.ToCompId.LocalId));

        // wire runs K2 -> K1: a peer the same way or swapped (K1 -> K2) matches, one from K3 (other location) does not.
        Assert.True(wire.IsPeerFromToCompInsLocMatching(new UndirectedWire(design, null) { FirstCompId = b, SecondCompId = a }));
        Assert.True(wire.IsPeerFromToCompInsLocMatching(undirected));
        Assert.False(wire.IsPeerFromToCompInsLocMatching(new UndirectedWire(design, null) { FirstCompId = c, SecondCompId = a }));
        // A null peer is not checked for, so the comparison throws.
        Assert.Throws<NullReferenceException>(() => wire.IsPeerFromToCompInsLocMatching(null));
        Assert.Equal("L2", design.GetComponent(b).Location.LocationCode);
        // The component's own LOCATION overrides the drawing's L1, while the installation still
        // comes from the drawing.
        Assert.Equal("A", design.GetComponent(b).Location.InstallationCode);
    }

    [Fact]
    public void IdsFindComponentsAndVersionsDisposeOnce()
    {
        // An id with neither part set is null, one with both is linked, and one with only a local
        // or only a peer id is local or peer respectively.
        Assert.True(new CompositeElementId().IsNull);
        Assert.True(new CompositeElementId { LocalId = 1, PeerId = 2 }.IsLinked);
        Assert.True(new CompositeElementId { LocalId = 1 }.IsLocal);
        Assert.True(new CompositeElementId { PeerId = 2 }.IsPeer);
        Assert.False(new CompositeElementId { PeerId = 2 }.IsLocal);
        // The hash does not depend on order: ids (1, 2) and (2, 1) hash alike.
        Assert.Equal(new CompositeElementId { LocalId = 1, PeerId = 2 }.GetHashCode(), new CompositeElementId { LocalId = 2, PeerId = 1 }.GetHashCode());

        ACEApplication app = OpenApp(NewStore(), Comp("7", "K7"));
        app.syncSnapshot();
        Design design = app.CurrentDesign;
        CompositeElementId linked = design.GetComponent(Local(7)).Id;
        Assert.Equal(linked.LocalId, design.GetComponent(linked).Id.LocalId);
        // After a sync a component can be found by its linked id or by its peer id alone; an
        // unknown local id gives null.
        Assert.Equal(linked.LocalId, design.GetComponent(new CompositeElementId { PeerId = linked.PeerId }).Id.LocalId);
        Assert.Null(design.GetComponent(Local(8)));

        var version = new EMXVersionMgd();
        Assert.Equal(NativeMethods.CurrentVersion.ToString(), version.getCurrentVersionStr());
        // Disposing twice does not throw, and a disposed version reports 0.
        version.Dispose();
        version.Dispose();
        Assert.Equal(0u, version.getCurrentVersion());
    }

    [Fact]
    public void ApplicationOpensCopiesSyncsAndRaisesItsEvents()
    {
        var closed = new ACEApplication();
        // An application with no open project has no design, and opening with an empty name fails.
        Assert.Null(closed.CurrentDesign);
        Assert.False(closed.OpenProject("", "x"));

        string store = NewStore();
        int loaded = 0, cancelChecks = 0;
        var app = new ACEApplication();
        app.OnDesignLoaded += (s, e) => loaded++;
        app.OnBufferAppCancelCheck += (s, e) => cancelChecks++;
        app.SetLocalStorePath(store);
        app.OpenProject("prj", "prj.wdp");
        Load(app, Comp("1", "K1"));
        // Two design-loaded events have been raised by the time Load returns, across the open and
        // the load.
        Assert.Equal(2, loaded);

        var copy = new ACEApplication();
        // The stream is disposed once the copy has read it; the copy keeps the project name and
        // the design.
        using (ApplicationStream stream = app.CopyToStream())
        {
            Assert.True(copy.CopyFromStream(stream));
        }
        string name = null;
        copy.GetProjectName(ref name);
        Assert.Equal("prj", name);
        Assert.NotNull(copy.CurrentDesign.GetComponent(Local(1)));

        ulong current = NativeMethods.CurrentVersion;
        try
        {
            // A sync at version 2 records that version. Back at the current version the next sync
            // reports a mismatch, and the mismatched version reads 2. Each sync raises the cancel
            // check once, which gives two.
            NativeMethods.CurrentVersion = 2;
            Assert.Equal(EMXSyncStatus.EMXSYNC_SUCCESS, app.syncSnapshot());
            Assert.Null(app.getMismatchedVersion());
            Assert.NotEqual(default, app.CurrentDesign.GetLastSynchronizedTime());
            NativeMethods.CurrentVersion = current;
            Assert.Equal(EMXSyncStatus.EMXSYNC_VERSION_MISMATCH, app.syncSnapshot());
            Assert.Equal("2", app.getMismatchedVersion().getCurrentVersionStr());
            Assert.Equal(2, cancelChecks);
        }
        finally
        {
            NativeMethods.CurrentVersion = current;
        }

        // A cancel-check handler that throws stops the sync, and the exception reaches the caller.
        app.OnBufferAppCancelCheck += (s, e) => throw new OperationCanceledException();
        Assert.Throws<OperationCanceledException>(() => app.syncSnapshot());
        // A sync on an application with no open project fails.
        Assert.Equal(EMXSyncStatus.EMXSYNC_FAILED, new ACEApplication().syncSnapshot());
    }
}
