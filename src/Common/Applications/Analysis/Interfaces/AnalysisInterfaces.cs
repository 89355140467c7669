using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Infragistics.Win.UltraWinDock;

namespace Common.Applications.Analysis.Interfaces
{
    /// <summary>An analysis tool of the Analysis pane: its control, captions and key, the resources it shows.</summary>
    public interface IAnalysisTool
    {
        IPlugInInterfaceFactory InterfaceFactory { get; set; }

        Control Control { get; }

        string Caption { get; }

        string GroupCaption { get; }

        string Title { get; }

        /// <summary>The key the tool is opened by: its object id in the archive's tool definitions.</summary>
        string ToolKey { get; }

        Image Image { get; }

        string[] ResourceTypes { get; }

        int MaximumResourceBundles { get; }

        void Update(List<IResourceBundle> resourceBundles);

        void UpdateDetails();
    }

    /// <summary>The session part of a tool: chooses the flow or job whose results the tool shows.</summary>
    public interface IAnalysisSessionControl
    {
        IPlugInInterfaceFactory InterfaceFactory { set; }

        IAnalysisTool Tool { set; }

        Control Control { get; }

        void OnOpen();
    }

    /// <summary>A tool's tab in the Analysis pane.</summary>
    public interface IAnalysisControl
    {
        string ToolKey { get; }

        string Title { get; set; }

        string ImageName { get; }

        event System.EventHandler HelpRequested;

        event System.EventHandler Closing;
    }

    /// <summary>The tabs of the Analysis pane.</summary>
    public interface IAnalysisViewController
    {
        IEventMediator EventMediator { get; set; }

        DockablePaneBase DockableControlPane { get; set; }

        IAnalysisControl AddAnalysisControl(Control analysisControl, string title, string toolKey);

        void SelectAnalysisControl(IAnalysisControl analysisControl);
    }

    /// <summary>Opens the analysis tools into the pane and tells them of submitted jobs.</summary>
    public interface IAnalysisToolController
    {
        void OnJobSubmitted(string jobId);

        bool CreateExternalTool(string toolKey);

        void OpenExternalTool(string toolKey, bool isNew);

        DockablePaneBase AnalysisPane { set; }

        IAnalysisViewController AnalysisViewController { get; set; }
    }

    /// <summary>The flow or job whose results the tools show.</summary>
    public interface IAnalysisContext
    {
        string FlowID { get; }

        bool IsJob { get; }
    }

    /// <summary>A resource bundle of a job's results.</summary>
    public interface IResourceBundle
    {
        string JobName { get; }

        string JobId { get; }

        string Name { get; }

        string Type { get; }

        string Source { get; }

        IDictionary LocationMap { get; }

        bool IsBaseline { get; }
    }
}
