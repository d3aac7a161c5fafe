/*
 * Tests the migration utility's database processes, its review and preview dialogs and its
 * progress dialog against small text files: an "ACEDB" header line, then tab-separated records
 * keyed by their first field. Each test writes source and destination files into a fresh temporary
 * folder, builds processes with the same twelve-argument constructor, runs them and compares the
 * records that result. The dialogs read their entries from MigrationSettings.Instance, so every
 * test that fills its SettingData clears it before and after.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Ace.AceMigrationUtil;
using Xunit;

namespace Security.Tests.AceMigrationUtil;

/// <summary>
/// Both classes share the "native core" collection, so xUnit runs them one at a time and never in
/// parallel. This matters because they all change MigrationSettings.Instance, CategorySettings and
/// NativeMethods.PlcDefaultSettings, which are shared static state.
/// </summary>
[Collection("native core")]
public class MigrationTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder. The "with space"
    /// segment puts a space into every path the processes, the review text and the saved settings
    /// handle.
    /// </summary>
    private readonly string m_dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "with space")).FullName;

    /// <summary>
    /// Writes the "ACEDB" header and then one line per record; Records skips that header, so a
    /// database made with no records reads back as an empty array.
    /// </summary>
    private string Db(string name, params string[] records)
    {
        string path = Path.Combine(m_dir, name);
        File.WriteAllLines(path, new[] { "ACEDB" }.Concat(records));
        return path;
    }

    private static string[] Records(string path) => File.ReadAllLines(path).Skip(1).ToArray();

    /// <summary>
    /// Uses typeof(T).Name as the process name and fixes CopyType.DBCopy and the flags false,
    /// false, true. Activator throws if T has no constructor that takes these twelve arguments.
    /// </summary>
    private static T Process<T>(string source, string destination, bool overwrite, string option, string otherOptions = "") where T : FileProcess
    {
        return (T)Activator.CreateInstance(typeof(T), source, destination, overwrite, typeof(T).Name, option, CopyType.DBCopy, false, false, true, otherOptions, "", "");
    }

    [Fact]
    public void CatalogMergeKeepsTheFlaggedFieldsAndLeavesABackup()
    {
        string source = Db("src_cat.mdb", "K1\tDESC=new\tTEXTVAL=s\tWEBLINK=s", "K3\tDESC=three");
        string destination = Db("cat.mdb", "K1\tDESC=old\tTEXTVAL=d\tWEBLINK=d", "K2\tDESC=two");
        // "IDS_OPTION_TEXTVAL" as the other options sets maintainTextValue and leaves
        // maintainWebLink off. K1 is therefore expected to keep the destination's TEXTVAL=d but
        // take DESC=new and WEBLINK=s from the source; K2, found only in the destination, stays,
        // and K3 is added after it.
        var process = Process<DefaultCatalogDBProcess>(source, destination, true, "IDS_OPTION_MERGE", "IDS_OPTION_TEXTVAL");
        Assert.True(process.DbOptions.maintainTextValue);
        Assert.False(process.DbOptions.maintainWebLink);
        Assert.True(process.IsValid);

        Assert.True(process.StartProcess());
        Assert.Equal(new[] { "K1\tDESC=new\tTEXTVAL=d\tWEBLINK=s", "K2\tDESC=two", "K3\tDESC=three" }, Records(destination));
        // With overwrite true, the merge is expected to leave a ".bak" file that holds the
        // destination records as they were before the merge.
        Assert.EndsWith(".bak", process.BackupPath);
        Assert.Equal(new[] { "K1\tDESC=old\tTEXTVAL=d\tWEBLINK=d", "K2\tDESC=two" }, Records(process.BackupPath));

        // ValidateContent is expected to reject a file that does not exist and a file without the
        // header. It should accept a read-only destination when its second argument is false; the
        // attribute is reset straight after so the file does not stay read-only.
        Assert.False(process.ValidateContent(Path.Combine(m_dir, "missing.mdb"), true));
        File.SetAttributes(destination, FileAttributes.ReadOnly);
        Assert.True(process.ValidateContent(destination, false));
        File.SetAttributes(destination, FileAttributes.Normal);
        File.WriteAllText(Path.Combine(m_dir, "plain.mdb"), "not a database");
        Assert.False(process.ValidateContent(Path.Combine(m_dir, "plain.mdb"), true));
    }

    [Fact]
    public void CatalogCopyPutsTheTemplateUnderTheSourceNameThenMerges()
    {
        // The copy option is expected to take this template under the current directory as its
        // starting content, so the test writes one there first.
        string template = Path.Combine(Directory.GetCurrentDirectory(), "Acade\\en-US\\DB\\default_cat.mdb");
        File.WriteAllLines(template, new[] { "ACEDB", "T1\tDESC=template" });
        string source = Db("user_cat.mdb", "K1\tDESC=mine");
        string target = Path.Combine(m_dir, "new", "user_cat.mdb");
        Directory.CreateDirectory(Path.GetDirectoryName(target));
        var process = Process<DefaultCatalogDBProcess>(source, target, false, "IDS_OPTION_COPY");

        Assert.True(process.StartProcess(), process.ErrMsg);
        // The target keeps the source's file name; the template's record comes first and the
        // source's record is merged in after it.
        Assert.Equal(new[] { "T1\tDESC=template", "K1\tDESC=mine" }, Records(target));

        // A source that does not exist is expected to make StartProcess fail and leave a message
        // in ErrMsg.
        var missing = Process<DefaultCatalogDBProcess>(Path.Combine(m_dir, "none.mdb"), target, false, "IDS_OPTION_COPY");
        Assert.False(missing.StartProcess());
        Assert.False(string.IsNullOrEmpty(missing.ErrMsg));
    }

    [Fact]
    public void FootprintMergeAddsOnlyNewRecordsWithoutOverwrite()
    {
        string source = Db("src_fp.mdb", "F1\tBLOCK=new", "F2\tBLOCK=two");
        string destination = Db("footprint_lookup.mdb", "F1\tBLOCK=old");
        // With overwrite false, the existing F1 keeps BLOCK=old and only F2, which is new, is
        // added.
        var process = Process<FootprintLookupDBProcess>(source, destination, false, "IDS_OPTION_MERGE");
        Assert.True(process.ValidateContent(source, true));
        Assert.True(process.StartProcess());
        Assert.Equal(new[] { "F1\tBLOCK=old", "F2\tBLOCK=two" }, Records(destination));
        Assert.False(process.ValidateContent(Path.Combine(m_dir, "none.mdb"), true));
    }

    [Fact]
    public void PlcMergePassesTheCategorySettings()
    {
        NativeMethods.PlcDefaultSettings[PlcSettingStrType.IntputStr] = "IN";
        NativeMethods.PlcDefaultSettings[PlcSettingStrType.OutputStr] = "OUT";
        NativeMethods.PlcDefaultSettings[PlcSettingStrType.ComboStr] = "IN OUT";
        // UnInitialize with overwrite false empties DefaultCategory, as the end of this test
        // expects. The process built below therefore starts from the PlcDefaultSettings written
        // just above and not from a preset left by another test.
        CategorySettings.DefaultCategory.overwrite = false;
        CategorySettings.UnInitialize();
        try
        {
            string source = Db("src_plc.mdb", "P1\tMODULE=a");
            string destination = Db("ace_plc.mdb");
            var process = Process<PlcDBProcess>(source, destination, false, "IDS_OPTION_MERGE");
            Assert.Equal("IN OUT", process.CatSettings.comboStr);
            Assert.True(process.StartProcess());
            // The merge is expected to append a "#CATEGORY" record holding the input, output and
            // combo strings after the source record.
            Assert.Equal(new[] { "P1\tMODULE=a", "#CATEGORY\tINPUT=IN\tOUTPUT=OUT\tCOMBO=IN OUT" }, Records(destination));

            // A preset is not replaced by the host's defaults, and overwrite keeps it.
            CategorySettings.DefaultCategory.inputStr = "X";
            CategorySettings.Initialize();
            Assert.Equal("X", CategorySettings.DefaultCategory.inputStr);
            CategorySettings.DefaultCategory.overwrite = true;
            CategorySettings.UnInitialize();
            Assert.Equal("X", CategorySettings.DefaultCategory.inputStr);
            CategorySettings.DefaultCategory.overwrite = false;
            CategorySettings.UnInitialize();
            Assert.Equal(string.Empty, CategorySettings.DefaultCategory.inputStr);
        }
        finally
        {
            // Restores the shared defaults and category even when an assertion fails, so later
            // tests in the collection start from empty settings.
            NativeMethods.PlcDefaultSettings.Clear();
            CategorySettings.DefaultCategory.overwrite = false;
            CategorySettings.UnInitialize();
        }
    }

    [Fact]
    public void ReviewListsEachSelectedGroupOnceAndSavesTheSettings()
    {
        string source = Db("src_fp.mdb", "F1\tBLOCK=a");
        string destination = Db("fp.mdb");
        var entries = new EntriesInfo { name = "Footprint_Lookup", selected = true };
        var entry = new EntryInfo { selected = true };
        entry.processes.Add(Process<FootprintLookupDBProcess>(source, destination, true, "IDS_OPTION_MERGE"));
        // The second process points at a destination that does not exist; the expected review text
        // below shows only the first process's paths.
        entry.processes.Add(Process<FootprintLookupDBProcess>(source, Path.Combine(m_dir, "none.mdb"), true, "IDS_OPTION_MERGE"));
        entries.entryData.Add("footprint", entry);
        MigrationSettings.Instance.SettingData.Clear();
        MigrationSettings.Instance.SettingData.Add(entries.name, entries);
        // An entry that is not selected is left out of the review text but still saved, marked
        // False.
        MigrationSettings.Instance.SettingData.Add("Unselected", new EntriesInfo { name = "Unselected" });

        using (var dialog = new ReviewDlg())
        {
            string text = dialog.Controls.OfType<RichTextBox>().Single().Text;
            // The group name is expected with its underscore shown as a space. Removing "\r" makes
            // the comparison independent of the line endings the RichTextBox returns.
            Assert.Equal("Migration item: Footprint Lookup\n\nAction: Merge / Overwrite\nFrom: " + source + "\nTo: " + destination + "\n\n", text.Replace("\r", ""));
        }

        string file = Path.Combine(m_dir, "settings.migr");
        MigrationSettings.Instance.SaveSettingsToFile(file);
        string saved = File.ReadAllText(file);
        Assert.Contains("[Footprint_Lookup] True", saved);
        // Each process is saved as its name, option, source, destination and two flags, separated
        // by " | ".
        Assert.Contains("FootprintLookupDBProcess | IDS_OPTION_MERGE | " + source + " | " + destination + " | True | True", saved);
        Assert.Contains("[Unselected] False", saved);
        MigrationSettings.Instance.SettingData.Clear();
    }

    [Fact]
    public void PreviewColoursChangedAndAddedLines()
    {
        // Lines ending in the changed or added marker should appear without the marker and the
        // space before it, while other lines appear as given.
        using (var dialog = new PreviewDlg(Path.Combine(m_dir, "cat.mdb"), new Collection<string> { "same", "K1 IDS_MERGE_CHANGED_LINE", "K2 IDS_MERGE_ADDED_LINE" }))
        {
            RichTextBox box = dialog.Controls.OfType<RichTextBox>().Single();
            Assert.Equal("same\nK1\nK2\n", box.Text.Replace("\r", ""));
            Assert.StartsWith("Preview: ", dialog.Text);
            // Selecting the two characters of a key reads back the colour of that span: red for a
            // changed line, blue for an added one.
            box.Select(box.Text.IndexOf("K1"), 2);
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), box.SelectionColor.ToArgb());
            box.Select(box.Text.IndexOf("K2"), 2);
            Assert.Equal(System.Drawing.Color.Blue.ToArgb(), box.SelectionColor.ToArgb());
        }
    }
}

[Collection("native core")]
public class ProgressTests
{
    [Fact]
    public void ProgressRunsEveryValidProcessThenCloses()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        string source = Path.Combine(dir, "src.mdb"), destination = Path.Combine(dir, "dst.mdb");
        File.WriteAllLines(source, new[] { "ACEDB", "F1\tBLOCK=a" });
        File.WriteAllLines(destination, new[] { "ACEDB" });
        var entries = new EntriesInfo { name = "Footprint", selected = true };
        var entry = new EntryInfo { selected = true };
        var merge = new FootprintLookupDBProcess(source, destination, false, "FootprintLookupDBProcess", "IDS_OPTION_MERGE", CopyType.DBCopy, false, false, true, "", "", "");
        // A plain file copy runs next to the database merge, so one entry holds processes of both
        // copy types.
        var copy = new FileProcess(source, Path.Combine(dir, "copy", "src.mdb"), false, "FileCopyProcess", "IDS_OPTION_COPY", CopyType.FileCopy, false, false, false, "", "", "");
        entry.processes.Add(merge);
        entry.processes.Add(copy);
        entries.entryData.Add("footprint", entry);
        // The copy's target folder is made up front so the file copy has somewhere to write.
        Directory.CreateDirectory(Path.Combine(dir, "copy"));
        lock (MigrationSettings.Instance)
        {
            MigrationSettings.Instance.SettingData.Clear();
            MigrationSettings.Instance.SettingData.Add(entries.name, entries);
            using (var dialog = new ProgressDlg())
            {
                // Before it is shown, the first control gives the entry name with 0 of 2 processes
                // done.
                Assert.Equal("Footprint (0/2)", dialog.Controls[0].Text);
                // ShowDialog blocks until the dialog closes itself after running both processes;
                // if it never closes, the test never returns.
                dialog.ShowDialog();
            }
            MigrationSettings.Instance.SettingData.Clear();
        }
        Assert.True(merge.IsComplete, merge.ErrMsg);
        Assert.True(copy.IsComplete, copy.ErrMsg);
        Assert.True(File.Exists(Path.Combine(dir, "copy", "src.mdb")));
    }

    [Fact]
    public void AFailedMergeThatTheUserAbortsClosesTheProgressForGood()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        var entries = new EntriesInfo { name = "Footprint", selected = true };
        var entry = new EntryInfo { selected = true };
        // IsValid is forced true so the progress dialog runs a process whose source does not
        // exist, which makes it fail.
        var failing = new FootprintLookupDBProcess(Path.Combine(dir, "none.mdb"), Path.Combine(dir, "dst.mdb"), false, "FootprintLookupDBProcess", "IDS_OPTION_MERGE", CopyType.DBCopy, false, false, true, "", "", "") { IsValid = true };
        entry.processes.Add(failing);
        entries.entryData.Add("footprint", entry);
        // The user answers Yes to the abort question; the progress window must not show again.
        bool answered = false, reshown = false;
        // This is the Windows Forms timer, so its ticks run on the UI thread inside the modal loop
        // of ShowDialog. There they can find the open forms and click the button.
        var answer = new Timer { Interval = 50 };
        answer.Tick += (sender, e) =>
        {
            Form[] forms = Application.OpenForms.Cast<Form>().ToArray();
            Button yes = forms.SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(b => b.Text == "Yes");
            // The full name is needed because System.Windows.Forms has its own ProgressBar
            // control.
            Form bar = forms.FirstOrDefault(f => f is Autodesk.Ace.AceMigrationUtil.ProgressBar);
            // Acts only on the first tick that finds both a Yes button and the progress bar open.
            // It hooks VisibleChanged before clicking, so any later showing of the bar is recorded
            // in reshown.
            if (yes != null && bar != null && !answered)
            {
                bar.VisibleChanged += (o, a) => reshown |= bar.Visible;
                answered = true;
                yes.PerformClick();
            }
        };
        lock (MigrationSettings.Instance)
        {
            MigrationSettings.Instance.SettingData.Clear();
            MigrationSettings.Instance.SettingData.Add(entries.name, entries);
            answer.Start();
            using (var dialog = new ProgressDlg())
            {
                dialog.ShowDialog();
            }
            answer.Stop();
            MigrationSettings.Instance.SettingData.Clear();
        }
        // Expects the abort question to have been answered and the bar never to have become
        // visible again; the failed process must not be marked complete.
        Assert.True(answered);
        Assert.False(reshown);
        Assert.False(failing.IsComplete);
    }
}
