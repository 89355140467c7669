/*
 * Builds the shell form's Infragistics menu, toolbar and docking panes from the abstract tool and
 * dock pane descriptions on MainWindowShellForm, and updates them later on request. ConstructUI
 * runs a fixed sequence. It registers tool events, registers every generated tool in the
 * ToolBarsManager's root Tools collection, and adds top-level instances to the "MainMenu" and
 * "Standard" toolbars. It then creates dock areas and panes, registers dock pane events and
 * applies the dock theme. GenerateTool maps each ITool kind to an Infragistics tool and is reused
 * recursively by the menu, toolbar and refresh paths. All methods share the four injected
 * collaborators and a counter used to name new docking areas.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;
using Dock = Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.ApplicationShell.Tools;
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

namespace Elvizo.IXNEDEX.ApplicationShell
{
    public class UIGenerator
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(UIGenerator));
        private MainWindowShellForm mainWindowShell;
        private ToolBarsManager toolBarsManager;
        private Control.ControlCollection controls;
        private DockManager dockManager;
        /// <summary>
        /// Starts at 1 and is incremented by each GenWindowDockingArea call, so areas are named
        /// windowDockingArea1, windowDockingArea2, and so on.
        /// </summary>
        private int dockableWindowCounter = 1;

        /// <summary>
        /// Each argument is checked in turn and an ArgumentNullException naming it is thrown.
        /// Nothing is built until ConstructUI is called.
        /// </summary>
        public UIGenerator(MainWindowShellForm mainWindowShell, ToolBarsManager toolBarsManager, Control.ControlCollection controls, DockManager dockManager)
        {
            log.Debug("UIGenerator constructor");

            if (mainWindowShell == null)
            {
                throw new ArgumentNullException("mainWindowShell");
            }

            if (toolBarsManager == null)
            {
                throw new ArgumentNullException("toolBarsManager");
            }

            if (controls == null)
            {
                throw new ArgumentNullException("controls");
            }

            if (dockManager == null)
            {
                throw new ArgumentNullException("dockManager");
            }
            this.mainWindowShell = mainWindowShell;
            this.toolBarsManager = toolBarsManager;
            this.controls = controls;
            this.dockManager = dockManager;
        }

        /// <summary>
        /// The order matters. PrePopulateToolbarsManager runs before ConstructMainMenu and
        /// ConstructToolbar, so every key is already in the manager's root Tools collection when
        /// instances are added to a toolbar. WireUpDockPaneListener runs after
        /// ConstructDockingPanes. The two TickCount log entries bracket the whole build for timing.
        /// </summary>
        public void ConstructUI()
        {
            log.DebugFormat("ConstructUI started at {0}", Environment.TickCount);

            WireUpToolListener();

            PrePopulateToolbarsManager();

            ConstructMainMenu();

            ConstructToolbar();

            ConstructDockingPanes();

            WireUpDockPaneListener();

            dockManager.ApplyTheme();

            log.DebugFormat("ConstructUI completed at {0}", Environment.TickCount);
        }

        /// <summary>
        /// Flattens a popup's tree depth first. For example, popup A holding popup B (which holds
        /// C) and then D yields [B, C, D]. The Contains check applies to each direct child, and the
        /// results of nested popups are appended with AddRange.
        /// </summary>
        private ToolCollection AggregateTools(IPopupTool popupTool)
        {
            ToolCollection popupToolsAggregated = new ToolCollection();
            foreach (ITool tool in popupTool.Tools)
            {
                if (!popupToolsAggregated.Contains(tool))
                {
                    popupToolsAggregated.Add(tool);
                }
                if (tool is IPopupTool)
                {
                    popupToolsAggregated.AddRange(AggregateTools(tool as IPopupTool));
                }
            }
            return popupToolsAggregated;
        }

        /// <summary>
        /// Gathers every abstract tool reachable from the main menu and the toolbar into one flat
        /// collection and hands it to the shell for event registration. Either source may be null
        /// and is then skipped.
        /// </summary>
        private void WireUpToolListener()
        {
            ToolCollection tools = new ToolCollection();
            if (mainWindowShell.MainMenu != null)
            {
                GrabAllTools(mainWindowShell.MainMenu.Tools, tools);
            }

            if (mainWindowShell.Toolbar != null)
            {
                GrabAllTools(mainWindowShell.Toolbar.Tools, tools);
            }

            mainWindowShell.RegisterToolEvents(tools);
        }

        /// <summary>
        /// Each top-level tool and each descendant of a popup is added only if the collection does
        /// not already contain it. A tool that appears in both the menu and the toolbar is
        /// therefore registered once.
        /// </summary>
        private void GrabAllTools(ITool[] toolArray, ToolCollection tools)
        {
            foreach (ITool tool in toolArray)
            {
                if (!tools.Contains(tool))
                {
                    tools.Add(tool);
                }
                if (tool is IPopupTool)
                {
                    ToolCollection popupToolsAggregated = AggregateTools(tool as IPopupTool);
                    foreach (ITool popupTool in popupToolsAggregated)
                    {
                        if (!tools.Contains(popupTool))
                        {
                            tools.Add(popupTool);
                        }
                    }
                }
            }
        }

        private void WireUpDockPaneListener()
        {
            Dock.DockPaneCollection dockingPanes = new Dock.DockPaneCollection(mainWindowShell.DockPanes);
            mainWindowShell.RegisterDockPaneEvents(dockingPanes);
        }

        /// <summary>
        /// The type checks are separate ifs, not else-ifs. A tool that is both a button and a popup
        /// ends up as a PopupMenuTool, because that assignment comes last. An IDockManagerTool
        /// receives the dock manager and the pane found by its DockPaneKey, but it only yields a UI
        /// tool if it is also a button or a popup. Any other kind returns null, and every caller
        /// skips null results.
        /// </summary>
        public ToolBase GenerateTool(ITool tool)
        {
            if (tool == null)
            {
                throw new ArgumentNullException("tool");
            }
            ToolBase uiTool = null;
            if (tool is IButtonTool)
            {
                uiTool = GenerateButtonTool(tool);
            }
            if (tool is IPopupTool)
            {
                uiTool = GeneratePopupTool(tool as IPopupTool);
            }
            if (tool is IDockManagerTool)
            {
                IDockManagerTool dockManagerTool = tool as IDockManagerTool;
                dockManagerTool.DockManager = this.dockManager;
                dockManagerTool.DockPane = mainWindowShell.FindDockPaneByKey(dockManagerTool.DockPaneKey);
            }
            return uiTool;
        }

        /// <summary>
        /// The same image is set on the small and large appearances, for both menu and toolbar
        /// display. The icon is therefore identical whatever size or location the tool is shown in.
        /// </summary>
        private void SetBasics(ITool tool, ToolBase uiTool)
        {
            uiTool.SharedProps.Caption = tool.Caption;
            uiTool.SharedProps.AppearancesSmall.Appearance.Image = tool.Image;
            uiTool.SharedProps.AppearancesLarge.Appearance.Image = tool.Image;

            uiTool.SharedProps.AppearancesSmall.AppearanceOnToolbar.Image = tool.Image;
            uiTool.SharedProps.AppearancesLarge.AppearanceOnToolbar.Image = tool.Image;

            uiTool.SharedProps.ToolTipText = tool.Tooltip;
            uiTool.SharedProps.Enabled = tool.Enabled;
            uiTool.SharedProps.Visible = tool.Visible;
        }

        /// <summary>
        /// Children are built through GenerateTool, so nested popups become nested PopupMenuTools.
        /// Children that produce no UI tool are skipped. MenuBeginGroup marks a child as the first
        /// of a group within this popup. A null Tools collection yields an empty popup.
        /// </summary>
        private ToolBase GeneratePopupTool(IPopupTool tool)
        {
            PopupMenuTool uiTool = new PopupMenuTool(tool.Key);
            SetBasics(tool, uiTool);
            if (tool.Tools != null)
            {
                foreach (ITool childTool in tool.Tools)
                {
                    ToolBase childUITool = GenerateTool(childTool);
                    if (childUITool != null)
                    {
                        childUITool.InstanceProps.IsFirstInGroup = childTool.MenuBeginGroup;
                        uiTool.Tools.Add(childUITool);
                    }
                }
            }
            return uiTool;
        }

        /// <summary>
        /// IStateButton is tested first. Among other button kinds only the concrete Tools.Button
        /// class is handled. Any other IButtonTool implementation returns null.
        /// </summary>
        private ToolBase GenerateButtonTool(ITool tool)
        {
            ToolBase uiTool = null;
            IButtonTool buttonTool = tool as IButtonTool;
            if (tool is IStateButton)
            {
                StateButtonTool stateButtonTool = new StateButtonTool(tool.Key);
                SetBasics(tool, stateButtonTool);
                stateButtonTool.SharedProps.Shortcut = buttonTool.Shortcut;
                stateButtonTool.Checked = (tool as IStateButton).Checked;
                // Without DisplayCheckmark the state button keeps the default menu display style.
                if ((tool as IStateButton).DisplayCheckmark)
                {
                    stateButtonTool.MenuDisplayStyle = StateButtonMenuDisplayStyle.DisplayCheckmark;
                }
                uiTool = stateButtonTool;
            }
            else if (tool is Tools.Button)
            {
                ButtonTool buttonToolStd = new ButtonTool(tool.Key);
                SetBasics(tool, buttonToolStd);
                buttonToolStd.SharedProps.Shortcut = buttonTool.Shortcut;
                uiTool = buttonToolStd;
            }
            return uiTool;
        }

        /// <summary>
        /// Lets one traversal do the generate-and-skip-null step while the manager, the main menu
        /// and the toolbar each supply their own placement logic.
        /// </summary>
        private delegate void ToolIterationHandler(ToolBase uiTool, ITool abstractTool);

        private void IterateThroughToolCollection(ToolCollection tools, ToolIterationHandler handler)
        {
            foreach (ITool tool in tools)
            {
                ToolBase uiTool = GenerateTool(tool);
                if (uiTool != null)
                {
                    handler(uiTool, tool);
                }
            }
        }

        /// <summary>
        /// A key is added only if it is not yet present, so the first instance generated for a key
        /// stays in the root collection. Popups recurse into their children so that nested tools
        /// are registered by key as well.
        /// </summary>
        private void PopulateToolBarsManager(ToolBase uiTool, ITool abstractTool)
        {
            if (!toolBarsManager.Tools.Exists(uiTool.Key))
            {
                toolBarsManager.Tools.Add(uiTool);
            }

            if (abstractTool is IPopupTool)
            {
                IPopupTool popupTool = abstractTool as IPopupTool;
                IterateThroughToolCollection(popupTool.Tools, new ToolIterationHandler(PopulateToolBarsManager));
            }
        }

        /// <summary>
        /// Menu and toolbar top-level tools are combined without removing duplicates. The Exists
        /// check in PopulateToolBarsManager keeps each key registered once.
        /// </summary>
        private void PrePopulateToolbarsManager()
        {
            ToolCollection tools = new ToolCollection();
            if (mainWindowShell.MainMenu != null)
            {
                tools.AddRange(mainWindowShell.MainMenu.Tools);
            }

            if (mainWindowShell.Toolbar != null)
            {
                tools.AddRange(mainWindowShell.Toolbar.Tools);
            }

            IterateThroughToolCollection(tools, new ToolIterationHandler(PopulateToolBarsManager));
        }

        /// <summary>
        /// Casts the toolbar keyed "MainMenu" from the manager and uses MenuBeginGroup for
        /// grouping.
        /// </summary>
        private void PopulateMainMenu(ToolBase uiTool, ITool abstractTool)
        {
            UltraToolbar menu = (UltraToolbar)toolBarsManager.Toolbars["MainMenu"];
            uiTool.InstanceProps.IsFirstInGroup = abstractTool.MenuBeginGroup;
            menu.Tools.Add(uiTool);
        }

        private void ConstructMainMenu()
        {
            if (mainWindowShell.MainMenu != null)
            {
                ToolCollection mainMenuTools = new ToolCollection(mainWindowShell.MainMenu.Tools);
                IterateThroughToolCollection(mainMenuTools, new ToolIterationHandler(PopulateMainMenu));
            }
        }

        /// <summary>
        /// Uses the toolbar keyed "Standard" and groups by ToolbarBeginGroup rather than
        /// MenuBeginGroup. Popups are shown with both image and text on the toolbar.
        /// </summary>
        private void PopulateToolbar(ToolBase uiTool, ITool abstractTool)
        {
            UltraToolbar toolbar = (UltraToolbar)toolBarsManager.Toolbars["Standard"];
            uiTool.InstanceProps.IsFirstInGroup = abstractTool.ToolbarBeginGroup;
            if (uiTool is PopupMenuTool)
            {
                (uiTool as PopupMenuTool).InstanceProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            }
            toolbar.Tools.Add(uiTool);
        }

        private void ConstructToolbar()
        {
            if (mainWindowShell.Toolbar != null)
            {
                ToolCollection toolbarTools = new ToolCollection(mainWindowShell.Toolbar.Tools);
                IterateThroughToolCollection(toolbarTools, new ToolIterationHandler(PopulateToolbar));
            }
        }

        /// <summary>
        /// Rebuilds the children of a popup already registered under the same key. Non-popup tools
        /// are ignored. The registered PopupMenuTool is found by key in the root collection and
        /// emptied before its children are regenerated.
        /// </summary>
        public void RefreshDynamicTools(ITool tool)
        {
            if (tool is IPopupTool)
            {
                IPopupTool popupTool = tool as IPopupTool;
                PopupMenuTool popupUITool = null;
                int index = toolBarsManager.Tools.IndexOf(tool.Key);
                if (index != -1)
                {
                    popupUITool = toolBarsManager.Tools[index] as PopupMenuTool;
                    popupUITool.Tools.Clear();
                }
                IterateRefreshTools(popupTool.Tools, popupUITool);
            }
        }

        /// <summary>
        /// Walks the tree depth first. Each child is generated, its own subtree is refilled, it is
        /// registered in the root collection if its key is new, and finally it is appended to the
        /// parent popup.
        /// </summary>
        private void IterateRefreshTools(ToolCollection tools, PopupMenuTool popupUITool)
        {
            foreach (ITool tool in tools)
            {
                ToolBase uiTool = GenerateTool(tool);
                if (uiTool != null)
                {
                    uiTool.InstanceProps.IsFirstInGroup = tool.MenuBeginGroup;

                    if (tool is IPopupTool)
                    {
                        IPopupTool popupTool = tool as IPopupTool;
                        (uiTool as PopupMenuTool).Tools.Clear();
                        IterateRefreshTools(popupTool.Tools, uiTool as PopupMenuTool);
                    }

                    if (!toolBarsManager.Tools.Exists(uiTool.Key))
                    {
                        toolBarsManager.Tools.Add(uiTool);
                    }
                    popupUITool.Tools.Add(uiTool);
                }
            }
        }

        /// <summary>
        /// Removes tools from the root collection by key. Keys that are not found are skipped, and
        /// a null collection does nothing.
        /// </summary>
        public void RemoveTools(StringCollection toolKeys)
        {
            if (toolKeys != null)
            {
                foreach (String key in toolKeys)
                {
                    int index = toolBarsManager.Tools.IndexOf(key);
                    if (index != -1)
                    {
                        toolBarsManager.Tools.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Panes with the same InitialDock share one WindowDockingArea and one DockAreaPane, looked
        /// up in two hashtables keyed by DockStyle. For example, panes docked Left, Left and Bottom
        /// produce two areas and two dock area panes, and the second Left pane joins the first
        /// one's.
        /// </summary>
        private void ConstructDockingPanes()
        {
            log.Debug("Entering ConstructDockingPanes");
            Dock.DockPaneCollection dockingPanes = new Dock.DockPaneCollection(mainWindowShell.DockPanes);

            if (dockingPanes != null)
            {
                Hashtable trackWindowDockingAreas = new Hashtable();

                // Track when to create a new pane area.
                Hashtable trackDockAreaPanes = new Hashtable();

                foreach (Dock.IDockPane dockPane in dockingPanes)
                {
                    log.Debug(String.Format("Creating docking pane caption='{0}', key='{1}'", dockPane.Caption, dockPane.Key));

                    WindowDockingArea windowDockingArea = GrabWindowDockingArea(dockPane, trackWindowDockingAreas);
                    DockAreaPane dockAreaPane = GrabDockAreaPane(dockPane, trackDockAreaPanes);
                    GenerateDockPane(dockPane, dockAreaPane, windowDockingArea);
                }
            }

            // These customized strings apply to the UltraWinDock resources as a whole. Pin and
            // unpin both show the AutoHide text.
            Infragistics.Shared.ResourceCustomizer resources = Infragistics.Win.UltraWinDock.Resources.Customizer;
            resources.SetCustomizedString("PaneButtonToolTipClose", MainWindowShellResource.PaneButtonToolTipClose);
            resources.SetCustomizedString("PaneButtonToolTipPin", MainWindowShellResource.AutoHide);
            resources.SetCustomizedString("PaneButtonToolTipUnpin", MainWindowShellResource.AutoHide);
            log.Debug("Leaving ConstructDockingPanes");
        }

        /// <summary>
        /// Adds only those panes whose key is not yet in dockManager.ControlPanes. Instead of the
        /// construction-time hashtables, it reuses existing areas found by InitialDock, so it can
        /// be called repeatedly without duplicating panes.
        /// </summary>
        public void ReconstructDockingPanes()
        {
            Dock.DockPaneCollection dockingPanes = new Dock.DockPaneCollection(mainWindowShell.DockPanes);

            if (dockingPanes == null)
            {
                return;
            }

            DockableControlPanesCollection paneCollection = dockManager.ControlPanes;
            foreach (Dock.IDockPane dockPane in dockingPanes)
            {
                string key = dockPane.Key;
                if (paneCollection.IndexOf(key) == -1)
                {
                    WindowDockingArea windowDockingArea = GetWindowDockingArea(dockPane.InitialDock);
                    DockAreaPane dockAreaPane = GetDockAreaPane(dockPane.InitialDock);
                    GenerateDockPane(dockPane, dockAreaPane, windowDockingArea);
                }
            }
        }

        /// <summary>
        /// Returns the first WindowDockingArea among the form's controls whose Dock equals the
        /// requested style, and creates one only if none matches.
        /// </summary>
        private WindowDockingArea GetWindowDockingArea(DockStyle initialDock)
        {
            WindowDockingArea anArea = controls.OfType<WindowDockingArea>().FirstOrDefault(a => a.Dock == initialDock);
            if (anArea == null)
            {
                return GenWindowDockingArea(initialDock);
            }
            return anArea;
        }

        /// <summary>
        /// Reuses only an area pane that is currently docked at the matching location. For Fill,
        /// ConvertDockToLocation leaves the value at Floating, no docked pane matches, and
        /// GenDockAreaPane then creates one at DockedBottom.
        /// </summary>
        private DockAreaPane GetDockAreaPane(DockStyle initialDock)
        {
            DockedLocation location = DockedLocation.Floating;
            location = ConvertDockToLocation(initialDock, location);

            foreach (DockAreaPane dockAreaPane in dockManager.DockAreas)
            {
                if (dockAreaPane.DockedState == DockedState.Docked &&
                    dockAreaPane.DockedLocation == location)
                {
                    return dockAreaPane;
                }
            }
            return GenDockAreaPane(initialDock);
        }

        /// <summary>
        /// Maps the four edge styles. None and Fill return the supplied location unchanged.
        /// </summary>
        private DockedLocation ConvertDockToLocation(DockStyle initialDock, DockedLocation location)
        {
            switch (initialDock)
            {
                case DockStyle.Top:
                    location = DockedLocation.DockedTop;
                    break;
                case DockStyle.Bottom:
                    location = DockedLocation.DockedBottom;
                    break;
                case DockStyle.Left:
                    location = DockedLocation.DockedLeft;
                    break;
                case DockStyle.Right:
                    location = DockedLocation.DockedRight;
                    break;
            }
            return location;
        }

        /// <summary>
        /// A stored setting named "DockPane" + key + "DockPaneVisible" overrides the pane's own
        /// visibility; for key "Log" that is "DockPaneLogDockPaneVisible". Initialize is called
        /// only for panes that end up visible. The control is hosted in a new DockableWindow inside
        /// the docking area and also wrapped in a DockableControlPane. That pane is registered with
        /// its close strategy, sized, and added to the dock area pane.
        /// </summary>
        private void GenerateDockPane(Dock.IDockPane dockPane, DockAreaPane dockAreaPane, WindowDockingArea windowDockingArea)
        {
            log.Debug(String.Format("Entering GenerateDockPane for dockpane {0}", dockPane.Key));

            string visibilityKey = "DockPane" + dockPane.Key + "DockPaneVisible";
            if (Settings.ContainsSetting(visibilityKey))
            {
                dockPane.Visible = Settings.LoadBoolSetting(visibilityKey);
            }

            if (dockPane.Visible)
            {
                dockPane.Initialize();
            }

            DockableWindow dockableWindow = new DockableWindow();
            dockableWindow.Controls.Add(dockPane.Control);
            dockableWindow.Location = new System.Drawing.Point(0, 5);
            dockableWindow.Name = "dockableWindow";
            dockableWindow.Owner = dockManager;
            dockableWindow.Visible = dockPane.Visible;
            dockableWindow.Size = new System.Drawing.Size(792, 95);
            dockableWindow.TabIndex = 0;

            if (!windowDockingArea.Controls.Contains(dockableWindow))
            {
                windowDockingArea.Controls.Add(dockableWindow);
            }

            DockableControlPane dockableControlPane = new DockableControlPane(dockPane.Key, dockPane.Caption, dockPane.Control);

            dockManager.AddDockCloseStrategy(dockPane.Key, dockPane.DockCloseStrategy);

            if (dockPane.Image != null)
            {
                Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
                appearance.Image = dockPane.Image;
                dockableControlPane.Settings.Appearance = appearance;
            }

            CheckDockSize(dockPane, dockableControlPane, dockAreaPane);


            dockAreaPane.Panes.Add(dockableControlPane);

            // Hidden panes are still added to the dock area before being closed, so they exist in
            // the dock manager under their key.
            if (!dockPane.Visible)
            {
                dockableControlPane.Close();

                dockableControlPane.Closed = true;
            }
            log.Debug("Leaving GenerateDockPane");
        }

        /// <summary>
        /// The pane starts at its control's size. If either dimension is below the minimum, both
        /// dimensions are replaced by the minimum. For example, a 300x80 control with a 200x100
        /// minimum gives 200x100. The dock area pane is grown by the same rule.
        /// </summary>
        private static void CheckDockSize(Dock.IDockPane dockPane, DockableControlPane dockableControlPane, DockAreaPane dockAreaPane)
        {
            if (dockPane.Control != null)
            {
                dockableControlPane.Size = dockPane.Control.Size;
            }

            if (dockPane.HasMinimumSize)
            {
                if (dockPane.MinimumSize.Width > dockableControlPane.Size.Width ||
                    dockPane.MinimumSize.Height > dockableControlPane.Size.Height)
                {
                    dockableControlPane.Size = new System.Drawing.Size(dockPane.MinimumSize.Width, dockPane.MinimumSize.Height);
                }

                if (dockPane.MinimumSize.Width > dockAreaPane.Size.Width ||
                    dockPane.MinimumSize.Height > dockAreaPane.Size.Height)
                {
                    dockAreaPane.Size = new System.Drawing.Size(dockPane.MinimumSize.Width, dockPane.MinimumSize.Height);
                }
            }
        }

        /// <summary>
        /// Only the first pane for a given InitialDock creates the area pane. Its IsTabGroup alone
        /// decides the TabGroup style, and later panes sharing that area do not change it.
        /// </summary>
        private DockAreaPane GrabDockAreaPane(Dock.IDockPane dockPane, Hashtable trackDockAreaPanes)
        {
            DockAreaPane dockAreaPane = null;
            if (trackDockAreaPanes.Contains(dockPane.InitialDock))
            {
                log.Debug("Returning existing dock area pane");
                dockAreaPane = trackDockAreaPanes[dockPane.InitialDock] as DockAreaPane;
            }
            else
            {
                log.Debug("Creating new dock area pane");
                dockAreaPane = GenDockAreaPane(dockPane.InitialDock);
                if (dockPane.IsTabGroup)
                {
                    dockAreaPane.ChildPaneStyle = ChildPaneStyle.TabGroup;
                }
                trackDockAreaPanes[dockPane.InitialDock] = dockAreaPane;
            }
            return dockAreaPane;
        }

        /// <summary>
        /// Returns the docking area already created for this InitialDock during the current
        /// construction pass, or creates and records a new one.
        /// </summary>
        private WindowDockingArea GrabWindowDockingArea(Dock.IDockPane dockPane, Hashtable trackWindowDockingAreas)
        {
            WindowDockingArea area = null;
            if (trackWindowDockingAreas.Contains(dockPane.InitialDock))
            {
                log.Debug("Returning existing docking area");
                area = trackWindowDockingAreas[dockPane.InitialDock] as WindowDockingArea;
            }
            else
            {
                log.Debug("Creating new docking area");
                area = GenWindowDockingArea(dockPane.InitialDock);
                trackWindowDockingAreas[dockPane.InitialDock] = area;
            }
            return area;
        }

        /// <summary>
        /// Bottom, Fill and any other unlisted style map to DockedBottom, and None maps to
        /// Floating. The new area pane is added to dockManager.DockAreas before it is returned.
        /// </summary>
        private DockAreaPane GenDockAreaPane(DockStyle dockStyle)
        {
            DockedLocation location = DockedLocation.DockedBottom;
            switch (dockStyle)
            {
                case DockStyle.Left:
                    location = DockedLocation.DockedLeft;
                    break;
                case DockStyle.Right:
                    location = DockedLocation.DockedRight;
                    break;
                case DockStyle.Top:
                    location = DockedLocation.DockedTop;
                    break;
                case DockStyle.None:
                    location = DockedLocation.Floating;
                    break;
            }
            DockAreaPane dockAreaPane = new DockAreaPane(location);
            dockManager.DockAreas.Add(dockAreaPane);
            return dockAreaPane;
        }

        /// <summary>
        /// Creates a docking area owned by the dock manager, docked to the given side, and adds it
        /// to the form's controls. Its name uses the shared counter, which is then advanced.
        /// </summary>
        private WindowDockingArea GenWindowDockingArea(DockStyle dockStyle)
        {
            WindowDockingArea windowDockingArea = new WindowDockingArea();
            windowDockingArea.Dock = dockStyle;
            windowDockingArea.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            windowDockingArea.Location = new System.Drawing.Point(0, 466);
            windowDockingArea.Name = String.Format("windowDockingArea{0}", dockableWindowCounter);
            dockableWindowCounter++;
            windowDockingArea.Owner = dockManager;
            windowDockingArea.Size = new System.Drawing.Size(100, 100);
            windowDockingArea.TabIndex = 1;
            controls.Add(windowDockingArea);
            return windowDockingArea;
        }
    }
}
