using Common.Applications.Analysis.Interfaces;
using Infragistics.Win.UltraWinDock;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis.Dummy
{
	/// <summary>
	/// This is a basic analysis tool controller surrogate class.  It is only meant to be used
	/// as an example of how to create a analysis tool controller class for a tool.  Documentation
	/// as to when the methods on the tool are called can be found in the 
	/// <code>IAnalysisToolController</code> interface.
	/// </summary>
	public class DummyAnalysisToolController : IAnalysisToolController
	{
		private IAnalysisViewController analysisViewController;
		private DockablePaneBase analysisPane;

		/// <summary>
		/// This example monitors no jobs, so no tool ever receives job results through it.
		/// </summary>
		public void OnJobSubmitted(string jobId)
		{
		}

		/// <summary>
		/// Returning false tells the caller that no tool was created, so nothing is docked for this
		/// key.
		/// </summary>
		public bool CreateExternalTool(string toolKey)
		{
			return false;
		}

		public void OpenExternalTool(string toolKey, bool isNew)
		{
		}

		public DockablePaneBase AnalysisPane
		{
			set { this.analysisPane = value; }
		}

		public IAnalysisViewController AnalysisViewController
		{
			get { return this.analysisViewController; }
			set { this.analysisViewController = value; }
		}
	}
}
