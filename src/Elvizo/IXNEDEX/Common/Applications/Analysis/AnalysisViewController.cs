/*
 * Manages the tabs of an analysis pane control, with one tab per tool key. Each tab's Name is the
 * key and its Tag is the AnalysisControlImpl it shows. AddAnalysisControl reuses the wrapper
 * already loaded for a key or builds a new one. SelectAnalysisControl then adds a tab if none
 * exists, selects it and reopens the dockable pane. Title and image changes from wrappers, and tab
 * switches, go through SetTitle and SetImage, which copy the selected tab's title and icon onto
 * the dockable pane. CanClose closes only the selected tab, and application exit closes the pane
 * until it reports closed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Elvizo.IXNEDEX.Common.Applications.Analysis;
using Common.Applications.Analysis.Interfaces;
using Elvizo.IXNEDEX.Controls;
using Infragistics.Win.UltraWinDock;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.Utilities;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using log4net;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis
{
	#region AnalysisController class	
	
	public class AnalysisViewController : IDockCloseStrategy, IAnalysisViewController
	{
		private DockablePaneBase analysisDockablePane;
		private EventHelper eventHelper;
		private AnalysisPaneControl analysisPaneControl;
		private static readonly ILog log = LogManager.GetLogger(typeof(AnalysisViewController));

		#region IDockCloseStrategy Members
		
		/// <summary>
		/// Help and tab-change handlers are attached only when the given control is an
		/// AnalysisPaneControl. Otherwise analysisPaneControl stays null and the tab helpers below
		/// do nothing.
		/// </summary>
		public AnalysisViewController(Control analysisPaneCtrl)
		{
			analysisPaneControl = analysisPaneCtrl as AnalysisPaneControl;
			
			if( analysisPaneControl != null )
			{
				analysisPaneControl.HelpRequested += this.OnHelpRequested;
                analysisPaneControl.TabChanged += this.OnTabChanged;
			}

			// Hook up to the application events we need to listen to.
			IEventSubscription[] subscriptions = new IEventSubscription[] {
				new EventSubscription(typeof(ApplicationExitEvent), new EventFiredHandler(OnApplicationExitEvent)),
				new EventSubscription(typeof(DockPaneChangedEvent), new EventFiredHandler(OnDockPaneChangedEvent))};

			// EventHelper keeps the application event subscriptions, and the EventMediator
			// property reads and writes its mediator.
			eventHelper = new EventHelper(subscriptions);
		}
		
		/// <summary>
		/// Each call closes only the selected tab. For example, with three tabs one call leaves two
		/// and returns false, so the pane stays open until its last tab is closed. With no tabs it
		/// returns true.
		/// </summary>
		public bool CanClose()
		{
            log.Debug("Enter CanClose()");

            bool canClose = true;

			if (analysisPaneControl.TabPages.Count > 0)
			{
				AnalysisControlImpl ctrl = GetSelectedAnalysisControl();

				if( ctrl != null ) 
				{
					ctrl.Close();
					// Detaches the handlers that CreateTabPage attached, so the closed wrapper no
					// longer updates the pane.
					ctrl.TitleChanged -= this.OnTitleChanged;
					ctrl.ImageChanged -= this.OnImageChanged;
					RemoveTab(ctrl);
					canClose = (analysisPaneControl.TabPages.Count == 0);  
				}
			}

			return canClose;
		}

		#endregion IDockCloseStrategy Members
		
		#region IAnalysisViewController Members
		public IEventMediator EventMediator { get { return eventHelper.EventMediator; } set { eventHelper.EventMediator = value; } }

		/// <summary>
		/// A null value is ignored, so once a pane is set it cannot be cleared.
		/// </summary>
		public DockablePaneBase DockableControlPane { get { return analysisDockablePane; } set { if (value != null) analysisDockablePane = value; } }

        public IAnalysisControl AddAnalysisControl(Control analysisControl, string title, string toolKey)
		{
            log.DebugFormat("AddAnalysisControl: {0}, {1}, {2}",
				analysisControl.Name, title, toolKey);
			
			AnalysisControlImpl ac = null;
			// CreateTabPage names each tab after its tool key, so this finds a tab already open
			// for the same tool.
			bool toolAlreadyLoaded = analysisPaneControl.TabPages.ContainsKey(toolKey);
			if (toolAlreadyLoaded)
			{
				TabPage tabPage = analysisPaneControl.TabPages[toolKey];
				if( tabPage != null )
				{
					ac = (AnalysisControlImpl)tabPage.Tag;
				}
			}
			// When the tool is already loaded, the passed control and title are ignored and the
			// existing wrapper is returned.
			if( ac == null )
			{
				ac = new AnalysisControlImpl(analysisControl, title, toolKey);
			}

            SelectAnalysisControl(ac);

            return ac;
		}
		
		public void SelectAnalysisControl(IAnalysisControl analysisControl)
		{
			// A tab is created only on the first selection of a tool. Later calls just reselect
			// the tab and reopen the pane.
			if( GetTab(analysisControl) == null )
			{
				AddTab(analysisControl);
				SetTitle(analysisControl);
			}
			SelectTab(analysisControl);	
			ShowAnalysisPane();
		}
		#endregion IAnalysisViewController Members

		private TabPage GetTab(IAnalysisControl analysisControl)
		{
			if( analysisPaneControl != null ) 
			{
				// The string indexer of TabPages returns null when no tab has that name.
				return analysisPaneControl.TabPages[analysisControl.ToolKey];
			}
			return null;
		}

		private TabPage GetSelectedTab()
		{
			if( analysisPaneControl != null ) 
			{
				return analysisPaneControl.TabControl.SelectedTab;
			}
			return null;
		}

		private void SelectTab(IAnalysisControl analysisControl)
		{
			if( analysisPaneControl != null )
			{
				TabPage tabPage = GetTab(analysisControl);
				if( tabPage != null )
				{
					analysisPaneControl.TabControl.SelectedTab = tabPage; 
				}
			}
		}

		private void AddTab(IAnalysisControl newControl)
		{
			if( analysisPaneControl != null )
			{
				log.DebugFormat("Tab page count = {0}", analysisPaneControl.TabPages.Count);

				TabPage tabPage = CreateTabPage(newControl);
				if( tabPage != null )
				{
					analysisPaneControl.TabPages.Add(tabPage);	
				}

				log.DebugFormat("Tab page count = {0}", analysisPaneControl.TabPages.Count);
			}
		}
		
		private void RemoveTab(IAnalysisControl removeControl)
		{	
			if( analysisPaneControl != null )
			{
				analysisPaneControl.TabPages.RemoveByKey(removeControl.ToolKey);
			}
		}

		/// <summary>
		/// Only AnalysisControlImpl instances get a tab; any other implementation yields null.
		/// Title and image handlers are subscribed here, once for each created tab.
		/// </summary>
		private TabPage CreateTabPage(IAnalysisControl analysisControl)
		{
			
			AnalysisControlImpl acImpl = analysisControl as AnalysisControlImpl;
			if( acImpl != null )
			{
				acImpl.TitleChanged += this.OnTitleChanged;
				acImpl.ImageChanged += this.OnImageChanged;
				TabPage tabPage = 
					new TabPage()
					{
						Padding = new Padding(0), 
						TabIndex = 0,
						Text = acImpl.Title,
						UseVisualStyleBackColor = true
					};
				acImpl.Control.Dock = DockStyle.Fill;
				tabPage.Controls.Add( acImpl.Control );
				tabPage.Tag = acImpl;
				// The tab name becomes the tool key that GetTab, RemoveTab and the ContainsKey
				// check look up.
				tabPage.Name = acImpl.ToolKey;

				return tabPage;
			}

			return null;
		}
		#region Data Setters

		private void SetTitle(IAnalysisControl analysisControl)
		{
			if( analysisControl != null )
			{
				TabPage tabPage = GetTab(analysisControl);
				TabPage selectedTabPage =  GetSelectedTab();

				if( tabPage != null ) 
				{
					tabPage.Text = analysisControl.Title;
					// The dock pane caption follows only the selected tab. A background tab's
					// title change renames just that tab.
					if( DockableControlPane != null && tabPage == selectedTabPage )
					{
						DockableControlPane.Text = analysisControl.Title;
					}
				}
			}
		}

		private void SetImage(IAnalysisControl analysisControl)
		{
			if( analysisControl != null ) 
			{
				TabPage tabPage = GetTab(analysisControl);
				TabPage selectedTabPage =  GetSelectedTab();

				// The icon goes only on the dock pane, not on the tab, so it follows the selected
				// tool. If ImageManager finds no image, the previous appearance stays.
				if( tabPage != null && tabPage == selectedTabPage ) 
				{
					Image image = ImageManager.GetImage(analysisControl.ImageName);
					if( image != null )
					{
						Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
						appearance.Image = image;
						if( DockableControlPane != null )
						{
							DockableControlPane.Settings.Appearance = appearance;
						}
					}
				}
			}

		}
		#endregion Data Setters
		
		#region Helper Methods
		private void ShowAnalysisPane()
		{
			// Acts only when the pane is closed; a pane that is already open is not reactivated.
			if (DockableControlPane != null && DockableControlPane.Closed)
			{
				DockableControlPane.Closed = false;
				DockableControlPane.Show();
				DockableControlPane.Activate();
			}
		}

		private AnalysisControlImpl GetSelectedAnalysisControl()
		{
			TabPage tabPage = GetSelectedTab();

			AnalysisControlImpl acImpl = null;
			if( tabPage != null )
			{
				// The cast relies on the Tag set in CreateTabPage being an AnalysisControlImpl.
				acImpl = (AnalysisControlImpl)tabPage.Tag;
			}
			return acImpl;
		}
		#endregion Helper Methods
        private void OnTitleChanged(object sender, EventArgs e)
        {
            log.Debug("OnTitleChanged");
			IAnalysisControl acImpl = (IAnalysisControl) sender;
			SetTitle(acImpl);
        }

        private void OnImageChanged(object sender, EventArgs e)
        {
            log.Debug("OnImageChanged");
			IAnalysisControl acImpl = (IAnalysisControl) sender;
			SetImage(acImpl);
        }

        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
			AnalysisControlImpl acImpl = GetSelectedAnalysisControl();
			if( acImpl != null )
			{
				acImpl.OnHelpRequested(sender, hlpevent);
			}
			// The event is marked handled even when no tab is selected, so help does not go any
			// further.
			hlpevent.Handled = true;
        }

        private void OnTabChanged(object sender, EventArgs e)
        {
			AnalysisControlImpl acImpl = GetSelectedAnalysisControl();
			// acImpl is null when no tab is selected, and SetTitle and SetImage then do nothing.
			SetTitle(acImpl);
			SetImage(acImpl);
        }

		private void OnApplicationExitEvent(IApplicationEvent applicationEvent)
		{
			log.Debug("OnApplicationExitEvent");
			
			// Clean up if the pane is not closed (i.e. still attached).
			if (DockableControlPane != null)
			{
				// Repeats Close until the pane reports closed.
				while (!DockableControlPane.Closed)
					DockableControlPane.Close();
			}
	
		}

		private void OnDockPaneChangedEvent(IApplicationEvent applicationEvent)
		{
			log.Debug("OnDockPaneChangedEvent");
		}
	}
	#endregion
}
