using System;
using System.Collections.Generic;
using System.Diagnostics;
using log4net;

namespace Elvizo.IXNEDEX.Flows.FlowEvents.Framework
{
	/// <summary>
	/// Flow event mediator. 
	/// </summary>
	public class FlowEventMediator : IFlowEventMediator
	{					
		/// <summary>
		/// Stores all subscriptions per event.
		/// </summary>
		private Dictionary<Type, FlowEventSubscribers> eventSubscriptionMap = new Dictionary<Type, FlowEventSubscribers>();

		#region IFlowEventMediator Members

		/// <summary>
		/// Fires an event.
		/// </summary>
		/// <param name="flowEvent">Flow event to fire.</param>
		public void FireEvent(IFlowEvent flowEvent)
		{
			// The stack walk only runs with debug logging on, because building a StackTrace on
			// every fire is costly.
			if(log.IsDebugEnabled)
			{
				string origin = "Unknown method";
				StackTrace st = new StackTrace();
				// Frame 1 is the direct caller of FireEvent; frame 0 is FireEvent itself.
				if(st.FrameCount > 1)
				{
					StackFrame sf = st.GetFrame(1);
					origin = string.Format("{0} in {1}", sf.GetMethod().Name, sf.GetMethod().DeclaringType.Name);
				}
				log.DebugFormat("Event firing: {0} by {1}", flowEvent.ToString(), origin);
			}

			// Lookup is by exact runtime type, so handlers subscribed for a base type or interface
			// never receive derived events.
			Type type = flowEvent.GetType();
			// A type with no subscribers is ignored rather than treated as an error.
			if (eventSubscriptionMap.ContainsKey(type))
			{
				eventSubscriptionMap[type].FireEvents(flowEvent);
			}
		}

		/// <summary>
		/// Subscribes a handler for an event type.
		/// </summary>
		public void Subscribe(Type eventType, FlowEventFiredHandler eventFiredHandler)
		{
			if (eventType == null)
			{
				throw new ArgumentNullException("eventType");
			}
			if (eventFiredHandler == null)
			{
				throw new ArgumentNullException("eventFiredHandler");
			}
			
			FlowEventSubscribers handlers = null;
			if (eventSubscriptionMap.ContainsKey(eventType))
			{
				handlers = eventSubscriptionMap[eventType];
			} 
			else
			{
				handlers = new FlowEventSubscribers();
				eventSubscriptionMap[eventType] = handlers;
			}
			// Duplicates are not checked, so subscribing the same handler twice makes it run twice
			// per event.
			handlers.Add(eventFiredHandler);
			if (log.IsDebugEnabled)
			{
				log.DebugFormat("Subscription added: event {0} - {1} in {2}",
					eventType.FullName,
					eventFiredHandler.Method.Name,
					eventFiredHandler.Method.DeclaringType != null ? eventFiredHandler.Method.DeclaringType.FullName : string.Empty);
			}
		}

		/// <summary>
		/// Subscribes a flow event subscription.
		/// </summary>
		public void Subscribe(IFlowEventSubscription subscription)
		{
			if (subscription == null)
			{
				throw new ArgumentNullException("subscription");
			}
			this.Subscribe(subscription.EventType, subscription.FlowEventFiredHandler);
		}


		/// <summary>
		/// Subscribes an array of event subscriptions. 
		/// </summary>
		/// <param name="subscriptions">Subscriptions to subscribe.</param>
		public void Subscribe(IFlowEventSubscription[] subscriptions)
		{
			if (subscriptions == null)
			{
				throw new ArgumentNullException("subscriptions");
			}
			// A null element throws ArgumentNullException part way through, and the earlier
			// elements stay subscribed.
			foreach (IFlowEventSubscription subscription in subscriptions)
			{
				this.Subscribe(subscription);
			}
		}

		/// <summary>
		/// Unsubscribe a handler for an event type.
		/// </summary>
		public void Unsubscribe(Type eventType, FlowEventFiredHandler eventFiredHandler)
		{
			if (eventType == null)
			{
				throw new ArgumentNullException("eventType");
			}
			if (eventFiredHandler == null)
			{
				throw new ArgumentNullException("eventFiredHandler");
			}
			// Unsubscribing an unknown type or handler is a no-op; an emptied list stays in the
			// map.
			if (eventSubscriptionMap.ContainsKey(eventType))
			{
				FlowEventSubscribers handlers = eventSubscriptionMap[eventType];
				// List.Remove drops only the first equal delegate, so a handler added twice needs
				// two removals.
				handlers.Remove(eventFiredHandler);
				if (log.IsDebugEnabled)
				{
					log.DebugFormat("Subscription removed: event {0} - {1} in {2}",
						eventType.FullName,
						eventFiredHandler.Method.Name,
						eventFiredHandler.Method.DeclaringType != null ? eventFiredHandler.Method.DeclaringType.FullName : string.Empty);
				}		
			}
		}

		/// <summary>
		/// Unsubscribes a flow event subscription.
		/// </summary>
		public void Unsubscribe(IFlowEventSubscription subscription)
		{
			if (subscription == null)
			{
				throw new ArgumentNullException("subscription");
			}
			this.Unsubscribe(subscription.EventType, subscription.FlowEventFiredHandler);
		}

		/// <summary>
		/// Unsubscribes an array of event subscriptions. 
		/// </summary>
		/// <param name="subscriptions">Subscriptions to unsubscribe.</param>
		public void Unsubscribe(IFlowEventSubscription[] subscriptions)
		{
			if (subscriptions == null)
			{
				throw new ArgumentNullException("subscriptions");
			}
			foreach (IFlowEventSubscription subscription in subscriptions)
			{
				this.Unsubscribe(subscription);
			}
		}

		#endregion

		/// <summary>
		/// Class logger.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(FlowEventMediator));
	}

	/// <summary>
	/// Wraps the list of event subscribers.
	/// </summary>
	/// <remarks>
	/// A list of handlers with an extra method that invokes each of them
	/// and logs any exception a handler throws.
	/// </remarks>
	public class FlowEventSubscribers : List<FlowEventFiredHandler>
	{
		/// <summary>
		/// Fires all known handlers for the given event.
		/// </summary>
		/// <param name="flowEvent">Flow event to fire.</param>
		public void FireEvents(IFlowEvent flowEvent)
		{
			// Handlers run in subscription order. The loop runs over a copy, so a subscription
			// added or removed for the same type from inside a handler takes effect on the next
			// fire.
			foreach(FlowEventFiredHandler evHandler in this.ToArray())
			{
				// Each handler is wrapped on its own so one failing handler is logged and the
				// remaining handlers still run.
				try
				{
					evHandler(flowEvent);
				}
				catch(Exception e)
				{
					string methodName = "<unknown method>";
					string typeName = "<unknown class>";
					// A null entry in the list throws NullReferenceException when invoked, and the
					// placeholder names are then logged.
					if(evHandler != null && evHandler.Method != null)
					{
						methodName = evHandler.Method.Name;
						typeName = evHandler.Method.ReflectedType.FullName;
					}
					string errorFormat = "Event handler {0} in type {1} threw exception."
						+ "\nIf the above indicate unknown method or type this is because the delegate itself is corrupted."
						+"\nException: {2}";
				
					log.ErrorFormat(errorFormat, methodName, typeName, e);
				}
			}
		}

		/// <summary>
		/// Class logger.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(FlowEventSubscribers));
	}
}
