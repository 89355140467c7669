/*
 * Manages the windows of open dataflows and answers the shell's events about them. The constructor
 * subscribes handlers through an EventHelper, and most of them act on the active dataflow window.
 * CreateContext builds a DataflowEditingContext from a server definition or an empty flow. Show
 * wraps that context in a DataflowEditorForm that asks to save on close and disposes the context
 * once closed. Save writes the root flow's definition back to the server. Embedded flows get
 * windows of their own, whose contexts point to the root context that is saved for them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.Applications.ED.Events.Versioning;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.WindowManagement;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.Security;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.EmbeddedFlow;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Events;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.UI;
using Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents;
using Elvizo.IXNEDEX.Managers.Help;
using Infragistics.Win.UltraWinDock;
using Elvizo.ESDCommonUI.TypeConversion;
using Elvizo.IXNEDEX.SAL.BaseClient.Shared;
using IValidationResult = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IValidationResult;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Channels;
using Elvizo.IXNEDEX.Dataflows.Conversion;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using MessageBox = Elvizo.IXNEDEX.CM.MessageBox;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing
{
    // The namespace Common.Applications.Dataflow (of the preview types) hides the model's Dataflow here.
    using Dataflow = Elvizo.IXNEDEX.Dataflows.Dataflow;

    /// <summary>
    /// The dataflow designer's commands (new, open, save, close, properties, export) on the active
    /// dataflow window, and the settings of its stages, reports and channels, shown in the common
    /// editor dialog when a node asks for its view or its row of the Validation pane is chosen.
    /// </summary>
    public class DataflowEditor
    {
        /// <summary>
        /// Holds the subscriptions below together with the mediator they are registered on; the
        /// EventMediator property reads and writes it.
        /// </summary>
        private readonly EventHelper eventHelper;

        public DataflowEditor(DataflowConverter converter, ChannelFactory channelFactory, IWindowManager windowManager, CommonEditorDialogFactory commonEditorDialogFactory)
        {
            Converter = converter;
            ChannelFactory = channelFactory;
            WindowManager = windowManager;
            CommonEditorDialogFactory = commonEditorDialogFactory;
            // Each subscription routes one shell event type to a handler. The lambdas that reach a
            // context check ActiveEditor first, so those events do nothing while no dataflow
            // window is active.
            eventHelper = new EventHelper(new IEventSubscription[]
            {
                new EventSubscription(typeof(ShowNodeViewEvent), OnShowNodeView),
                new EventSubscription(typeof(SelectNodeEvent), e => { if (ActiveEditor != null) ActiveEditor.Context.SelectNode(((SelectNodeEvent)e).NodeName); }),
                new EventSubscription(typeof(ShowSelectNodeViewEvent), e => { if (ActiveEditor != null) ActiveEditor.Context.ShowSelectNodeView(((ShowSelectNodeViewEvent)e).NodeName); }),
                new EventSubscription(typeof(SelectChannelEvent), e => { if (ActiveEditor != null) ActiveEditor.Context.SelectChannel(((SelectChannelEvent)e).ChannelId); }),
                new EventSubscription(typeof(ShowSelectChannelViewEvent), e => { if (ActiveEditor != null) ActiveEditor.Context.ShowSelectChannelView(((ShowSelectChannelViewEvent)e).ChannelId); }),
                new EventSubscription(typeof(ViewFlowPropertiesEvent), OnViewFlowProperties),
                new EventSubscription(typeof(ExportEvent), OnExport),
                new EventSubscription(typeof(ToFlowDefinitionEvent), e => { if (ActiveEditor != null) ((ToFlowDefinitionEvent)e).Definition = ActiveEditor.Context.ToFlowDefinition(); }),
                new EventSubscription(typeof(UpdateFlowDefinitionEvent), OnUpdateFlowDefinition),
                new EventSubscription(typeof(GetFormPermissionsEvent), OnGetFormPermissions),
                new EventSubscription(typeof(DataflowNodeVisualCueChangedEvent), e => { if (ActiveEditor != null) ActiveEditor.Context.UpdateVisualCue(((DataflowNodeVisualCueChangedEvent)e).ValidationResults); }),
                new EventSubscription(typeof(OpenDataflowEvent), e => Open(((OpenDataflowEvent)e).DataflowID)),
                new EventSubscription(typeof(GetEmbeddedFlowEvent), OnGetEmbeddedFlow),
                new EventSubscription(typeof(UngroupEmbeddedFlowEvent), OnUngroupEmbeddedFlow),
                new EventSubscription(typeof(RunInspectCurrentJobEvent), e => Inspect()),
                new EventSubscription(typeof(ActiveViewLosingFocusEvent), OnLosingFocus)
            });
        }

        public DataflowConverter Converter { get; private set; }

        public ChannelFactory ChannelFactory { get; private set; }

        public IWindowManager WindowManager { get; private set; }

        public CommonEditorDialogFactory CommonEditorDialogFactory { get; private set; }

        public ContextMenuProvider ContextMenuProvider { get; set; }

        public EmbeddedFlowUngroupConverter EmbeddedFlowUngroupConverter { get; set; }

        /// <summary>The Validation pane, given to each dataflow's context.</summary>
        public IDockPane ValidationPane { get; set; }

        /// <summary>The Data inspection pane, whose control each dataflow's inspection shows its records in.</summary>
        public IDockPane InspectPane { get; set; }

        public HelpManager HelpManager { get; set; }

        public IEventMediator EventMediator
        {
            get { return eventHelper.EventMediator; }
            set { eventHelper.EventMediator = value; }
        }

        private DataflowEditorForm ActiveEditor
        {
            // The cast yields null when no window is active or when the active one shows another
            // kind of flow.
            get { return FlowWindows.Active(WindowManager.ParentForm) as DataflowEditorForm; }
        }

        private DataflowEditorForm[] Editors
        {
            // Every open dataflow window among the parent form's MDI children, whichever is
            // active; empty while the window manager has no parent form.
            get { return WindowManager.ParentForm == null ? new DataflowEditorForm[0] : WindowManager.ParentForm.MdiChildren.OfType<DataflowEditorForm>().ToArray(); }
        }

        /// <summary>The editing context of a dataflow: a new one, or one of the server's by its definition.</summary>
        public DataflowEditingContext CreateContext(DataflowDefinition definition, IFlowAccessMode accessMode)
        {
            // A null definition means a new flow, which starts empty and is marked NewFlow so that
            // its first save asks for a name.
            Dataflow dataflow = definition == null ? new Dataflow() : Converter.ToDataflow(definition);
            // A flow without type conversion options gets the defaults built from the conversion
            // service, so the options dialog has a value to load.
            if (dataflow.Metadata.ConversionMetadata == null)
            {
                dataflow.Metadata.ConversionMetadata = new ConversionMetadataFactory(ServiceFacade.Instance.ConversionService).Create();
            }
            var context = new DataflowEditingContext(dataflow, Converter, ChannelFactory, EventMediator, accessMode)
            {
                CommonEditorDialogFactory = CommonEditorDialogFactory,
                ContextMenuProvider = ContextMenuProvider,
                ValidationPane = ValidationPane,
                NewFlow = definition == null
            };
            // Only a stored flow has metadata to read from its definition.
            if (definition != null)
            {
                context.ReadMetadata(definition);
            }
            // Without an inspection pane the context gets no InspectionController, and
            // OnLosingFocus then skips it.
            if (InspectPane != null)
            {
                context.InspectionController = new InspectionViewController
                {
                    InspectionView = (InspectionControl)InspectPane.Control,
                    InspectionModel = new InspectionModel { EventMediator = EventMediator, InitialRun = true },
                    EventMediator = EventMediator,
                    HelpManager = HelpManager
                };
            }
            return context;
        }

        /// <summary>
        /// Shows the type conversion options of the active dataflow (an embedded flow's, the flow
        /// holding it) in the editor dialog: OK keeps valid options with the flow, to be saved with
        /// it; an invalid value is refused with its message. False when no dataflow window is active.
        /// </summary>
        public bool EditTypeConversionOptions()
        {
            DataflowEditorForm active = ActiveEditor;
            if (active == null)
            {
                return false;
            }
            // An embedded flow's context points to its Root, so the options read and written are
            // the top-level flow's, the one that Save stores.
            DataflowEditingContext context = active.Context.Root ?? active.Context;
            var control = new TypeConversionOptionsControl();
            control.Initialize();
            control.LoadData(context.Dataflow.Metadata.ConversionMetadata, !context.Canvas.IsReadOnly);
            using (CommonEditorDialog dialog = CommonEditorDialogFactory.CreateCommonEditorDialog(control, "Type Conversion Options", EditorButtons.OKCancel))
            {
                dialog.ButtonClicked += (s, e) =>
                {
                    // Only an OK click is validated; Cancel gives a null result and passes. An
                    // invalid result shows its messages one per line and cancels the click.
                    IValidationResult result = e.ButtonClicked == EditorResult.OK ? control.ValidationResult : null;
                    if (result != null && !result.Valid)
                    {
                        MessageBox.Show(string.Join(Environment.NewLine, result.Messages), "Type Conversion Options", MessageButtons.OK, MessageIcon.Warning);
                        e.Cancel = true;
                    }
                };
                // On a read-only canvas the options are discarded even after OK. ViewSaved(null)
                // reports the change without naming a node.
                if (dialog.ShowDialog() == DialogResult.OK && !context.Canvas.IsReadOnly)
                {
                    context.Dataflow.Metadata.ConversionMetadata = control.SaveData();
                    context.ViewSaved(null);
                }
            }
            // True means only that a dataflow window was active, not that anything changed.
            return true;
        }

        /// <summary>Inspects the active dataflow, with the Data inspection pane shown; false when no dataflow window is active.</summary>
        public bool Inspect()
        {
            DataflowEditorForm active = ActiveEditor;
            if (active != null)
            {
                // InspectPane must be set whenever a dataflow window is active; the pane is made
                // visible before the inspection runs.
                InspectPane.Visible = true;
                active.Context.Inspect();
            }
            return active != null;
        }

        /// <summary>The shell's docked pane of the Data inspection pane's control; null before the shell has docked it.</summary>
        private DockablePaneBase InspectDockablePane
        {
            get
            {
                Control control = InspectPane == null ? null : InspectPane.Control;
                // Climbs the control's parents to the DockableWindow hosting it, then looks the
                // pane up by InspectPane's key in that window's owner's ControlPanes.
                while (control != null && !(control is DockableWindow))
                {
                    control = control.Parent;
                }
                return control == null ? null : ((DockableWindow)control).Owner.ControlPanes[InspectPane.Key];
            }
        }

        /// <summary>The Data inspection pane keeps the grid layouts of the dataflow whose window is left.</summary>
        private void OnLosingFocus(IApplicationEvent applicationEvent)
        {
            // Other windows losing focus, and dataflows without an inspection controller, are
            // passed over.
            var form = ((ActiveViewLosingFocusEvent)applicationEvent).Form as DataflowEditorForm;
            if (form != null && form.Context.InspectionController != null)
            {
                form.Context.InspectionController.OnLosingFocus();
            }
        }

        public DataflowEditorForm New()
        {
            // A new flow gets full access, unlike a promoted version, which keeps the access mode
            // of the window it replaces.
            return Show(CreateContext(null, new FullAccess()));
        }

        public DataflowEditorForm Open(string id)
        {
            // A flow already open is only brought to the front instead of being loaded from the
            // server again; IDs are compared exactly, case included.
            DataflowEditorForm open = Editors.FirstOrDefault(e => e.FlowID == id);
            if (open != null)
            {
                open.Activate();
                return open;
            }
            return Show(CreateContext(ServiceFacade.Instance.DataFlowService.GetDataflow(id), new FullAccess()));
        }

        private DataflowEditorForm Show(DataflowEditingContext context)
        {
            var form = new DataflowEditorForm(context);
            context.InspectControlPane = InspectDockablePane;
            // Closing runs AskToSave first and is cancelled when it returns false. The context is
            // disposed only after the window has really closed, so a cancelled close leaves it
            // usable.
            form.FormClosing += (s, e) => e.Cancel = !AskToSave(form);
            form.FormClosed += (s, e) => context.Dispose();
            FlowWindows.Track(form);
            WindowManager.ShowWindow(form);
            return form;
        }

        /// <summary>Saves the active dataflow; a new one asks for its name first. False when no dataflow window is active or the save didn't happen.</summary>
        public bool Save()
        {
            return ActiveEditor != null && Save(ActiveEditor);
        }

        public bool Save(DataflowEditorForm form)
        {
            // An embedded flow's window saves through the window of its root flow. That window
            // must be open, since First throws otherwise.
            if (form.Context.Root != null)
            {
                form = Editors.First(e => e.Context == form.Context.Root);
            }
            DataflowEditingContext context = form.Context;
            // The name asked for a new flow becomes its ID; cancelling the name dialog abandons
            // the save with nothing changed.
            if (context.NewFlow)
            {
                string name = AskName();
                if (name == null)
                {
                    return false;
                }
                context.FlowID = name;
            }
            try
            {
                // Only an ArgumentException from the service is shown to the user and turned into
                // false; other exceptions reach the caller.
                ServiceFacade.Instance.DataFlowService.SaveDataflow((DataflowDefinition)context.ToFlowDefinition());
            }
            catch (ArgumentException e)
            {
                MessageBox.Show(e.Message, "Save", MessageButtons.OK, MessageIcon.Error);
                return false;
            }
            // Clearing Dirty on both the context and its form means the next close won't ask to
            // save. The metadata is then read back from the server's stored copy.
            context.NewFlow = false;
            context.Dirty = false;
            context.ReadMetadata(ServiceFacade.Instance.DataFlowService.GetDataflow(context.FlowID));
            form.New = false;
            form.Dirty = false;
            // Other parts of the application learn the saved flow's ID through this event.
            EventMediator.FireEvent(new DataflowSavedEvent(context.FlowID));
            return true;
        }

        private string AskName()
        {
            var box = new TextBox { Width = 320 };
            using (CommonEditorDialog dialog = CommonEditorDialogFactory.CreateCommonEditorDialog(box, "Dataflow name", EditorButtons.OKCancel))
            {
                // The dialog is shown again after each rejected name, until a usable one is
                // entered or the user cancels, which returns null.
                while (dialog.ShowDialog() == DialogResult.OK)
                {
                    string name = box.Text.Trim();
                    // The trimmed name must be non-empty and differ from every stored dataflow ID
                    // without regard to case, so "Sales" is refused when "SALES" exists.
                    if (name.Length > 0 && !ServiceFacade.Instance.DataFlowService.GetDataflowIDs().Contains(name, StringComparer.OrdinalIgnoreCase))
                    {
                        return name;
                    }
                    MessageBox.Show(name.Length == 0 ? "Enter a name." : "A dataflow with this name already exists.", "Save", MessageButtons.OK, MessageIcon.Warning);
                }
            }
            return null;
        }

        /// <summary>Closes the active dataflow window; false when none is active.</summary>
        public bool Close()
        {
            DataflowEditorForm active = ActiveEditor;
            if (active != null)
            {
                // Closing goes through FormClosing, so a changed flow is offered for saving and
                // may stay open.
                active.Close();
            }
            return active != null;
        }

        private bool AskToSave(DataflowEditorForm form)
        {
            if (!form.Dirty)
            {
                return true;
            }
            // The title is trimmed of trailing spaces and asterisks, so a title such as "Orders *"
            // asks about "Orders".
            switch (MessageBox.Show(string.Format("Save the changes to {0}?", form.Text.TrimEnd(' ', '*')), "Close", MessageButtons.YesNoCancel, MessageIcon.Question))
            {
                case MessageResult.Yes:
                    // Yes lets the window close only if the save succeeds; a declined name or a
                    // failed save keeps it open.
                    return Save(form);
                case MessageResult.No:
                    return true;
                // Cancel, or any other result, cancels the close.
                default:
                    return false;
            }
        }

        private DataflowEditingContext ContextHolding(Stage stage)
        {
            // This is the first open context whose Holds accepts the stage, or null when no open
            // window contains it.
            return Editors.Select(e => e.Context).FirstOrDefault(c => c.Holds(stage));
        }

        /// <summary>Opens an embedded flow in a window of its own, saved with the flow that holds it.</summary>
        private void OnGetEmbeddedFlow(IApplicationEvent applicationEvent)
        {
            Stage stage = ((GetEmbeddedFlowEvent)applicationEvent).Stage;
            DataflowEditingContext root = ContextHolding(stage);
            if (root != null)
            {
                // The new context shares its root's access mode and inspection controller. It is
                // saved through the root, not on its own.
                var context = new DataflowEditingContext(stage.ChildDataflow, root, Converter, ChannelFactory, EventMediator, root.AccessMode)
                {
                    CommonEditorDialogFactory = CommonEditorDialogFactory,
                    ContextMenuProvider = ContextMenuProvider,
                    ValidationPane = ValidationPane,
                    InspectionController = root.InspectionController
                };
                // The title joins the holding flow's ID and the stage name, for example
                // "Orders/Merge" for stage Merge in flow Orders.
                Show(context).Text = root.FlowID + "/" + stage.Name;
            }
        }

        /// <summary>Puts an embedded flow's stages back into the flow that holds it, in place of its stage; the embedded flow's window closes.</summary>
        private void OnUngroupEmbeddedFlow(IApplicationEvent applicationEvent)
        {
            var ungroup = (UngroupEmbeddedFlowEvent)applicationEvent;
            DataflowEditingContext root = ContextHolding(ungroup.Stage);
            if (root != null)
            {
                // Windows showing the embedded flow are closed first; clearing Dirty keeps
                // AskToSave from prompting for them.
                foreach (DataflowEditorForm open in Editors.Where(e => e.Context.Dataflow == ungroup.Stage.ChildDataflow))
                {
                    open.Dirty = false;
                    open.Close();
                }
                // A temporary child context supplies a controller for the embedded flow, from
                // which the converter moves the stages into the root's controller. The canvas is
                // disposed explicitly and the context by the using block.
                using (var child = new DataflowEditingContext(ungroup.Stage.ChildDataflow, root, Converter, ChannelFactory, EventMediator, root.AccessMode))
                {
                    EmbeddedFlowUngroupConverter.Convert(ungroup.Stage, ungroup.Controller, child.Controller, null);
                    child.Canvas.Dispose();
                }
                // Reporting the change on the stage marks the root flow changed, so the result is
                // saved with it.
                root.ViewSaved(ungroup.Stage);
            }
        }

        /// <summary>
        /// Puts a promoted version in place of the open flow of its id: the window opens again on
        /// the version's definition, changed until it is saved.
        /// </summary>
        private void OnUpdateFlowDefinition(IApplicationEvent applicationEvent)
        {
            var definition = ((UpdateFlowDefinitionEvent)applicationEvent).Definition as DataflowDefinition;
            // Only a top-level window of that ID is replaced; embedded flow windows have a Root
            // and never match. An event without a DataflowDefinition does nothing.
            DataflowEditorForm form = definition == null ? null : Editors.FirstOrDefault(e => e.FlowID == definition.ID && e.Context.Root == null);
            if (form != null)
            {
                // Dirty is cleared first, so closing doesn't ask to save the version being
                // replaced.
                form.Dirty = false;
                form.Close();
                // The new window keeps the old window's access mode. It is marked changed on both
                // context and form, so closing it asks to save the promoted version.
                DataflowEditorForm promoted = Show(CreateContext(definition, form.Context.AccessMode));
                promoted.Context.Dirty = true;
                promoted.Dirty = true;
            }
        }

        /// <summary>What the user may do with the dataflow a window shows, from the access it was opened with.</summary>
        private void OnGetFormPermissions(IApplicationEvent applicationEvent)
        {
            var permissions = (GetFormPermissionsEvent)applicationEvent;
            var form = permissions.Form as DataflowEditorForm;
            if (form != null)
            {
                // Read is always granted, and Write follows whether the access mode allows
                // FlowPermissions.Write; windows of other kinds get no answer here.
                permissions.Permission = new Permission { Read = true, Write = form.Context.AccessMode.Allows(FlowPermissions.Write) };
            }
        }

        /// <summary>Shows the active dataflow's properties; an edited version marks the flow changed, to be saved with it.</summary>
        private void OnViewFlowProperties(IApplicationEvent applicationEvent)
        {
            DataflowEditorForm form = ActiveEditor;
            // Only when Edit returns true is the flow marked changed, through ViewSaved with no
            // node.
            if (form != null && FlowPropertiesDialog.Edit(CommonEditorDialogFactory, form.Context.GetFlowProperties(), form.Context.Canvas.IsReadOnly))
            {
                form.Context.ViewSaved(null);
            }
        }

        /// <summary>Exports a stored dataflow, or the flows chosen, to the folder the user chooses.</summary>
        private void OnExport(IApplicationEvent applicationEvent)
        {
            var export = (ExportEvent)applicationEvent;
            var importExport = new FlowFileImportExport(FlowTypes.Flow.Dataflow) { EventMediator = EventMediator };
            // A list of chosen flows takes precedence. Otherwise a single ID is exported only when
            // the event's type is Dataflow, so other flow types do nothing here.
            if (export.FlowInfos != null)
            {
                importExport.Export(export.FlowInfos);
            }
            else if (export.FlowType == FlowTypes.Flow.Dataflow)
            {
                importExport.Export(export.FlowId);
            }
        }

        /// <summary>Shows the settings of a stage, report, built-in or channel of an open dataflow: OK validates and saves through its view, Cancel reverts it.</summary>
        private void OnShowNodeView(IApplicationEvent applicationEvent)
        {
            IViewable node = ((ShowNodeViewEvent)applicationEvent).Node;
            // The window is the open one whose context holds the node; a node outside every open
            // window, or one without a view, shows nothing.
            DataflowEditorForm form = Editors.FirstOrDefault(e => e.Context.Holds(node));
            IView view = node.View;
            if (form == null || view == null)
            {
                return;
            }
            // The view is loaded from the node's model each time and follows the canvas's
            // read-only state.
            view.Initialize(node.Model);
            view.IsReadOnly = form.Context.Canvas.IsReadOnly;
            using (CommonEditorDialog dialog = CommonEditorDialogFactory.CreateCommonEditorDialog(view.Control, node.Name, EditorButtons.OKCancel | EditorButtons.Help))
            {
                // An OK click whose view fails Validate is cancelled, so invalid settings aren't
                // accepted; Cancel skips validation.
                dialog.ButtonClicked += (s, e) => { if (e.ButtonClicked == EditorResult.OK && !view.Validate()) e.Cancel = true; };
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Only accepted changes are saved and reported through ViewSaved for this
                    // node; any other result reverts the view.
                    view.SaveChanges();
                    form.Context.ViewSaved(node);
                }
                else
                {
                    view.Revert();
                }
                // Detaching the view's control before the dialog is disposed keeps it from being
                // disposed along with the dialog, so the node's view can be shown again.
                view.Control.Parent = null;
            }
        }
    }
}
