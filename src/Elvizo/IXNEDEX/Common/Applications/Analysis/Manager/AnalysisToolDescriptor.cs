namespace Elvizo.IXNEDEX.Common.Applications.Analysis.Manager
{
	/// <summary>
	/// Contains the mapping from analysis tool to analysis session control.  Each tool
	/// only maps to one session control.
	/// </summary>
	public class AnalysisToolDescriptor
	{
		string analysisTool;
		public string ToolObjectId 
		{
			get
			{
				return analysisTool;
			}
		}

		string analysisSessionControl;
		public string SessionObjectId 
		{
			get
			{
				return analysisSessionControl;
			}
		}

		/// <summary>
		/// Both arguments are Spring object ids. AnalysisToolsManager.CreateTool resolves them from
		/// the application context.
		/// </summary>
		public AnalysisToolDescriptor(string IAnalysisToolObjectId, string IAnalysisSessionControlObjectId)
		{
			analysisTool = IAnalysisToolObjectId;
			analysisSessionControl = IAnalysisSessionControlObjectId;
		}
	}
}
