// Stand-in for the host's project database library (not to be had here). A project database is a
// UTF-8 text file: the first line is "PROJECTDB", then one record a line, fields separated by tabs.
//
//   DWG    <index>  <drawing path>
//   COMP   <id>  <tag>  [NAME=value ...]         a component; TERM instead of COMP for a terminal
//   LEVEL  [NAME=value ...]                      a level of the last terminal (TERM, LABEL, PINL, PINR)
//   OCC    <drawing index>  <OccType>  <OccGenericType>  [<number>  [<level index>]]
//                                                an occurrence of the last component
//   PIN    <code>  <term>                        a pin of the last occurrence
//   WIRE   <id>  <pin>  <id>  <pin>  [<wire number>]
//
// Lines that are empty or start with '#' are skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Autodesk.Electrical.Database
{
    /// <summary>
    /// Builds an in-memory picture of a project database: connect runs Read, which walks the
    /// records in order and keeps the last component, its tag and the last occurrence, so that each
    /// LEVEL, OCC and PIN record attaches to them, and a LEVEL, OCC or PIN record with no owner
    /// before it fails. A bad record throws a FormatException. A missing file, a short record, an
    /// unknown enum name or an overflowing id throws another SystemException. connect catches
    /// these, empties ComponentTags and Connections through disconnect and returns false.
    /// ReadDrawings shares the same line reader to map drawing indexes to paths. An OCC for a
    /// terminal gives a TerminalSchOcc when its type is SchTerminal and a TerminalPanelOcc
    /// otherwise.
    /// </summary>
    public enum OccType
    {
        Schematic,
        Panel,
        SchTerminal,
        PanelTerminal,
        Terminal,
        TerminalSpacer,
    }

    public enum OccGenericType
    {
        Normal,
        PLC,
        Connector,
        JunctionBox,
        Cable,
    }

    public class OccurrenceId
    {
        public int DrawingIndex { get; set; }

        public string DrawingPath { get; set; }
    }

    public class Component
    {
        public ulong Id { get; set; }

        public Hashtable Attributes { get; } = new Hashtable();
    }

    public class TermLevel
    {
        public Hashtable Attributes { get; } = new Hashtable();
    }

    public class Terminal : Component
    {
        public List<TermLevel> Levels { get; } = new List<TermLevel>();

        public int LevelCount => Levels.Count;

        /// <summary>The level at a 1-based index; null outside the levels.</summary>
        public TermLevel this[int index] => index >= 1 && index <= Levels.Count ? Levels[index - 1] : null;

        public bool IsAccessory => Attributes["ACCESSORY"] as string == "1";
    }

    public class ComponentPinOcc
    {
        public OccurrenceId ID { get; set; }

        public string TermCode { get; set; }

        public string Term { get; set; }
    }

    public class ComponentOcc
    {
        public OccurrenceId ID { get; set; }

        public OccType OccurrenceType { get; set; }

        public OccGenericType OccurrenceGenericType { get; set; }

        public Component Component { get; set; }

        public Collection<ComponentPinOcc> Pins { get; } = new Collection<ComponentPinOcc>();
    }

    public class TerminalOcc : ComponentOcc
    {
        public string Number { get; set; }
    }

    public class TerminalSchOcc : TerminalOcc
    {
        public int LevelIndex { get; set; }
    }

    public class TerminalPanelOcc : TerminalOcc
    {
    }

    /// <summary>A tag and the occurrences of its component in the drawings.</summary>
    public class ComponentTag
    {
        public string Name { get; set; }

        public Collection<ComponentOcc> Occurrences { get; } = new Collection<ComponentOcc>();
    }

    public class WireConnection
    {
        public ulong FromId { get; set; }

        public string FromPin { get; set; }

        public ulong ToId { get; set; }

        public string ToPin { get; set; }

        public string WireNo { get; set; }
    }

    public class ProjectStore
    {
        public const string Header = "PROJECTDB";

        private readonly string m_dbPath;

        public ProjectStore(string dbPath)
        {
            m_dbPath = dbPath;
        }

        public string CatalogPath { get; private set; }

        public string AltCatalogPath { get; private set; }

        public Collection<ComponentTag> ComponentTags { get; } = new Collection<ComponentTag>();

        public Collection<WireConnection> Connections { get; } = new Collection<WireConnection>();

        /// <summary>The catalogs that give component categories; nothing here reads them.</summary>
        public void initCategoryEvaluator(string catalogPath, string altCatalogPath)
        {
            CatalogPath = catalogPath;
            AltCatalogPath = altCatalogPath;
        }

        /// <summary>Reads the database; false if it is missing or not a project database.</summary>
        public bool connect()
        {
            try
            {
                Read();
                return true;
            }
            catch (SystemException)
            {
                disconnect();
                return false;
            }
        }

        public void disconnect()
        {
            ComponentTags.Clear();
            Connections.Clear();
        }

        /// <summary>The drawing paths by index.</summary>
        public static Dictionary<int, string> ReadDrawings(string dbPath)
        {
            return Drawings(Lines(dbPath));
        }

        private static Dictionary<int, string> Drawings(IEnumerable<string[]> lines)
        {
            return lines.Where(f => f[0] == "DWG").ToDictionary(f => int.Parse(f[1]), f => f[2]);
        }

        private static IEnumerable<string[]> Lines(string dbPath)
        {
            string[] lines = File.ReadAllLines(dbPath);
            if (lines.Length == 0 || lines[0].Trim() != Header)
            {
                throw new FormatException(dbPath + " is not a project database.");
            }
            return lines.Skip(1).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).Select(l => l.Split('\t'));
        }

        private void Read()
        {
            List<string[]> lines = Lines(m_dbPath).ToList();
            Dictionary<int, string> drawings = Drawings(lines);
            Component comp = null;
            ComponentTag tag = null;
            ComponentOcc occ = null;
            foreach (string[] f in lines)
            {
                switch (f[0])
                {
                    case "DWG":
                        break;
                    case "COMP":
                    case "TERM":
                        comp = f[0] == "TERM" ? new Terminal() : new Component();
                        comp.Id = ulong.Parse(f[1]);
                        comp.Attributes["TAG"] = f[2];
                        SetAttributes(comp.Attributes, f, 3);
                        tag = new ComponentTag { Name = f[2] };
                        ComponentTags.Add(tag);
                        occ = null;
                        break;
                    case "LEVEL":
                        TermLevel level = new TermLevel();
                        SetAttributes(level.Attributes, f, 1);
                        Require(comp as Terminal, f[0]).Levels.Add(level);
                        break;
                    case "OCC":
                        OccType type = (OccType)Enum.Parse(typeof(OccType), f[2]);
                        occ = NewOcc(Require(comp, f[0]), type, f);
                        int index = int.Parse(f[1]);
                        string path;
                        drawings.TryGetValue(index, out path);
                        occ.ID = new OccurrenceId { DrawingIndex = index, DrawingPath = path };
                        occ.OccurrenceType = type;
                        occ.OccurrenceGenericType = (OccGenericType)Enum.Parse(typeof(OccGenericType), f[3]);
                        tag.Occurrences.Add(occ);
                        break;
                    case "PIN":
                        Require(occ, f[0]).Pins.Add(new ComponentPinOcc { ID = occ.ID, TermCode = f[1], Term = f.Length > 2 ? f[2] : null });
                        break;
                    case "WIRE":
                        Connections.Add(new WireConnection { FromId = ulong.Parse(f[1]), FromPin = f[2], ToId = ulong.Parse(f[3]), ToPin = f[4], WireNo = f.Length > 5 ? f[5] : null });
                        break;
                    default:
                        throw new FormatException("Unknown record " + f[0]);
                }
            }
        }

        private static T Require<T>(T owner, string record) where T : class
        {
            return owner ?? throw new FormatException(record + " has nothing to belong to.");
        }

        private static ComponentOcc NewOcc(Component comp, OccType type, string[] f)
        {
            if (!(comp is Terminal))
            {
                return new ComponentOcc { Component = comp };
            }
            string number = f.Length > 4 ? f[4] : null;
            if (type == OccType.SchTerminal)
            {
                return new TerminalSchOcc { Component = comp, Number = number, LevelIndex = f.Length > 5 ? int.Parse(f[5]) : 0 };
            }
            return new TerminalPanelOcc { Component = comp, Number = number };
        }

        private static void SetAttributes(Hashtable attributes, string[] fields, int start)
        {
            foreach (string field in fields.Skip(start))
            {
                int eq = field.IndexOf('=');
                if (eq <= 0)
                {
                    throw new FormatException("Not NAME=value: " + field);
                }
                attributes[field.Substring(0, eq)] = field.Substring(eq + 1);
            }
        }
    }
}
