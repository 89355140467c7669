namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties
{
    partial class PropertiesViewer
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            log.Debug("Disposing");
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesViewer));
            this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.modifiedDateValue = new System.Windows.Forms.Label();
            this.modifiedDateLabel = new System.Windows.Forms.Label();
            this.modifiedByValue = new System.Windows.Forms.Label();
            this.modifiedByLabel = new System.Windows.Forms.Label();
            this.createdDateValue = new System.Windows.Forms.Label();
            this.createdDateLabel = new System.Windows.Forms.Label();
            this.createdByValue = new System.Windows.Forms.Label();
            this.createdByLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.versionValue = new System.Windows.Forms.TextBox();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutPanel
            // 
            resources.ApplyResources(this.layoutPanel, "layoutPanel");
            this.layoutPanel.Controls.Add(this.modifiedDateValue, 1, 4);
            this.layoutPanel.Controls.Add(this.modifiedDateLabel, 0, 4);
            this.layoutPanel.Controls.Add(this.modifiedByValue, 1, 3);
            this.layoutPanel.Controls.Add(this.modifiedByLabel, 0, 3);
            this.layoutPanel.Controls.Add(this.createdDateValue, 1, 2);
            this.layoutPanel.Controls.Add(this.createdDateLabel, 0, 2);
            this.layoutPanel.Controls.Add(this.createdByValue, 1, 1);
            this.layoutPanel.Controls.Add(this.createdByLabel, 0, 1);
            this.layoutPanel.Controls.Add(this.versionLabel, 0, 0);
            this.layoutPanel.Controls.Add(this.versionValue, 1, 0);
            this.layoutPanel.MinimumSize = new System.Drawing.Size(0, 19);
            this.layoutPanel.Name = "layoutPanel";
            // 
            // modifiedDateValue
            // 
            resources.ApplyResources(this.modifiedDateValue, "modifiedDateValue");
            this.modifiedDateValue.MinimumSize = new System.Drawing.Size(0, 19);
            this.modifiedDateValue.Name = "modifiedDateValue";
            // 
            // modifiedDateLabel
            // 
            resources.ApplyResources(this.modifiedDateLabel, "modifiedDateLabel");
            this.modifiedDateLabel.MinimumSize = new System.Drawing.Size(0, 19);
            this.modifiedDateLabel.Name = "modifiedDateLabel";
            // 
            // modifiedByValue
            // 
            resources.ApplyResources(this.modifiedByValue, "modifiedByValue");
            this.modifiedByValue.MinimumSize = new System.Drawing.Size(0, 19);
            this.modifiedByValue.Name = "modifiedByValue";
            // 
            // modifiedByLabel
            // 
            resources.ApplyResources(this.modifiedByLabel, "modifiedByLabel");
            this.modifiedByLabel.MinimumSize = new System.Drawing.Size(0, 19);
            this.modifiedByLabel.Name = "modifiedByLabel";
            // 
            // createdDateValue
            // 
            resources.ApplyResources(this.createdDateValue, "createdDateValue");
            this.createdDateValue.MinimumSize = new System.Drawing.Size(0, 19);
            this.createdDateValue.Name = "createdDateValue";
            // 
            // createdDateLabel
            // 
            resources.ApplyResources(this.createdDateLabel, "createdDateLabel");
            this.createdDateLabel.MinimumSize = new System.Drawing.Size(0, 19);
            this.createdDateLabel.Name = "createdDateLabel";
            // 
            // createdByValue
            // 
            resources.ApplyResources(this.createdByValue, "createdByValue");
            this.createdByValue.MinimumSize = new System.Drawing.Size(0, 19);
            this.createdByValue.Name = "createdByValue";
            // 
            // createdByLabel
            // 
            resources.ApplyResources(this.createdByLabel, "createdByLabel");
            this.createdByLabel.MinimumSize = new System.Drawing.Size(0, 19);
            this.createdByLabel.Name = "createdByLabel";
            // 
            // versionLabel
            // 
            resources.ApplyResources(this.versionLabel, "versionLabel");
            this.versionLabel.Name = "versionLabel";
            // 
            // versionValue
            // 
            resources.ApplyResources(this.versionValue, "versionValue");
            this.versionValue.Name = "versionValue";
            this.versionValue.TextChanged += new System.EventHandler(this.OnVersionValueTextChanged);
            // 
            // PropertiesViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.layoutPanel);
            this.MinimumSize = new System.Drawing.Size(386, 168);
            this.Name = "PropertiesViewer";
            this.Load += new System.EventHandler(this.OnLoad);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel layoutPanel;
        private System.Windows.Forms.Label modifiedDateValue;
        private System.Windows.Forms.Label modifiedDateLabel;
        private System.Windows.Forms.Label modifiedByValue;
        private System.Windows.Forms.Label modifiedByLabel;
        private System.Windows.Forms.Label createdDateValue;
        private System.Windows.Forms.Label createdDateLabel;
        private System.Windows.Forms.Label createdByValue;
        private System.Windows.Forms.Label createdByLabel;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.TextBox versionValue;
    }
}
