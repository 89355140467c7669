/*
 * Runs the process-flow designer's commands on flow windows and answers the application events
 * that concern process flows. Windows are opened through Show, which hands each window's context
 * the Validation pane, asks to save on closing and disposes the context once closed. Most event
 * handlers act on the active flow window and do nothing when the active window is not a process
 * flow. Node views are instead matched to whichever open window holds the node. Saving writes the
 * definition through the process-flow service, reloads its metadata, clears the changed flags and
 * announces the save.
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
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties;
using Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing.Opening;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using MessageBox = Elvizo.IXNEDEX.CM.MessageBox;

namespace Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing
{
    /// <summary>
    /// The process-flow designer's commands (new, open, save, close, notifications, properties,
    /// export) on the active flow window, and the settings of the flows' activities and
    /// transitions, shown in the common editor dialog when a node asks for its view or its row of
    /// the Validation pane is chosen.
    /// </summary>
    public class ProcessFlowEditor
    {
        /// <summary>
        /// Holds the event subscriptions built in the constructor; they work with whatever mediator
        /// is later assigned through EventMediator.
        /// </summary>
        private readonly EventHelper eventHelper;

        public ProcessFlowEditor(ProcessFlowOpenHelper openHelper, IWindowManager windowManager, CommonEditorDialogFactory commonEditorDialogFactory)
        {
            OpenHelper = openHelper;
            WindowManager = windowManager;
            CommonEditorDialogFactory = commonEditorDialogFactory;
            // The inline handlers check ActiveEditor each time, so selection, visual-cue and
            // definition requests are dropped when no process-flow window is active.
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
                new EventSubscription(typeof(DataflowNodeVisualCueChangedEvent), e => { if (ActiveEditor != null) ActiveEditor.Context.UpdateVisualCue(((DataflowNodeVisualCueChangedEvent)e).ValidationResults); })
            });
        }

        public ProcessFlowOpenHelper OpenHelper { get; private set; }

        public IWindowManager WindowManager { get; private set; }

        public CommonEditorDialogFactory CommonEditorDialogFactory { get; private set; }

        /// <summary>The Validation pane, given to each process flow's context.</summary>
        public IDockPane ValidationPane { get; set; }

        public IEventMediator EventMediator
        {
            get { return eventHelper.EventMediator; }
            set { eventHelper.EventMediator = value; }
        }

        /// <summary>The active flow window, when it shows a process flow.</summary>
        private ProcessFlowEditorForm ActiveEditor
        {
            // The cast yields null when the active flow window shows another kind of flow.
            get { return FlowWindows.Active(WindowManager.ParentForm) as ProcessFlowEditorForm; }
        }

        private ProcessFlowEditorForm[] Editors
        {
            // Empty rather than null without a parent form, so the lookups below simply find
            // nothing.
            get { return WindowManager.ParentForm == null ? new ProcessFlowEditorForm[0] : WindowManager.ParentForm.MdiChildren.OfType<ProcessFlowEditorForm>().ToArray(); }
        }

        public ProcessFlowEditorForm New()
        {
            return Show(new ProcessFlowEditorForm(OpenHelper.NewProcessFlow()));
        }

        public ProcessFlowEditorForm Open(string id)
        {
            // An already open window of the same id is activated instead of loading a second copy;
            // the id match is exact and case-sensitive.
            ProcessFlowEditorForm open = Editors.FirstOrDefault(e => e.FlowID == id);
            if (open != null)
            {
                open.Activate();
                return open;
            }
            // Flows opened by id always get full access; only OnUpdateFlowDefinition reuses an
            // earlier access mode.
            ProcessFlowDefinition definition = ServiceFacade.Instance.ProcessflowService.GetProcessFlow(id);
            return Show((ProcessFlowEditorForm)OpenHelper.OpenProcessFlow(definition, new FullAccess()).UIContainer);
        }

        private ProcessFlowEditorForm Show(ProcessFlowEditorForm form)
        {
            ProcessFlowEditingContext context = form.Context;
            context.ValidationPane = ValidationPane;
            // Closing is cancelled whenever AskToSave returns false, so the context is disposed
            // only after the window has actually closed.
            form.FormClosing += (s, e) => e.Cancel = !AskToSave(form);
            form.FormClosed += (s, e) => context.Dispose();
            FlowWindows.Track(form);
            WindowManager.ShowWindow(form);
            return form;
        }

        /// <summary>Saves the active process flow; a new one asks for its name first. False when no process-flow window is active or the save didn't happen.</summary>
        public bool Save()
        {
            return ActiveEditor != null && Save(ActiveEditor);
        }

        public bool Save(ProcessFlowEditorForm form)
        {
            ProcessFlowEditingContext context = form.Context;
            // The name is set on FlowID before ToFlowDefinition runs, so the saved definition
            // carries it; cancelling the name dialog returns false with nothing saved.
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
                ServiceFacade.Instance.ProcessflowService.SaveProcessFlow((ProcessFlowDefinition)context.ToFlowDefinition());
            }
            catch (ArgumentException e)
            {
                MessageBox.Show(e.Message, "Save", MessageButtons.OK, MessageIcon.Error);
                return false;
            }
            context.NewFlow = false;
            context.Dirty = false;
            // Metadata is read back from the stored copy so the context matches what the service
            // now holds.
            context.ReadMetadata(ServiceFacade.Instance.ProcessflowService.GetProcessFlow(context.FlowID));
            form.New = false;
            form.Dirty = false;
            // The saved event fires only after a successful save.
            EventMediator.FireEvent(new ProcessFlowSavedEvent(context.FlowID));
            return true;
        }

        private string AskName()
        {
            var box = new TextBox { Width = 320 };
            using (CommonEditorDialog dialog = CommonEditorDialogFactory.CreateCommonEditorDialog(box, "Process flow name", EditorButtons.OKCancel))
            {
                // The dialog reopens after each warning until a usable name is given or the user
                // cancels. The check is case-insensitive, so "Daily" is refused when "daily"
                // exists; input of only spaces trims to empty and gets "Enter a name."
                while (dialog.ShowDialog() == DialogResult.OK)
                {
                    string name = box.Text.Trim();
                    if (name.Length > 0 && !ServiceFacade.Instance.ProcessflowService.GetProcessFlowIDs().Contains(name, StringComparer.OrdinalIgnoreCase))
                    {
                        return name;
                    }
                    MessageBox.Show(name.Length == 0 ? "Enter a name." : "A process flow with this name already exists.", "Save", MessageButtons.OK, MessageIcon.Warning);
                }
            }
            return null;
        }

        /// <summary>Closes the active process-flow window; false when none is active.</summary>
        public bool Close()
        {
            // Close raises FormClosing, so the save prompt may still keep the window open; the
            // result reports only whether a process-flow window was active.
            ProcessFlowEditorForm active = ActiveEditor;
            if (active != null)
            {
                active.Close();
            }
            return active != null;
        }

        /// <summary>Asks whether to save a changed flow: Yes saves, No drops the changes, Cancel keeps the window.</summary>
        private bool AskToSave(ProcessFlowEditorForm form)
        {
            if (!form.Dirty)
            {
                return true;
            }
            // Trailing spaces and asterisks are stripped from the title, so "Flow1 *" is asked
            // about as "Flow1".
            switch (MessageBox.Show(string.Format("Save the changes to {0}?", form.Text.TrimEnd(' ', '*')), "Close", MessageButtons.YesNoCancel, MessageIcon.Question))
            {
                case MessageResult.Yes:
                    // A failed or cancelled save returns false, which keeps the window open.
                    return Save(form);
                case MessageResult.No:
                    return true;
                default:
                    // Cancel and any other answer keep the window.
                    return false;
            }
        }

        public void EditNotifications()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.Context.EditNotifications();
            }
        }

        /// <summary>
        /// Puts a promoted version in place of the open flow of its id: the window opens again on
        /// the version's definition, changed until it is saved.
        /// </summary>
        private void OnUpdateFlowDefinition(IApplicationEvent applicationEvent)
        {
            // Definitions that are not process flows become null and are ignored, as are flows
            // with no open window.
            var definition = ((UpdateFlowDefinitionEvent)applicationEvent).Definition as ProcessFlowDefinition;
            ProcessFlowEditorForm form = definition == null ? null : Editors.FirstOrDefault(e => e.FlowID == definition.ID);
            if (form != null)
            {
                // Clearing Dirty first lets AskToSave pass without a prompt; the old context is
                // disposed through the FormClosed handler.
                form.Dirty = false;
                form.Close();
                // The new window keeps the old window's access mode. Both the context and the form
                // are marked changed, so closing it prompts to save the promoted version.
                ProcessFlowEditorForm promoted = Show((ProcessFlowEditorForm)OpenHelper.OpenProcessFlow(definition, form.Context.AccessMode).UIContainer);
                promoted.Context.Dirty = true;
                promoted.Dirty = true;
            }
        }

        /// <summary>What the user may do with the process flow a window shows, from the access it was opened with.</summary>
        private void OnGetFormPermissions(IApplicationEvent applicationEvent)
        {
            var permissions = (GetFormPermissionsEvent)applicationEvent;
            var form = permissions.Form as ProcessFlowEditorForm;
            if (form != null)
            {
                // Read is always granted; Write comes from the access mode the flow was opened
                // with.
                permissions.Permission = new Permission { Read = true, Write = form.Context.AccessMode.Allows(FlowPermissions.Write) };
            }
        }

        /// <summary>Shows the active process flow's properties; an edited version marks the flow changed, to be saved with it.</summary>
        private void OnViewFlowProperties(IApplicationEvent applicationEvent)
        {
            ProcessFlowEditorForm form = ActiveEditor;
            // The dialog is read-only when the canvas is, and ViewSaved with no node runs only
            // when Edit reports a change.
            if (form != null && FlowPropertiesDialog.Edit(CommonEditorDialogFactory, form.Context.GetFlowProperties(), form.Context.Canvas.IsReadOnly))
            {
                form.Context.ViewSaved(null);
            }
        }

        /// <summary>Exports a stored process flow to the folder the user chooses.</summary>
        private void OnExport(IApplicationEvent applicationEvent)
        {
            var export = (ExportEvent)applicationEvent;
            // Handles only the export of a single stored process flow by id; when FlowInfos is set
            // or the type differs, nothing is done here.
            if (export.FlowInfos == null && export.FlowType == FlowTypes.Flow.ProcessFlow)
            {
                new FlowFileImportExport(FlowTypes.Flow.ProcessFlow) { EventMediator = EventMediator }.Export(export.FlowId);
            }
        }

        /// <summary>
        /// Shows the settings of an activity or transition of an open flow: OK validates and saves
        /// through its view, Cancel reverts it.
        /// </summary>
        private void OnShowNodeView(IApplicationEvent applicationEvent)
        {
            IViewable node = ((ShowNodeViewEvent)applicationEvent).Node;
            // All open windows are searched, not just the active one. The event is ignored when no
            // window holds the node, the node has no view, or an optional view declines to show.
            ProcessFlowEditorForm form = Editors.FirstOrDefault(e => e.Context.Holds(node));
            IView view = node.View;
            if (form == null || view == null || (view is IOptionalView && !((IOptionalView)view).ShowView))
            {
                return;
            }
            // The view is initialised from the model on every showing and follows the canvas's
            // read-only state.
            view.Initialize(node.Model);
            view.IsReadOnly = form.Context.Canvas.IsReadOnly;
            using (CommonEditorDialog dialog = CommonEditorDialogFactory.CreateCommonEditorDialog(view.Control, node.Name, EditorButtons.OKCancel | EditorButtons.Help))
            {
                // An OK click that fails validation is cancelled, so the dialog stays open with
                // the user's entries.
                dialog.ButtonClicked += (s, e) => { if (e.ButtonClicked == EditorResult.OK && !view.Validate()) e.Cancel = true; };
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    view.SaveChanges();
                    // The owning window's context is told which node changed once the view has
                    // saved.
                    form.Context.ViewSaved(node);
                }
                else
                {
                    view.Revert();
                }
                // Detaching the control before the dialog is disposed keeps it from being disposed
                // along with the dialog's controls.
                view.Control.Parent = null;
            }
        }
    }
}
