using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Ace.AceMigrationUtil;
using Autodesk.AutoCAD.Runtime;

// Plays the migration wizard: loads the plug-in, fills the settings with a catalog copy and a
// footprint and a PLC merge for the databases named on the command line, shows the review, runs
// the migration on OK, prints each process's result and previews the merged footprint database.
// Arguments: <catalog source> <catalog destination> <footprint source> <footprint destination> <PLC source> <PLC destination>
internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        Assembly plugIn = typeof(ExtApp).Assembly;
        var extApp = (IExtensionApplication)Activator.CreateInstance(plugIn.GetCustomAttribute<ExtensionApplicationAttribute>().Type);
        extApp.Initialize();

        var entries = new EntriesInfo { name = "Databases", selected = true };
        var entry = new EntryInfo { selected = true };
        entry.processes.Add(new DefaultCatalogDBProcess(args[0], args[1], true, "DefaultCatalogDBProcess", "IDS_OPTION_COPY", CopyType.DBCopy, false, false, true, "", "", ""));
        entry.processes.Add(new FootprintLookupDBProcess(args[2], args[3], true, "FootprintLookupDBProcess", "IDS_OPTION_MERGE", CopyType.DBCopy, false, false, true, "", "", ""));
        entry.processes.Add(new PlcDBProcess(args[4], args[5], false, "PlcDBProcess", "IDS_OPTION_MERGE", CopyType.DBCopy, false, false, true, "", "", ""));
        entries.entryData.Add("databases", entry);
        MigrationSettings.Instance.SettingData.Add(entries.name, entries);

        using (var review = new ReviewDlg())
        {
            if (review.ShowDialog() != DialogResult.OK)
            {
                return;
            }
        }
        using (var progress = new ProgressDlg())
        {
            progress.ShowDialog();
        }
        foreach (FileProcess process in entry.processes)
        {
            Console.WriteLine("{0}: valid {1}, complete {2}, error '{3}', backup '{4}'", process.ProcessType, process.IsValid, process.IsComplete, process.ErrMsg, process.BackupPath);
        }
        using (var preview = new PreviewDlg(args[3], new Collection<string>(File.ReadAllLines(args[3]))))
        {
            preview.ShowDialog();
        }
        extApp.Terminate();
    }
}
