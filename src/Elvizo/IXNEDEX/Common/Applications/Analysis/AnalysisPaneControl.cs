using System;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis
{
    /// <summary>
    /// The Analysis pane's content: a tab per open tool, keyed by the tool's key.
    /// </summary>
    public class AnalysisPaneControl : UserControl
    {
        private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };

        public AnalysisPaneControl()
        {
            tabControl.SelectedIndexChanged += (s, e) => TabChanged?.Invoke(this, EventArgs.Empty);
            // Mono's TabControl selects another tab without telling or showing it when the selected one goes.
            tabControl.ControlRemoved += (s, e) => { if (IsHandleCreated) BeginInvoke((Action)ShowSelectedTab); };
            Controls.Add(tabControl);
        }

        /// <summary>Raised when another tab is selected, or the last one goes.</summary>
        public event EventHandler TabChanged;

        public TabControl TabControl
        {
            get { return tabControl; }
        }

        public TabControl.TabPageCollection TabPages
        {
            get { return tabControl.TabPages; }
        }

        /// <summary>Selects the selected tab again, which shows it and tells of it.</summary>
        private void ShowSelectedTab()
        {
            int selected = tabControl.SelectedIndex;
            tabControl.SelectedIndex = -1;
            tabControl.SelectedIndex = selected;
        }

        /// <summary>F1 asks for help on the selected tool (Mono sends no help message of its own).</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                OnHelpRequested(new HelpEventArgs(MousePosition));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
