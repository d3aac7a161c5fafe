/*
 * Presents a read-only summary of the migration about to run, and lets the user save the settings,
 * open help, accept or cancel. The constructor fills the text box from
 * MigrationSettings.Instance.SettingData by walking the selected groups and their selected
 * entries. Under a bold group heading it lists each valid, visible process with its copy or merge
 * option, overwrite flag, source and destination. While listing, it writes a display string into
 * each listed process's Status, so opening this dialog changes those settings objects. OK returns
 * DialogResult.OK, Cancel and Escape go through cancelButton_Click, and F1 opens the help topic.
 */
namespace Autodesk.Ace.AceMigrationUtil
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using Autodesk.Ace.AceMigrationUtil.Properties;
    using Application = Autodesk.AutoCAD.ApplicationServices.Application;
    using SaveFileDialog = Autodesk.AutoCAD.Windows.SaveFileDialog;

    /// <summary>
    /// ReviewDlg Class.
    /// </summary>
    public class ReviewDlg : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The tip label.
        /// </summary>
        private Label tipLabel;

        /// <summary>
        /// The save as button.
        /// </summary>
        private Button saveAsButton;

        /// <summary>
        /// The OK button.
        /// </summary>
        private Button okButton;

        /// <summary>
        /// The cancel button.
        /// </summary>
        private Button cancelButton;

        /// <summary>
        /// The help button.
        /// </summary>
        private Button helpButton;

        /// <summary>
        /// The review text box.
        /// </summary>
        private RichTextBox reviewTextBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReviewDlg"/> ReviewDlg Class.
        /// </summary>
        public ReviewDlg()
        {
            // The text box must exist before InitTextBoxValue appends to it.
            this.InitializeComponent();
            this.InitTextBoxValue();
        }

        /// <summary>
        /// Key event process method.
        /// </summary>
        /// <param name="m">The key information.</param>
        /// <param name="k">The key code.</param>
        /// <returns>Return false if change nothing.</returns>
        protected override bool ProcessCmdKey(ref Message m, Keys k)
        {
            // WM_KEYDOWN or WM_SYSKEYDOWN
            if (m.Msg == 0x0100 || m.Msg == 0x0104)
            {
                // Returning true marks the key as handled so it is not processed further.
                if (k == Keys.F1)
                {
                    this.helpButton_Click(this, EventArgs.Empty);
                    return true;
                }
                else if (k == Keys.Escape)
                {
                    // Escape closes the form directly instead of going through the cancel button.
                    this.cancelButton_Click(this, EventArgs.Empty);
                    return true;
                }
            }

            // Other keys, and messages that are not key-down, fall through to normal handling.
            return base.ProcessCmdKey(ref m, k);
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
        /// InitTextBoxValue method.
        /// </summary>
        private void InitTextBoxValue()
        {
            IDictionaryEnumerator enumerator = MigrationSettings.Instance.SettingData.GetEnumerator();
            while (enumerator.MoveNext())
            {
                EntriesInfo enties = enumerator.Value as EntriesInfo;
                if (enties != null && enties.selected)
                {
                    // The flag is reset for each group so the heading is written once, just before
                    // the group's first listed process, and a group with nothing to list gets no
                    // heading.
                    bool titleContentFlag = true;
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

                            foreach (FileProcess process in entry.processes)
                            {
                                if (process != null && process.IsValid && process.Visible)
                                {
                                    if (titleContentFlag)
                                    {
                                        string title = string.Format(CultureInfo.CurrentCulture, Resources.IDS_MIGRATION_ITEM, Common.GetElementName(enties.name));
                                        // The bold font applies to the heading appended next, and
                                        // the following line restores the control's own font so
                                        // the process lines stay regular.
                                        this.reviewTextBox.SelectionFont = new Font(this.reviewTextBox.Font.FontFamily, this.reviewTextBox.Font.Size, FontStyle.Bold);
                                        this.reviewTextBox.AppendText(string.Format(CultureInfo.CurrentCulture, "{0}\r\n\r\n", title));
                                        this.reviewTextBox.SelectionFont = this.reviewTextBox.Font;
                                        titleContentFlag = false;
                                    }

                                    // Status is overwritten on the shared process object, not only
                                    // displayed here.
                                    process.Status = string.Empty;
                                    // The option is compared with the key text itself, and any
                                    // other value is shown as merge.
                                    if (process.CopyMergeOption.Equals("IDS_OPTION_COPY"))
                                    {
                                        process.Status = Resources.IDS_OPTION_COPY;
                                    }
                                    else
                                    {
                                        process.Status = Resources.IDS_OPTION_MERGE;
                                    }

                                    if (process.Overwrite)
                                    {
                                        // This gives, for example, the copy text followed by " / "
                                        // and then the overwrite text.
                                        process.Status = process.Status + " / " + Resources.IDS_OPTION_OVERWRITE;
                                    }

                                    // Each process block has three lines (status, source and
                                    // destination) with a blank line after the destination.
                                    string status = string.Format(CultureInfo.CurrentCulture, Resources.IDS_PROCESS_STATUS, process.Status);
                                    this.reviewTextBox.AppendText(string.Format(CultureInfo.CurrentCulture, "{0}\r\n", status));

                                    string source = string.Format(CultureInfo.CurrentCulture, Resources.IDS_PROCESS_SOURCE, process.Source);
                                    this.reviewTextBox.AppendText(string.Format(CultureInfo.CurrentCulture, "{0}\r\n", source));

                                    string dest = string.Format(CultureInfo.CurrentCulture, Resources.IDS_PROCESS_DESTINATION, process.Destination);
                                    this.reviewTextBox.AppendText(string.Format(CultureInfo.CurrentCulture, "{0}\r\n\r\n", dest));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles event of cancelButton_Click.
        /// </summary>
        /// <param name="sender">The sender object of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // Escape also reaches this through ProcessCmdKey, while a button click already carries
            // the button's DialogResult.Cancel.
            this.Close();
        }

        /// <summary>
        /// Handles event of saveAsButton_Click.
        /// </summary>
        /// <param name="sender">The sender object of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void saveAsButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Opens the AutoCAD save dialog in the product's user folder with the default
                // extension "migr" and the AllowAnyExtension flag.
                SaveFileDialog.SaveFileDialogFlags flags = SaveFileDialog.SaveFileDialogFlags.AllowAnyExtension;
                SaveFileDialog saveFileDlg = new SaveFileDialog(Resources.IDS_SAVE_SETTINGS_FILE, ProductInfo.CurrentProductInfo.userDir, "migr", string.Empty, flags);
                if (DialogResult.OK == saveFileDlg.ShowDialog())
                {
                    // The current settings are written to the chosen file, and a cancelled dialog
                    // writes nothing.
                    MigrationSettings.Instance.SaveSettingsToFile(saveFileDlg.Filename);
                }
            }
            catch (Exception ex)
            {
                // Failures from the dialog or from the save are shown in a message, and the review
                // dialog stays open.
                TaskDlg.ShowDialog(this, ex.Message);
            }
        }

        /// <summary>
        /// Handles event of helpButton_Click.
        /// </summary>
        /// <param name="sender">The sender object of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void helpButton_Click(object sender, EventArgs e)
        {
            // Opens the migration_review_dialog topic in the help file named by
            // Common.ACEHELPFILENAME, and F1 reaches this method through ProcessCmdKey.
            Application.InvokeHelp(Common.ACEHELPFILENAME, "migration_review_dialog");
        }

        /// <summary>
        /// Required method for designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReviewDlg));
            this.tipLabel = new Label();
            this.saveAsButton = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.helpButton = new Button();
            this.reviewTextBox = new RichTextBox();
            this.SuspendLayout();

            // tipLabel
            resources.ApplyResources(this.tipLabel, "tipLabel");
            this.tipLabel.Name = "tipLabel";

            // saveAsButton
            resources.ApplyResources(this.saveAsButton, "saveAsButton");
            this.saveAsButton.Name = "saveAsButton";
            this.saveAsButton.UseVisualStyleBackColor = true;
            this.saveAsButton.Click += new EventHandler(this.saveAsButton_Click);

            // okButton
            this.okButton.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;

            // cancelButton
            this.cancelButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);

            // helpButton
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new EventHandler(this.helpButton_Click);

            // reviewTextBox
            resources.ApplyResources(this.reviewTextBox, "reviewTextBox");
            this.reviewTextBox.Name = "reviewTextBox";
            this.reviewTextBox.ReadOnly = true;

            // ReviewDlg
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.reviewTextBox);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.saveAsButton);
            this.Controls.Add(this.tipLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReviewDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
