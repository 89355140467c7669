using System;

using Infragistics.Win.UltraWinDock;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.SAL.Services;
using Elvizo.IXNEDEX.Managers.Naming;

using Elvizo.ESDCommonUI;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Flows;
using Elvizo.IXNEDEX.Flows.FlowAccess;

using Elvizo.IXNEDEX.Common.Applications.Editing.Versioning;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties;
using Elvizo.IXNEDEX.SAL.DataTypes;

using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation;

namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
    /// <summary>
    /// One open flow: its UI, its controller, its dirty state and the flow-level commands.
    /// </summary>
    public interface IEditingContext : IDisposable, IVersionEditingContext
    {
        /// <summary>
        /// The event mediator for publishing events to all client components.
        /// </summary>
        IEventMediator EventMediator
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps its own Dirty and DirtyType; how these relate to the properties here is set by the
        /// implementation.
        /// </summary>
        IFlowEditingContextState ContextState
        {
            get;
        }

        CommonEditorDialogFactory CommonEditorDialogFactory
        {
            get;
            set;
        }

        IFlowUIContainer UIContainer
        {
            get;
        }

        IFlowController FlowController
        {
            get;
        }

        IFlowManager FlowManager
        {
            get;
        }

        string FlowID
        {
            get;
            set;
        }

        bool NewFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Dirty flag
        /// </summary>
        bool Dirty
        {
            get;
            set;
        }

        /// <summary>
        /// The type(s) of dirtyness
        /// </summary>
        ChangeTypes DirtyType
        {
            get;
            set;
        }

        /// <summary>
        /// Validates the flow.
        /// </summary>
        /// <returns></returns>
        bool Validate(bool showVerifyOkDialog);

        /// <summary>
        /// Validates a flow and select a node if the path is not an empty string.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        bool Validate(bool showVerifyOkDialog, string path);

        /// <summary>
        /// Runs the flow 
        /// </summary>
        /// <returns>RunResult of the flow run</returns>
        RunResults Run();

        /// <summary>
        /// Handles the OnGainedFocus event.
        /// </summary>
        void OnGainedFocus();

        /// <summary>
        /// Retrieves the flow properties.
        /// </summary>
        /// <returns></returns>
        IFlowProperties GetFlowProperties();

        /// <summary>
        /// Opens the notifications dialog
        /// </summary>
        void EditNotifications();

        /// <summary>
        /// Opens the web services options dialog
        /// </summary>
        void EditWebServiceOptions();

        /// <summary>
        /// Export
        /// </summary>
        void Export();
       
        /// <summary>
        /// Public property to access deleting flag 
        /// </summary>
        bool Deleting { get; set; }

        /// <summary>
        /// Sets the analysis control pane.
        /// </summary>
        DockablePaneBase AnalysisControlPane
        {
            // Write-only. The context is handed the dock panes and never gives them back.
            set;
        }

        DockablePaneBase InspectControlPane
        {
            set;
        }

        DockablePaneBase ValidateControlPane
        {
            set;
        }

        /// <summary>
        /// Creates a new IFlowDefinition
        /// </summary>
        /// <returns></returns>
        IFlowDefinition ToFlowDefinition();

        /// <summary>
        /// Updates the proper canvas nodes with alert or error symbols depending 
        /// on the message type, node id and level.
        /// </summary>
        /// <param name="validationResults"></param>
        void UpdateVisualCue(FlowValidationResults validationResults);

        /// <summary>
        /// Selects a node by name
        /// </summary>
        /// <param name="label"></param>
        void SelectNode(string label);

        /// <summary>
        /// Gets the selection view model for a node based on the node name
        /// </summary>
        void ShowSelectNodeView(string label);
    }

    
}
