namespace Elvizo.IXNEDEX.Common.Applications.Management.Help
{
    partial class ManageHelpSettingsControl
    {
        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageHelpSettingsControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.webHelpRadioButton = new System.Windows.Forms.RadioButton();
            this.localHelpRadioButton = new System.Windows.Forms.RadioButton();
            this.webHelpDescriptionLabel = new System.Windows.Forms.Label();
            this.localHelpDescriptionLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.webHelpRadioButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.localHelpRadioButton, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.webHelpDescriptionLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.localHelpDescriptionLabel, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // webHelpRadioButton
            // 
            resources.ApplyResources(this.webHelpRadioButton, "webHelpRadioButton");
            this.webHelpRadioButton.Checked = true;
            this.webHelpRadioButton.Name = "webHelpRadioButton";
            this.webHelpRadioButton.TabStop = true;
            this.webHelpRadioButton.UseVisualStyleBackColor = true;
            // 
            // localHelpRadioButton
            // 
            resources.ApplyResources(this.localHelpRadioButton, "localHelpRadioButton");
            this.localHelpRadioButton.Name = "localHelpRadioButton";
            this.localHelpRadioButton.UseVisualStyleBackColor = true;
            // 
            // webHelpDescriptionLabel
            // 
            resources.ApplyResources(this.webHelpDescriptionLabel, "webHelpDescriptionLabel");
            this.webHelpDescriptionLabel.Name = "webHelpDescriptionLabel";
            // 
            // localHelpDescriptionLabel
            // 
            resources.ApplyResources(this.localHelpDescriptionLabel, "localHelpDescriptionLabel");
            this.localHelpDescriptionLabel.Name = "localHelpDescriptionLabel";
            // 
            // ManageHelpSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ManageHelpSettingsControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton webHelpRadioButton;
        private System.Windows.Forms.RadioButton localHelpRadioButton;
        private System.Windows.Forms.Label webHelpDescriptionLabel;
        private System.Windows.Forms.Label localHelpDescriptionLabel;
    }
}
