/*
 * Windows Forms user control that lists activity variables in a two-column list view (name and
 * target text) with Add, Modify and Remove buttons. A controller must be set before LoadData,
 * adding or editing, and the dialog factory and name rule checker must be set before the editor
 * dialogs can work. Add and Modify both wrap an ActivityVariableControl in a common editor dialog
 * whose OK click goes through one validation handler that can keep the dialog open. Accepted
 * changes are pushed to the controller first, and then the list item is rebuilt from the variable.
 * Remove can ask the flow event mediator which activities still use each variable, and the Dirty
 * state combines the control's own flag with each item's wrapper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Validation;
using Elvizo.IXNEDEX.ProcessFlows.Events;
using Elvizo.IXNEDEX.ProcessFlows.Properties;
using log4net;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI
{
	public class VariablesControl : UserControl
	{
	    /// <summary>
	    /// Source of the variables and the place where adds, renames, removals and duplicate checks
	    /// are sent; SetController rejects null.
	    /// </summary>
	    private IVariablesController controller;
	    private IDialog editorDialogFactory;

	    /// <summary>
	    /// The editor control most recently opened by Add or Modify; the dialog's OK handler reads
	    /// it, so it must be assigned before the dialog is shown.
	    /// </summary>
	    private ActivityVariableControl activityVariableControl;

        private IVelocityNameRuleChecker nameRuleChecker=null;

	    /// <summary>
	    /// Set after a successful add, edit or remove and cleared by LoadData; Dirty also checks
	    /// each item's wrapper.
	    /// </summary>
	    private bool dirty;

        /// <summary>
        /// Set through SetEnabled; when true the Add, Modify and Remove buttons stay disabled and
        /// double-click editing is ignored.
        /// </summary>
        private bool isReadOnly = false;

        /// <summary>
        /// Lower bound in pixels enforced by both column width handlers.
        /// </summary>
        private const int MINIMUMCOLUMNWIDTH = 50;

        /// <summary>
        /// Optional; when null, Remove deletes every selected variable without checking whether
        /// activities refer to it.
        /// </summary>
        private IFlowEventMediator flowEventMediator;

	    /// <summary>
        /// The IVelocityNameRuleChecker the control uses to validate an IActivityVariable's name.
        /// </summary>
        /// <remarks>
        /// This property <b>must</b> be set for the control to function correctly.  
        /// </remarks>
        public IVelocityNameRuleChecker NameRuleChecker
        {
            get { return nameRuleChecker; }
            set { nameRuleChecker = value; }
        }

        /// <summary>
        /// The IDialog that is used to create the ICommonEditorDialog and
        /// to allow for mock unit testing.
        /// </summary>
        /// <remarks>
        /// This property <b>must</b> be set for the control to function correctly.
        /// </remarks>
        public IDialog CommonEditorDialogFactory
        {
            get { return editorDialogFactory; }
            set { editorDialogFactory = value; }
        }

        /// <summary>
        /// Determines if the control's data has been modified.
        /// </summary>
        /// <returns>True if the control's data has been modified; otherwise false.</returns>
        public bool Dirty
        {
            get
            {
                // Any single wrapper reporting a change is enough, so the loop stops at the first
                // dirty item.
                bool changed = false;
                foreach (ListViewItem item in listView.Items)
                {
                    if ((item.Tag as ActivityVariableWrapper).Dirty)
                    {
                        changed = true;
                        break;
                    }
                }

                return dirty || changed;
            }
        }

        /// <summary>
        /// Gets or sets the flow event handler implementation invoked during various processing.
        /// </summary>
        public IFlowEventMediator FlowEventMediator
        {
            get
            {
                return flowEventMediator;
            }
            set
            {
                flowEventMediator = value;
            }
        }

		public VariablesControl()
		{
			InitializeComponent();
            modifyButton.Enabled = false;
		}

		// Gets or sets the object that presents and possibly modifies data in the GUI.
        public IVariablesController Controller
        {
            get 
            { 
                return controller; 
            }

            set
            {
                SetController( value );
            }
        }

        // Used to turn off serialization of Controller property.
        public bool ShouldSerializeController()
        {
            return false;
        }

        /// <summary>
        /// Sets whether the controls will be enabled or not
        /// </summary>
        /// <param name="enabled"></param>
        public void SetEnabled(bool enabled)
        {
            // Only the Add button changes here; Modify and Remove pick up the read-only state the
            // next time the selection changes or LoadData runs.
            isReadOnly = !enabled;
            addButton.Enabled = enabled;
        }

        private void SetController( IVariablesController value )
        {
            log.Debug("SetController");

            if ( value == null )
            {
                throw new ArgumentNullException("value");
            }

            // Buttons are reset on every assignment: Add follows the controller's AllowAdd unless
            // the control is read-only, and Modify and Remove wait for a selection.
            controller = value;

            if (isReadOnly)
            {
                addButton.Enabled = false;
            }
            else
            {
                addButton.Enabled = controller.AllowAdd;
            }
            modifyButton.Enabled = false;
            removeButton.Enabled = false;
        }

        private void CheckController()
        {
            if ( controller == null )
            {
                // Add, edit and LoadData call this first, so using them before a controller is set
                // throws InvalidOperationException.
                throw new InvalidOperationException(Properties.Resources.NoControllerMsg);
            }
        }

        private void OnAddButtonClick( object sender, EventArgs e )
        {
            // Make sure the controller is valid
            CheckController();
            
            // Without a dialog factory the click only logs a debug message, and no variable is
            // created.
            if ( editorDialogFactory != null )
            {
                // Create an IActivityVariable object and a control for it
                IActivityVariable activityVariable = controller.CreateNew();
                // Stored in the field so that OnEditorDialogButtonClicked validates this same
                // control.
                this.activityVariableControl = new ActivityVariableControl(controller, activityVariable);

                // Put the control into an editor dialog 
                ICommonEditorDialog dlg = editorDialogFactory.CreateEditorDialog(
                    this.activityVariableControl,
                    Properties.Resources.AddVariableCaption,
                    EditorButtons.OKCancel);

                // Set up the editor dialog for validating the OK button
                dlg.ButtonClicked += new CommonEditorEventHandler(OnEditorDialogButtonClicked);

                // Show the dialog, and if OK was clicked, then we want to add the value to our control
                if ( dlg.ShowDialog(this) == EditorResult.OK )
                {
                    // The variable takes the edited name and target only after OK, and before
                    // controller.Add, so the controller receives the final values.
                    activityVariable.Name = activityVariableControl.ActivityVariableName;
                    activityVariable.Target = activityVariableControl.Target;

                    // Add this value in to the controller
                    controller.Add(activityVariable);

                    // Create a list view entry from the value
                    ListViewItem item = CreateListViewItem(activityVariable);

                    // And add it into the control
                    this.listView.Items.Add(item);

                    this.dirty = true;
                }

                // Cleanup
                dlg.ButtonClicked -= new CommonEditorEventHandler(OnEditorDialogButtonClicked);
                // The handler is detached before disposing so the dialog holds no reference back
                // to this control.
                dlg.Dispose();
            }
            else
            {
                if ( log.IsDebugEnabled )
                {
                    log.Debug("CommonEditorDialogFactory not set!");
                }
            }
        }

        private ListViewItem CreateListViewItem( IActivityVariable activityVariable )
        {
            log.Debug("CreateListViewItem");

            // The wrapper is kept in the item's Tag; GetActivityVariable, Dirty and Remove all
            // read it back from there.
            ActivityVariableWrapper data = new ActivityVariableWrapper(activityVariable);

            ListViewItem item = new ListViewItem();
            
            item.Text = data.Name;

            // A variable without a target shows the resource's empty text in the second column
            // instead of a target description.
            string location = Properties.Resources.EmptyText;
            if ( data.Target != null )
            {
                location = data.Target.Text;
            }

            item.SubItems.Add(location);
            item.Tag = data;
            
            return item;
        }

        private IActivityVariable GetActivityVariable( ListViewItem item )
        {
            return (item.Tag as ActivityVariableWrapper).ActivityVariable;
        }

        /// <summary>
        /// Shared by the Add and Modify dialogs; setting e.Cancel keeps the dialog open so the user
        /// can correct the input.
        /// </summary>
        private void OnEditorDialogButtonClicked( object sender, CommonEditorEventArg e )
        {
            if ( e.ButtonClicked == EditorResult.OK )
            {
                // The checks run in order and each runs only if the earlier ones passed: a target
                // must be chosen, a non-static variable's name must match the rule checker, and a
                // changed name must not duplicate an existing one.
                bool cancel = false;

                // Check that a target has been set.
                if ( activityVariableControl.Target == null )
                {
                    cancel = true;
                    MessageBox.Show(
                        activityVariableControl, 
                        Properties.Resources.ChoseVariableLocationMsg, 
                        Properties.Resources.ChooseLocationCaption);
                }

                // We need to check that the name given in valid only if
                // the type is not static
                if ( !cancel && !activityVariableControl.ActivityVariable.IsStatic )
                {
                    // If the name is not valid, then cancel the dialog closing, and
                    // display the warning message to the user
                    cancel = !nameRuleChecker.Check( activityVariableControl.ActivityVariableName );
                    if ( cancel )
                    {
                        nameRuleChecker.ShowMessage(
                            activityVariableControl.ActivityVariableName );
                    }
                }

                // An unchanged name skips the duplicate check, so reopening a variable and
                // clicking OK never reports its own name as a duplicate.
                if ( !cancel &&
                    activityVariableControl.ActivityVariableName !=
                    activityVariableControl.ActivityVariable.Name )
                {
                    cancel = controller.IsDuplicateName(
                        activityVariableControl.ActivityVariable,
                        activityVariableControl.ActivityVariableName );
                }

                e.Cancel = cancel;
            }
        }

        private void OnModifyClick( object sender, EventArgs e )
        {
            // Safe to index because UpdateModifyButton enables this button only when exactly one
            // item is selected.
            EditListViewItem( listView.SelectedItems[0] );
        }

        /// <summary>
        /// Edit the activity variable for the selected item in the listview.
        /// </summary>
        /// <param name="item">The item selected in the lisview box to edit.</param>
        private void EditListViewItem(ListViewItem item)
        {
            // Make sure the controller is valid
            CheckController();

            if (editorDialogFactory != null)
            {
                IActivityVariable activityVariable = GetActivityVariable(item);
                this.activityVariableControl = new ActivityVariableControl(controller, activityVariable);

                ICommonEditorDialog dlg = editorDialogFactory.CreateEditorDialog(
                    activityVariableControl,
                    Properties.Resources.ModifyVariableCaption,
                    EditorButtons.OKCancel);

                dlg.ButtonClicked +=
                    new CommonEditorEventHandler(OnEditorDialogButtonClicked);

                if (dlg.ShowDialog(this) == EditorResult.OK)
                {
                    // The controller is told about the rename before the variable's Name is
                    // overwritten, so it still receives the old name through the variable.
                    if (activityVariable.Name != activityVariableControl.ActivityVariableName)
                    {
                        controller.RenameVariable(
                            activityVariable,
                            activityVariableControl.ActivityVariableName);
                    }

                    activityVariable.Name = activityVariableControl.ActivityVariableName;

                    IVariableTarget target = activityVariableControl.Target;
                    // A new ID is generated only when a variable with no target is given an
                    // upstream reference target; other target changes keep the existing ID.
                    if (target != null && target is UpstreamReferenceTarget
                        && activityVariable.Target == null)
                    {
                        activityVariable.RegenerateID();
                    }
                    activityVariable.Target = target;

                    // Inserting the rebuilt item at the old index and then removing the old item
                    // keeps the variable in the same position in the list.
                    int index = this.listView.Items.IndexOf(item);
                    ListViewItem newItem = CreateListViewItem(activityVariable);
                    this.listView.Items.Insert(index, newItem);
                    this.listView.Items.Remove(item);
                    
                    this.dirty = true;
                }

                dlg.ButtonClicked
                    -= new CommonEditorEventHandler(OnEditorDialogButtonClicked);

                dlg.Dispose();
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("CommonEditorDialogFactory not set!");
                }
            }
        }

        private void OnRemoveButtonClick( object sender, EventArgs e )
        {
            string text = Properties.Resources.ConfirmRemoveTextSingle;
            // The confirmation wording changes only with the selection count; the reference check
            // below still asks about each variable separately.
            if ( this.listView.SelectedItems.Count > 1 )
            {
                text = Properties.Resources.ConfirmRemoveTextMany;
            }

            if ( MessageBox.Show(
                this, 
                text,
                Properties.Resources.ConfirmRemoveCaption,
                MessageBoxButtons.YesNo ) == DialogResult.Yes )
            {
                List<ListViewItem> tmp = new List<ListViewItem>();
                // Once the reference dialog returns YesAll or NoAll, later variables skip the
                // prompt and reuse that answer: YesAll removes all remaining variables, NoAll
                // keeps them.
                bool yesToAll = false;
                bool removeTheVariablesOnly = true;

                foreach ( ListViewItem item in listView.SelectedItems )
                {
                    ActivityVariableWrapper data = item.Tag as ActivityVariableWrapper;

                    if (flowEventMediator != null && !yesToAll)
                    {
                        // Reset for each prompted variable, so a variable that no activity
                        // references is removed without showing a dialog.
                        removeTheVariablesOnly = true;

                        EditorButtons buttons = EditorButtons.Yes | EditorButtons.No;
                        // The YesAll and NoAll choices are offered only when more than one
                        // variable is selected.
                        if (this.listView.SelectedItems.Count > 1)
                        {
                            buttons = EditorButtons.Yes | EditorButtons.No | EditorButtons.YesAll | EditorButtons.NoAll;
                        }

                        CheckActivityVariableUsageEvent checkUsageEvent =
                            new CheckActivityVariableUsageEvent(data.ActivityVariable);

                        flowEventMediator.FireEvent(checkUsageEvent);

                        // The referencing-activities dialog appears only when the usage event
                        // reports at least one activity that uses the variable.
                        if (checkUsageEvent.Activities.Count > 0)
                        {
                            ReferringActivitiesControl refsControl =
                                new ReferringActivitiesControl();

                            refsControl.Activities = checkUsageEvent.Activities;
                            refsControl.VariableName = data.ActivityVariable.Name;

                            ICommonEditorDialog refsDialog =
                                this.CommonEditorDialogFactory.CreateEditorDialog(
                                    refsControl,
                                    Properties.Resources.WarningCaption,
                                    buttons);
                            refsDialog.ShowDialog(this);

                            // Yes or YesAll removes the variable; No or NoAll keeps this variable
                            // while the rest of the selection is still processed.
                            removeTheVariablesOnly = refsDialog.Result == EditorResult.Yes
                                || refsDialog.Result == EditorResult.YesAll;

                            yesToAll = refsDialog.Result == EditorResult.YesAll
                                || refsDialog.Result == EditorResult.NoAll;
                        }
                    }

                    // If there were no references to the activity variable, or when Yes was clicked,
                    // then remove the variables from the controller too
                    if (removeTheVariablesOnly)
                    {
                        // Removal from the controller happens right away, but the list items are
                        // only collected here and removed after the loop over SelectedItems has
                        // finished.
                        controller.Remove(data.ActivityVariable);
                        tmp.Add(item);
                    }
                }

                // Items are removed after the enumeration of the selection has finished
                foreach ( ListViewItem item in tmp )
                {
                    this.listView.Items.Remove( item );
                }

                // Set even if every variable was kept through No answers, as long as the user
                // confirmed the first prompt.
                this.dirty = true;
            }
        }

        public void LoadData()
        {
            log.Debug("LoadData");

            CheckController();

            // The list is rebuilt completely from controller.ActivityVariables, and every item
            // gets a new wrapper.
            listView.Items.Clear();

            foreach ( IActivityVariable value in controller.ActivityVariables )
            {
                log.DebugFormat( "Found activity variable: {0}", value );

                ListViewItem item = CreateListViewItem(value);
                this.listView.Items.Add( item );
            }

            UpdateModifyButton();
            UpdateRemoveButton();
            // Cleared last, after the buttons are refreshed, because the list now matches the
            // controller.
            this.dirty = false;
        }

        private void UpdateModifyButton()
        {
            // Editing works on a single variable, so any selection other than exactly one item
            // disables Modify.
            if ( !isReadOnly && listView.SelectedItems.Count == 1 )
            {
                modifyButton.Enabled = true;
            }
            else
            {
                modifyButton.Enabled = false;
            }
        }

        /// <summary>
        /// Remove is enabled only with a non-empty selection containing no static variables; in
        /// read-only mode the button is disabled.
        /// </summary>
        private void UpdateRemoveButton()
        {
            // Go through all of the selected objects, if one of them can't be removed
            // the button should remain false
            if (!isReadOnly)
            {
                // For example, three selected items with one static variable give true && !false
                // && !true && !false, which is false, so Remove stays disabled.
                bool enable = listView.SelectedItems.Count > 0;
                foreach (ListViewItem item in listView.SelectedItems)
                {
                    IActivityVariable av = GetActivityVariable(item);
                    enable &= !av.IsStatic;
                }
                removeButton.Enabled = enable;
            }
            else
            {
                removeButton.Enabled = false;
            }
        }

        private void OnListViewDoubleClick( object sender, EventArgs e )
        {
            if ( !isReadOnly && listView.SelectedItems.Count > 0 )
            {
                // With several items selected, the first selected item is the one edited.
                EditListViewItem( listView.SelectedItems[0] );
            }
        }

        private void OnListViewItemSelectionChanged( object sender, ListViewItemSelectionChangedEventArgs e )
        {
            // Both selection events refresh the buttons, so the button states follow the selection
            // whichever event the list view raises.
            UpdateModifyButton();
            UpdateRemoveButton();
        }

        private void OnListViewSelectedIndexChanged( object sender, EventArgs e )
        {
            UpdateModifyButton();
            UpdateRemoveButton();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Items are cleared and every handler attached in InitializeComponent is detached,
            // whether or not disposing is true.
            listView.Clear();
			this.listView.DoubleClick -= new EventHandler(OnListViewDoubleClick);
            this.listView.SelectedIndexChanged -= new EventHandler(OnListViewSelectedIndexChanged);
            this.listView.ItemSelectionChanged -= new ListViewItemSelectionChangedEventHandler(OnListViewItemSelectionChanged);
            this.modifyButton.Click -= new EventHandler(OnModifyClick);
            this.removeButton.Click -= new EventHandler(OnRemoveButtonClick);
			this.addButton.Click -= new EventHandler(OnAddButtonClick);

            // The last editor control is the only one kept in a field, so it is the only one
            // disposed here.
            if ( this.activityVariableControl != null )
            {
                activityVariableControl.Dispose();
                activityVariableControl = null;
            }

            this.controller = null;
            this.editorDialogFactory = null;
            this.nameRuleChecker = null;
            
            base.Dispose( disposing );
		}

        #region Component Designer generated code
		/// <summary>
		/// Static, so one logger is shared by every instance of this control.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(VariablesControl));

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

        private Panel listViewPanel;
        private Panel buttonPanel;
        private Button removeButton;
        private Button addButton;
        private ListView listView;
        private ColumnHeader nameColumn;
        private ColumnHeader fileColumn;
        private Button modifyButton;
        private TableLayoutPanel tableLayoutPanel1;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariablesControl));
            this.listViewPanel = new Panel();
            this.listView = new System.Windows.Forms.ListView();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.fileColumn = new System.Windows.Forms.ColumnHeader();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.modifyButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.listViewPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            this.listViewPanel.Controls.Add(this.listView);
            resources.ApplyResources(this.listViewPanel, "listViewPanel");
            this.listViewPanel.Name = "listViewPanel";
            this.listView.Columns.AddRange(new ColumnHeader[] {
            this.nameColumn,
            this.fileColumn});
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(listView_ColumnWidthChanged);
            this.listView.ColumnWidthChanging += new ColumnWidthChangingEventHandler(listView_ColumnWidthChanging);
            this.listView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(OnListViewItemSelectionChanged);
            this.listView.SelectedIndexChanged += new EventHandler(OnListViewSelectedIndexChanged);
            this.listView.DoubleClick += new EventHandler(OnListViewDoubleClick);
            resources.ApplyResources(this.nameColumn, "nameColumn");
            resources.ApplyResources(this.fileColumn, "fileColumn");
            this.buttonPanel.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            resources.ApplyResources(this.modifyButton, "modifyButton");
            this.modifyButton.MaximumSize = new System.Drawing.Size(85, 23);
            this.modifyButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.modifyButton.Name = "modifyButton";
            this.modifyButton.UseVisualStyleBackColor = true;
            this.modifyButton.Click += new EventHandler(OnModifyClick);
            resources.ApplyResources(this.removeButton, "removeButton");
            this.removeButton.MaximumSize = new System.Drawing.Size(85, 23);
            this.removeButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.removeButton.Name = "removeButton";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new EventHandler(OnRemoveButtonClick);
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.MaximumSize = new System.Drawing.Size(85, 23);
            this.addButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.addButton.Name = "addButton";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new EventHandler(OnAddButtonClick);
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.addButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.removeButton, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.modifyButton, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.listViewPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "VariablesControl";
            this.listViewPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private void listView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Clamps a width set directly below 50 back up, for example 30 becomes 50; user
            // dragging is already stopped by the Changing handler.
            if (listView.Columns[e.ColumnIndex].Width < MINIMUMCOLUMNWIDTH)
            {
                listView.Columns[e.ColumnIndex].Width = MINIMUMCOLUMNWIDTH;
            }
        }

        private void listView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
           // Cancelling stops the user from dragging a column narrower than MINIMUMCOLUMNWIDTH;
           // widening is never blocked.
           if (e.NewWidth < MINIMUMCOLUMNWIDTH)
           {
               e.Cancel = true;
           }
        }
	}
}
