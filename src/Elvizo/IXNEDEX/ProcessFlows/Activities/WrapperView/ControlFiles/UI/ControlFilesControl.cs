using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Validation;
using log4net;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.ControlFiles.UI
{
	/// <summary>
	/// The main control that represents a file list and allows adding, removing and editing of control files.
	/// </summary>
	public class ControlFilesControl : UserControl
	{
		private static readonly ILog log = LogManager.GetLogger
			(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// The editor dialog factory.
		/// </summary>
		private IDialog editorDialogFactory;

		/// <summary>
		/// Flag indicating whether the control is read-only or not.
		/// </summary>
		private bool isReadOnly;

		/// <summary>
		/// Flag indicating whether the controlled files have been changed or not.
		/// </summary>
		private bool dirty;

		/// <summary>
		/// The control file controller.
		/// </summary>
		private IControlFilesController controller;

		/// <summary>
		/// The editor control.
		/// </summary>
		private ControlFileEditorControl controlFileEditorControl;

		/// <summary>
		/// Instance of the Check interface used to check if new control files names are valid.
		/// </summary>
		private IVelocityNameRuleChecker nameRuleChecker;

		/// <summary>
		/// The velocity variables.
		/// </summary>
		private GetVariables variables;

		/// <summary>
		/// The width that the columns in the list view are not allowed to be smaller than.
		/// </summary>
		private const int MINIMUMCOLUMNWIDTH = 50;

		/// <summary>
		/// Instance of the Check interface used to check if new control files names are valid.
		/// </summary>
		public IVelocityNameRuleChecker NameRuleChecker
		{
			get
			{
				return nameRuleChecker;
			}
			set
			{
				nameRuleChecker = value;
			}
		}

		public IDialog CommonEditorDialogFactory
		{
			get
			{
				return editorDialogFactory;
			}
			set
			{
				editorDialogFactory = value;
			}
		}

		/// <summary>
		/// Returns true if the controlled files have been modified, false otherwise.
		/// </summary>
		public bool Dirty
		{
			// Dirty is true after any add, edit or remove through this control, or when any listed
			// wrapper reports a change. Every list item's Tag must hold a ControlFileWrapper,
			// because a missing Tag here fails with a null reference.
			get
			{
				// check the controls to see if they are dirty
				bool controlFilesDirty = false;
				foreach (ListViewItem item in listView.Items)
				{
					ControlFileWrapper wrapper = (item.Tag as ControlFileWrapper);
					if (wrapper.Dirty)
					{
						controlFilesDirty = true;
						break;
					}
				}
				// Wrappers are rebuilt on every edit and are only changed through the control file
				// itself, so the wrapper flags tend to stay false and the control's own flag does
				// the real tracking.
				return (dirty || controlFilesDirty);
			}
		}

		/// <summary>
		/// Constructs a new instance of this class.
		/// </summary>
		public ControlFilesControl()
		{
			InitializeComponent();
			modifyButton.Enabled = false;
		}

		/// <summary>
		/// The controller.
		/// </summary>
		/// <value>
		/// An instance of class that implements the <see cref="IControlFilesController"/> interface.
		/// </value>
		public IControlFilesController Controller
		{
			get
			{
				return controller;
			}
			set
			{
				SetController(value);
			}
		}

		/// <summary>
		/// The legal Velocity variables that this control can use
		/// in control file contents.
		/// </summary>
		/// <value>
		/// An instance of class that implements the
		/// <see cref="GetVariables"/> interface.
		/// </value>
		public GetVariables Variables
		{
			get
			{
				return variables;
			}
			set
			{
				variables = value;
				if (controlFileEditorControl != null)
				{
					controlFileEditorControl.Variables = value;
				}
			}
		}

		/// <summary>
		/// Designer serialization handling.
		/// </summary>
		/// <returns>
		/// Always returns false.
		/// </returns>
		public bool ShouldSerializeController()
		{
			return false;
		}

		/// <summary>
		/// Sets the control to be enabled or disabled.
		/// </summary>
		/// <param name="enabled">True sets the control enabled, false
		/// sets the control disabled.</param>
		public void SetEnabled(bool enabled)
		{
			// Read-only mode disables all buttons here. Add also follows the controller's rule,
			// and Modify and Remove follow the current selection.
			isReadOnly = !enabled;
			addButton.Enabled = enabled && (controller == null || controller.AllowAdd);
			UpdateModifyButton();
			UpdateRemoveButton();
		}

		/// <summary>
		/// Sets the controlling interface and binds the
		/// view to the data.
		/// </summary>
		/// <param name="value">
		/// The controlling interface.
		/// </param>
		private void SetController(IControlFilesController value)
		{
			log.Debug("SetController");
			// A null controller is rejected at once; the handlers then rely on CheckController to
			// report a controller that was never set.
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			controller = value;

			// This resets the buttons to match the new controller. Modify and Remove start
			// disabled until a selection is made.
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

		/// <summary>
		/// Throws rather than returns, so callers can use the controller straight after this call
		/// without a null check.
		/// </summary>
		private void CheckController()
		{
			if (controller == null)
			{
				throw new InvalidOperationException(Properties.Resources.NoControllerErrMsg);
			}
		}

		/// <summary>
		/// Event handler for the <c>addButton</c> Click event.
		/// </summary>
		/// <remarks>
		/// Calls the <see cref="IControlFilesController.CreateNew"> CreateNew method</see>
		/// on the <see cref="IControlFilesController"/> interface to create a new
		/// <see cref="IControlFile"/>
		/// </remarks>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		private void OnAddButtonClicked(object sender, EventArgs e)
		{
			CheckController();

			// Without a dialog factory, Add does nothing but write a debug log line, and the user
			// sees no message.
			if (editorDialogFactory != null)
			{
				// The new file goes to the controller only after the dialog returns OK, so
				// cancelling leaves the controller untouched.
				IControlFile controlFile = controller.CreateNew();
				controlFileEditorControl =
					new ControlFileEditorControl(editorDialogFactory, controller, controlFile);
				controlFileEditorControl.Variables = Variables;

				ICommonEditorDialog newDialog =
					editorDialogFactory.CreateEditorDialog(
						controlFileEditorControl, Properties.Resources.AddControlFileCaption,
						EditorButtons.OKCancel);

				// This handler validates the name before the dialog closes. It uses the
				// controlFileEditorControl field, so that field must be assigned before the dialog
				// is shown.
				newDialog.ButtonClicked +=
					new CommonEditorEventHandler(OnEditorDialogButtonClicked);

				if (newDialog.ShowDialog(this) == EditorResult.OK)
				{
					// The edited values are copied only on OK. Until then the editor keeps its own
					// copy of the name and contents.
					controlFile.Name = controlFileEditorControl.ControlFileName;
					controlFile.Contents = controlFileEditorControl.Contents;
					controller.Add(controlFile);

					ListViewItem nextItem = CreateListViewItem(controlFile);
					listView.Items.Add(nextItem);

					// mark the control as dirty
					dirty = true;
				}

				// The handler is detached before Dispose so the dialog keeps no reference back to
				// this control.
				newDialog.ButtonClicked -=
					new CommonEditorEventHandler(OnEditorDialogButtonClicked);
				newDialog.Dispose();
			}
			else
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("CommonEditorDialogFactory not set!");
				}
			}
		}

		/// <summary>
		/// Creates a list view item from an control file instance.
		/// </summary>
		/// <param name="controlFile">
		/// The instance representing the control file.
		/// </param>
		/// <returns>
		/// A new list view item.
		/// </returns>
		private ListViewItem CreateListViewItem(IControlFile controlFile)
		{
			log.Debug("CreateListViewItem");
			ControlFileWrapper wrapper = new ControlFileWrapper(controlFile);

			ListViewItem item = new ListViewItem
				{
					Text = wrapper.Name,
					Tag = wrapper
				};
			return item;
		}

		/// <summary>
		/// Gets the corresponding control file from a list view control.
		/// </summary>
		/// <param name="item">
		/// An instance representing the row.
		/// </param>
		/// <returns>
		/// An instance of the named attribute.
		/// </returns>
		private IControlFile GetControlFile(ListViewItem item)
		{
			return (item.Tag as ControlFileWrapper).ControlFile;
		}


		/// <summary>
		/// Handles the close event from the dialog..
		/// </summary>
		/// <param name="sender">The editor object.</param>
		/// <param name="e">The click argument.</param>
		private void OnEditorDialogButtonClicked(object sender, CommonEditorEventArg e)
		{
			// Setting e.Cancel keeps the dialog open on OK, so a bad or duplicate name never
			// reaches the Add or Edit code that follows.
			if (e.ButtonClicked == EditorResult.OK)
			{
				// we want to cancel when the name check fails
				// because dispatch of the event checks if the flag is true
				// and if it is it doesn't call endEdit.
				bool checkFailed = false;
				// do rulechecking for name field
				checkFailed = !nameRuleChecker.Check(controlFileEditorControl.ControlFileName);
				if (checkFailed)
				{
					nameRuleChecker.ShowMessage(controlFileEditorControl.ControlFileName);
				}

				// do the test for duplicate names as well to avoid having to check elsewhere
				if (!checkFailed
				    && controlFileEditorControl.ControlFileName != controlFileEditorControl.ControlFile.Name)
				{
					// Unlike the rule check, a duplicate shows no message here, so any notice to
					// the user has to come from IsDuplicateName.
					checkFailed = controller.IsDuplicateName(controlFileEditorControl.ControlFile, controlFileEditorControl.ControlFileName);
				}

				e.Cancel = checkFailed;
			}
		}

		/// <summary>
		/// Handles the click event of the modify button.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		private void OnModifyButtonClicked(object sender, EventArgs e)
		{
			// This runs only when exactly one item is selected, because UpdateModifyButton enables
			// the button for that case alone.
			EditListViewItem(listView.SelectedItems[0]);
		}

		/// <summary>
		/// Launches an editor on the current item.
		/// </summary>
		/// <param name="item">
		/// The item to edit.
		/// </param>
		private void EditListViewItem(ListViewItem item)
		{
			CheckController();

			if (editorDialogFactory != null)
			{
				IControlFile controlFile = GetControlFile(item);
				controlFileEditorControl =
					new ControlFileEditorControl(editorDialogFactory, controller, controlFile);
				controlFileEditorControl.Variables = Variables;

				ICommonEditorDialog editor =
					editorDialogFactory.CreateEditorDialog(
						controlFileEditorControl, Properties.Resources.ModifyControlFileCaption,
						EditorButtons.OKCancel);

				editor.ButtonClicked +=
					new CommonEditorEventHandler(OnEditorDialogButtonClicked);
				if (editor.ShowDialog(this) == EditorResult.OK)
				{
					// The rename goes to the controller before Name is assigned, so the controller
					// still sees the old name.
					if (controlFile.Name != controlFileEditorControl.ControlFileName)
					{
						controller.RenameControlFile(controlFile, controlFileEditorControl.ControlFileName);
					}

					controlFile.Name = controlFileEditorControl.ControlFileName;
					controlFile.Contents = controlFileEditorControl.Contents;

					// The item is replaced at the same index so the list order stays the same
					// after an edit. The new item is inserted before the old one is removed so
					// that index still holds.
					int index = listView.Items.IndexOf(item);
					ListViewItem nextItem = CreateListViewItem(controlFile);
					listView.Items.Insert(index, nextItem);
					listView.Items.Remove(item);

					// mark the control as dirty
					dirty = true;
				}
				editor.ButtonClicked -=
					new CommonEditorEventHandler(OnEditorDialogButtonClicked);
				editor.Dispose();
			}
			else
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("CommonEditorDialogFactory not set!");
				}
			}
		}

		/// <summary>
		/// Handles the click event of the remove button.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		private void OnRemoveButtonClicked(object sender, EventArgs e)
		{
			string questionString = Properties.Resources.ConfirmRemoveFileMsg;
			// The plural message is used for more than one selection. With no selection the button
			// stays disabled, so this does not run.
			if (listView.SelectedItems.Count > 1)
			{
				questionString = Properties.Resources.ConfirmRemoveFilesMsg;
			}
			if (MessageBox.Show
				(this, questionString, Properties.Resources.RemoveControlFilesCaption,
				 MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// we can't remove the item in the iterator that occurs in ListViewItemCollection
				// that's why we have to do the copying
				List<ListViewItem> removalItems = new List<ListViewItem>();
				foreach (ListViewItem item in listView.SelectedItems)
				{
					ControlFileWrapper wrapper = (item.Tag as ControlFileWrapper);
					// Each file is removed from the controller while the selection is walked. The
					// list items are removed in a second pass, because removing an item changes
					// SelectedItems during the loop.
					controller.Remove(wrapper.ControlFile);
					removalItems.Add(item);
				}
				foreach (ListViewItem item in removalItems)
				{
					listView.Items.Remove(item);
				}

				// mark the control as dirty
				dirty = true;
			}
		}


		/// <summary>
		/// Loads the data into the control.
		/// </summary>
		public void LoadData()
		{
			log.Debug("LoadData");
			CheckController();
			// Clearing first makes LoadData safe to call again, and the result is the controller's
			// current list with no duplicates.
			listView.Items.Clear();
			foreach (IControlFile file in controller.ControlFiles)
			{
				log.DebugFormat("Found control file: {0}", file);
				ListViewItem item = CreateListViewItem(file);
				listView.Items.Add(item);
			}
			UpdateModifyButton();
			UpdateRemoveButton();
			dirty = false;
		}

		private void UpdateModifyButton()
		{
			// Modify needs exactly one item selected, because EditListViewItem works on a single
			// item.
			if (!isReadOnly && listView.SelectedItems.Count == 1)
			{
				modifyButton.Enabled = true;
			}
			else
			{
				modifyButton.Enabled = false;
			}
		}

		private void UpdateRemoveButton()
		{
			// In read-only mode the Remove button is disabled.
			if (!isReadOnly)
			{
				bool removeEnabled = listView.SelectedItems.Count > 0;
				foreach (ListViewItem item in listView.SelectedItems)
				{
					GetControlFile(item);
				}
				removeButton.Enabled = removeEnabled;
			}
			else
			{
				removeButton.Enabled = false;
			}
		}

		private void OnListViewDoubleClick(object sender, EventArgs e)
		{
			// With several items selected, a double click edits only the first of them.
			if (!isReadOnly && listView.SelectedItems.Count > 0)
			{
				EditListViewItem(listView.SelectedItems[0]);
			}
		}

		/// <summary>
		/// Both selection events update the buttons, so their state follows the selection whichever
		/// event the ListView raises.
		/// </summary>
		private void OnListViewItemSelectionChanged(Object sender, ListViewItemSelectionChangedEventArgs e)
		{
			UpdateModifyButton();
			UpdateRemoveButton();
		}

		private void OnListViewSelectedIndexChanged(Object sender, EventArgs e)
		{
			UpdateModifyButton();
			UpdateRemoveButton();
		}

		/// <summary>
		/// Releases the resources used by this class.
		/// </summary>
		/// <param name="disposing">
		/// True releases both managed and unmanaged resources, false
		/// only releases unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			// The designer handlers are detached even when disposing is false.
			removeButton.Click -= new EventHandler(OnRemoveButtonClicked);
			modifyButton.Click -= new EventHandler(OnModifyButtonClicked);
			addButton.Click -= new EventHandler(OnAddButtonClicked);
			listView.DoubleClick -= new EventHandler(OnListViewDoubleClick);
			listView.SelectedIndexChanged -= new EventHandler(OnListViewSelectedIndexChanged);
			listView.ItemSelectionChanged -= new ListViewItemSelectionChangedEventHandler(OnListViewItemSelectionChanged);

			// remove subviews
			listView.Clear();

			// Only the most recent editor is kept in this field, so only that one is disposed
			// here.
			if (controlFileEditorControl != null)
			{
				controlFileEditorControl.Dispose();
				controlFileEditorControl = null;
			}

			// Release the controller reference
			if (controller != null)
			{
				controller = null;
			}

			nameRuleChecker = null;
			variables = null;
			editorDialogFactory = null;

			base.Dispose(disposing);
		}

		private void listView_ColumnWidthChanged(Object sender, ColumnWidthChangedEventArgs e)
		{
			// This puts back the minimum when a width is set in code, because ColumnWidthChanging
			// only cancels drags by the user below 50.
			if (listView.Columns[e.ColumnIndex].Width < MINIMUMCOLUMNWIDTH)
			{
				listView.Columns[e.ColumnIndex].Width = MINIMUMCOLUMNWIDTH;
			}
		}

		private void listView_ColumnWidthChanging(Object sender, ColumnWidthChangingEventArgs e)
		{
			if (e.NewWidth < MINIMUMCOLUMNWIDTH)
			{
				e.Cancel = true;
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private Panel buttonPanel;
		private Panel listViewPanel;
		private Button addButton;
		private Button removeButton;
		private Button modifyButton;
		private ListView listView;
		private ColumnHeader nameColumn;
		private TableLayoutPanel tableLayoutPanel1;

		/// <summary>
		/// Initialize the control
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlFilesControl));
			this.buttonPanel = new Panel();
			this.removeButton = new Button();
			this.modifyButton = new Button();
			this.addButton = new Button();
			this.listViewPanel = new Panel();
			this.listView = new ListView();
			this.nameColumn = new ColumnHeader();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.buttonPanel.SuspendLayout();
			this.listViewPanel.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.tableLayoutPanel1);
			resources.ApplyResources(this.buttonPanel, "buttonPanel");
			this.buttonPanel.Name = "buttonPanel";
			// 
			// removeButton
			// 
			resources.ApplyResources(this.removeButton, "removeButton");
			this.removeButton.MaximumSize = new Size(90, 23);
			this.removeButton.MinimumSize = new Size(75, 23);
			this.removeButton.Name = "removeButton";
			this.removeButton.UseVisualStyleBackColor = true;
			this.removeButton.Click += new EventHandler(this.OnRemoveButtonClicked);
			// 
			// modifyButton
			// 
			resources.ApplyResources(this.modifyButton, "modifyButton");
			this.modifyButton.MaximumSize = new Size(90, 23);
			this.modifyButton.MinimumSize = new Size(75, 23);
			this.modifyButton.Name = "modifyButton";
			this.modifyButton.UseVisualStyleBackColor = true;
			this.modifyButton.Click += new EventHandler(this.OnModifyButtonClicked);
			// 
			// addButton
			// 
			resources.ApplyResources(this.addButton, "addButton");
			this.addButton.MaximumSize = new Size(90, 23);
			this.addButton.MinimumSize = new Size(75, 23);
			this.addButton.Name = "addButton";
			this.addButton.UseVisualStyleBackColor = true;
			this.addButton.Click += new EventHandler(this.OnAddButtonClicked);
			// 
			// listViewPanel
			// 
			this.listViewPanel.Controls.Add(this.listView);
			resources.ApplyResources(this.listViewPanel, "listViewPanel");
			this.listViewPanel.Name = "listViewPanel";
			// 
			// listView
			// 
			this.listView.Columns.AddRange(new ColumnHeader[] {
            this.nameColumn});
			resources.ApplyResources(this.listView, "listView");
			this.listView.Name = "listView";
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = View.Details;
			this.listView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.listView_ColumnWidthChanged);
			this.listView.ColumnWidthChanging += new ColumnWidthChangingEventHandler(this.listView_ColumnWidthChanging);
			this.listView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.OnListViewItemSelectionChanged);
			this.listView.SelectedIndexChanged += new EventHandler(this.OnListViewSelectedIndexChanged);
			this.listView.DoubleClick += new EventHandler(this.OnListViewDoubleClick);
			// 
			// nameColumn
			// 
			resources.ApplyResources(this.nameColumn, "nameColumn");
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.addButton, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.removeButton, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.modifyButton, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// ControlFilesControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.listViewPanel);
			this.Controls.Add(this.buttonPanel);
			this.Name = "ControlFilesControl";
			this.buttonPanel.ResumeLayout(false);
			this.listViewPanel.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}

	/// <summary>
	/// Internal class used to relate the <see cref="IControlFile"/> instance with its corresponding
	/// item in the list view.
	/// </summary>
	class ControlFileWrapper
	{
		/// <summary>
		/// ControlFileWrapper ties one IControlFile to its list item. It refuses a null file, and
		/// it sets its dirty flag only when Name or Contents is set through the wrapper to a
		/// different value.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger
			(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Control file instance.
		/// </summary>
		private IControlFile controlFile;

		/// <summary>
		/// Flag indicating whether a file wrapped by this wrapper has been marked as dirty.
		/// </summary>
		private bool dirty;

		/// <summary>
		/// The file name.
		/// </summary>
		public string Name
		{
			get
			{
				return controlFile.Name;
			}
			set
			{
				// Setting the same value again does not mark the wrapper dirty.
				if (controlFile.Name != value)
				{
					dirty = true;
				}
				controlFile.Name = value;
			}
		}

		/// <summary>
		/// The contents
		/// </summary>
		public string Contents
		{
			get
			{
				return controlFile.Contents;
			}
			set
			{
				if (controlFile.Contents != value)
				{
					dirty = true;
				}
				controlFile.Contents = value;
			}
		}

		/// <summary>
		/// The underlying control file.
		/// </summary>
		public IControlFile ControlFile
		{
			get
			{
				return controlFile;
			}
		}

		/// <summary>
		/// Flag indicating whether a file wrapped by this wrapper has been marked as dirty.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return dirty;
			}
		}

		/// <summary>
		/// Constructs a new instance with a control file to wrap.
		/// </summary>
		/// <param name="file">An instance of class implementing the <see cref="IControlFile"/>
		/// interface.</param>
		public ControlFileWrapper(IControlFile file)
		{
			if (file == null)
			{
				throw new ArgumentNullException("file");
			}
			controlFile = file;
			log.DebugFormat("Constructed with activity file: {0}",
							controlFile);
		}
	}

}
