/*
 * Tests the converters that turn a tag's occurrences into mechatronics component data. Helpers
 * build occurrences, terminals and levels, and Convert runs a converter into an OrderedDictionary
 * keyed by drawing path, then flattens the per-drawing collections in key order. The cases cover
 * which converter the factory picks, PLC pin positions, terminal levels from schematic and panel
 * occurrences, panel-only terminals, and the typed conversion's narrowing and duplicate-key
 * behaviour.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Autodesk.Electrical.Database;
using Autodesk.Electrical.Mechatronics;
using Autodesk.Mechatronics.Core;
using Xunit;
using Component = Autodesk.Electrical.Database.Component;
using Terminal = Autodesk.Electrical.Database.Terminal;

namespace Security.Tests.ElectricalMechatronics;

/// <summary>The conversion of a tag's occurrences into mechatronics data.</summary>
public class ConverterTests
{
    private static T Occ<T>(OccType type, Component comp, OccGenericType generic = OccGenericType.Normal, int drawing = 1) where T : ComponentOcc, new()
    {
        // The drawing path is "d" followed by the drawing index, so drawing 1 is keyed "d1" in the
        // converter's output.
        return new T { OccurrenceType = type, OccurrenceGenericType = generic, Component = comp, ID = new OccurrenceId { DrawingIndex = drawing, DrawingPath = "d" + drawing } };
    }

    private static Collection<ComponentOcc> Occs(params ComponentOcc[] occs) => new Collection<ComponentOcc>(occs);

    /// <summary>
    /// Every terminal made here has Id 9, so the converted ID is "9". Each given number becomes one
    /// level with that TERM attribute, in order.
    /// </summary>
    private static Terminal Term(string category, params string[] levelTerms)
    {
        var term = new Terminal { Id = 9 };
        term.Attributes["CATEGORY"] = category;
        foreach (string number in levelTerms)
        {
            var level = new TermLevel();
            level.Attributes["TERM"] = number;
            term.Levels.Add(level);
        }
        return term;
    }

    private static ComponentData[] Convert(DsToMtDataConverter cvt, Collection<ComponentOcc> occs)
    {
        var dict = new OrderedDictionary();
        // The conversion must succeed; the drawing-path keys are dropped and the data of all
        // drawings is returned as one array.
        Assert.True(cvt.Convert(new ComponentTag(), occs, ref dict));
        return dict.Values.Cast<Collection<ComponentData>>().SelectMany(c => c).ToArray();
    }

    /// <summary>
    /// Returns null for a missing attribute, so the tests can assert that an attribute was not set.
    /// </summary>
    private static string Attr(DesignElementData data, string name) => data.Attributes.TryGetValue(name, out string value) ? value : null;

    [Fact]
    public void FactoryPicksTheConverterForEachKind()
    {
        var comp = new Component();
        // Returns the converter's type, or null when the factory gives no converter.
        Type Cvt(ComponentOcc occ) => DsToMtDataConverterFactory.CreateCvt(Occs(occ))?.GetType();

        Assert.Equal(typeof(DsToMtCompDataConverter), Cvt(Occ<ComponentOcc>(OccType.Schematic, comp)));
        Assert.Equal(typeof(DsToMtPlcDataConverter), Cvt(Occ<ComponentOcc>(OccType.Schematic, comp, OccGenericType.PLC)));
        Assert.Equal(typeof(DsToMtConnectorDataConverter), Cvt(Occ<ComponentOcc>(OccType.Schematic, comp, OccGenericType.JunctionBox)));
        Assert.Equal(typeof(DsToMtCableDataConverter), Cvt(Occ<ComponentOcc>(OccType.Schematic, comp, OccGenericType.Cable)));
        Assert.Equal(typeof(DsToMtTermDataConverter), Cvt(Occ<TerminalSchOcc>(OccType.SchTerminal, comp)));
        Assert.Equal(typeof(DsToMtTermDataConverter), Cvt(Occ<TerminalPanelOcc>(OccType.PanelTerminal, comp)));
        Assert.Null(DsToMtDataConverterFactory.CreateCvt(Occs()));

        // A terminal occurrence with a generic type decides over the first one.
        var connector = DsToMtDataConverterFactory.CreateCvt(Occs(Occ<ComponentOcc>(OccType.TerminalSpacer, comp), Occ<ComponentOcc>(OccType.Terminal, comp, OccGenericType.Connector)), null, "cat.db");
        // The catalog database path passed to the factory reaches the connector converter.
        Assert.Equal("cat.db", ((DsToMtConnectorDataConverter)connector).CatalogDBPath);
    }

    [Fact]
    public void PlcPinPositionsFollowTheirCodesAndTerms()
    {
        // Takes pairs of terminal code and term, adds one pin per pair to a PLC occurrence, and
        // returns the converted pins' POSITION values in order.
        int[] Positions(params string[] codeAndTerm)
        {
            var occ = Occ<ComponentOcc>(OccType.Schematic, new Component(), OccGenericType.PLC);
            for (int i = 0; i < codeAndTerm.Length; i += 2)
            {
                occ.Pins.Add(new ComponentPinOcc { ID = occ.ID, TermCode = codeAndTerm[i], Term = codeAndTerm[i + 1] });
            }
            return Convert(DsToMtPlcDataConverter.CreateInstance(null), Occs(occ))[0].PinData.Select(p => int.Parse(Attr(p, ComponentPinData.POSITION))).ToArray();
        }

        // Worked cases: 1L with term 7 and 1R with term 8 give 7 and 8; 3L, 3R and 3 give 6, 5 and
        // 6; and codes X and A give -1.
        Assert.Equal(new[] { 7, 8 }, Positions("1L", "7", "1R", "8"));
        Assert.Equal(new[] { 6, 5, 6, -1 }, Positions("3L", "a", "3R", "b", "3", "c", "X", "d"));
        Assert.Equal(new[] { 3, -1 }, Positions("3", "3", "A", "4"));
    }

    [Fact]
    public void SchematicTerminalLevelsComeFromTheDatabaseOrADefault()
    {
        // The terminal has levels with TERM 1 and 2, and the second one is labelled "lower". The
        // occurrences sit on drawings 1 and 2 at level indexes 2 and 1.
        Terminal term = Term("1", "1", "2");
        term.Levels[1].Attributes["LABEL"] = "lower";
        var first = Occ<TerminalSchOcc>(OccType.SchTerminal, term);
        first.LevelIndex = 2;
        first.Number = "21";
        var second = Occ<TerminalSchOcc>(OccType.SchTerminal, term, drawing: 2);
        second.LevelIndex = 1;
        second.Number = "11";

        var data = (TerminalData)Convert(DsToMtTermDataConverter.CreateInstance(null), Occs(first, second)).Single();
        // Level data is ordered by level index, not by occurrence order, so the occurrence at
        // index 1 (number 11) comes first.
        Assert.Equal(new[] { "11", "21" }, data.LevelData.Select(l => Attr(l, TerminalLevelData.NUMBER)));
        Assert.Equal("lower", Attr(data.LevelData[1], TerminalLevelData.LABEL));
        Assert.Equal("9", Attr(data, ComponentData.ID));

        // Two occurrences at the same level: one default level with the first occurrence's number.
        second.LevelIndex = 2;
        data = (TerminalData)Convert(DsToMtTermDataConverter.CreateInstance(null), Occs(first, second)).Single();
        Assert.Equal(new[] { "21" }, data.LevelData.Select(l => Attr(l, TerminalLevelData.NUMBER)));

        // A schematic occurrence wins over the panel one.
        var panel = Occ<TerminalPanelOcc>(OccType.PanelTerminal, Term("1"), drawing: 3);
        var dict = new OrderedDictionary();
        Assert.True(DsToMtTermDataConverter.CreateInstance(null).Convert(new ComponentTag(), Occs(panel, first), ref dict));
        // Only the schematic occurrence's drawing "d1" is a key; the panel occurrence's drawing
        // "d3" is left out.
        Assert.Equal(new object[] { "d1" }, dict.Keys.Cast<object>());
    }

    [Fact]
    public void PanelOnlyTerminalsSkipAccessoriesAndGiveSpacersADefaultLevel()
    {
        TerminalPanelOcc Panel(Terminal term, string number)
        {
            var occ = Occ<TerminalPanelOcc>(OccType.PanelTerminal, term, drawing: 2);
            occ.Number = number;
            return occ;
        }

        // A category 3 terminal seen only on a panel becomes a spacer, with one default level
        // numbered from the panel occurrence and no accessory name.
        TerminalData spacer = (TerminalData)Convert(DsToMtTermDataConverter.CreateInstance(null), Occs(Panel(Term("3"), "S1"))).Single();
        Assert.Equal("S1", Attr(spacer.LevelData.Single(), TerminalLevelData.NUMBER));
        Assert.Null(Attr(spacer, TerminalData.ACCESSORYNAME));

        Terminal endPlate = Term("3");
        // With ACCESSORY set to 1, the panel number becomes the accessory name and no level data
        // is made.
        endPlate.Attributes["ACCESSORY"] = "1";
        TerminalData accessory = (TerminalData)Convert(DsToMtTermDataConverter.CreateInstance(null), Occs(Panel(endPlate, "E1"))).Single();
        Assert.Null(accessory.LevelData);
        Assert.Equal("E1", Attr(accessory, TerminalData.ACCESSORYNAME));

        var dict = new OrderedDictionary();
        // A panel-only terminal of category 2 is not converted: ConvertToPanel returns false and
        // adds nothing.
        Assert.False(DsToMtTermDataConverter.CreateInstance(null).ConvertToPanel(Occs(Panel(Term("2"), "J1")), ref dict));
        Assert.Empty(dict);
    }

    [Fact]
    public void TypedConvertNarrowsEachDrawingAndThrowsOnADrawingAlreadyThere()
    {
        var comp = new Component { Id = 4 };
        var occs = new Collection<ComponentOcc> { Occ<ComponentOcc>(OccType.Schematic, comp) };
        // Starts null, so the typed conversion creates the dictionary through the ref parameter.
        OrderedDictionary dict = null;

        Assert.True(DsToMtCompDataConverter.CreateInstance(null).Convert<ComponentOcc, ComponentData>(new ComponentTag(), occs, ref dict));
        Assert.Single((Collection<ComponentData>)dict["d1"]);

        dict = null;
        // Narrowing to TerminalData drops the plain component, which leaves an empty collection
        // under "d1".
        Assert.True(DsToMtCompDataConverter.CreateInstance(null).Convert<ComponentOcc, TerminalData>(new ComponentTag(), occs, ref dict));
        Assert.Empty((Collection<TerminalData>)dict["d1"]);
        // Converting again into the same dictionary adds "d1" a second time, and the dictionary
        // throws on the duplicate key.
        Assert.Throws<ArgumentException>(() => DsToMtCompDataConverter.CreateInstance(null).Convert<ComponentOcc, TerminalData>(new ComponentTag(), occs, ref dict));

        // A null occurrence collection makes the conversion return false.
        Assert.False(DsToMtCompDataConverter.CreateInstance(null).Convert<ComponentOcc, ComponentData>(new ComponentTag(), null, ref dict));
    }
}
