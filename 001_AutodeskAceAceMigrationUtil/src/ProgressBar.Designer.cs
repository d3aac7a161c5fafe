namespace Autodesk.Ace.AceMigrationUtil
{
    public partial class ProgressBar
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar processProgressBar;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label toLabel;
        private System.Windows.Forms.Label fromLabel;
        private System.Windows.Forms.Label itemLabel;
        private System.Windows.Forms.Label fromFileLabel;
        private System.Windows.Forms.Label itemsProgressLabel;
        private System.Windows.Forms.Label toFileLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressBar));
            this.processProgressBar = new System.Windows.Forms.ProgressBar();
            this.cancelButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toLabel = new System.Windows.Forms.Label();
            this.fromLabel = new System.Windows.Forms.Label();
            this.itemLabel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toFileLabel = new System.Windows.Forms.Label();
            this.fromFileLabel = new System.Windows.Forms.Label();
            this.itemsProgressLabel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // processProgressBar
            // 
            resources.ApplyResources(this.processProgressBar, "processProgressBar");
            this.processProgressBar.Maximum = 1000;
            this.processProgressBar.Name = "processProgressBar";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toLabel);
            this.panel1.Controls.Add(this.fromLabel);
            this.panel1.Controls.Add(this.itemLabel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // toLabel
            // 
            resources.ApplyResources(this.toLabel, "toLabel");
            this.toLabel.Name = "toLabel";
            // 
            // fromLabel
            // 
            resources.ApplyResources(this.fromLabel, "fromLabel");
            this.fromLabel.Name = "fromLabel";
            // 
            // itemLabel
            // 
            resources.ApplyResources(this.itemLabel, "itemLabel");
            this.itemLabel.Name = "itemLabel";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.toFileLabel);
            this.panel2.Controls.Add(this.fromFileLabel);
            this.panel2.Controls.Add(this.itemsProgressLabel);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // toFileLabel
            // 
            resources.ApplyResources(this.toFileLabel, "toFileLabel");
            this.toFileLabel.Name = "toFileLabel";
            // 
            // fromFileLabel
            // 
            resources.ApplyResources(this.fromFileLabel, "fromFileLabel");
            this.fromFileLabel.Name = "fromFileLabel";
            // 
            // itemsProgressLabel
            // 
            resources.ApplyResources(this.itemsProgressLabel, "itemsProgressLabel");
            this.itemsProgressLabel.Name = "itemsProgressLabel";
            // 
            // ProgressBar
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.processProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressBar";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.ProgressBar_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
