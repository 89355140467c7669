/*
 * Checkable tool that toggles one pane of a DockManager, found by the key passed as dockKey.
 * Through an EventHelper it subscribes to MainFormLoadEvent, which sets its checked state from the
 * pane's Closed flag, and to DockPaneChangedEvent, which resyncs both Checked and
 * DockPane.Visible. DockManager and DockPane are set from outside after construction; until
 * DockManager is set, clicks and events change nothing.
 */
using System;
using log4net;

using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;

using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.Controls;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Summary description for DockWindowButton.
	/// </summary>
	public class DockWindowButton : StateButton, IDockManagerTool
	{
		private readonly static ILog log = LogManager.GetLogger(typeof(DockWindowButton));

		private DockManager dockManager = null;
		private string dockPaneKey = string.Empty;
		private EventHelper eventHelper;

		public DockManager DockManager
		{
			get { return dockManager; }
			set { dockManager = value; }
		}

		public IDockPane DockPane { get; set; }

		public string DockPaneKey 
		{
			get { return dockPaneKey; }
			set { dockPaneKey = value; }
		}

		public IEventMediator EventMediator
		{
			get { return eventHelper.EventMediator; }
			set { eventHelper.EventMediator = value; }
		}

		public DockWindowButton(string dockKey,
			IToolResponder toolResponder,
			string key)
			: this(dockKey, toolResponder, key, key, null)
		{
		}
		public DockWindowButton(string dockKey,
			IToolResponder toolResponder,
			string key,
			string caption)
			: this(dockKey, toolResponder, key, caption, null)
		{
		}
		public DockWindowButton(string dockKey,
			IToolResponder toolResponder,
			string key,
			string caption,
			System.Drawing.Image image)
			: base(toolResponder, key, caption, image)
		{
			// A null or empty dock key is rejected, since every pane lookup uses it.
			if (string.IsNullOrEmpty(dockKey))
			{
				throw new ArgumentNullException("dockKey");
			}

			dockPaneKey = dockKey;
			InitializeEventSubscriptions();
		}

		private void InitializeEventSubscriptions()
		{
			IEventSubscription[] subscriptions = new IEventSubscription[]
			{
				new EventSubscription(typeof(MainFormLoadEvent), new EventFiredHandler(OnMainFormLoadEvent)),
				new EventSubscription(typeof(DockPaneChangedEvent), new EventFiredHandler(OnDockPaneChangedEvent))
			};
			// The subscriptions live in eventHelper, so EventMediator cannot be used before this
			// runs; the constructor calls it last.
			eventHelper = new EventHelper(subscriptions);
		}

		private void OnMainFormLoadEvent(IApplicationEvent applicationEvent)
		{
			InitButtonState();
		}

		private void InitButtonState()
		{
			// Each null step is tolerated: with no manager or no matching pane, the checked state
			// stays as it was.
			DockableControlPanesCollection dockPanes = (dockManager == null) ? null : dockManager.ControlPanes;
			DockableControlPane pane = (dockPanes == null) ? null : dockPanes[dockPaneKey];
			if (pane != null)
			{
				Checked = !pane.Closed;
			}
		}

		public override void OnClick(object sender)
		{
			log.Debug("OnClick");
			
			// The responder is notified first, before the pane is toggled.
			base.OnClick (sender);

			if (dockManager != null)
			{
				DockablePaneBase pane = dockManager.ControlPanes[dockPaneKey];

				if (pane != null)
				{
					log.DebugFormat("Pane was not null. Checked = {0}", Checked);

					// Checked decides the direction: unchecked opens the pane and checked closes
					// it. Checked is set last, so CheckedChanged fires after the pane state is
					// updated.
					if (!Checked)
					{
						// DockPane must be set by now, since it is dereferenced whenever a
						// matching pane exists, and it is initialized before the pane is shown.
						DockPane.Initialize();
						pane.Closed = false;
						pane.Show();
						DockPane.Visible = true;
						Checked = true;
					}
					else
					{
						pane.Closed = true;
						pane.Close();
						DockPane.Visible = false;
						Checked = false;
					}
				}
				else
				{
					log.ErrorFormat("Pane with key {0} does not exist in dockManager", dockPaneKey);
				}
			}
		}

		private void OnDockPaneChangedEvent(IApplicationEvent applicationEvent)
		{
			log.Debug("Received OnDockPaneChangedEvent");
			if (dockManager != null)
			{
				DockablePaneBase pane = dockManager.ControlPanes[dockPaneKey];
				if (pane != null)
				{
					// A closed pane gives Checked false and a hidden DockPane; an open pane gives
					// the reverse.
					Checked = !pane.Closed;
					DockPane.Visible = !pane.Closed;
				}
				else
				{
					log.ErrorFormat("Pane with key {0} does not exist in dockManager", dockPaneKey);
				}
			}
		}
	}
}
