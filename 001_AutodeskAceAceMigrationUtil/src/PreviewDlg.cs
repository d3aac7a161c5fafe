/*
 * Shows a read-only, colour-coded preview of text lines for a destination file, in a form that the
 * Done button closes with DialogResult.OK. The constructor builds the controls, appends the file
 * path to the caption through Common.SquishPath, and then fills the rich text box once. Lines
 * tagged as changed show in red and lines tagged as added show in blue, matching the two colour
 * samples beside their captions.
 */
namespace Autodesk.Ace.AceMigrationUtil
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// PreviewDlg Class.
    /// </summary>
    public class PreviewDlg : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The done button.
        /// </summary>
        private Button doneButton;

        /// <summary>
        /// The preview text box.
        /// </summary>
        private RichTextBox previewRichTextBox;

        /// <summary>
        /// Colour sample for changed lines.
        /// </summary>
        private PictureBox pictureBox1;

        /// <summary>
        /// Colour sample for added lines.
        /// </summary>
        private PictureBox pictureBox2;

        /// <summary>
        /// Caption for changed lines.
        /// </summary>
        private Label label1;

        /// <summary>
        /// Caption for added lines.
        /// </summary>
        private Label label2;

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewDlg"/> PreviewDlg Class.
        /// </summary>
        /// <param name="dstFile">The text name.</param>
        /// <param name="previewText">The text content.</param>
        public PreviewDlg(string dstFile, Collection<string> previewText)
        {
            // The controls must exist before the caption and the text box are set below.
            this.InitializeComponent();

            // Squish path
            this.Text = this.Text + " " + Common.SquishPath(dstFile, 60, 38, 22);
            this.SetPreviewTextBox(previewText);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so it can still be null here.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// SetPreviewTextBox method.
        /// </summary>
        /// <param name="previewText">The content of preview.</param>
        private void SetPreviewTextBox(Collection<string> previewText)
        {
            // A null collection leaves the text box empty, but the dialog still opens.
            if (previewText == null)
            {
                return;
            }

            foreach (string text in previewText)
            {
                string content = text;
                // The colour is reset to black for each line so that a previous line's red or blue
                // does not carry over, and RichTextBox gives the next appended text this selection
                // colour.
                this.previewRichTextBox.SelectionColor = Color.Black;

                if (text.Contains("IDS_MERGE_CHANGED_LINE"))
                {
                    // The marker is removed together with its leading space, so "x
                    // IDS_MERGE_CHANGED_LINE" is shown as "x" in red.
                    content = text.Replace(" IDS_MERGE_CHANGED_LINE", string.Empty);
                    this.previewRichTextBox.SelectionColor = Color.Red;
                }

                if (text.Contains("IDS_MERGE_ADDED_LINE"))
                {
                    // This test runs on the original text, so this branch wins when both markers
                    // are present.
                    content = text.Replace(" IDS_MERGE_ADDED_LINE", string.Empty);
                    this.previewRichTextBox.SelectionColor = Color.Blue;
                }

                // Each entry becomes one line ending in CR LF.
                this.previewRichTextBox.AppendText(string.Format(CultureInfo.CurrentCulture, "{0}\r\n", content));
            }
        }

        /// <summary>
        /// Required method for designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PreviewDlg));
            this.doneButton = new Button();
            this.previewRichTextBox = new RichTextBox();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.label1 = new Label();
            this.label2 = new Label();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            ((ISupportInitialize)this.pictureBox2).BeginInit();
            this.SuspendLayout();

            // doneButton
            resources.ApplyResources(this.doneButton, "doneButton");
            this.doneButton.DialogResult = DialogResult.OK;
            this.doneButton.Name = "doneButton";
            this.doneButton.UseVisualStyleBackColor = true;

            // previewRichTextBox
            this.previewRichTextBox.AcceptsTab = true;
            resources.ApplyResources(this.previewRichTextBox, "previewRichTextBox");
            this.previewRichTextBox.Name = "previewRichTextBox";
            this.previewRichTextBox.ReadOnly = true;

            // pictureBox1
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = Color.Red;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;

            // pictureBox2
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.BackColor = Color.Blue;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;

            // label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            // label2
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";

            // PreviewDlg
            this.AcceptButton = this.doneButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.previewRichTextBox);
            this.Controls.Add(this.doneButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreviewDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            ((ISupportInitialize)this.pictureBox1).EndInit();
            ((ISupportInitialize)this.pictureBox2).EndInit();
            this.ResumeLayout(false);
        }
    }
}
