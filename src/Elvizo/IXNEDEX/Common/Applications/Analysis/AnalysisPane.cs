/*
 * Defines the bottom-docked shell pane that hosts analysis tabs. It starts hidden, has an empty
 * panel as its content and an icon from ImageManager, and is set up as a tab group.
 */
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Infragistics.Win.UltraWinDock;
using System.Drawing;
using Elvizo.IXNEDEX.Utilities;
using log4net;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis
{
	public class AnalysisPane : DockPane
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AnalysisPane));

		/// <summary>
		/// The public key is passed to the base dock pane, together with the caption and the bottom
		/// dock style.
		/// </summary>
		public const string ANALYSIS_PANE_KEY = "AnalysisDockPane"; 
		private const string ANALYSIS_PANE_CAPTION = "Analysis";
		private const string ANALYSIS_PANE_ICON = "table_view.png";
        public AnalysisPane() : 
			base(ANALYSIS_PANE_KEY, ANALYSIS_PANE_CAPTION, DockStyle.Bottom)
        {
			base.control = new Panel();
			base.image = ImageManager.GetImage(ANALYSIS_PANE_ICON);
			// Keeps the pane at least 200 by 325 pixels.
			base.MinimumSize = new Size(200, 325);
			// The pane is built invisible and is shown only when something else makes it visible.
			base.Visible = false;
            base.IsTabGroup = true;
            log.Debug("Constructed");
		}
		
		/// <summary>
		/// Nothing to do here, because all setup happens in the constructor.
		/// </summary>
		public override void Initialize()
		{
        }
	}
}
