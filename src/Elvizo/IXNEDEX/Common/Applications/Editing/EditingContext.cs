using System;

using Infragistics.Win.UltraWinDock;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;
using Elvizo.IXNEDEX.SAL.Services;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation;
using Elvizo.IXNEDEX.Common.Applications.Editing.Versioning;

namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
  /// <summary>
  /// Base for flow editors: flow identity, dirty state, validation, running, export and docking
  /// panes are left abstract, while the version state is derived here from UIContainer.
  /// </summary>
  public abstract class EditingContext : IEditingContext, IDisposable, IVersionEditingContext
  {
    /// <summary>
    /// The event aggragator
    /// </summary>
    public abstract IEventMediator EventMediator { get; set; }
    
    /// <summary>
    /// Gets the state of the flow editing context.
    /// </summary>
    /// <value>The flow editing context state.</value>
    public abstract IFlowEditingContextState ContextState{ get; }
    
    /// <summary>
    /// Gets the flow controller.
    /// </summary>
    /// <value>The flow controller.</value>
    public abstract IFlowController FlowController { get; }
    
    /// <summary>
    /// Gets the flow manager.
    /// </summary>
    /// <value>The flow manager.</value>
    public abstract IFlowManager FlowManager { get; }
    
    /// <summary>
    /// Gets or sets the ID of the flow being edited.
    /// </summary>
    /// <value>The flow ID.</value>
    public abstract string FlowID { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [new flow].
    /// </summary>
    /// <value><c>true</c> if [new flow]; otherwise, <c>false</c>.</value>
    public abstract bool NewFlow { get; set; }

    /// <summary>
    /// The dirty flag that indicates if the Dataflow has been changed since the last save.
    /// </summary>
    public abstract bool Dirty { get; set; }
    
    /// <summary>
    /// Gets or sets the type of the dirty.
    /// </summary>
    /// <value>The type of the dirty.</value>
    public abstract ChangeTypes DirtyType { get; set; }

    /// <summary>
    /// Gets or sets the common editor dialog factory.
    /// </summary>
    /// <value>The common editor dialog factory.</value>
    public CommonEditorDialogFactory CommonEditorDialogFactory { get; set; }

    /// <summary>
    /// Gets or Sets the UI Container to be used in the Editing of a Flow
    /// </summary>
    public virtual IFlowUIContainer UIContainer { get; protected set; }
    
    /// <summary>
    /// Gets a value indicating whether this instance is deleting.
    /// </summary>
    /// <value><c>true</c> if this instance is deleting; otherwise, <c>false</c>.</value>
    public bool Deleting { get; set; }
    
    /// <summary>
    /// Gets whether or not the UI Container details the Current Working Copy
    /// </summary>
    public bool IsWorkingCopy
    {
      // False when there is no container at all, so "not a working copy" does not imply that a
      // saved version is loaded.
      get { return (UIContainer != null) && UIContainer.Version == null; }
    }

    /// <summary>
    /// Gets the version.
    /// </summary>
    /// <value>The version.</value>
    public VersionHistory Version
    {
      get
      {
        // With no container there is no version; callers get null rather than an exception.
        if (UIContainer == null)
        {
          return null;
        }
        return UIContainer.Version;
      }
    }

    /// <summary>
    /// Validate the Dataflow.
    /// </summary>
    /// <param name="showVerifyOkDialog">true to shows verify ok dialog.</param>
    /// <returns>true if successful.</returns>
    public abstract bool Validate(bool showVerifyOkDialog);

    /// <summary>
    /// Validates the dataflow and the specified path.
    /// </summary>
    /// <param name="showVerifyOkDialog">if set to <c>true</c> displays the verify OK dialog box after validation.</param>
    /// <param name="path">The path.</param>
    /// <returns>true if successful.</returns>
    public abstract bool Validate(bool showVerifyOkDialog, string path);

    /// <summary>
    /// Executes associates the dataflow flow with a service and sets it up for execution.
    /// </summary>
    /// <returns>RunResults object identifies the outcome of running the related flow.</returns>
    public abstract RunResults Run();

    /// <summary>
    /// Called when the Graph/Engine gains focus.
    /// </summary>
    public abstract void OnGainedFocus();

    /// <summary>
    /// Gets the flow properties.
    /// </summary>
    /// <returns>IFlowProperties object holds the property information related to the given flow.</returns>
    public abstract IFlowProperties GetFlowProperties();

    /// <summary>
    /// Edits the notifications.
    /// </summary>
    public abstract void EditNotifications();

    /// <summary>
    /// Edits the web service options.
    /// </summary>
    public abstract void EditWebServiceOptions();

    /// <summary>
    /// Prompts the user with a location to export the flow.
    /// </summary>
    public abstract void Export();

    /// <summary>
    /// Sets the analysis control pane.
    /// </summary>
    /// <value>The analysis control pane.</value>
    public abstract DockablePaneBase AnalysisControlPane { set; }
    
    /// <summary>
    /// Sets the inspect control pane.
    /// </summary>
    /// <value>The inspect control pane.</value>
    public abstract DockablePaneBase InspectControlPane { set; }
    
    /// <summary>
    /// Sets the validate control pane.
    /// </summary>
    /// <value>The validate control pane.</value>
    public abstract DockablePaneBase ValidateControlPane { set; }
    
    /// <summary>
    /// <para>
    /// This method will convert the editors representation of the flow into a SAL based representation of the flow (i.e. FlowDefinition). 
    /// The <see cref="FlowDefinition"/> is a POCO class that contains the necessary infromation in order to instantiate an <see cref="IFlow"/>
    /// object.  This is used to provide the ability for seralization. Thus, the flow can be exported and ultimate transfered to other systems.
    /// </para>
    /// <para>
    /// In turn, the <see cref="IFlow"/> objects, most notably <see cref="IDataflow"/> can be used, interpolated (validation), and even executed. In this case,
    /// the execution the <see cref="IFlow.Invoke"></see> would be used.
    /// </para>
    /// </summary>
    /// <returns>An IFlow representation of the data <see cref="IFlow"/> using the FlowDefinition Data Structure</returns>
    public abstract IFlowDefinition ToFlowDefinition();

    /// <summary>
    /// Updates the state of the visual cue.
    /// </summary>
    /// <param name="validationResults">The validation results.</param>
    public abstract void UpdateVisualCue(FlowValidationResults validationResults);

    /// <summary>
    /// Selects the node from within the editor.
    /// </summary>
    /// <param name="label">The label.</param>
    public abstract void SelectNode(string label);
    
    /// <summary>
    /// Shows the select node view.
    /// </summary>
    /// <param name="label">The label.</param>
    public abstract void ShowSelectNodeView(string label);

    /// <summary>
    /// Performs some cleanup and diposes the instance.
    /// </summary>
    public abstract void Dispose();
  }
}
