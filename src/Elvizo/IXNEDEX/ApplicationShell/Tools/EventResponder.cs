/*
 * Responder that turns tool callbacks into application events. Each of the four callbacks has an
 * event Type; when that Type is set, the callback builds an instance by reflection with
 * ConstructorArguments and fires it through an EventHelper. The sender is not passed on. Derived
 * classes add their own subscriptions by overriding GenerateEventSubscriptions.
 */
using System;

using log4net;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Core.ExtensionMethods;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Summary description for EventResponder.
	/// </summary>
	public class EventResponder : IToolResponder
	{
		private readonly static ILog log = LogManager.GetLogger(typeof(EventResponder));
		private Type onClickEvent;
		private Type onDoubleClickEvent;
		private Type onBeforeActivateEvent;
		private Type onAfterActivateEvent;
		protected EventHelper eventHelper;
		
		// Allows a user of this class to pass any object they'd like to the Event Constructor
		// This will normally be needed when firing dynamic events
		private object[] constructorArguments = new object[0];

		public Type OnClickEvent
		{
			get { return onClickEvent; }
			set { onClickEvent = value; }
		}

		public Type OnDoubleClickEvent
		{
			get { return onDoubleClickEvent; }
			set { onDoubleClickEvent = value; }
		}

		public Type OnBeforeActivateEvent
		{
			get { return onBeforeActivateEvent; }
			set { onBeforeActivateEvent = value; }
		}

		public Type OnAfterActivateEvent
		{
			get { return onAfterActivateEvent; }
			set { onAfterActivateEvent = value; }
		}

		public IEventMediator EventMediator
		{
			get { return eventHelper.EventMediator; }
			set { eventHelper.EventMediator = value; }
		}

		public object[] ConstructorArguments
		{
			get { return constructorArguments; }
			set { constructorArguments = value; }
		}

		public EventResponder()
		{
			log.Trace("Constructed");
			// GenerateEventSubscriptions is virtual and is called from here, so an override runs
			// before any derived constructor body.
			InitializeEventHelper();
		}

		private void InitializeEventHelper()
		{
			IEventSubscription[] eventSubscriptions = GenerateEventSubscriptions();
			eventHelper = new EventHelper(eventSubscriptions);
		}

		protected virtual IEventSubscription[] GenerateEventSubscriptions()
		{
			return new EventSubscription[0];
		}

		public virtual void OnClick(object sender)
		{
			if (onClickEvent != null)
			{
				FireEvent(onClickEvent);
			}
		}

		public virtual void OnDoubleClick(object sender)
		{
			if (onDoubleClickEvent != null)
			{
				FireEvent(onDoubleClickEvent);
			}
		}

		public virtual bool OnBeforeActivate(object sender)
		{
			bool cancel = false;
			// Unlike the other callbacks, a failed creation here is not logged; it just leaves
			// cancel false.
			if (onBeforeActivateEvent != null && eventHelper != null)
			{
				IApplicationEvent onBeforeActivateApplicationEvent =
					Activator.CreateInstance(onBeforeActivateEvent, constructorArguments) as IApplicationEvent;

				if (onBeforeActivateApplicationEvent != null)
				{
					eventHelper.FireEvent(onBeforeActivateApplicationEvent);
					// Cancel is read after FireEvent returns, so only handlers that set it during
					// firing can cancel; an event that is not an ICancellableEvent never cancels.
					if (onBeforeActivateApplicationEvent is ICancellableEvent)
						cancel |= (onBeforeActivateApplicationEvent as ICancellableEvent).Cancel;
				}
			}

			return cancel;
		}

		public virtual void OnAfterActivate(object sender)
		{
			if (onAfterActivateEvent != null)
			{
				FireEvent(onAfterActivateEvent);
			}
		}

		private void FireEvent(Type eventType)
		{
			if (eventHelper != null)
			{
				// Activator picks the constructor that matches ConstructorArguments, and the
				// default empty array selects the parameterless one. A type that does not
				// implement IApplicationEvent yields null, which is logged.
				IApplicationEvent newEvent =
					Activator.CreateInstance(eventType, constructorArguments) as IApplicationEvent;
				if (newEvent != null)
				{
					eventHelper.FireEvent(newEvent);
				}
				else
				{
					log.Error(String.Format("Unable to create event: {0}", eventType.FullName));
				}
			}
		}
	}
}
