namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    partial class ToolboxDocumentTree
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
            this.components = new System.ComponentModel.Container();
            this.ultraTreeDocument = new Elvizo.IXNEDEX.Controls.TreeView();
            this.ultraToolTipManagerDocument = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.tableLayoutPanelDocument = new System.Windows.Forms.TableLayoutPanel();
            this.searchTextBoxHost = new System.Windows.Forms.Integration.ElementHost();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeDocument)).BeginInit();
            this.tableLayoutPanelDocument.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTreeDocument
            // 
            this.ultraTreeDocument.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeDocument.HideSelection = false;
            this.ultraTreeDocument.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ultraTreeDocument.Location = new System.Drawing.Point(3, 24);
            this.ultraTreeDocument.Name = "ultraTreeDocument";
            this.ultraTreeDocument.Size = new System.Drawing.Size(94, 33);
            this.ultraTreeDocument.TabIndex = 0;
            this.ultraTreeDocument.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.ultraTreeDocument.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.ultraTreeDocument.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTreeDocument_AfterSelect);
            this.ultraTreeDocument.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.ultraTreeDocument_MouseEnterElement);
            this.ultraTreeDocument.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraTreeDocument_MouseDoubleClick);
            this.ultraTreeDocument.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraTreeDocument_MouseDown);
            // 
            // ultraToolTipManagerDocument
            // 
            this.ultraToolTipManagerDocument.ContainingControl = this;
            this.ultraToolTipManagerDocument.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
            // 
            // tableLayoutPanelDocument
            // 
            this.tableLayoutPanelDocument.ColumnCount = 1;
            this.tableLayoutPanelDocument.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelDocument.Controls.Add(this.searchTextBoxHost, 0, 0);
            this.tableLayoutPanelDocument.Controls.Add(this.ultraTreeDocument, 0, 1);
            this.tableLayoutPanelDocument.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelDocument.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelDocument.Name = "tableLayoutPanelDocument";
            this.tableLayoutPanelDocument.RowCount = 2;
            this.tableLayoutPanelDocument.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.tableLayoutPanelDocument.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelDocument.Size = new System.Drawing.Size(100, 60);
            this.tableLayoutPanelDocument.TabIndex = 1;
            // 
            // searchTextBoxHost
            // 
            this.searchTextBoxHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.searchTextBoxHost.Location = new System.Drawing.Point(3, 0);
            this.searchTextBoxHost.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.searchTextBoxHost.Name = "searchTextBoxHost";
            this.searchTextBoxHost.Size = new System.Drawing.Size(94, 21);
            this.searchTextBoxHost.TabIndex = 2;
            this.searchTextBoxHost.Child = null;
            // 
            // ToolboxDocumentTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelDocument);
            this.Name = "ToolboxDocumentTree";
            this.Size = new System.Drawing.Size(100, 60);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeDocument)).EndInit();
            this.tableLayoutPanelDocument.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Controls.TreeView ultraTreeDocument;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManagerDocument;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelDocument;
        private System.Windows.Forms.Integration.ElementHost searchTextBoxHost;

    }
}
