using System.ComponentModel;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Options
{
    partial class AdvancedSettingsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedSettingsControl));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.clearCacheLabel = new System.Windows.Forms.Label();
            this.clearCacheButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.clearCacheLabel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.clearCacheButton, 1, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // clearCacheLabel
            // 
            resources.ApplyResources(this.clearCacheLabel, "clearCacheLabel");
            this.clearCacheLabel.MaximumSize = new System.Drawing.Size(300, 0);
            this.clearCacheLabel.MinimumSize = new System.Drawing.Size(295, 78);
            this.clearCacheLabel.Name = "clearCacheLabel";
            // 
            // clearCacheButton
            // 
            resources.ApplyResources(this.clearCacheButton, "clearCacheButton");
            this.clearCacheButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.clearCacheButton.Name = "clearCacheButton";
            this.clearCacheButton.UseVisualStyleBackColor = true;
            this.clearCacheButton.Click += new System.EventHandler(this.clearCacheButton_Click);
            // 
            // AdvancedSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(412, 113);
            this.Name = "AdvancedSettingsControl";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Button clearCacheButton;
        private System.Windows.Forms.Label clearCacheLabel;
    }
}
