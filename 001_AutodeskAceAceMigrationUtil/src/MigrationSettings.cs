using System.Collections;
using System.Collections.Specialized;
using System.IO;

namespace Autodesk.Ace.AceMigrationUtil
{
    /// <summary>The migration groups, by name, that the wizard fills and the dialogs run.</summary>
    public class MigrationSettings
    {
        private static readonly MigrationSettings m_instance = new MigrationSettings();

        public static MigrationSettings Instance { get { return m_instance; } }

        /// <summary>Group name to EntriesInfo, in the order added.</summary>
        public OrderedDictionary SettingData { get; } = new OrderedDictionary();

        /// <summary>
        /// Writes every group, entry and process as indented lines: "[group] selected",
        /// "entry selected", then "process type | option | source | destination | overwrite | visible".
        /// </summary>
        public void SaveSettingsToFile(string fileName)
        {
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                foreach (DictionaryEntry group in SettingData)
                {
                    EntriesInfo entries = (EntriesInfo)group.Value;
                    writer.WriteLine("[{0}] {1}", entries.name, entries.selected);
                    foreach (DictionaryEntry item in entries.entryData)
                    {
                        EntryInfo entry = (EntryInfo)item.Value;
                        writer.WriteLine("  {0} {1}", item.Key, entry.selected);
                        foreach (FileProcess process in entry.processes)
                        {
                            writer.WriteLine("    {0} | {1} | {2} | {3} | {4} | {5}", process.ProcessType, process.CopyMergeOption,
                                process.Source, process.Destination, process.Overwrite, process.Visible);
                        }
                    }
                }
            }
        }
    }

    /// <summary>A group of entries.</summary>
    public class EntriesInfo
    {
        public string name;
        public bool selected;
        /// <summary>Entry name to EntryInfo.</summary>
        public OrderedDictionary entryData = new OrderedDictionary();
    }

    /// <summary>An entry with its processes (FileProcess).</summary>
    public class EntryInfo
    {
        public bool selected;
        public ArrayList processes = new ArrayList();
    }
}
