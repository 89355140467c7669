/*
 * Hosts toolbox tree panels inside an explorer bar and switches which panel groups are shown as
 * filter events arrive. The constructor first runs the designer layout, then builds the activity,
 * stage and report groups, each with its own container control, and only then creates the event
 * helper. The tree-control properties drop a supplied control into the matching container, so the
 * containers must already exist when a setter runs. A dataflow filter event shows stages, plus
 * reports for report dataflows. A process-flow filter event shows only activities.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Properties;
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using UserControl = Elvizo.IXNEDEX.Controls.UserControl;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    /// <summary>
    /// I contain the toolbox items for the visual dataflow displayed in the Stage Layout Control
    /// </summary>
    public class ToolboxControl : UserControl
    {
        #region   Event support classes

        /// <summary>
        /// Created in InitializeEventSubscriptions during construction; the EventMediator property
        /// reads through it, so the mediator cannot be used before the constructor has finished.
        /// </summary>
        private EventHelper eventHelper;
        /// <summary>
        /// Reading or setting the mediator goes straight to the helper, which holds the two filter
        /// subscriptions built in the constructor.
        /// </summary>
        public IEventMediator EventMediator
        {
            get{return eventHelper.EventMediator; }
            set {eventHelper.EventMediator = value;}
            
        }

        #endregion

        /// <summary>
        /// The tree controls are supplied from outside through the properties below; each one ends
        /// up as the only child of its group's container.
        /// </summary>
        private UserControl stageTreeControl;
        private UserControl reportTreeControl;
        private UserControl activityTreeControl;
        private UserControl documentTreeControl;
        private Elvizo.IXNEDEX.Controls.ExplorerBar explorerBar1;
        private UltraExplorerBarContainerControl stageUltraExplorerBarContainerControl;
        private UltraExplorerBarContainerControl reportUltraExplorerBarContainerControl;
        private UltraExplorerBarContainerControl activityUltraExplorerBarContainerControl;
        private UltraExplorerBarContainerControl documentUltraExplorerBarContainerControl;
        private UltraExplorerBarGroup stageUltraExplorerBarGroup;
        private UltraExplorerBarGroup reportUltraExplorerBarGroup;
        private UltraExplorerBarGroup activityUltraExplorerBarGroup;
        private UltraExplorerBarGroup documentUltraExplorerBarGroup;
        private System.ComponentModel.Container components;

        public UserControl StageTreeControl
        {
            get { return stageTreeControl; }
            // Clearing the container first keeps exactly one tree in the group, so assigning a new
            // control replaces the old one. The value must not be null, because Dock is set on it
            // right after it is added; Fill makes the tree take the whole group area.
            set
            {
                stageTreeControl = value;
                stageUltraExplorerBarContainerControl.Controls.Clear();
                stageUltraExplorerBarContainerControl.Controls.Add(stageTreeControl);
                stageTreeControl.Dock = DockStyle.Fill;
            }
        }

        public UserControl DocumentTreeControl
        {
            get { return documentTreeControl; }
            set
            {
                documentTreeControl = value;
                documentUltraExplorerBarContainerControl.Controls.Clear();
                documentUltraExplorerBarContainerControl.Controls.Add(documentTreeControl);
                documentTreeControl.Dock = DockStyle.Fill;
            }
        }

        public UserControl ReportTreeControl
        {
            get { return reportTreeControl ; }
            set
            {
                reportTreeControl = value;
                reportUltraExplorerBarContainerControl.Controls.Clear();
                reportUltraExplorerBarContainerControl.Controls.Add(reportTreeControl);
                reportTreeControl.Dock = DockStyle.Fill;
            }
        }

        public UserControl ActivityTreeControl
        {
            get { return activityTreeControl ; }
            set
            {
                activityTreeControl = value;
                activityUltraExplorerBarContainerControl.Controls.Clear();
                activityUltraExplorerBarContainerControl.Controls.Add(activityTreeControl);
                activityTreeControl.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// I construct the control
        /// </summary>
        public ToolboxControl()
        {
            InitializeComponent();

            // This runs after InitializeComponent, so it overrides the OutlookNavigationPane view
            // style set there; moving it earlier would let the designer value win.
            explorerBar1.ViewStyle = UltraExplorerBarViewStyle.Default;
            // The groups are added to the bar's Groups collection in this order: activities,
            // stages, reports. Each builder also creates the container that the tree properties
            // later fill.
            CreateActivityBarGroup();
            CreateStageBarGroup();
            CreateReportBarGroup();

            // The starting state matches a dataflow view: activities hidden, stages shown and
            // selected, reports shown.
            activityUltraExplorerBarGroup.Visible = false;
            stageUltraExplorerBarGroup.Visible = true;
            stageUltraExplorerBarGroup.Selected = true;
            reportUltraExplorerBarGroup.Visible = true;

            // This must come after the groups are built, because the handlers it registers change
            // the visibility and selection of those groups.
            InitializeEventSubscriptions();
        }

        /// <summary>
        /// I create the reports TreeBar component
        /// </summary>
        private void CreateReportBarGroup()
        {
            reportUltraExplorerBarGroup = new UltraExplorerBarGroup();
            reportUltraExplorerBarGroup.Key = "Reports";
            reportUltraExplorerBarGroup.Text = Resources.ReportText;

            this.reportUltraExplorerBarContainerControl = new UltraExplorerBarContainerControl();
            this.reportUltraExplorerBarContainerControl.Name = "reportUltraExplorerBarContainerControl";
            // The report container is 200 by 300 and the other containers are 200 by 350; TabIndex
            // 1 puts it after the stage container.
            this.reportUltraExplorerBarContainerControl.Size = new Size(200, 300);
            this.reportUltraExplorerBarContainerControl.TabIndex = 1;
            this.explorerBar1.Controls.Add(this.reportUltraExplorerBarContainerControl);
            // The container is both a child control of the bar and the group's Container. The bar
            // therefore shows this container's contents as the body of the report group.
            reportUltraExplorerBarGroup.Container = reportUltraExplorerBarContainerControl;
            this.explorerBar1.Groups.Add(reportUltraExplorerBarGroup);
        }

        /// <summary>
        /// I create the stage TreeBar component
        /// </summary>
        private void CreateStageBarGroup()
        {
            stageUltraExplorerBarGroup = new UltraExplorerBarGroup();
            stageUltraExplorerBarGroup.Key = "Stages";
            stageUltraExplorerBarGroup.Text = Resources.StagesText;

            this.stageUltraExplorerBarContainerControl = new UltraExplorerBarContainerControl();
            this.stageUltraExplorerBarContainerControl.Name = "stageUltraExplorerBarContainerControl";
            this.stageUltraExplorerBarContainerControl.Size = new Size(200, 350);
            this.stageUltraExplorerBarContainerControl.TabIndex = 0;
            this.explorerBar1.Controls.Add(this.stageUltraExplorerBarContainerControl);
            stageUltraExplorerBarGroup.Container = stageUltraExplorerBarContainerControl;
            this.explorerBar1.Groups.Add(stageUltraExplorerBarGroup);
        }

        /// <summary>
        /// I create the document TreeBar component
        /// </summary>
        private void CreateDocumentBarGroup()
        {
            documentUltraExplorerBarGroup = new UltraExplorerBarGroup();
            documentUltraExplorerBarGroup.Key = "Document";
            documentUltraExplorerBarGroup.Text = Resources.DocumentText;

            this.documentUltraExplorerBarContainerControl = new UltraExplorerBarContainerControl();
            this.documentUltraExplorerBarContainerControl.Name = "documentUltraExplorerBarContainerControl";
            this.documentUltraExplorerBarContainerControl.Size = new Size(200, 350);
            this.documentUltraExplorerBarContainerControl.TabIndex = 2;
            this.explorerBar1.Controls.Add(this.documentUltraExplorerBarContainerControl);
            documentUltraExplorerBarGroup.Container = documentUltraExplorerBarContainerControl;
            this.explorerBar1.Groups.Add(documentUltraExplorerBarGroup);
        }

        /// <summary>
        /// I create the activity TreeBar component
        /// </summary>
        private void CreateActivityBarGroup()
        {
            activityUltraExplorerBarGroup = new UltraExplorerBarGroup();
            activityUltraExplorerBarGroup.Key = "Activities";
            activityUltraExplorerBarGroup.Text = Resources.ActivitiesText;

            this.activityUltraExplorerBarContainerControl = new UltraExplorerBarContainerControl();
            this.activityUltraExplorerBarContainerControl.Name = "activityUltraExplorerBarContainerControl";
            this.activityUltraExplorerBarContainerControl.Size = new Size(200, 350);
            // This uses the same TabIndex 0 as the stage container. The two groups are not shown
            // together, because the filter handler makes activities visible only after hiding
            // stages.
            this.activityUltraExplorerBarContainerControl.TabIndex = 0;
            this.explorerBar1.Controls.Add(this.activityUltraExplorerBarContainerControl);
            activityUltraExplorerBarGroup.Container = activityUltraExplorerBarContainerControl;
            this.explorerBar1.Groups.Add(activityUltraExplorerBarGroup);
        }

        /// <summary>
        /// I set the event subscriptions 
        /// </summary>
        private void InitializeEventSubscriptions()
        {
            // Two event types, one per flow kind, are routed to the same handler. The handler
            // tells them apart by casting.
            var subscriptions = new IEventSubscription[]
                                    {   //...we have to react to the changes in document type to control the display.
                                        new EventSubscription(
                                                typeof (ToolboxControlFilterEvent),
                                                OnToolboxControlFilterEvent),
                                        //...we have to react to the changes in document type to control the display.
                                        new EventSubscription(
                                                typeof (ProcessFlows.Events.ToolboxControlFilterEvent),
                                                OnToolboxControlFilterEvent),
                                    };
            eventHelper = new EventHelper(subscriptions);
        }

        private void OnToolboxControlFilterEvent(IApplicationEvent applicationEvent)
        {
            // If both casts succeed, the dataflow branch wins because it is tested first. An event
            // that matches neither type leaves every group unchanged.
            var dataflowEvent = applicationEvent as ToolboxControlFilterEvent;
            var processFlowEvent = applicationEvent as ProcessFlows.Events.ToolboxControlFilterEvent;
            if(dataflowEvent != null)
            {
                // Every dataflow event first restores the stage view, which undoes a previous
                // process-flow event that hid the stages and showed activities.
                activityUltraExplorerBarGroup.Visible = false;
                stageUltraExplorerBarGroup.Visible = true;
                stageUltraExplorerBarGroup.Selected = true;
            
                // For example, a Report dataflow shows the report group beside the selected
                // stages. Create, Update or any other value hides the report group and leaves only
                // stages.
                switch (dataflowEvent.DataflowType)
                {
                    case Elvizo.IXNEDEX.Dataflows.DataflowType.Report:
                        reportUltraExplorerBarGroup.Visible = true;
                        break;
                    case Elvizo.IXNEDEX.Dataflows.DataflowType.Create:
                    case Elvizo.IXNEDEX.Dataflows.DataflowType.Update:
                    default:
                        reportUltraExplorerBarGroup.Visible = false;
                        stageUltraExplorerBarGroup.Selected = true;
                        break;
                }
            }
            // otherwise it is a process flow
            else if (processFlowEvent != null)
            {
                // A process-flow event hides both the report and stage groups and leaves
                // activities as the only visible, selected group.
                reportUltraExplorerBarGroup.Visible = false;
                stageUltraExplorerBarGroup.Visible = false;
                activityUltraExplorerBarGroup.Visible = true;
                activityUltraExplorerBarGroup.Selected = true;
            }
        }

        /// <summary>
        /// I dispose of the objects in ths class
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose, not from a finalizer. The
            // base call always runs so the control's own handle and children are released too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout batch the property changes below so the
        /// bar lays itself out once. ApplyResources takes size and placement values from the
        /// control's resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolboxControl));
            this.explorerBar1 = new Elvizo.IXNEDEX.Controls.ExplorerBar();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // explorerBar1
            // 
            resources.ApplyResources(this.explorerBar1, "explorerBar1");
            this.explorerBar1.GroupSettings.BorderStyleItemArea = UIElementBorderStyle.Solid;
            this.explorerBar1.GroupSettings.Style = GroupStyle.Office2007Outlook;
            this.explorerBar1.Name = "explorerBar1";
            this.explorerBar1.ShowDefaultContextMenu = false;
            this.explorerBar1.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.Office2007;
            this.explorerBar1.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.explorerBar1.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.explorerBar1.ViewStyle = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarViewStyle.OutlookNavigationPane;
            // 
            // ToolboxControl
            // 
            this.Controls.Add(this.explorerBar1);
            this.Name = "ToolboxControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
