/*
 * Hosts the application's main window: menu bar, standard toolbar, docking panes, a status bar and
 * either tabbed MDI child windows or one filled main control. The caller sets the properties, such
 * as MdiApplication, MainControl, ApplicationName and WindowManager, and then calls Initialize,
 * which builds the controls from those values. The form relays toolbar clicks, tab changes, dock
 * pane changes and closing requests to and from the application through an event helper. It also
 * tracks focus between MDI tabs and closes the gap when a closed tab's neighbour is selected
 * without being activated. The dock layout is kept as a Base64 setting: it is restored on load and
 * saved on close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using System.Resources;
using System.IO;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents;
using Elvizo.IXNEDEX.ApplicationShell.Tools;
using Elvizo.IXNEDEX.ApplicationShell.WindowManagement;
using Elvizo.IXNEDEX;
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.Utilities;
using Elvizo.IXNEDEX.WebServiceProxies;
using MsgBox = Elvizo.IXNEDEX.CM.MessageBox;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

namespace Elvizo.IXNEDEX.ApplicationShell
{
    /// <summary>
    /// The main form of the application window shell contains many UI components like the main menu and
    /// docking panes and is responsible for managing them.
    /// </summary>
    public partial class MainWindowShellForm : ThemeForm
    {
        # region Fields
        /// <summary>
        /// Key of the toolbar built as the main menu bar in InitializeComponent. It is docked in
        /// row 0.
        /// </summary>
        public const string MAIN_MENU = "MainMenu";
        /// <summary>
        /// Key of the second toolbar, docked in row 1 under the menu bar. It cannot be hidden or
        /// customized.
        /// </summary>
        public const string MAIN_TOOLBAR = "Standard";
        public const string DOCKMANAGER_SETTINGS = "DockManagerSettings";
        /// <summary>
        /// Setting key for docking pane visibility.
        /// </summary>
        public const string DOCKPANEVISIBLE = "DockPaneVisible";
        /// <summary>
        /// Setting key knowing that this setting is for a dock pane.
        /// </summary>
        public const string DOCKPANE = "DockPane";
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(MainWindowShellForm));
        /// <summary>
        /// Maps each MDI tab to its form. The entry is added when the tab is initialized and read
        /// and removed when the tab closes, so the closed event can still name the form.
        /// </summary>
        private readonly Hashtable tabToFormMap = new Hashtable();
        /// <summary>
        /// Every notification this form raises goes out through this helper's FireEvent. The
        /// EventMediator property reads and writes through it, so it must exist before that
        /// property is used.
        /// </summary>
        private EventHelper eventHelper;
        private IEventSubscription[] eventSubscriptions;
        private string applicationName = string.Empty;
        /// <summary>
        /// The form whose view was last announced as focused. It is null after a tab closes, so the
        /// next selected tab always raises a gained-focus event.
        /// </summary>
        private Form activeForm;
        private IToolbar toolbar;
        private IMainMenu mainMenu;
        private IDockPane[] dockPanes;
        /// <summary>
        /// Read by InitializeComponent and Initialize to choose between a tabbed MDI container and
        /// a single filled MainControl. Setting it after Initialize does not rebuild the window.
        /// </summary>
        private bool mdiApplication;
        private IWindowManager windowManager;
        private Control mainControl;
        private readonly Elvizo.IXNEDEX.Controls.StatusBar statusBar = new Elvizo.IXNEDEX.Controls.StatusBar();
        /// <summary>
        /// Icon-only panel created in IntializeStatusBar and updated by CheckRemoteServersStatus.
        /// The status bar therefore has to be built before the first status check.
        /// </summary>
        private UltraStatusPanel serverStatusPanel;
        /// <summary>
        /// Text for the warning box: a header line followed by one line per unavailable server. It
        /// stays null until the first status check.
        /// </summary>
        private StringBuilder serverStatusMessage;
        /// <summary>
        /// Starts true, so a status-bar click before the first check shows no message.
        /// </summary>
        private bool remoteServersRunning = true;
        /// <summary>
        /// Created in InitializeComponent, where it builds the tools and panes. OnLoad and the tool
        /// refresh and remove handlers use it later.
        /// </summary>
        private UIGenerator uiGenerator;
        // Used to keep track of whether the window has been activated, to avoid losing focus when the
        // system tray icon is double-clicked.
        private bool isActivated;
        /// <summary>
        /// True from a tab close that no listener cancelled until TabClosed runs. While it is set,
        /// TabSelected takes the deferred path, and the background worker polls this flag.
        /// </summary>
        private bool tabIsClosing = false;
        /// <summary>
        /// Reset to zero when a tab starts closing and raised by every ActiveViewGainedFocusEvent.
        /// A nonzero count tells the deferred handler that focus has already been announced, so it
        /// does not announce it again.
        /// </summary>
        private int numGainedFocusEventsFiredSinceClose = 0;
        /// <summary>
        /// Holds onto the remote servers info map for keeping track of the remote server status
        /// (running or not running).
        /// </summary>
        private IRemoteServersInfoMap remoteServersInfoMap;
        #endregion
        # region Control Declarations
        /// <summary>
        /// Exists only when MdiApplication was true at Initialize. Otherwise it stays null.
        /// </summary>
        private TabbedMdiManager mdiManager;

        /// <summary>
        /// Holds the visual tools. Handlers look tools up here by the same key the application's
        /// ITool objects carry.
        /// </summary>
        private ToolBarsManager toolBarsManager;
        private UltraToolbarsDockArea _MainWindowShellForm_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _MainWindowShellForm_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _MainWindowShellForm_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _MainWindowShellForm_Toolbars_Dock_Area_Bottom;
        /// <summary>
        /// Created with the components container, so disposing the form disposes it too.
        /// </summary>
        private DockManager dockManager;

        private UnpinnedTabArea _MainWindowShellFormUnpinnedTabAreaLeft;

        private UnpinnedTabArea _MainWindowShellFormUnpinnedTabAreaRight;

        private UnpinnedTabArea _MainWindowShellFormUnpinnedTabAreaTop;

        private UnpinnedTabArea _MainWindowShellFormUnpinnedTabAreaBottom;

        private AutoHideControl _MainWindowShellFormAutoHideControl;
        private System.ComponentModel.IContainer components;

        #endregion
        

        # region Properties
        /// <summary>
        /// Passes straight through to eventHelper, so both the getter and the setter need it to
        /// exist.
        /// </summary>
        public IEventMediator EventMediator
        {
            get { return eventHelper.EventMediator; }
            set { eventHelper.EventMediator = value; }
        }

        /// <summary>
        /// Prefix for the window title and for the saved layout key. Set it before Initialize,
        /// because InitializeComponent writes it into Text.
        /// </summary>
        public string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }

        /// <summary>
        /// Searched by FindToolByKey after MainMenu, so a key present in both resolves to the menu
        /// tool.
        /// </summary>
        public IToolbar Toolbar
        {
            set { toolbar = value; }
            get { return toolbar; }
        }

        public IMainMenu MainMenu
        {
            set { mainMenu = value; }
            get { return mainMenu; }
        }

        /// <summary>
        /// Used after a layout load to reapply minimum sizes, and by FindDockPaneByKey to map a
        /// docked pane back to its IDockPane.
        /// </summary>
        public IDockPane[] DockPanes
        {
            get { return dockPanes; }
            set { dockPanes = value; }
        }

        public bool MdiApplication
        {
            get { return mdiApplication; }
            set { mdiApplication = value; }
        }

        /// <summary>
        /// Setting this property also makes the form the manager's parent. Assigning null throws a
        /// NullReferenceException in the setter.
        /// </summary>
        public IWindowManager WindowManager
        {
            get { return windowManager; }
            set
            {
                windowManager = value;
                windowManager.ParentForm = this;
            }
        }

        /// <summary>
        /// Required when MdiApplication is false: InitializeComponent adds it and docks it to fill
        /// the form, so it must not be null then.
        /// </summary>
        public Control MainControl
        {
            get { return mainControl; }
            set { mainControl = value; }
        }

        /// <summary>
        /// Write-only. CheckRemoteServersStatus dereferences this map's RemoteServers, so it must
        /// be set before the form is shown.
        /// </summary>
        public IRemoteServersInfoMap RemoteServersInfoMap
        {
            set { remoteServersInfoMap = value; }
        }
        /// <summary>
        /// Every assignment becomes "application name - value". For example, with ApplicationName
        /// "Shell", setting "Orders" gives "Shell - Orders" and setting an empty string gives
        /// "Shell". A null value takes the else branch and gives "Shell - ".
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                if (value == string.Empty)
                {
                    base.Text = applicationName;
                }
                else
                {
                    base.Text = applicationName + " - " + value;
                }
            }
        }
        #endregion

        # region Constructors
        public MainWindowShellForm()
            : base()
        {
            log.Debug("MainWindowShellForm constructor");

            // Scales the layout by screen DPI rather than by font size.
            AutoScaleMode = AutoScaleMode.Dpi;
            InitializeEventSubscriptions();
        }
        #endregion

        # region Events

        /// <summary>
        /// components owns the dock manager, so disposing it here releases the docking UI along
        /// with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        # region UI Generation

        /// <summary>
        /// Intializes the wndow after it has all been constructed.
        /// </summary>
        public void Initialize()
        {
            // InitializeComponent reads mdiApplication, mainControl and applicationName, so those
            // must be set before this call. It also runs UIGenerator.ConstructUI, which builds the
            // menus, toolbars and panes.
            InitializeComponent();

            if (mdiApplication)
            {
                // mdiManager exists only in MDI mode, so all of its setup stays inside this
                // branch. The close button sits in the tab header area.
                mdiManager.TabGroupSettings.CloseButtonLocation = TabCloseButtonLocation.HeaderArea;

                // Create UI filter to insert our tooltips for the close buttons
                mdiManager.CreationFilter = new CreationFilter(MainWindowShellResource.PaneButtonToolTipClose);

                // check help settings
                WindowManager.CheckHelpSettings();
            }

            // Remote Server Status Messages
            IntializeStatusBar();
            // Through the Text override, an empty string sets the title to the bare application
            // name. This replaces the title InitializeComponent set earlier through the same
            // override.
            this.Text = "";
        }
        /// <summary>
        /// Intialize the status bar.
        /// </summary>
        private void IntializeStatusBar()
        {
            // Left to right, the panels are: general status (springs to fill the leftover width),
            // remote server icon, host, server version and user name.
            UltraStatusPanel statusPanel = new UltraStatusPanel();
            UltraStatusPanel serverPanel = new UltraStatusPanel();
            UltraStatusPanel versionPanel = new UltraStatusPanel();
            UltraStatusPanel userPanel = new UltraStatusPanel();
            serverStatusPanel = new UltraStatusPanel();
            // StatusBar1
            this.statusBar.Location = new System.Drawing.Point(0, 263);
            this.statusBar.Name = "StatusBar1";
            statusPanel.Padding = new System.Drawing.Size(0, 0);
            statusPanel.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            statusPanel.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.StandardEmbossed;
            // Automatic sizing from a 25-pixel width with a centred image. This panel shows only
            // the check or warning icon, and its tooltip carries the text.
            serverStatusPanel.SizingMode = PanelSizingMode.Automatic;
            serverStatusPanel.Key = "SERVER_STATUS";
            serverStatusPanel.Width = 25;
            serverStatusPanel.Appearance.ImageHAlign = HAlign.Center;
            serverStatusPanel.Appearance.ImageVAlign = VAlign.Middle;
            serverPanel.Padding = new System.Drawing.Size(10, 0);
            serverPanel.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Autosize;
            // The host and user name come from the web service manager singleton at the moment the
            // status bar is built. They are not refreshed afterwards.
            serverPanel.Text = MainWindowShellResource.server + WebServiceManager.Instance.Host;

            // Secure connections add a shield image to the host panel. Other connections show text
            // only.
            if (WebServiceManager.Instance.SecureConnection)
            {
                serverPanel.Appearance.Image = ImageManager.GetImage("shield.png");
            }

            versionPanel.Padding = new System.Drawing.Size(10, 0);
            versionPanel.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Autosize;
            // GetServerVersion makes a service call. If the call fails, this panel shows the
            // unknown placeholder in angle brackets.
            versionPanel.Text = MainWindowShellResource.version + GetServerVersion();
            userPanel.Padding = new System.Drawing.Size(10, 0);
            userPanel.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Autosize;
            userPanel.Text = MainWindowShellResource.user + WebServiceManager.Instance.UserName;
            // The order in this array is the order the panels appear in on screen.
            this.statusBar.Panels.AddRange(new UltraStatusPanel[]
            {statusPanel, serverStatusPanel, serverPanel, versionPanel, userPanel});

            this.statusBar.BorderStyle = Infragistics.Win.UIElementBorderStyle.InsetSoft;
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            this.statusBar.Size = new System.Drawing.Size(672, 23);
            this.statusBar.TabIndex = 0;
            // The handler does not check which panel was clicked, so a click on any panel can show
            // the remote server warning.
            statusBar.PanelClick += statusBar_PanelClick;
            Controls.Add(this.statusBar);

        }

        /// <summary>
        /// Generates the UI using the info provided.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainWindowShellForm));

            log.Debug("InitializeComponent");
            
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appear3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appear2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar menuToolBar = new Infragistics.Win.UltraWinToolbars.UltraToolbar(MAIN_MENU);
            Infragistics.Win.UltraWinToolbars.UltraToolbar mainToolBar = new Infragistics.Win.UltraWinToolbars.UltraToolbar(MAIN_TOOLBAR);

            toolBarsManager = new ToolBarsManager();
            _MainWindowShellForm_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            _MainWindowShellForm_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            _MainWindowShellForm_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            _MainWindowShellForm_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            dockManager = new DockManager(components);
            _MainWindowShellFormUnpinnedTabAreaLeft = new UnpinnedTabArea();
            _MainWindowShellFormUnpinnedTabAreaRight = new UnpinnedTabArea();
            _MainWindowShellFormUnpinnedTabAreaTop = new UnpinnedTabArea();
            _MainWindowShellFormUnpinnedTabAreaBottom = new UnpinnedTabArea();
            _MainWindowShellFormAutoHideControl = new AutoHideControl();

            if (mdiApplication)
            {
                mdiManager = new TabbedMdiManager();
                ((ISupportInitialize)(mdiManager)).BeginInit();
            }
            
            ((ISupportInitialize)(toolBarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dockManager)).BeginInit();
            this.SuspendLayout();

            if (mdiApplication)
            {
                //
                // mdiManager
                //
                mdiManager.AllowVerticalTabGroups = false;
                mdiManager.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.None;
                mdiManager.MaxTabGroups = 1;
                mdiManager.Orientation = System.Windows.Forms.Orientation.Vertical;
                appear2.FontData.BoldAsString = "True";
                mdiManager.TabSettings.ActiveTabAppearance = appear2;
                // Hook up MDI mannager events.
                mdiManager.TabClosing += new CancelableMdiTabEventHandler(this.OnMdiManagerTabClosing);
                mdiManager.TabClosed += new MdiTabEventHandler(this.OnMdiManagerTabClosed);
                mdiManager.TabSelected += new MdiTabEventHandler(this.OnMdiManagerTabSelected);
                mdiManager.InitializeTab += new MdiTabEventHandler(this.OnMdiManagerInitializeTab);
                mdiManager.TabSelecting += new CancelableMdiTabEventHandler(this.OnMdiManagerTabSelecting);
            }

            //
            // toolbarsManager
            //
            toolBarsManager.DesignerFlags = 1;
            toolBarsManager.DockWithinContainer = this;
            toolBarsManager.ShowFullMenusDelay = 500;
            toolBarsManager.ShowQuickCustomizeButton = false;
            toolBarsManager.LockToolbars = true;
            toolBarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            //-------------------------------------------
            // Main Menu Toolbar
            //
            menuToolBar.DockedColumn = 0;
            menuToolBar.DockedRow = 0;
            menuToolBar.IsMainMenuBar = true;
            menuToolBar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            //-------------------------------------------
            // Main Toolbar
            //
            mainToolBar.DockedColumn = 0;
            mainToolBar.DockedRow = 1;
            mainToolBar.Settings.PaddingBottom = 2;
            mainToolBar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            mainToolBar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            //-------------------------------------------
            toolBarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] { menuToolBar, mainToolBar });
            //-------------------------------------------
            toolBarsManager.UseLargeImagesOnToolbar = true;
            toolBarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.OnToolClick);
            toolBarsManager.ToolDoubleClick += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(this.OnToolDoubleClick);
            toolBarsManager.BeforeToolActivate += new Infragistics.Win.UltraWinToolbars.CancelableToolEventHandler(this.OnBeforeToolActivate);
            toolBarsManager.AfterToolActivate += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(this.OnAfterToolActivate);
            //
            // _MainWindowShellForm_Toolbars_Dock_Area_Left
            //
            this._MainWindowShellForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._MainWindowShellForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._MainWindowShellForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 44);
            this._MainWindowShellForm_Toolbars_Dock_Area_Left.Name = "_MainWindowShellForm_Toolbars_Dock_Area_Left";
            this._MainWindowShellForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 522);
            this._MainWindowShellForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolBarsManager;

            //
            // _MainWindowShellForm_Toolbars_Dock_Area_Right
            //
            this._MainWindowShellForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._MainWindowShellForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._MainWindowShellForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(792, 44);
            this._MainWindowShellForm_Toolbars_Dock_Area_Right.Name = "_MainWindowShellForm_Toolbars_Dock_Area_Right";
            this._MainWindowShellForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 522);
            this._MainWindowShellForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolBarsManager;
            //
            // _MainWindowShellForm_Toolbars_Dock_Area_Top
            //
            this._MainWindowShellForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._MainWindowShellForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._MainWindowShellForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._MainWindowShellForm_Toolbars_Dock_Area_Top.Name = "_MainWindowShellForm_Toolbars_Dock_Area_Top";
            this._MainWindowShellForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(792, 44);
            this._MainWindowShellForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolBarsManager;
            //
            // _MainWindowShellForm_Toolbars_Dock_Area_Bottom
            //
            this._MainWindowShellForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._MainWindowShellForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._MainWindowShellForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 566);
            this._MainWindowShellForm_Toolbars_Dock_Area_Bottom.Name = "_MainWindowShellForm_Toolbars_Dock_Area_Bottom";
            this._MainWindowShellForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(792, 0);
            this._MainWindowShellForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolBarsManager;

            //-----------------------------------------------------------------------
            // Dock Manager
            //
            // Change to true to enable dragging out again
            dockManager.AllowDrop = false;
            dockManager.HostControl = this;
            dockManager.SplitterBarWidth = 4;
            dockManager.UseOsThemes = DefaultableBoolean.True;
            dockManager.UseDefaultContextMenus = false;
            dockManager.Visible = true;
            this.dockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.TranslucentAlways;
            this.dockManager.DefaultGroupSettings.TabAreaAppearance = appear3;
            this.dockManager.AfterPaneButtonClick += new Infragistics.Win.UltraWinDock.PaneButtonEventHandler(this.OnDockManagerAfterPaneButtonClick);
            
            //
            // _MainWindowShellFormUnpinnedTabAreaLeft
            //
            this._MainWindowShellFormUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._MainWindowShellFormUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this._MainWindowShellFormUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 44);
            this._MainWindowShellFormUnpinnedTabAreaLeft.Name = "_MainWindowShellFormUnpinnedTabAreaLeft";
            this._MainWindowShellFormUnpinnedTabAreaLeft.Owner = this.dockManager;
            this._MainWindowShellFormUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 522);
            this._MainWindowShellFormUnpinnedTabAreaLeft.TabIndex = 4;
            //
            // _MainWindowShellFormUnpinnedTabAreaRight
            //
            this._MainWindowShellFormUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._MainWindowShellFormUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this._MainWindowShellFormUnpinnedTabAreaRight.Location = new System.Drawing.Point(792, 44);
            this._MainWindowShellFormUnpinnedTabAreaRight.Name = "_MainWindowShellFormUnpinnedTabAreaRight";
            this._MainWindowShellFormUnpinnedTabAreaRight.Owner = this.dockManager;
            this._MainWindowShellFormUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 522);
            this._MainWindowShellFormUnpinnedTabAreaRight.TabIndex = 5;
            //
            // _MainWindowShellFormUnpinnedTabAreaTop
            //
            this._MainWindowShellFormUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._MainWindowShellFormUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this._MainWindowShellFormUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 44);
            this._MainWindowShellFormUnpinnedTabAreaTop.Name = "_MainWindowShellFormUnpinnedTabAreaTop";
            this._MainWindowShellFormUnpinnedTabAreaTop.Owner = this.dockManager;
            this._MainWindowShellFormUnpinnedTabAreaTop.Size = new System.Drawing.Size(792, 0);
            this._MainWindowShellFormUnpinnedTabAreaTop.TabIndex = 6;
            //
            // _MainWindowShellFormUnpinnedTabAreaBottom
            //
            this._MainWindowShellFormUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._MainWindowShellFormUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this._MainWindowShellFormUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 566);
            this._MainWindowShellFormUnpinnedTabAreaBottom.Name = "_MainWindowShellFormUnpinnedTabAreaBottom";
            this._MainWindowShellFormUnpinnedTabAreaBottom.Owner = this.dockManager;
            this._MainWindowShellFormUnpinnedTabAreaBottom.Size = new System.Drawing.Size(792, 0);
            this._MainWindowShellFormUnpinnedTabAreaBottom.TabIndex = 7;
            //
            // _MainWindowShellFormAutoHideControl
            //
            this._MainWindowShellFormAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this._MainWindowShellFormAutoHideControl.Location = new System.Drawing.Point(0, 387);
            this._MainWindowShellFormAutoHideControl.Name = "_MainWindowShellFormAutoHideControl";
            this._MainWindowShellFormAutoHideControl.Owner = this.dockManager;
            this._MainWindowShellFormAutoHideControl.Size = new System.Drawing.Size(792, 158);
            this._MainWindowShellFormAutoHideControl.TabIndex = 8;

            uiGenerator = new UIGenerator(this, toolBarsManager, this.Controls, dockManager);
            // Construct the UI.
            uiGenerator.ConstructUI();

            //
            // MainWindowShellForm
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(792, 566);

            this.Controls.Add(this._MainWindowShellFormAutoHideControl);
            this.Controls.Add(this._MainWindowShellFormUnpinnedTabAreaTop);
            this.Controls.Add(this._MainWindowShellFormUnpinnedTabAreaBottom);
            this.Controls.Add(this._MainWindowShellFormUnpinnedTabAreaLeft);
            this.Controls.Add(this._MainWindowShellFormUnpinnedTabAreaRight);
            this.Controls.Add(this._MainWindowShellForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._MainWindowShellForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._MainWindowShellForm_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._MainWindowShellForm_Toolbars_Dock_Area_Bottom);

            this.Icon = ImageHelper.GetAppIcon();
            this.Name = "MainWindowShellForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

            this.Text = applicationName;

            if (mdiApplication)
            {
                this.IsMdiContainer = true;
                mdiManager.MdiParent = this;
                ((ISupportInitialize)(mdiManager)).EndInit();
            }
            else
            {
                this.Controls.Add(mainControl);
                mainControl.Dock = DockStyle.Fill;
            }

            ((ISupportInitialize)(toolBarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dockManager)).EndInit();
            this.ResumeLayout(false);
            //
            log.Debug("MainWindowShellForm initialized");
        }
        #endregion
        # region Remote Server Status Methods

        /// <summary>
        /// Checks the status of the remote servers
        /// </summary>
        private void CheckRemoteServersStatus()
        {
            // Reset before each scan, so a server that has come back clears the warning on the
            // next check.
            remoteServersRunning = true;
            // Rebuilt on every check. Names are appended with AppendLine, so with two servers down
            // the message has the header and then one name per line.
            serverStatusMessage = new StringBuilder(MainWindowShellResource.remoteServerMsgBox + "\r\n");
            // With no remote servers configured, the icon panel is hidden and remoteServersRunning
            // stays true, so no message is ever shown.
            if (remoteServersInfoMap.RemoteServers.Count > 0)
            {
                serverStatusPanel.Visible = true;
                foreach (RemoteServerDescriptor remoteServer in remoteServersInfoMap.RemoteServers)
                {
                    // One unavailable server is enough to turn the result false. For example, with
                    // three servers and one down, the warning icon appears and the message lists
                    // that one name.
                    if (!remoteServer.IsAvailable)
                    {
                        remoteServersRunning = false;
                        serverStatusMessage.AppendLine(remoteServer.Name);
                    }
                }

                if (remoteServersRunning)
                {
                    serverStatusPanel.Appearance.Image = ImageManager.GetImage(@"check16.png");
                    serverStatusPanel.ToolTipText = MainWindowShellResource.remoteServerStatusOK;
                }
                else
                {
                    serverStatusPanel.Appearance.Image = ImageManager.GetImage(@"warning.png");
                    serverStatusPanel.ToolTipText = MainWindowShellResource.remoteServerNotAvailable;
                }
            }
            else
            {
                // Hidden panel: no icon and no tooltip.
                serverStatusPanel.Visible = false;
            }

        }

        /// <summary>
        /// Displays the remote server status message
        /// </summary>
        private void DisplayServerStatusMessage()
        {
            //Only display the message box when a remote server is not running
            if (!remoteServersRunning)
            {
                // Modal warning captioned with the current window title. It is shown only after a
                // check has found a server down.
                MsgBox.Show(serverStatusMessage.ToString(), this.Text, Elvizo.IXNEDEX.CM.MessageButtons.OK, Elvizo.IXNEDEX.CM.MessageIcon.Warning);
            }
        }
        /// <summary>
        /// Gets the server version info.
        /// </summary>
        /// <returns></returns>
        private string GetServerVersion()
        {
            string version;
            // Fallback value returned when the service call throws.
            version = "<" + MainWindowShellResource.Unknown + ">";
            //set up server version display
            try
            {
                // Any exception is logged and swallowed, so status bar setup continues without the
                // version.
                version = ServiceFacade.Instance.ServerService.GetServerDisplayVersion();
            }
            catch (Exception ex)
            {
                log.Error("Error while retrieving server version", ex);
            }
            return version;
        }
        #endregion
        # region Dock Manager Layout Save Restore

        /// <summary>
        /// Returns the key used for saving docking pane layout. This key was changed 
        /// with the introduction of v3.10 to 'DockManagerSettingsv2'. Previous key name was
        /// 'DockManagerSettings'.
        /// </summary>
        private string DockManagerSettingsKey
        {
            get
            {
                // The application name plus a fixed suffix. For example, ApplicationName "Shell"
                // gives "ShellDockManagerSettingsv2". Different applications sharing the settings
                // store therefore keep separate layouts.
                return this.ApplicationName + "DockManagerSettingsv2";
            }
        }

        /// <summary>
        /// Saves docking UI settings which are retrieved back after the application is started again.
        /// </summary>
        private void SaveLayout()
        {
            // Called from OnClosing. Exceptions are logged and swallowed, so a failed save never
            // blocks closing.
            log.Debug("SaveLayout started.");

            try
            {

                if (dockManager != null)
                {
                    // Save off the Docking
                    string saveData = string.Empty;
                    // The dock manager writes its binary layout into memory. The bytes are then
                    // turned into Base64 text, because settings store strings.
                    MemoryStream memStreamForSave = new MemoryStream();
                    dockManager.SaveAsBinary(memStreamForSave);
                    // Reset stream to original position
                    memStreamForSave.Seek(0, SeekOrigin.Begin);
                    // Convert to Base64Binary and store in the settings
                    saveData = Convert.ToBase64String(memStreamForSave.ToArray());

                    // This overwrites the previous layout under the same key that LoadLayout
                    // reads.
                    Settings.SaveSetting(DockManagerSettingsKey, saveData);

                }

            }
            catch (Exception ex)
            {
                log.Error("SaveLayout Failed", ex);
            }

            log.Debug("SaveLayout ended.");
        }

        /// <summary>
        /// Loads docking UI settings from the settings data.
        /// </summary>
        private void LoadLayout()
        {
            // Called from OnLoad before panes are reconstructed. Any failure (for example, a
            // stored value that is not valid Base64, which makes FromBase64String throw) is
            // logged, and the designed layout stays in place.
            try
            {
                if (dockManager != null)
                {
                    Stopwatch timer = Stopwatch.StartNew();
                    // A missing or whitespace-only setting means there is no saved layout, and
                    // nothing is loaded.
                    string loadData = Settings.LoadSetting(DockManagerSettingsKey);
                    if (loadData != null && loadData.Trim().Length != 0)
                    {
                        byte[] baDocking = Convert.FromBase64String(loadData);
                        // The decoded bytes are copied into a fresh stream and rewound to position
                        // 0, because LoadFromBinary reads from the current position.
                        Stream stmDocking = new MemoryStream();
                        stmDocking.Write(baDocking, 0, baDocking.Length);
                        stmDocking.Seek(0, SeekOrigin.Begin);
                        DockableControlPanesCollection dockCPCollection = dockManager.ControlPanes;
                        dockManager.LoadFromBinary(stmDocking);
                        // The pane collection is fetched again after loading, so the key lookups
                        // below run against the panes the loaded layout produced.
                        dockCPCollection = dockManager.ControlPanes;
                        // Force minimum size after loading the layout
                        if (DockPanes != null)
                        {
                            // A saved layout can lack a pane the application now defines. IndexOf
                            // then returns -1, and that pane is skipped instead of throwing on the
                            // indexer.
                            for (int x = 0; x < DockPanes.Length; x++)
                            {
                                string key = DockPanes[x].Key;
                                if (dockCPCollection.IndexOf(key) != -1)
                                {
                                    // Only panes that declare a minimum size get one. The rest
                                    // keep whatever the loaded layout gave them.
                                    if (DockPanes[x].HasMinimumSize)
                                    {
                                        dockCPCollection[key].MinimumSize = DockPanes[x].MinimumSize;
                                    }
                                }
                            }
                        }
                        log.DebugFormat("LoadLayout complete. Duration: {0}", timer.Elapsed);
                    }
                }

            }
            catch (Exception ex)
            {
                log.Error("LoadLayout failed.", ex);
            }
        }

        #endregion
        # region Event handlers

        private void statusBar_PanelClick(object sender, PanelClickEventArgs e)
        {
            // Shows the warning box only when the last check found a server down.
            DisplayServerStatusMessage();
        }

        /// <summary>
        /// Runs the first status check once the window is visible and pops up the warning right
        /// away if any server is down.
        /// </summary>
        private void MainWindowShellForm_Shown(object sender, EventArgs e)
        {
            //Check the remote server status
            CheckRemoteServersStatus();
            //Display the remote server status
            DisplayServerStatusMessage();
        }
        /// <summary>
        /// Called when the RefreshEvent has been fired.
        /// </summary>
        /// <param name="applicationEvent">the RefreshEvent</param>
        private void OnRefreshEvent(IApplicationEvent applicationEvent)
        {
            //Check the remote server status
            CheckRemoteServersStatus();
        }

        /// <summary>
        /// Called when the RequestExitEvent has been fired.
        /// </summary>
        /// <param name="applicationEvent">the RequestExitEvent</param>
        private void OnRequestExitEvent(IApplicationEvent applicationEvent)
        {
            // Close goes through OnClosing, so listeners can still cancel this exit request.
            log.Debug("OnRequestExitEvent -- before close call");
            Close();
        }
        /// <summary>
        /// Called when the ActiveViewGainedFocusEvent has been fired.
        /// </summary>
        /// <param name="applicationEvent">the ActiveViewGainedFocusEvent</param>
        private void OnActiveViewGainedFocusEvent(IApplicationEvent applicationEvent)
        {
            // Counts focus announcements since the last tab close began. The deferred handler
            // reads this count to avoid a duplicate announcement.
            numGainedFocusEventsFiredSinceClose++;
        }
        /// <summary>
        /// Okay to close.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            //Check with listeners to see if we are okay to close.
            ApplicationExitEvent applicationExitEvent = new ApplicationExitEvent();
            // Listeners set Cancel on the event object. The OR keeps a cancel already set on e by
            // earlier code.
            eventHelper.FireEvent(applicationExitEvent);
            e.Cancel |= applicationExitEvent.Cancel;

            // The layout is saved before base.OnClosing runs, whether or not the close was
            // cancelled.
            SaveLayout();
            base.OnClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {

            // The saved layout is loaded before ReconstructDockingPanes, so the panes are tied to
            // their controls in the restored arrangement.
            LoadLayout();
            // Associate panes with controls
            uiGenerator.ReconstructDockingPanes();
            // base.OnLoad raises the Load event after the layout and panes are in place.
            base.OnLoad(e);
            //Load the Theme manager
            Theme.GetTheme();
            //make sure the backcolor for all mdichild are the same as the backcolor for mainshell form.
            foreach (Control control in this.Controls)
            {
                // Set background color of MDI client area to be same as Docking area so when it redocks there
                // will not be a gap                
                if (control is MdiClient)
                {
                    // Giving the MDI client area the dock area's colour avoids a visible gap when
                    // panes redock.
                    control.BackColor = System.Drawing.SystemColors.Control;
                }
            }
            //Main form is loaded, notify other components like PluginManager that they can continue their work
            eventHelper.FireEvent(new MainFormLoadEvent());

        }

        /// <summary>
        /// Called when the applications main window is activated. This is necessary since we have
        /// a DockManager hosted on the main window
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnActivated(EventArgs e)
        {
            // The form calls Activate itself only on the first activation. Later activations, such
            // as from the tray icon, just run the base behaviour.
            base.OnActivated(e);

            if (!isActivated)
            {
                Activate();
                // Set after Activate, so the OnActivated that Activate may cause does not call
                // Activate again.
                isActivated = true;
            }
        }

        private void MainWindowShellForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Raises an application help event instead of showing help itself. What help appears
            // is up to the listeners.
            eventHelper.FireEvent(new ApplicationHelpEvent());
        }

        private void OnMdiManagerTabSelecting(object sender, CancelableMdiTabEventArgs e)
        {
            // Only the outgoing view is told here. activeForm changes, and gained-focus is
            // announced, later in OnMdiManagerTabSelected.
            Form form = e.Tab.Form;

            FormBecomeActiveHelper(form);

        }

        /// <summary>
        /// Helper to fire deactivated event for the active view.
        /// </summary>
        /// <param name="form"></param>
        private void FormBecomeActiveHelper(Form form)
        {
            // Selecting the tab that is already active, or selecting with no previous form, raises
            // nothing.
            if (form != activeForm)
            {
                if (activeForm != null)
                {
                    eventHelper.FireEvent(new ActiveViewLosingFocusEvent(activeForm));
                }
            }
        }

        /// <summary>
        /// Called when a selected tab has changed. Fires the ActiveViewGainedFocusEvent.
        /// </summary>
        /// <param name="sender">The ITab that was selected</param>
        /// <param name="e">MdiTabEventArgs</param>
        private void OnMdiManagerTabSelected(object sender, MdiTabEventArgs e)
        {
            //Activated event is fired before TabSelected event, therefore need to fire the event here.
            if (activeForm != e.Tab.Form)
            {
                // The tab being selected here is the neighbour of a closing tab. Announcing it
                // waits for the close to finish or for up to one second, whichever comes first.
                if (tabIsClosing)
                {
                    //When a tab is closed, the other visible tab in the group sends a tab select event
                    //but does not activate the form. This workaround introduces a pause and then 
                    //fires the active view gained focus event. 
                    BackgroundWorker pauseForClosingTabWorker = new BackgroundWorker();
                    // The wait runs on a worker thread, so the UI thread stays free to finish
                    // closing the tab. A worker started from the UI thread raises
                    // RunWorkerCompleted back on the UI thread.
                    pauseForClosingTabWorker.DoWork += new DoWorkEventHandler(pauseForClosingTabWorker_DoWork);
                    pauseForClosingTabWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(pauseForClosingTabWorker_RunWorkerCompleted);
                    // The tab event args travel through the worker as its argument and come back
                    // as its result.
                    pauseForClosingTabWorker.RunWorkerAsync(e);
                }
                else
                {
                    // Normal path: record the form, announce that it gained focus, then tell the
                    // window manager it is active.
                    activeForm = e.Tab.Form;

                    eventHelper.FireEvent(new ActiveViewGainedFocusEvent(e.Tab.Form));
                    WindowManager.OnWindowActive(activeForm);
                }
            }
        }

        void pauseForClosingTabWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //wait and check every 100 milliseconds to see if the tabIsClosing is true for 1 second
            e.Result = e.Argument;
            // Polls every 100 ms for at most 10 rounds, about one second. The loop ends early once
            // TabClosed clears tabIsClosing on the UI thread.
            for (int i = 0; tabIsClosing && i < 10; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        void pauseForClosingTabWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The result is the MdiTabEventArgs passed in through RunWorkerAsync.
            MdiTabEventArgs eventArgs = e.Result as MdiTabEventArgs;
            // If another path has already announced a gained focus since the close began, this
            // handler stays silent, so the event is not raised twice.
            if (eventArgs != null && numGainedFocusEventsFiredSinceClose == 0)
            {
                activeForm = eventArgs.Tab.Form;
                eventHelper.FireEvent(new ActiveViewGainedFocusEvent(eventArgs.Tab.Form));
                WindowManager.OnWindowActive(activeForm);
            }
        }

        /// <summary>
        /// Called when a tab is closing. Fires the ActiveViewClosingEvent.
        /// </summary>
        /// <param name="sender">The ITab that is being closed</param>
        /// <param name="e">MdiTabEventArgs</param>
        private void OnMdiManagerTabClosing(object sender, CancelableMdiTabEventArgs e)
        {
            //Check with listeners to see if we are okay to close this ITab
            ActiveViewClosingEvent viewClosingEvent = new ActiveViewClosingEvent(e.Tab.Form);
            // Every listener sees the closing event and can veto it by setting Cancel. The OR
            // keeps a cancel already set by the tab manager.
            eventHelper.FireEvent(viewClosingEvent);
            e.Cancel |= viewClosingEvent.Cancel;
            // Set only when no listener cancels the close. From here until TabClosed, any
            // TabSelected goes down the deferred path.
            tabIsClosing = !e.Cancel;
            // Starts a fresh count for this close, which the deferred handler reads later.
            numGainedFocusEventsFiredSinceClose = 0;
        }

        /// <summary>
        /// Called when a tab has been closed. Fires the ActiveViewClosedEvent.
        /// </summary>
        /// <param name="sender">The ITab that has been closed</param>
        /// <param name="e">MdiTabEventArgs</param>
        private void OnMdiManagerTabClosed(object sender, MdiTabEventArgs e)
        {
            //The ITab has been closed (destroyed), notify all listeners of the event
            Form form = tabToFormMap[e.Tab] as Form;
            // The form comes from the map, not from the destroyed tab. A tab never initialized
            // through InitializeTab yields a null form here.
            eventHelper.FireEvent(new ActiveViewClosedEvent(form));
            tabToFormMap.Remove(e.Tab);

            // Clearing activeForm makes the next TabSelected treat its form as new and announce
            // it. Clearing tabIsClosing ends any pending worker wait.
            activeForm = null;
            tabIsClosing = false;
        }

        /// <summary>
        /// Called when a tab is about to be shown, and after it's child window has been loaded.
        /// Fires the ActiveViewGainedFocusEvent.
        /// </summary>
        /// <param name="sender">The ITab that is beeing initialized</param>
        /// <param name="e">MdiTabEventArgs</param>
        private void OnMdiManagerInitializeTab(object sender, MdiTabEventArgs e)
        {
            // Tells the previous view it is losing focus before the new tab's form takes over.
            // Nothing is raised for the first tab ever opened.
            if (activeForm != e.Tab.Form && activeForm != null)
            {
                //The previously active form is losing focus
                eventHelper.FireEvent(new ActiveViewLosingFocusEvent(activeForm));
            }
            activeForm = e.Tab.Form;

            // Recorded so OnMdiManagerTabClosed can name the form after the tab is gone.
            tabToFormMap[e.Tab] = e.Tab.Form;

            // A new tab is always announced as focused, even though TabSelected may follow for the
            // same form. The activeForm check there prevents a second announcement.
            eventHelper.FireEvent(new ActiveViewGainedFocusEvent(e.Tab.Form));
        }

        /// <summary>
        /// Go through the tools and find the tool that matches the key.
        /// </summary>
        /// <param name="tools"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private ITool FindToolByKeyRecurse(string key, ITool[] tools)
        {
            // Depth-first search: each popup tool's children are searched before its later
            // siblings, and the first match wins. A null array returns null.
            ITool retTool = null;
            if (tools != null)
            {
                foreach (ITool tool in tools)
                {
                    if (tool.Key == key)
                    {
                        retTool = tool;
                        break;
                    }
                    else if (tool is IPopupTool)
                    {
                        IPopupTool popupTool = tool as IPopupTool;
                        retTool = FindToolByKeyRecurse(key, popupTool.Tools.ToArray());
                        if (retTool != null)
                        {
                            break;
                        }
                    }
                }
            }
            return retTool;
        }

        private ITool FindToolByKey(string key)
        {
            ITool retTool = null;
            if (mainMenu != null)
            {
                // The main menu is searched first and the toolbar only if the menu has no tool
                // with that key.
                retTool = FindToolByKeyRecurse(key, mainMenu.Tools);
            }
            if (retTool == null && toolbar != null)
            {
                retTool = FindToolByKeyRecurse(key, toolbar.Tools);
            }

            return retTool;
        }

        private void OnToolClick(object sender, ToolClickEventArgs e)
        {
            {
                // Visual tools and application tools share keys. The click goes to the matching
                // ITool, and unknown keys are ignored.
                ITool tool = FindToolByKey(e.Tool.Key);
                if (tool != null)
                {
                    tool.OnClick(sender);
                }
            }
        }

        private void OnToolDoubleClick(object sender, ToolEventArgs e)
        {
            {
                ITool tool = FindToolByKey(e.Tool.Key);
                if (tool != null)
                {
                    tool.OnDoubleClick(sender);
                }
            }
        }

        private void OnBeforeToolActivate(object sender, CancelableToolEventArgs e)
        {
            ITool tool = FindToolByKey(e.Tool.Key);
            if (tool != null)
            {
                // The tool's return value decides the outcome: true cancels the activation, false
                // lets it proceed.
                e.Cancel = tool.OnBeforeActivate(sender);
            }
        }

        private void OnAfterToolActivate(object sender, ToolEventArgs e)
        {
            ITool tool = FindToolByKey(e.Tool.Key);
            if (tool != null)
            {
                tool.OnAfterActivate(sender);
            }
        }

        /// <summary>
        /// Subscribes this form to each tool's state changes, so changes the application makes to
        /// an ITool are pushed to the visual tool. Each call adds handlers again, so register a
        /// collection once and pair it with UnregisterToolEvents.
        /// </summary>
        public void RegisterToolEvents(ToolCollection tools)
        {
            if (tools != null)
            {
                foreach (ITool tool in tools)
                {
                    tool.EnabledChanged += OnToolEnabledChanged;
                    tool.VisibleChanged += OnToolVisibleChanged;

                    if (tool is IStateButton)
                    {
                        (tool as IStateButton).CheckedChanged += OnStateButtonCheckedChanged;
                    }

                    if (tool is IDynamicImageTool)
                    {
                        (tool as IDynamicImageTool).ImageChanged += OnDynamicImageToolImageChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the same handlers RegisterToolEvents added. Call it before a tool collection is
        /// replaced, so stale tools stop driving the visual tools.
        /// </summary>
        public void UnregisterToolEvents(ToolCollection tools)
        {
            if (tools != null)
            {
                foreach (ITool tool in tools)
                {
                    tool.EnabledChanged -= OnToolEnabledChanged;
                    tool.VisibleChanged -= OnToolVisibleChanged;

                    if (tool is IStateButton)
                    {
                        (tool as IStateButton).CheckedChanged -= OnStateButtonCheckedChanged;
                    }

                    if (tool is IDynamicImageTool)
                    {
                        (tool as IDynamicImageTool).ImageChanged -= OnDynamicImageToolImageChanged;
                    }
                }
            }
        }

        private void OnToolEnabledChanged(object sender, EventArgs e)
        {
            if (sender is ITool)
            {
                ITool tool = sender as ITool;
                // The visual tool is found by the ITool's key. A key the manager does not hold
                // gives null, and the change is ignored.
                Infragistics.Win.UltraWinToolbars.ToolBase utool = toolBarsManager.Tools[tool.Key];
                if (utool != null)
                {
                    log.Debug(string.Format("Tool with key {0} enabled changed to {1}", tool.Key, tool.Enabled));
                    // SharedProps applies the value to every instance of the tool, both the menu
                    // and toolbar copies.
                    utool.SharedProps.Enabled = tool.Enabled;
                }
            }
        }

        private void OnToolVisibleChanged(object sender, EventArgs e)
        {
            if (sender is ITool)
            {
                ITool tool = sender as ITool;
                Infragistics.Win.UltraWinToolbars.ToolBase utool = toolBarsManager.Tools[tool.Key];
                if (utool != null)
                {
                    log.Debug(string.Format("Tool with key {0} visible changed to {1}", tool.Key, tool.Visible));
                    utool.SharedProps.Visible = tool.Visible;

                }
            }
        }

        private void OnStateButtonCheckedChanged(object sender, EventArgs e)
        {
            if (sender is IStateButton)
            {
                IStateButton button = sender as IStateButton;
                log.Debug(string.Format("OnStateButtonCheckedChanged - key {0}", button.Key));
                ToolBase tool = toolBarsManager.Tools[button.Key];
                if (tool is StateButtonTool)
                {
                    log.Debug(string.Format("State button with key {0} checked changed to {1}", button.Key, button.Checked));
                    // ToolValueChanged is switched off while Checked is set from the application
                    // side, so this sync does not fire a value-changed event back into the tool
                    // chain. It is switched back on right after.
                    toolBarsManager.EventManager.SetEnabled(ToolbarEventIds.ToolValueChanged, false);
                    (tool as StateButtonTool).Checked = button.Checked;
                    toolBarsManager.EventManager.SetEnabled(ToolbarEventIds.ToolValueChanged, true);
                }
            }
        }
        private void OnDynamicImageToolImageChanged(object sender, EventArgs e)
        {
            if (sender is IDynamicImageTool)
            {
                IDynamicImageTool dynamicTool = sender as IDynamicImageTool;
                log.DebugFormat("OnDynamicImageToolImageChanged - key {0}", dynamicTool.Key);
                Infragistics.Win.UltraWinToolbars.ToolBase utool = toolBarsManager.Tools[dynamicTool.Key];
                // Only the root tool is updated. Its SharedProps images reach every instance, on
                // the menu and on the toolbar.
                if (utool != null && utool.IsRootTool)
                {
                    // All four image slots, large and small, in menus and on toolbars, get the
                    // same image, so the icon matches wherever the tool appears.
                    utool.SharedProps.AppearancesLarge.Appearance.Image = dynamicTool.Image;
                    utool.SharedProps.AppearancesLarge.AppearanceOnToolbar.Image = dynamicTool.Image;
                    utool.SharedProps.AppearancesSmall.Appearance.Image = dynamicTool.Image;
                    utool.SharedProps.AppearancesSmall.AppearanceOnToolbar.Image = dynamicTool.Image;
                }
            }
        }
        /// <summary>
        /// Called when a ITab has been updated to show.
        /// </summary>
        /// <param name="applicationEvent">WindowShowEvent</param>
        private void OnWindowShowEvent(IApplicationEvent applicationEvent)
        {
            // Other event types passed here are ignored.
            WindowShowEvent windowShowEvent = applicationEvent as WindowShowEvent;
            if (windowShowEvent != null)
            {
                // mdiManager is used without a check, so this handler relies on the window having
                // been built in MDI mode. A form with no tab gives null, and nothing is activated.
                Infragistics.Win.UltraWinTabbedMdi.MdiTab tab = mdiManager.TabFromForm(windowShowEvent.WindowForm);
                if (tab != null)
                {
                    tab.Activate();
                }
            }
        }

        /// <summary>
        /// Called when a Tools need to be refresh.
        /// </summary>
        /// <param name="applicationEvent"></param>
        private void OnRefreshToolEvent(IApplicationEvent applicationEvent)
        {
            // Rebuilds the dynamically added tool named in the event. Events of other types are
            // ignored.
            RefreshToolEvent refreshToolEvent = applicationEvent as RefreshToolEvent;
            if (refreshToolEvent != null)
            {
                //Refresh the dynamically added tool
                uiGenerator.RefreshDynamicTools(refreshToolEvent.Tool);
            }
        }
        /// <summary>
        /// Called when removal of tools has been requested.
        /// </summary>
        /// <param name="applicationEvent"></param>
        private void OnRemoveToolsEvent(IApplicationEvent applicationEvent)
        {
            // Removes the tools whose keys the event carries. Events of other types are ignored.
            RemoveToolsEvent refreshToolEvent = applicationEvent as RemoveToolsEvent;
            if (refreshToolEvent != null)
            {
                //Remove the dynamically added tool
                uiGenerator.RemoveTools(refreshToolEvent.ToolKeys);
            }
        }
        #endregion

        protected override void WndProc(ref System.Windows.Forms.Message message)
        {
            base.WndProc(ref message);
        }
        # region Dock Pane Methods
        /// <summary>
        /// Called when the dock pane's enabled state has changed.
        /// </summary>
        /// <param name="sender">the IDockPane that was changed</param>
        /// <param name="e">empty EventArgs</param>
        private void OnDockPaneEnabledChanged(object sender, EventArgs e)
        {
            log.Debug("OnDockPaneEnabledChanged");
            // Only IDockPane senders are handled. Any other sender is ignored.
            if (sender is IDockPane)
            {
                //Control's property is different from DockPane's property. This is necessary for the context menu to work.
                IDockPane pane = sender as IDockPane;
                log.Debug(string.Format("DockPane with key {0} enabled changed to {1}", pane.Key, pane.Enabled));
                // The hosted control's Enabled follows the pane's Enabled, and listeners are then
                // told the pane changed.
                pane.Control.Enabled = ((IDockPane)sender).Enabled;

                eventHelper.FireEvent(new DockPaneChangedEvent(pane));
            }
        }
        /// <summary>
        /// Called when the dock pane's visible state has changed.
        /// </summary>
        /// <param name="sender">the IDockPane that was changed</param>
        /// <param name="e">empty EventArgs</param>
        private void OnDockPaneVisibleChanged(object sender, EventArgs e)
        {
            if (sender is IDockPane)
            {
                IDockPane pane = sender as IDockPane;
                log.Debug(string.Format("Dock pane visible changed {0}", pane.Key));


                // Maps the application pane to the dock manager's pane by key. A key the dock
                // manager does not know is only logged.
                DockablePaneBase uPane = dockManager.PaneFromKey(pane.Key);

                if (uPane != null)
                {
                    log.Debug(string.Format("DockPane with key {0} visible changed to {1}", pane.Key, pane.Visible));
                    // Hiding a pane closes its docked pane, and showing it reopens that pane.
                    uPane.Closed = !pane.Visible;

                    eventHelper.FireEvent(new DockPaneChangedEvent(pane));

                    // The visibility is stored under "DockPane" + key + "DockPaneVisible". For
                    // example, key "Log" gives "DockPaneLogDockPaneVisible".
                    Settings.SaveSetting(DOCKPANE + pane.Key + DOCKPANEVISIBLE, pane.Visible);

                }
                else
                {
                    log.Debug("Nothing Happened.");
                }
            }
        }
        /// <summary>
        /// Run through the new collection of dockpanes and listen for their changes.
        /// </summary>
        /// <param name="newDockPanes"></param>
        public void RegisterDockPaneEvents(DockPaneCollection newDockPanes)
        {
            // Subscribes to visibility and enabled changes for each pane. Calling it twice on the
            // same panes doubles the handlers, so pair it with UnregisterDockPaneEvents.
            if (newDockPanes != null)
            {
                foreach (IDockPane pane in newDockPanes)
                {
                    pane.VisibleChanged += OnDockPaneVisibleChanged;
                    pane.EnabledChanged += OnDockPaneEnabledChanged;
                }
            }
        }
        /// <summary>
        /// Remove old collection of dockpanes and stop listening for their changes.
        /// </summary>
        /// <param name="newDockPanes"></param>
        public void UnregisterDockPaneEvents(DockPaneCollection newDockPanes)
        {
            // Removes the handlers RegisterDockPaneEvents added, for a collection that is being
            // replaced.
            if (newDockPanes != null)
            {
                foreach (IDockPane pane in newDockPanes)
                {
                    pane.VisibleChanged -= OnDockPaneVisibleChanged;
                    pane.EnabledChanged -= OnDockPaneEnabledChanged;
                }
            }
        }
        /// <summary>
        /// Called when a pane buttons has been clicked in any docking cell.
        /// Used to notify all listeners.
        /// </summary>
        /// <param name="sender">the DockManager</param>
        /// <param name="e">PaneButtonEventArgs</param>
        private void OnDockManagerAfterPaneButtonClick(object sender, Infragistics.Win.UltraWinDock.PaneButtonEventArgs e)
        {
            log.Debug("OnDockManagerAfterPaneButtonClick");
            // Pane buttons (close, pin and others) are reported only for panes the application
            // knows by key. Other panes raise nothing.
            IDockPane dockPane = FindDockPaneByKey(e.Pane.Key);
            if (dockPane != null)
            {
                eventHelper.FireEvent(new DockPaneChangedEvent(dockPane));
            }
        }
        /// <summary>
        /// Searches the current list of dock panes for the given dock pane key
        /// </summary>
        /// <param name="key">the dock pane key</param>
        /// <returns>the IDockPane interface for the matched dock pane, null if not matched</returns>
        public IDockPane FindDockPaneByKey(string key)
        {
            // Linear search of DockPanes that returns the first pane with this key, or null when
            // the array is unset or no key matches.
            IDockPane retDockPane = null;
            if (dockPanes != null)
            {
                foreach (IDockPane dockPane in dockPanes)
                {
                    if (dockPane.Key == key)
                    {
                        retDockPane = dockPane;
                        break;
                    }
                }
            }
            return retDockPane;
        }
        #endregion
    }
}
