/*
 * Base window manager for MDI child forms: it shows forms inside ParentForm and, through one
 * EventHelper, listens for the five active-view events. Each callback casts the event to its type
 * and hands the event's Form to a virtual method, so derived managers override OnGainedFocus,
 * OnWindowClosing and the rest instead of handling events. activeForm records the last form that
 * gained focus and is cleared when that same form loses focus or closes. Derived classes add
 * subscriptions through GenerateEventSubscriptions and raise events through FireEvent.
 */
using System;
using System.Windows.Forms;
using log4net;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents;

namespace Elvizo.IXNEDEX.ApplicationShell.WindowManagement
{
	/// <summary>
	/// Summary description for AbstractWindowManager.
	/// </summary>
	public abstract class AbstractWindowManager : IWindowManager
	{
		private readonly static ILog log = LogManager.GetLogger(typeof(AbstractWindowManager));
		protected Form parentForm;
		protected EventHelper eventHelper;

		/// <summary>
		/// Null when no tracked form has focus; only OnGainedFocus sets it to a form.
		/// </summary>
		protected Form activeForm;

		public IEventMediator EventMediator
		{
			get { return eventHelper.EventMediator; }
			set { eventHelper.EventMediator = value; }
		}

		public AbstractWindowManager() : this(null)
		{
		}

		public AbstractWindowManager(Form newParentForm)
		{
			parentForm = newParentForm;
			// eventHelper is created here, so EventMediator can be used right after construction.
			// GenerateEventSubscriptions is virtual, so an override runs before any derived
			// constructor body.
			InitializeEventHelper();
		}

		private void InitializeEventHelper()
		{
			IEventSubscription[] baseSubscriptions = GenerateBaseEventSubscriptions();
			IEventSubscription[] childSubscriptions = GenerateEventSubscriptions();
			// Base subscriptions come first, then the derived ones: with 5 base and 2 derived,
			// index 5 takes childSubscriptions[0] and index 6 takes childSubscriptions[1].
			IEventSubscription[] newSubscriptions = new IEventSubscription[baseSubscriptions.Length + childSubscriptions.Length];

			for (int i = 0; i < newSubscriptions.Length; i++)
			{
				if (i < baseSubscriptions.Length)
				{
					newSubscriptions[i] = baseSubscriptions[i];
				}
				else
				{
					newSubscriptions[i] = childSubscriptions[i - baseSubscriptions.Length];
				}
			}

			eventHelper = new EventHelper(newSubscriptions);
		}

		protected virtual IEventSubscription[] GenerateEventSubscriptions()
		{
			return new IEventSubscription[0];
		}

		#region Abstract Methods
		protected virtual void FireEvent(IApplicationEvent applicationEvent)
		{
			if (eventHelper != null)
			{
				eventHelper.FireEvent(applicationEvent);
			}
		}
		#endregion

		private IEventSubscription[] GenerateBaseEventSubscriptions()
		{
			EventSubscription[] eventSubscriptions = new EventSubscription[]
				{
					new EventSubscription(
						typeof(ActiveViewClosedEvent), new EventFiredHandler(OnActiveViewClosed)),
					new EventSubscription(
						typeof(ActiveViewClosingEvent), new EventFiredHandler(OnActiveViewClosing)),
					new EventSubscription(
						typeof(ActiveViewGainedFocusEvent), new EventFiredHandler(OnActiveViewGainedFocus)),
					new EventSubscription(
						typeof(ActiveViewLosingFocusEvent), new EventFiredHandler(OnActiveViewLosingFocus)),
					new EventSubscription(
						typeof(ActiveViewLostFocusEvent), new EventFiredHandler(OnActiveViewLostFocus))
				};

			return eventSubscriptions;
		}

		#region IWindowManager Members
		public virtual Form ParentForm
		{
			get { return parentForm; }
			set { parentForm = value; }
		}

		public virtual void ShowWindow(Form form)
		{
			log.Debug(String.Format("ShowWindow - {0}", form.Text));

			// Windows Forms requires parentForm to be an MDI container here; a null parentForm
			// leaves the form a top-level window.
			form.MdiParent = parentForm;
			form.Show();
			form.BringToFront();
		}

		public virtual void OnGainedFocus(Form form)
		{
			// Null forms are ignored here, while the other handlers read form.Text and so need a
			// non-null form.
			if (form == null)
				return;

			log.Debug(string.Format("OnGainedFocus - {0}", form.Text));
			activeForm = form;
		}

		public virtual void OnLosingFocus(Form form)
		{
			log.Debug(string.Format("OnLosingFocus - {0}", form.Text));
		}

		public virtual void OnLostFocus(Form form)
		{
			log.Debug(string.Format("OnLostFocus - {0}", form.Text));
			// Only the tracked form is cleared; focus lost by some other form keeps activeForm.
			if (activeForm == form)
			{
				activeForm = null;
			}
		}

		public virtual bool OnWindowClosing(Form form)
		{
			log.Debug(string.Format("OnWindowClosing - {0}", form.Text));
			return false; // Allow close.
		}

		public virtual void OnWindowActive(Form form)
		{
			log.Debug(string.Format("OnWindowAcive - {0}", form.Text));
		}

		public virtual void OnWindowClosed(Form form)
		{
			log.Debug(string.Format("OnWindowClosed - {0}", form.Text));
			if (activeForm == form)
			{
				activeForm = null;
			}
		}

		public virtual void CheckHelpSettings()
		{
		}
		#endregion

		#region Callbacks
		private void OnActiveViewLostFocus(IApplicationEvent applicationEvent)
		{
			ActiveViewLostFocusEvent avlfEvent = applicationEvent as ActiveViewLostFocusEvent;
			if (avlfEvent != null)
			{
				OnLostFocus(avlfEvent.Form);
			}
		}
		private void OnActiveViewLosingFocus(IApplicationEvent applicationEvent)
		{
			ActiveViewLosingFocusEvent avlfEvent = applicationEvent as ActiveViewLosingFocusEvent;
			if (avlfEvent != null)
			{
				OnLosingFocus(avlfEvent.Form);
			}
		}
		private void OnActiveViewGainedFocus(IApplicationEvent applicationEvent)
		{
			ActiveViewGainedFocusEvent avffEvent = applicationEvent as ActiveViewGainedFocusEvent;
			if (avffEvent != null)
			{
				OnGainedFocus(avffEvent.Form);
			}
		}
		private void OnActiveViewClosing(IApplicationEvent applicationEvent)
		{
			ActiveViewClosingEvent avcingEvent = applicationEvent as ActiveViewClosingEvent;
			if (avcingEvent != null)
			{
				// The virtual method's answer becomes the event's Cancel: true keeps the view
				// open, and false lets it close.
				avcingEvent.Cancel = OnWindowClosing(avcingEvent.Form);
			}
		}
		private void OnActiveViewClosed(IApplicationEvent applicationEvent)
		{
			ActiveViewClosedEvent avcedEvent = applicationEvent as ActiveViewClosedEvent;
			if (avcedEvent != null)
			{
				OnWindowClosed(avcedEvent.Form);
			}
		}
		#endregion
	}
}
