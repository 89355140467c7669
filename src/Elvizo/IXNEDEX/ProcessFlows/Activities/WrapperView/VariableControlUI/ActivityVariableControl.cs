using log4net;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI
{
    /// <summary>
    /// This user control that provides driver for an activity variable. It contains two controls:
    ///     - a text box to show activity variable's name
    ///     - a combo to show variable's target
    /// </summary>
    public class ActivityVariableControl : UserControl
    {
        #region Instance Fields
        /// <summary>
        /// log4net logger
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ActivityVariableControl));

        /// <summary>
        /// Variable driver
        /// </summary>
        private IVariablesController controller;

        /// <summary>
        /// Variable associated with this control
        /// </summary>
        private IActivityVariable activityVariable;

        /// <summary>
        /// Target associated with this control
        /// </summary>
        private IVariableTarget target;

        /// <summary>
        /// Flag as to whether or not to browse the file servers
        /// </summary>
        private bool browseFileServers;

        #region Winform components

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.Label targetLabel;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.ComboBox locationCombo;
        private TableLayoutPanel tableLayoutPanel1;

        #endregion Winform components

        #endregion Instance Fields

        #region Public properties

        /// <summary>
        /// This is the activity variable that the control represents.        /// </summary>
        public IActivityVariable ActivityVariable
        {
            // Returns the variable passed to the constructor. This control never writes the edited
            // name or target back to it; callers read ActivityVariableName and Target for that.
            get { return activityVariable; }
        }

        /// <summary>
        /// Name of the variable that this control is related to.
        /// </summary>
        public string ActivityVariableName
        {
            // Read live from the text box, so it includes edits the user has not confirmed
            // anywhere else.
            get { return nameTextBox.Text; }
        }

        /// <summary>
        /// Target of the variable that this control is related to.
        /// </summary>
        public IVariableTarget Target
        {
            // Starts as the variable's own target and is replaced by the user's choice in the
            // location combo. Null means no target is defined.
            get { return target; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="variablesController">Variables driver</param>
        /// <param name="variable">Activity variable to display data for</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="variablesController"/> is nulll</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="variable"/> is nulll</exception>
        public ActivityVariableControl(IVariablesController variablesController, IActivityVariable variable)
        {
            // Check parameter
            if (variablesController == null)
            {
                throw new ArgumentNullException("variablesController");
            }

            // Check parameter
            if (variable == null)
            {
                throw new ArgumentNullException("variable");
            }

            // Store driver
            this.controller = variablesController;

            // Store variable
            this.activityVariable = variable;

            // Store target
            this.target = activityVariable.Target;

            // Manual init on Winform components
            this.InitializeComponent();

            // Manaual init on Winform components
            this.PopulateName();

            // Manual init on Winform components
            this.PopulateLocation();

            // Order matters in the constructor: target is stored before PopulateLocation, which
            // reads it, and InitializeComponent runs before both because they use the controls it
            // creates. browseFileServers is captured last, so it has to be set before the first
            // drop-down can open.
            log.Debug("Constructed");

            // Disable name text if variable is static
            this.nameTextBox.Enabled = !variable.IsStatic;

            // Store flag
            this.browseFileServers = this.controller.BrowseFileServers;
        }
        #endregion Constructor

        #region OnXXXX methods for Winform events

        /// <summary>
        /// Fields are nulled and handlers detached after disposal, so no combo event may run on
        /// this control afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            this.controller = null;
            this.activityVariable = null;
            this.target = null;

            // Unregister for some events
            this.locationCombo.DropDownClosed -= OnLocationComboDropDownClosed;
            // SelectedIndexChanged is not detached here. It is attached only while the list is
            // open or after a choice.
            this.locationCombo.DropDown -= OnLocationComboDropDown;
            this.Load -= OnLoad;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Windows Form Designer generated code
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityVariableControl));
            this.nameLabel = new System.Windows.Forms.Label();
            this.targetLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.locationCombo = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            resources.ApplyResources(this.nameLabel, "nameLabel");
            this.nameLabel.MinimumSize = new System.Drawing.Size(0, 18);
            this.nameLabel.Name = "nameLabel";
            // 
            // targetLabel
            // 
            resources.ApplyResources(this.targetLabel, "targetLabel");
            this.targetLabel.MinimumSize = new System.Drawing.Size(0, 18);
            this.targetLabel.Name = "targetLabel";
            // 
            // nameTextBox
            // 
            resources.ApplyResources(this.nameTextBox, "nameTextBox");
            this.nameTextBox.Name = "nameTextBox";
            // 
            // locationCombo
            // 
            resources.ApplyResources(this.locationCombo, "locationCombo");
            this.locationCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.locationCombo.FormattingEnabled = true;
            this.locationCombo.Name = "locationCombo";
            this.locationCombo.DropDown += new System.EventHandler(this.OnLocationComboDropDown);
            this.locationCombo.DropDownClosed += new System.EventHandler(this.OnLocationComboDropDownClosed);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.nameLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.locationCombo, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.targetLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.nameTextBox, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ActivityVariableControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(400, 91);
            this.Name = "ActivityVariableControl";
            this.Load += new System.EventHandler(this.OnLoad);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// On user clicking the location combo selection list to drop down, the possible targets are calcualted, which is time consuming.
        /// </summary>
        /// <param name="sender">Combo box sender</param>
        /// <param name="e">Drop down event args</param>
        private void OnLocationComboDropDown(object sender, EventArgs e)
        {
            // The list is rebuilt from the controller every time it opens, so its contents always
            // reflect the current file actions.
            log.Debug("OnLocationComboDropDown");

            // Get file target actions
            List<VariableChoiceAction> targetActions = controller.GetFileActions(this.activityVariable);

            System.Windows.Forms.ComboBox.ObjectCollection items = this.locationCombo.Items;
            // This also removes the single item that PopulateLocation left, either the current
            // target or the no-target text.
            items.Clear();

            foreach (VariableChoiceAction action in targetActions)
            {
                // Load all possible actions
                items.Add(action);
            }

            // With no target, nothing is preselected. In every case the selection handler is
            // attached only at the end, so selection changes made while filling the list are not
            // treated as user choices.
            if (this.target != null)
            {
                // Remove event handler while repopulating
                this.locationCombo.SelectedIndexChanged -= this.OnLocationComboSelectedIndexChanged;

                bool hasTarget = false;

                foreach (object item in items)
                {
                    VariableChoiceAction action = item as VariableChoiceAction;

                    if (null != action)
                    {
                        // An action matches the current target by its display text. The first
                        // action with equal text is selected.
                        if (action.ToString() == this.target.Text)
                        {
                            hasTarget = true;
                            this.locationCombo.SelectedItem = action;
                            break;
                        }
                    }
                }

                // If no action matches, the current target is appended so it stays visible and
                // selected. For example, three actions plus the target give four items.
                if (!hasTarget)
                {
                    // Associate target with the combo
                    items.Add(this.target);
                    this.locationCombo.SelectedItem = this.target;
                }
            }

            // Subscribe event handler
            this.locationCombo.SelectedIndexChanged += this.OnLocationComboSelectedIndexChanged;
        }

        /// <summary>
        /// On user choosing an item from the brose target selection list, this event handler is called.
        /// </summary>
        /// <param name="sender">Combo box sender</param>
        /// <param name="e">Event args</param>
        private void OnLocationComboSelectedIndexChanged(object sender, EventArgs e)
        {
            log.Debug("OnLocationComboSelectedIndexChanged");

            // Items can be of three kinds: a VariableChoiceAction, an IVariableTarget, or the
            // no-target resource string. Exactly one of these casts succeeds.
            VariableChoiceAction action = this.locationCombo.SelectedItem as VariableChoiceAction;

            IVariableTarget itemTarget = this.locationCombo.SelectedItem as IVariableTarget;

            string itemString = this.locationCombo.SelectedItem as string;

            // A plain string can only be the no-target text that PopulateLocation adds.
            if ((null == action) && (null == itemTarget) && (null != itemString))
            {
                // User chose No Define Target
                target = null;
            }
            else if ((null != action) && (null == itemTarget) && (null == itemString))
            {
                // User chose the action of browsing file system to determine a target
                IVariableTarget t = action.Execute(browseFileServers);

                // A null result, such as a cancelled browse, keeps the previous target.
                if (t != null)
                {
                    target = t;
                }
            }
            else if (null != itemTarget)
            {
                // The selected item indicates a target
                target = itemTarget;
            }

            // Remove event handler while repopulating
            this.locationCombo.SelectedIndexChanged -= this.OnLocationComboSelectedIndexChanged;

            // Repopulate controls
            PopulateLocation();
        }

        /// <summary>
        /// On drop down of location combo closing, log the event.
        /// </summary>
        /// <param name="sender">Combo box sender</param>
        /// <param name="e">Event args</param>
        private void OnLocationComboDropDownClosed(object sender, EventArgs e)
        {
            log.Debug("OnLocationComboDropDownClosed");
        }

        /// <summary>
        /// On control load, set focus to name textbox.
        /// </summary>
        /// <param name="sender">Undocumented winform parameter</param>
        /// <param name="e">Undocumented winform parameter</param>
        private void OnLoad(object sender, EventArgs e)
        {
            this.nameTextBox.Focus();
        }
        #endregion OnXXXX methods for Winform events

        #region Other private methods

        /// <summary>
        /// Populate name field.
        /// </summary>
        private void PopulateName()
        {
            this.nameTextBox.Text = activityVariable.Name;
            // The whole name is selected, so typing after OnLoad sets focus replaces it.
            this.nameTextBox.SelectAll();
        }

        /// <summary>
        /// Populate location field.
        /// </summary>
        private void PopulateLocation()
        {
            // Reduces the list to exactly one item. The handler has been detached just before, so
            // selecting it does not re-enter OnLocationComboSelectedIndexChanged. The handler
            // stays detached until the next drop-down.
            this.locationCombo.Items.Clear();

            if (target == null)
            {
                // No defined target associated with this variable control
                this.locationCombo.Items.Add(Properties.Resources.NoDefinedTarget);
            }
            else
            {
                // Target associated with this variable control
                this.locationCombo.Items.Add(target);
            }

            // Index 0 always exists because exactly one item was just added.
            this.locationCombo.SelectedIndex = 0;
        }
        #endregion Other private methods
    }
}
