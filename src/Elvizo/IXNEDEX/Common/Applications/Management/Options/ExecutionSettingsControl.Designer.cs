using System.ComponentModel;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Options
{
    partial class ExecutionSettingsControl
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExecutionSettingsControl));
            refreshIntervalNumericEditor = new Elvizo.IXNEDEX.Controls.NumericEditor();
            descriptionLabel = new Elvizo.IXNEDEX.Controls.Label();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(refreshIntervalNumericEditor)).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // refreshIntervalNumericEditor
            // 
            resources.ApplyResources(refreshIntervalNumericEditor, "refreshIntervalNumericEditor");
            refreshIntervalNumericEditor.MaskInput = "nnnn";
            refreshIntervalNumericEditor.MaxValue = 1000;
            refreshIntervalNumericEditor.MinimumSize = new System.Drawing.Size(68, 21);
            refreshIntervalNumericEditor.MinValue = 0;
            refreshIntervalNumericEditor.Name = "refreshIntervalNumericEditor";
            refreshIntervalNumericEditor.NullText = "0";
            refreshIntervalNumericEditor.PromptChar = ' ';
            refreshIntervalNumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            toolTip1.SetToolTip(refreshIntervalNumericEditor, resources.GetString("refreshIntervalNumericEditor.ToolTip"));
            refreshIntervalNumericEditor.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            refreshIntervalNumericEditor.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // descriptionLabel
            // 
            resources.ApplyResources(descriptionLabel, "descriptionLabel");
            descriptionLabel.MinimumSize = new System.Drawing.Size(253, 20);
            descriptionLabel.Name = "descriptionLabel";
            toolTip1.SetToolTip(descriptionLabel, resources.GetString("descriptionLabel.ToolTip"));
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(descriptionLabel, 0, 0);
            tableLayoutPanel1.Controls.Add(refreshIntervalNumericEditor, 1, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ExecutionSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanel1);
            Name = "ExecutionSettingsControl";
            ((System.ComponentModel.ISupportInitialize)(refreshIntervalNumericEditor)).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Elvizo.IXNEDEX.Controls.NumericEditor refreshIntervalNumericEditor;
        private Elvizo.IXNEDEX.Controls.Label descriptionLabel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
