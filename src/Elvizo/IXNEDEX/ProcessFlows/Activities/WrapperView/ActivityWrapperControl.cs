/*
 * Hosts an activity plug-in's options control on one tab, and an editor for input variables,
 * output variables and control files on a second tab that the constructor can remove. The
 * constructor sizes itself around the hosted control and builds three controllers that share one
 * naming manager and one name synchronizer. LoadData fills those controllers from an
 * ActivityWrapperModel, binds each to its editor control and fills the options grid. SaveOptions
 * writes the grid's values back to the inner model. Dirty combines the editors' own dirty flags
 * with a flag set by grid edits, and the Load event shows the model's variable-change warning.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Core;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Elvizo.IXNEDEX.Managers.Naming;
using Elvizo.IXNEDEX.Options.OptionsView;
using Elvizo.IXNEDEX.Options.OptionsView.GenericView;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.ControlFiles;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.ControlFiles.UI;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Input;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Output;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Validation;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView
{
	/// <summary>
	/// A container for activity plugin controls that adds a tab for variables
	/// </summary>
	[HelpTopic("1040")]
	public class ActivityWrapperControl : UserControl, IHelpTopic
	{
		/// <summary>
		/// The plug-in's own control, or a substitute generic options control when none was given;
		/// it fills the options tab.
		/// </summary>
		private Control innerControl;
        private bool isActive;
        private bool isShown;
        private bool isReadOnly;
        private IFlowEventMediator flowEventMediator;
        private INameSynchronizer synchronizer;
        private IVelocityNameRuleChecker nameRuleChecker;
        private InputVariablesController inputVariablesController;
        private OutputVariablesController outputVariablesController;
        private ControlFilesController controlFilesController;
        private GetVariables variables;
        private ActivityWrapperModel model;
        /// <summary>
        /// Set by grid edits on the substitute options control and cleared by LoadData; Dirty ORs
        /// it with the three editors' flags.
        /// </summary>
        private bool gridDirty;

		private IContainer components;
		private TabControl tabControl;
		private TabPage optionsTab;
		private TabPage variablesTab;
		private TableLayoutPanel variablesLayoutPanel;
		private GroupBox inputGroupBox;
		private GroupBox outputGroupBox;
		private VariablesControl inputVariablesControl;
		private VariablesControl outputVariablesControl;
		private ControlFilesControl controlFilesControl;
		private GroupBox controlFilesGroupBox;

        /// <summary>
        /// Write-only: passes one factory to the three editor controls and to the input and output
        /// controllers, so the constructor must already have created the controllers.
        /// </summary>
        public IDialog CommonEditorDialogFactory 
        {
            set 
            {
                inputVariablesControl.CommonEditorDialogFactory = value; 
                outputVariablesControl.CommonEditorDialogFactory = value; 
                controlFilesControl.CommonEditorDialogFactory = value;
                inputVariablesController.CommonEditorDialogFactory = value;
                outputVariablesController.CommonEditorDialogFactory = value;
            }
        }

        public InputVariablesController InputVariablesController
        {
            get { return inputVariablesController; }
        }

        public OutputVariablesController OutputVariablesController
        {
            get { return outputVariablesController; }
        }

        public ControlFilesController ControlFilesController
        {
            get { return controlFilesController; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsShown
        {
            get { return isShown; }
            set { isShown = value; }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                // Passing true disables editing in each editor that exists; the flag itself is
                // kept so the getter can report it.
                isReadOnly = value;

                //if an activity is instantiating this ui dynamically, the variables
                //control or control files could be null.
                if (inputVariablesControl != null)
                    inputVariablesControl.SetEnabled(!value);

                if (outputVariablesControl != null)
                    outputVariablesControl.SetEnabled(!value);

                if (controlFilesControl != null)
                    controlFilesControl.SetEnabled(!value);
            }
        }

        public Control InnerControl
        {
            get { return innerControl; }
        }

        public bool Dirty
        {
            get
            {

                // True when any of the three editors reports changes, or when an options grid
                // value was edited since the last LoadData.
                return this.inputVariablesControl.Dirty || this.outputVariablesControl.Dirty
                    || this.controlFilesControl.Dirty || this.gridDirty;
            }
        }

        public IFlowEventMediator FlowEventMediator
        {
            get
            {
            	return flowEventMediator;
            }
			set
			{
				SetFlowEventMediator(value);
			}
        }

		/// <summary>
		/// Stores the mediator and forwards it to the input and output controllers and their
		/// controls; the control-files editor is not given it.
		/// </summary>
		private void SetFlowEventMediator(IFlowEventMediator value)
		{
			flowEventMediator = value;
			if (inputVariablesController != null)
			{
				inputVariablesController.FlowEventMediator = flowEventMediator;
			}
			if (outputVariablesController != null)
			{
				outputVariablesController.FlowEventMediator = flowEventMediator;
			}
			if (inputVariablesControl != null)
			{
				inputVariablesControl.FlowEventMediator = flowEventMediator;
			}
			if (outputVariablesControl != null)
			{
				outputVariablesControl.FlowEventMediator = flowEventMediator;
			}
		}

        public GetVariables Variables
        {
            get
            {
                return variables;
            }

            set
            {
                // The stored value is forwarded only to the control-files editor.
                variables = value;
                if (controlFilesControl != null)
                    controlFilesControl.Variables = value;
            }
        }

        public String Topic { get; set;}

        /// <summary>
        /// Margin in pixels kept on each side of the hosted control; the constructor adds it twice
        /// to each dimension.
        /// </summary>
        private int CONTROL_PADDING = 5;

        public ActivityWrapperControl(Control control, bool showVariablesTab, bool browseFileServer)
		{
			// With no plug-in control, a generic options control is hosted and its grid's change
			// event is wired to the grid dirty flag; a control passed in is not wired this way.
			if (control == null)
			{
				GenericOptionsControl dummyControl = new GenericOptionsControl();

				PropertyGrid propertyGrid = (PropertyGrid) dummyControl.GenericGrid;
				propertyGrid.PropertyValueChanged += GridPropertyValueChanged;
				
				control = dummyControl;
			}

			innerControl = control;

			// The designer controls must exist before the hosted control is added to the options
			// tab and before InitializeVariables hands them the name checker.
			InitializeComponent();
			optionsTab.Controls.Add(innerControl);

            //The size of the control is the size of its content control plus
            //the difference of this control's size and the tab the control will
            //be displayed on.  This accounts for tab buttons and such.
            int heightShrinkage = this.Size.Height - optionsTab.Size.Height; //accounts for where the tabs are head of time
            // Worked example: if after InitializeComponent this control is 8 pixels wider and 30
            // taller than the options tab, a 400 by 300 hosted control gives a size of 400 + 8 +
            // 10 = 418 by 300 + 30 + 10 = 340.
            int widthShrinkage = this.Size.Width - optionsTab.Size.Width; //acounts for width of scroll bar and such
            Size = new Size(innerControl.Size.Width + widthShrinkage + (2 * CONTROL_PADDING),
                            innerControl.Size.Height + heightShrinkage + (2 * CONTROL_PADDING));
            
            innerControl.Location = new Point(CONTROL_PADDING, CONTROL_PADDING);
            innerControl.Dock = DockStyle.Fill;
			
			InitializeVariables();

		    // Removing the tab only hides the editors; the controllers are still created, and
		    // LoadData still fills them.
		    if (!showVariablesTab)
		        tabControl.Controls.Remove(variablesTab);

            // Must follow InitializeVariables, which creates the controllers.
            inputVariablesController.BrowseFileServers = browseFileServer;
            outputVariablesController.BrowseFileServers = browseFileServer;
		}

		/// <summary>
		/// One NamingManager using the activity-variable naming format and one NameSynchronizer are
		/// shared by the input, output and control-file controllers, and one rule checker is shared
		/// by the three editor controls.
		/// </summary>
		private void InitializeVariables()
		{
			synchronizer = new NameSynchronizer();

			NamingManager namingManager = new NamingManager();
			namingManager.NamingFormats = new Managers.Naming.Format.INamingFormat[] { new ActivityVariableNamingFormat() };
			inputVariablesController = new InputVariablesController(namingManager, synchronizer);
			outputVariablesController = new OutputVariablesController(namingManager, synchronizer);
			controlFilesController = new ControlFilesController(namingManager, synchronizer);
			nameRuleChecker = new VelocityNameRuleChecker();

			inputVariablesControl.NameRuleChecker = nameRuleChecker;
			outputVariablesControl.NameRuleChecker = nameRuleChecker;
			controlFilesControl.NameRuleChecker = nameRuleChecker;
		}

		private void GridPropertyValueChanged(object sender, EventArgs e)
		{
			gridDirty = true;
		}
		
		/// <summary>
		/// Clears the shared synchronizer first so that names from a previously loaded model are
		/// dropped. It then reloads both variable lists, the options grid and, when present, the
		/// control files. The model is stored last, and the Load event and SaveOptions read it, so
		/// this method should run before the control is shown or saved.
		/// </summary>
		public void LoadData(ActivityWrapperModel wrapperModel)
		{
			synchronizer.Clear();
			LoadVariablesController<InputActivityVariable>(inputVariablesController, wrapperModel, inputVariablesControl);
			LoadVariablesController<OutputActivityVariable>(outputVariablesController, wrapperModel, outputVariablesControl);

			LoadOptions(wrapperModel, innerControl as GenericOptionsControl);
			// Reset after the grid gets its new object so that a fresh load starts clean.
			gridDirty = false;
			inputVariablesController.ActivityBrowser = wrapperModel.ActivityBrowser;

			//if our model has control files, 
			IActivityControlFilesModel controlFilesModel = wrapperModel.InnerModel as IActivityControlFilesModel;
			// Only inner models implementing IActivityControlFilesModel show and enable the
			// control-files group.
			bool hasControlFiles = controlFilesModel != null;
			controlFilesGroupBox.Visible = hasControlFiles;
			controlFilesGroupBox.Enabled = hasControlFiles;

			if (hasControlFiles)
			{
				LoadControlFilesController(controlFilesController, wrapperModel, controlFilesControl);
			}
			
			model = wrapperModel;
		}

		/// <summary>
		/// Empties the controller and adds one ControlFile per entry of the model's control-file
		/// collection, passing the entry's Key to the constructor and using its Value as Contents.
		/// It then binds the controller to the editor and loads it. A null collection leaves the
		/// controller empty.
		/// </summary>
		private void LoadControlFilesController(IControlFilesController controller, ActivityWrapperModel model, ControlFilesControl controlFilesControl)
		{
			controller.Clear();
			
			IActivityControlFilesModel controlFilesModel = model.InnerModel as IActivityControlFilesModel;

			//load the control files
			if (controlFilesModel != null && controlFilesModel.ControlFiles != null)
			{
				foreach (var item in controlFilesModel.ControlFiles)
				{
					ControlFile controlFile = new ControlFile(item.Key);
					controlFile.Contents = item.Value;
					controller.Add(controlFile);
				}
			}

			controlFilesControl.Controller = controller;
			controlFilesControl.LoadData();
		}

		/// <summary>
		/// Does nothing unless the hosted control is a GenericOptionsControl. Field definitions
		/// come only from JobActivityMetadata on an inner model implementing IActivityOptions. A
		/// null options table becomes an empty Hashtable, so the grid starts with no values.
		/// </summary>
		private void LoadOptions(ActivityWrapperModel wrapperModel, GenericOptionsControl genericOptionsControl)
		{
		    if (genericOptionsControl != null)
		    {
		        FieldDefinitionCollection fdc = new FieldDefinitionCollection();

		        Hashtable optionsTable = null;
		        JobActivityMetadata metadata = null;

		        if (wrapperModel.InnerModel is IActivityOptions)
		        {
		            optionsTable = (wrapperModel.InnerModel as IActivityOptions).Options;

		            if (optionsTable == null)
		                optionsTable = new Hashtable();

		            metadata = wrapperModel.Metadata as JobActivityMetadata;
		        }
		        if (metadata != null)
		        {
		            foreach (Option option in metadata.options)
		            {
		                fdc.AddFieldDefinition(new FieldDefinition(option));
		            }
		        }

		        // The grid edits an Options object that pairs the field definitions with a
		        // property set over the table.
		        Options.OptionsView.Options options = new Options.OptionsView.Options(fdc, new PropertySet(optionsTable));
		        genericOptionsControl.GenericGrid.SelectedObject = options;
		    }
		}

		/// <summary>
		/// Runs only for job activity metadata. It builds a new PropertySet from each option
		/// descriptor's current value in the grid and replaces the inner model's options with it.
		/// If the grid holds no Options object, the set stays empty but still replaces the options.
		/// Requires LoadData to have set the model first.
		/// </summary>
		public void SaveOptions()
		{
			if (model.Metadata is JobActivityMetadata)
			{
				GenericOptionsControl genericOptions = innerControl as GenericOptionsControl;
				PropertySet propertySet = new PropertySet();
				if (genericOptions != null)
				{
					Options.OptionsView.Options options = genericOptions.GenericGrid.SelectedObject as Options.OptionsView.Options;
					if (options != null)
					{
						foreach (OptionDescriptor optionDescriptor in options.OptionDescriptor)
						{
							propertySet.Add(optionDescriptor.Name, optionDescriptor.GetValue(options));
						}
					}
				}

				IActivityOptions activityOptions = model.InnerModel as IActivityOptions;
				if (activityOptions != null && genericOptions != null)
				{
					activityOptions.Options = propertySet;
				}
			}
		}

		/// <summary>
		/// Empties the controller, points it at the model, and adds only the model's variables
		/// whose runtime type is T, so the same list feeds both the input and the output editors.
		/// The controller is bound to the editor before the editor's LoadData so that the editor
		/// reads the freshly filled controller.
		/// </summary>
		private void LoadVariablesController<T>(AbstractVariablesController variablesController, ActivityWrapperModel wrapperModel, VariablesControl variablesControl) where T : IActivityVariable
		{
			variablesController.Clear();
			variablesController.ActivityWrapperModel = wrapperModel;

			foreach (IActivityVariable activityVariable in wrapperModel.ActivityVariables)
			{
				if (activityVariable is T)
				{
					variablesController.Add(activityVariable);
				}
			}
			variablesControl.Controller = variablesController;
			variablesControl.LoadData();
		}

        /// <summary>
        /// Shows the model's variable warning with this control as the owner window; nothing
        /// happens if no model was loaded.
        /// </summary>
        private void OnActivityWrapperControlLoad(object sender, EventArgs e)
        {
            if (model != null)
            {
                model.ShowVariableWarning(this);
            }
        }

		#region Disposal

		/// <summary>
		/// Besides disposing the designer components, this unhooks the Load handler, clears the
		/// shared synchronizer and disposes each controller. It also drops the references to the
		/// mediator, variables and model before the base disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			Load -= OnActivityWrapperControlLoad;
			tabControl.Dispose();
			flowEventMediator = null;
			if (synchronizer != null)
			{
				synchronizer.Clear();
				synchronizer = null;
			}

			nameRuleChecker = null;

			if (inputVariablesController != null)
			{
				inputVariablesController.Dispose();
				inputVariablesController = null;
			}

			if (outputVariablesController != null)
			{
				outputVariablesController.Dispose();
				outputVariablesController = null;
			}

			if (controlFilesController != null)
			{
				controlFilesController.Dispose();
				controlFilesController = null;
			}

			variables = null;
			model = null;

			// Dispose of base class
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ActivityWrapperControl));
			this.tabControl = new TabControl();
			this.optionsTab = new TabPage();
			this.variablesTab = new TabPage();
			this.variablesLayoutPanel = new TableLayoutPanel();
			this.inputGroupBox = new GroupBox();
			this.inputVariablesControl = new VariablesControl();
			this.outputGroupBox = new GroupBox();
			this.outputVariablesControl = new VariablesControl();
			this.controlFilesGroupBox = new GroupBox();
			this.controlFilesControl = new ControlFilesControl();
			this.tabControl.SuspendLayout();
			this.variablesTab.SuspendLayout();
			this.variablesLayoutPanel.SuspendLayout();
			this.inputGroupBox.SuspendLayout();
			this.outputGroupBox.SuspendLayout();
			this.controlFilesGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.optionsTab);
			this.tabControl.Controls.Add(this.variablesTab);
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			// 
			// optionsTab
			// 
			resources.ApplyResources(this.optionsTab, "optionsTab");
			this.optionsTab.Name = "optionsTab";
			this.optionsTab.UseVisualStyleBackColor = true;
			// 
			// variablesTab
			// 
			this.variablesTab.Controls.Add(this.variablesLayoutPanel);
			resources.ApplyResources(this.variablesTab, "variablesTab");
			this.variablesTab.Name = "variablesTab";
			this.variablesTab.UseVisualStyleBackColor = true;
			// 
			// variablesLayoutPanel
			// 
			resources.ApplyResources(this.variablesLayoutPanel, "variablesLayoutPanel");
			this.variablesLayoutPanel.Controls.Add(this.inputGroupBox, 0, 0);
			this.variablesLayoutPanel.Controls.Add(this.outputGroupBox, 0, 1);
			this.variablesLayoutPanel.Controls.Add(this.controlFilesGroupBox, 0, 2);
			this.variablesLayoutPanel.Name = "variablesLayoutPanel";
			// 
			// inputGroupBox
			// 
			resources.ApplyResources(this.inputGroupBox, "inputGroupBox");
			this.inputGroupBox.Controls.Add(this.inputVariablesControl);
			this.inputGroupBox.Name = "inputGroupBox";
			this.inputGroupBox.TabStop = false;
			// 
			// inputVariablesControl
			// 
			this.inputVariablesControl.CommonEditorDialogFactory = null;
			resources.ApplyResources(this.inputVariablesControl, "inputVariablesControl");
			this.inputVariablesControl.FlowEventMediator = null;
			this.inputVariablesControl.Name = "inputVariablesControl";
			this.inputVariablesControl.NameRuleChecker = null;
			// 
			// outputGroupBox
			// 
			resources.ApplyResources(this.outputGroupBox, "outputGroupBox");
			this.outputGroupBox.Controls.Add(this.outputVariablesControl);
			this.outputGroupBox.Name = "outputGroupBox";
			this.outputGroupBox.TabStop = false;
			// 
			// outputVariablesControl
			// 
			this.outputVariablesControl.CommonEditorDialogFactory = null;
			resources.ApplyResources(this.outputVariablesControl, "outputVariablesControl");
			this.outputVariablesControl.FlowEventMediator = null;
			this.outputVariablesControl.Name = "outputVariablesControl";
			this.outputVariablesControl.NameRuleChecker = null;
			// 
			// controlFilesGroupBox
			// 
			resources.ApplyResources(this.controlFilesGroupBox, "controlFilesGroupBox");
			this.controlFilesGroupBox.Controls.Add(this.controlFilesControl);
			this.controlFilesGroupBox.Name = "controlFilesGroupBox";
			this.controlFilesGroupBox.TabStop = false;
			// 
			// controlFilesControl
			// 
			this.controlFilesControl.CommonEditorDialogFactory = null;
			resources.ApplyResources(this.controlFilesControl, "controlFilesControl");
			this.controlFilesControl.Name = "controlFilesControl";
			this.controlFilesControl.NameRuleChecker = null;
			this.controlFilesControl.Variables = null;
			// 
			// ActivityWrapperControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.tabControl);
			this.MinimumSize = new Size(566, 470);
			this.Name = "ActivityWrapperControl";
			this.Load += new EventHandler(this.OnActivityWrapperControlLoad);
			this.tabControl.ResumeLayout(false);
			this.variablesTab.ResumeLayout(false);
			this.variablesLayoutPanel.ResumeLayout(false);
			this.inputGroupBox.ResumeLayout(false);
			this.outputGroupBox.ResumeLayout(false);
			this.controlFilesGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
