using System;
using System.Windows.Forms;
using Common.Applications.Analysis.Interfaces;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis
{
    /// <summary>
    /// A tool's tab in the Analysis pane: its control, title and key; tells of a title or image
    /// change, a help request and its closing.
    /// </summary>
    public class AnalysisControlImpl : IAnalysisControl
    {
        private string title;

        public AnalysisControlImpl(Control control, string title, string toolKey)
        {
            Control = control;
            this.title = title;
            ToolKey = toolKey;
        }

        public event EventHandler HelpRequested;
        public event EventHandler Closing;
        public event EventHandler TitleChanged;
        public event EventHandler ImageChanged;

        public Control Control { get; private set; }

        public string ToolKey { get; private set; }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                TitleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The tab's icon: the Analysis pane's.</summary>
        public string ImageName
        {
            get { return "table_view.png"; }
        }

        /// <summary>The tab is closing: its tool is let go.</summary>
        public void Close()
        {
            Closing?.Invoke(this, EventArgs.Empty);
        }

        public void OnHelpRequested(object sender, HelpEventArgs e)
        {
            HelpRequested?.Invoke(this, e);
        }
    }
}
