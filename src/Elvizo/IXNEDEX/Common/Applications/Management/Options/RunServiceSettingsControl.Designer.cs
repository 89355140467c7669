namespace Elvizo.IXNEDEX.Common.Applications.Management.Options
{
    partial class RunServiceSettingsControl
    {
        #region Windows Form Designer generated code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunServiceSettingsControl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.buttonManageDelimiter = new System.Windows.Forms.Button();
            this.timeoutNumericEditor = new Elvizo.IXNEDEX.Controls.NumericEditor();
            this.timeoutLabel = new Elvizo.IXNEDEX.Controls.Label();
            this.delimiterComboBox = new Elvizo.IXNEDEX.Controls.ComboBox();
            this.delimiterLabel = new Elvizo.IXNEDEX.Controls.Label();
            this.maxRows = new Elvizo.IXNEDEX.Controls.NumericEditor();
            this.maxRowsLabel = new Elvizo.IXNEDEX.Controls.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutNumericEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.delimiterComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxRows)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonManageDelimiter
            // 
            resources.ApplyResources(this.buttonManageDelimiter, "buttonManageDelimiter");
            this.buttonManageDelimiter.MinimumSize = new System.Drawing.Size(24, 21);
            this.buttonManageDelimiter.Name = "buttonManageDelimiter";
            this.buttonManageDelimiter.UseVisualStyleBackColor = true;
            this.buttonManageDelimiter.Click += new System.EventHandler(this.buttonManageDelimiter_Click);
            // 
            // timeoutNumericEditor
            // 
            resources.ApplyResources(this.timeoutNumericEditor, "timeoutNumericEditor");
            this.timeoutNumericEditor.MaxValue = 999999;
            this.timeoutNumericEditor.MinimumSize = new System.Drawing.Size(144, 20);
            this.timeoutNumericEditor.MinValue = 1;
            this.timeoutNumericEditor.Name = "timeoutNumericEditor";
            this.timeoutNumericEditor.PromptChar = ' ';
            this.timeoutNumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.timeoutNumericEditor.UseFlatMode = Infragistics.Win.DefaultableBoolean.False; 
            this.timeoutNumericEditor.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // timeoutLabel
            // 
            resources.ApplyResources(this.timeoutLabel, "timeoutLabel");
            this.timeoutLabel.Name = "timeoutLabel";
            // 
            // delimiterComboBox
            // 
            resources.ApplyResources(this.delimiterComboBox, "delimiterComboBox");
            this.delimiterComboBox.DisplayGridLines = false;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            this.delimiterComboBox.DisplayLayout.Appearance = appearance1;
            this.delimiterComboBox.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.Window;
            this.delimiterComboBox.DisplayLayout.Override.CellAppearance = appearance2;
            appearance3.BorderColor = System.Drawing.SystemColors.Window;
            this.delimiterComboBox.DisplayLayout.Override.RowAppearance = appearance3;
            this.delimiterComboBox.DisplayLayout.Override.TipStyleCell = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
            this.delimiterComboBox.DisplayLayout.Override.TipStyleScroll = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
            this.delimiterComboBox.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.delimiterComboBox.MinimumSize = new System.Drawing.Size(144, 20);
            this.delimiterComboBox.Name = "delimiterComboBox";
            this.delimiterComboBox.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.delimiterComboBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // delimiterLabel
            // 
            resources.ApplyResources(this.delimiterLabel, "delimiterLabel");
            this.delimiterLabel.Name = "delimiterLabel";
            // 
            // maxRows
            // 
            resources.ApplyResources(this.maxRows, "maxRows");
            this.maxRows.FormatString = "";
            this.maxRows.MaskClipMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            this.maxRows.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            this.maxRows.MaskInput = "nnn";
            this.maxRows.MaxValue = 100;
            this.maxRows.MinimumSize = new System.Drawing.Size(144, 20);
            this.maxRows.MinValue = 0;
            this.maxRows.Name = "maxRows";
            this.maxRows.PromptChar = ' ';
            this.maxRows.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.maxRows.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.maxRows.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.maxRows.Value = 100;
            // 
            // maxRowsLabel
            // 
            resources.ApplyResources(this.maxRowsLabel, "maxRowsLabel");
            this.maxRowsLabel.MinimumSize = new System.Drawing.Size(194, 13);
            this.maxRowsLabel.Name = "maxRowsLabel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.maxRowsLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonManageDelimiter, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.delimiterLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.timeoutNumericEditor, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.timeoutLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.delimiterComboBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.maxRows, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // RunServiceSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "RunServiceSettingsControl";
            ((System.ComponentModel.ISupportInitialize)(this.timeoutNumericEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.delimiterComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxRows)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonManageDelimiter;
        private Elvizo.IXNEDEX.Controls.NumericEditor timeoutNumericEditor;
        private Elvizo.IXNEDEX.Controls.Label timeoutLabel;
        private Elvizo.IXNEDEX.Controls.ComboBox delimiterComboBox;
        private Elvizo.IXNEDEX.Controls.Label delimiterLabel;
        private Elvizo.IXNEDEX.Controls.NumericEditor maxRows;
        private Elvizo.IXNEDEX.Controls.Label maxRowsLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
