/*
 * Shows one status row for each selected migration item that has work to do, and drives the
 * separate ProgressBar dialog that performs the run. At construction, InitMigrationItems walks
 * MigrationSettings.Instance.SettingData and counts the valid, visible processes in each selected
 * group's selected entries. For each group with work it adds a name label with a "(0/total)"
 * counter and a hidden done label, and stores the pair under the group name. When the form is
 * shown, it hands UpdateProgressStatus to the ProgressBar as a callback and opens that dialog over
 * itself, so each report rewrites the matching counter and, at completion, reveals the done label.
 */
namespace Autodesk.Ace.AceMigrationUtil
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;
    using Autodesk.Ace.AceMigrationUtil.Properties;

    /// <summary>
    /// ProgressDlg Class.
    /// </summary>
    public class ProgressDlg : Form
    {
        /// <summary>
        /// Defines the variable of m_migrationLabelTable.
        /// </summary>
        private Hashtable m_migrationLabelTable;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// progressBar instance.
        /// </summary>
        private ProgressBar progressBar = new ProgressBar();

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressDlg"/> ProgressDlg Class.
        /// </summary>
        public ProgressDlg()
        {
            // InitializeComponent must run first, because InitMigrationItems adds its labels to
            // the form's Controls.
            this.InitializeComponent();
            this.InitMigrationItems();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles event of ProgressDlg_Shown.
        /// </summary>
        /// <param name="sender">The sender object of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void ProgressDlg_Shown(object sender, System.EventArgs e)
        {
            // The callback is assigned before ShowDialog so the ProgressBar can report from its
            // first step, and ShowDialog blocks this handler until the ProgressBar closes.
            this.progressBar.m_UpdateStatus = new ProgressBar.UpdateLabelStatus(this.UpdateProgressStatus);
            this.progressBar.ShowDialog(this);
        }

        /// <summary>
        /// Initialize the migration items.
        /// </summary>
        private void InitMigrationItems()
        {
            // The table is keyed by group name, and each value is a two-item List<Label> holding
            // the counter label and then the done label, an order that UpdateProgressStatus relies
            // on.
            this.m_migrationLabelTable = new Hashtable();

            // Initial process status content
            int locationTop = 20;
            Label label = null;
            Label labelDone = null;
            List<Label> labelPair = null;

            IDictionaryEnumerator enumerator = MigrationSettings.Instance.SettingData.GetEnumerator();
            while (enumerator.MoveNext())
            {
                EntriesInfo enties = enumerator.Value as EntriesInfo;
                // Unselected groups, and values that are not EntriesInfo, get no row.
                if (enties != null && enties.selected)
                {
                    int processCount = 0;
                    IDictionaryEnumerator dicEnumerator = enties.entryData.GetEnumerator();
                    while (dicEnumerator.MoveNext())
                    {
                        EntryInfo entry = dicEnumerator.Value as EntryInfo;
                        if (entry != null && entry.selected)
                        {
                            if (entry.processes.Count == 0)
                            {
                                continue;
                            }

                            foreach (FileProcess subItem in entry.processes)
                            {
                                // This is the same valid-and-visible filter that ReviewDlg uses to
                                // list processes, so the total matches what the user reviewed.
                                if (subItem != null && subItem.IsValid && subItem.Visible)
                                {
                                    processCount++;
                                }
                            }
                        }
                    }

                    // A group with no countable process gets no row and no table entry, so later
                    // reports for that group find no label.
                    if (processCount == 0)
                    {
                        continue;
                    }

                    label = new Label();
                    label.Text = string.Format(CultureInfo.CurrentCulture, "{0} (0/{1})", Common.GetElementName(enties.name), processCount);
                    // Rows start at top 20 and step down by 25, so the third row sits at 70, and
                    // the done label shares the row at x 300.
                    label.Left = 20;
                    label.Top = locationTop;
                    label.Width = 275;
                    label.AutoEllipsis = true;
                    labelDone = new Label();
                    labelDone.Text = Resources.IDS_LABEL_DONE;
                    labelDone.Left = 300;
                    labelDone.Top = label.Top;
                    labelDone.Visible = false;
                    labelPair = new List<Label>();
                    labelPair.Add(label);
                    labelPair.Add(labelDone);
                    // Hashtable.Add throws if the same group name is added twice.
                    this.m_migrationLabelTable.Add(enties.name, labelPair);

                    this.Controls.Add(label);
                    this.Controls.Add(labelDone);

                    locationTop = locationTop + 25;
                }
            }
        }

        /// <summary>
        /// Updates progress status.
        /// </summary>
        /// <param name="migrationItemName">The migration item name.</param>
        /// <param name="completeProcessNumber">The number of completed processes.</param>
        /// <param name="processCount">The processes count.</param>
        private void UpdateProgressStatus(string migrationItemName, int completeProcessNumber, int processCount)
        {
            try
            {
                // An unknown name gives null here and the next line throws, which the catch
                // reports through TaskDlg.ShowDialog.
                List<Label> labelpair = (List<Label>)this.m_migrationLabelTable[migrationItemName];
                Label label = labelpair[0];
                label.Text = string.Format(CultureInfo.CurrentCulture, "{0} ({1}/{2})", Common.GetElementName(migrationItemName), completeProcessNumber, processCount);

                // Only an exact match marks completion, so a count that passes the total leaves
                // the done label hidden.
                if (completeProcessNumber == processCount)
                {
                    Label labelDone = labelpair[1];
                    labelDone.Visible = true;

                    // Adds one dot for each unit between the name length and the label width, so a
                    // 15-character name on a 275-wide label gets 260 dots, and AutoEllipsis clips
                    // the overflow.
                    for (int i = migrationItemName.Length; i < label.Width; ++i)
                    {
                        label.Text += ".";
                    }
                }

                // Repaints at once so the new text shows while the ProgressBar dialog is running.
                this.Refresh();
            }
            catch (Exception ex)
            {
                TaskDlg.ShowDialog(this, ex.Message);
            }
        }

        /// <summary>
        /// Required method for designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgressDlg));
            this.SuspendLayout();

            // ProgressDlg
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDlg";
            this.ShowInTaskbar = false;
            this.Shown += new EventHandler(this.ProgressDlg_Shown);
            this.ResumeLayout(false);
        }
    }
}
