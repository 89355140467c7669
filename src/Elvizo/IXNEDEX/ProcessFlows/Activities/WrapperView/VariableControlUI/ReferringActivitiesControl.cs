using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

using Elvizo.IXNEDEX.ProcessFlows.Properties;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI
{
    /// <summary>
    /// This control is used to display all activities that reference global variable to 
    /// be removed. It shows the variable name and all activities that reference it.
    /// </summary>
    public class ReferringActivitiesControl : UserControl
    {
        #region Instance Fields
        /// <summary>
        /// List of activities.
        /// </summary>
        private ReadOnlyCollection<Activity> activities;

        /// <summary>
        /// Name of the variable whose weak-reference activities need warnings.
        /// </summary>
        private string variableName = string.Empty;

        /// <summary>
        /// Name of the activity whose referred variables need warnings.
        /// </summary>
        private string activityName = string.Empty;
        #endregion Instance Fields

        #region Public properties
        /// <summary>
        /// List of activities.
        /// </summary>
        public ReadOnlyCollection<Activity> Activities
        {
            get { return activities; }
            set { SetActivities(value); }
        }

        /// <summary>
        /// Name of the variable whose weak-reference activities need warnings.
        /// </summary>
        public string VariableName
        {
            get { return variableName; }
            set { SetVariableName(value); }
        }

        /// <summary>
        /// Name of the activity whose referred variables need warnings.
        /// </summary>
        public string ActivityName
        {
            get { return activityName; }
            set { SetActivityName(value); }
        }
        #endregion Public properties

        #region Private methods
        /// <summary>
        /// Set the list of activities to warning.
        /// </summary>
        /// <param name="value">List of activities.</param>
        private void SetActivities(ReadOnlyCollection<Activity> value)
        {
            // The list box is cleared even when the value is null, so a null value shows an empty
            // list.
            this.activities = value;

            this.activityListBox.Items.Clear();

            if (null != this.activities)
            {
                foreach (Activity activity in value)
                {
                    // Only names are shown. The list box is Sorted, so the display order can
                    // differ from the collection order.
                    this.activityListBox.Items.Add(activity.Name);
                }
            }
        }

        /// <summary>
        /// Set the name of the variable whose weak-reference activities need warnings.
        /// </summary>
        /// <param name="value">The name of variable.</param>
        private void SetVariableName(string value)
        {
            this.variableName = value;
            // A null or empty name leaves the label as it was. VariableName and ActivityName write
            // the same label, so the last non-empty one set decides the text.
            if (!string.IsNullOrEmpty(this.variableName))
            {
                // The variable name fills the placeholder of the ChosenToRemoveCaption resource.
                this.chosenToRemoveLabel.Text = string.Format(Resources.ChosenToRemoveCaption, this.variableName);
            }
        }

        /// <summary>
        /// Set the name of the activity whose referred variables need warnings.
        /// </summary>
        /// <param name="value">The name of activity.</param>
        private void SetActivityName(string value)
        {
            this.activityName = value;
            if (!string.IsNullOrEmpty(this.activityName))
            {
                // Uses the ChosenToRemoveMsg resource rather than the caption used for variables.
                this.chosenToRemoveLabel.Text =
                    string.Format(Resources.ChosenToRemoveMsg, this.activityName);
            }
        }
        #endregion Private methods

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ReferringActivitiesControl()
        {
            this.InitializeComponent();

        }

        #region Winform component
        private System.ComponentModel.IContainer components;
        #endregion Winform component
        #endregion Constructor

        #region Winform components

        private ListBox activityListBox;
        private TableLayoutPanel layoutPanel;
        private Label chosenToRemoveLabel;
        private Panel iconAndTextPanel;
        private TableLayoutPanel iconAndWarningLayoutPanel;
        private PictureBox errorPictureBox;
        private Label invalidLabel;

        #endregion Winform components

        #region Class Disposal
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Releases the reference to the caller's collection.
            this.activities = null;

            // Clear items
            if (null != this.activityListBox.Items)
            {
                // Items are cleared before base.Dispose destroys the list box.
                this.activityListBox.Items.Clear();
            }

            base.Dispose(disposing);
        }
        #endregion Class Disposal

        #region Winform component initialization code

        #region InitializeComponent
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReferringActivitiesControl));
            this.activityListBox = new System.Windows.Forms.ListBox();
            this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.iconAndTextPanel = new System.Windows.Forms.Panel();
            this.iconAndWarningLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.errorPictureBox = new System.Windows.Forms.PictureBox();
            this.chosenToRemoveLabel = new System.Windows.Forms.Label();
            this.invalidLabel = new System.Windows.Forms.Label();
            this.layoutPanel.SuspendLayout();
            this.iconAndTextPanel.SuspendLayout();
            this.iconAndWarningLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // activityListBox
            // 
            resources.ApplyResources(this.activityListBox, "activityListBox");
            this.activityListBox.FormattingEnabled = true;
            this.activityListBox.Name = "activityListBox";
            this.activityListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.activityListBox.Sorted = true;
            // 
            // layoutPanel
            // 
            resources.ApplyResources(this.layoutPanel, "layoutPanel");
            this.layoutPanel.Controls.Add(this.activityListBox, 0, 1);
            this.layoutPanel.Controls.Add(this.iconAndTextPanel, 0, 0);
            this.layoutPanel.Controls.Add(this.invalidLabel, 0, 2);
            this.layoutPanel.Name = "layoutPanel";
            // 
            // iconAndTextPanel
            // 
            resources.ApplyResources(this.iconAndTextPanel, "iconAndTextPanel");
            this.iconAndTextPanel.Controls.Add(this.iconAndWarningLayoutPanel);
            this.iconAndTextPanel.Name = "iconAndTextPanel";
            // 
            // iconAndWarningLayoutPanel
            // 
            resources.ApplyResources(this.iconAndWarningLayoutPanel, "iconAndWarningLayoutPanel");
            this.iconAndWarningLayoutPanel.Controls.Add(this.errorPictureBox, 0, 0);
            this.iconAndWarningLayoutPanel.Controls.Add(this.chosenToRemoveLabel, 1, 0);
            this.iconAndWarningLayoutPanel.Name = "iconAndWarningLayoutPanel";
            // 
            // errorPictureBox
            // 
            resources.ApplyResources(this.errorPictureBox, "errorPictureBox");
            this.errorPictureBox.Name = "errorPictureBox";
            this.errorPictureBox.TabStop = false;
            // 
            // chosenToRemoveLabel
            // 
            resources.ApplyResources(this.chosenToRemoveLabel, "chosenToRemoveLabel");
            this.chosenToRemoveLabel.Name = "chosenToRemoveLabel";
            // 
            // invalidLabel
            // 
            resources.ApplyResources(this.invalidLabel, "invalidLabel");
            this.invalidLabel.Name = "invalidLabel";
            // 
            // ReferringActivitiesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.layoutPanel);
            this.MinimumSize = new System.Drawing.Size(391, 259);
            this.Name = "ReferringActivitiesControl";
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.iconAndTextPanel.ResumeLayout(false);
            this.iconAndWarningLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion InitializeComponent
        #endregion Winform component initialization code
    }
}
