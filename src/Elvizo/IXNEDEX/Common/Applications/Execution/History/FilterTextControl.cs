/*
 * A user control that wraps one Infragistics text editor and exposes its text as FilterText, with
 * layout taken from designer resources.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace Elvizo.IXNEDEX.Common.Applications.Execution.History
{
    public class FilterTextControl : UserControl
    {
        private IContainer components;
        private UltraTextEditor filterTextEditor;

        /// <summary>
        /// Passes straight through to the editor, with no stored copy, so it always reflects the
        /// current typed text.
        /// </summary>
        public string FilterText
        {
            get { return this.filterTextEditor.Text; }
            set { this.filterTextEditor.Text = value; }
        }

        public FilterTextControl()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed cleanup disposes designer components.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterTextControl));
            this.filterTextEditor = new UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.filterTextEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // filterTextEditor
            // 
            resources.ApplyResources(this.filterTextEditor, "filterTextEditor");
            this.filterTextEditor.MinimumSize = new System.Drawing.Size(150, 21);
            this.filterTextEditor.Name = "filterTextEditor";
            // 
            // $this
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.filterTextEditor);
            this.MinimumSize = new System.Drawing.Size(180, 21);
            this.Name = "FilterTextControl";
            ((System.ComponentModel.ISupportInitialize)(this.filterTextEditor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
