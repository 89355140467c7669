using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.ProcessFlows.Activities;
using Elvizo.IXNEDEX.ProcessFlows.Properties;
using Elvizo.IXNEDEX.ProcessFlows.Transitions;

namespace Elvizo.IXNEDEX.ProcessFlows
{
	/// <summary>
	/// This class is used to hold all of the process flow's
	/// child objects.
	/// </summary>
	public class ProcessFlowStructure : IProcessFlowStructure, IEnumerable<IProcessFlowObject>, IEnumerable
	{
		#region fields
		/// <summary>
		/// List of objects
		/// </summary>
		private readonly List<IProcessFlowObject> processFlowObjects;

		/// <summary>
		/// This is the event mediator for firing events within the realm of
		/// Flow events.
		/// </summary>
		private IFlowEventMediator flowEventMediator;
		#endregion fields

		#region properties
		/// <summary>
		/// Gets the IProcessFlowObject instance at the specified
		/// index within the collection.
		/// </summary>
		public IProcessFlowObject this[int index]
		{
			get
			{
				return processFlowObjects[index];
			}
		}

		/// <summary>
		/// The Flow Event Mediator.
		/// 
		/// Flow Events (class data members) calls FireEvent on this
		/// object to broadcast the event.
		/// 
		/// What is supposed to happen is that the object (ProcessFlow)
		/// that contains a Flow Event Mediator is passed down through to
		/// the objects that have FlowEve data members. This way they
		/// can use the Mediator.
		/// </summary>
		public IFlowEventMediator FlowEventMediator
		{
			get { return flowEventMediator; }
			set { SetFlowEventMediator(value); }
		}

		/// <summary>
		/// This method is a support method for the FlowEventMediator property.
		/// </summary>
		/// <param name="value">The new value for the Flow Event Mediator</param>
		private void SetFlowEventMediator(IFlowEventMediator value)
		{
			log.Debug("SetFlowEventMediator");
			// Set the mediator for this structure.
			flowEventMediator = value;

			// Set the mediator for all the objects in this structure
			// that might use the mediator.
			foreach (IProcessFlowObject flowObject in processFlowObjects)
			{
				// Pushes the mediator down so objects added before the mediator was known still
				// receive it.
				flowObject.FlowEventMediator = flowEventMediator;
			}
		}
		#endregion properties

		#region construction and destruction
		/// <summary>
		/// Constructor
		/// </summary>
		public ProcessFlowStructure()
		{
			processFlowObjects = new List<IProcessFlowObject>();
			log.Debug("Constructed");
		}
		#endregion construction and destruction

		#region public methods
		/// <summary>
		/// Adds a IProcessFlowObject instance to the structure
		/// </summary>
		/// <param name="processFlowObject">The IProcessFlowObject to add to the structure</param>
		/// <exception cref="System.ArgumentNullException">Thrown if processFlowObject is null</exception>
		/// <exception cref="System.InvalidOperationException">Thrown if processFlowObject is already in the structure</exception>
		public void Add(IProcessFlowObject processFlowObject)
		{
			if (processFlowObject == null)
			{
				throw new ArgumentNullException("processFlowObject");
			}

			// Containment uses the objects' own equality, so adding the same instance twice throws
			// rather than creating a duplicate entry.
			if (Contains(processFlowObject))
			{
				throw new InvalidOperationException(Resources.ActivityAddErrMsg);
			}

			// The object is stored first and then given the current mediator, which may still be
			// null if none has been set yet.
			processFlowObjects.Add(processFlowObject);
			// Set the event mediator immediately if it exists.
			processFlowObject.FlowEventMediator = flowEventMediator;

			log.DebugFormat("Added process flow object: {0}", processFlowObject.ID);
		}

		/// <summary>
		/// Indicates whether the structure contains the given process flow object
		/// </summary>
		/// <param name="processFlowObject">The process flow object in question</param>
		/// <returns>True if the structure contains the process flow object</returns>
		public bool Contains(IProcessFlowObject processFlowObject)
		{
			return processFlowObjects.Contains(processFlowObject);
		}

		/// <summary>
		/// Indicates whether the structure contains the given process flow node
		/// </summary>
		/// <param name="node">The node in question</param>
		/// <returns>True if the structure contains the node</returns>
		public bool ContainsNode(IViewable node)
		{
			bool contains = false;
			IProcessFlowNode processFlowNode = node as IProcessFlowNode;
			// Nodes that are not IProcessFlowNode are reported as absent rather than throwing.
			if (processFlowNode != null)
			{
				contains = Contains(processFlowNode);
			}
			return contains;
		}

		/// <summary>
		/// Removes an IProcessFlowObject instance from the structure.
		/// If the processFlowObject implements IRemovable, this instance is called and
		/// any items in its list are then recursively removed from the structure.
		/// </summary>
		/// <param name="processFlowObject">The IProcessFlowObject to remove from the structure</param>
		/// <exception cref="System.ArgumentNullException">Thrown if processFlowObject is null</exception>
		public void Remove(IProcessFlowObject processFlowObject)
		{
			if (processFlowObject == null)
			{
				throw new ArgumentNullException("processFlowObject");
			}

			// BeingRemoved runs before the list changes, letting the object detach itself and name
			// dependents, such as an activity's transitions, to remove too.
			List<IProcessFlowObject> removableObjects = processFlowObject.BeingRemoved();
			if (removableObjects != null)
			{
				// This process flow object is creating a list of objects 
				// for the structure to remove.
				foreach (IProcessFlowObject childProcessFlowObject in removableObjects)
				{
					// The Contains check stops the recursion from revisiting objects already
					// removed, for example a transition listed by both of its activities.
					if (Contains(childProcessFlowObject))
					{
						Remove(childProcessFlowObject);
					}
				}
			} // if
			// Removing an object that was never in the list is a silent no-op apart from the
			// BeingRemoved side effects.
			processFlowObjects.Remove(processFlowObject);

			log.DebugFormat("Removed process flow object: {0}", processFlowObject.ID);
		}
		#endregion public methods

		#region IEnumerable<IProcessFlowObject> Members
		IEnumerator<IProcessFlowObject> IEnumerable<IProcessFlowObject>.GetEnumerator()
		{
			return processFlowObjects.GetEnumerator();
		}
		#endregion

		#region IEnumerable Members
		/// <summary>
		/// Gets an enumerator for the IProcessFlowObject instances within the structure
		/// </summary>
		/// <returns>Enumerator for IProcessFlowObject instances within the structure</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return processFlowObjects.GetEnumerator();
		}
		#endregion

		#region IProcessFlowStructure Members
		/// <summary>
		/// Returns how many objects there in the structure
		/// </summary>
		public int Count
		{
			get { return processFlowObjects.Count; }
		}

		/// <summary>
		/// Returns an object that matches the id, or null
		/// </summary>
		/// <param name="id">The ID to search with.  This must not be null.</param>
		/// <returns>The matching object, or null</returns>
		public IProcessFlowObject FindByID(string id)
		{
			// An empty id is rejected like null, so ArgumentNullException is also thrown for "".
			if (id == null || id == string.Empty)
			{
				throw new ArgumentNullException("id");
			}
			IProcessFlowObject retVal = null;
			foreach (var current in processFlowObjects)
			{
				// Returns the first match in insertion order; if ids were duplicated later entries
				// are unreachable.
				if (current.ID == id)
				{
					retVal = current;
					break; // BREAK!
				}
			} // foreach
			return retVal;
		}

		/// <summary>
		/// Returns an object that matches the label/name, or null
		/// </summary>
		/// <param name="label">The label/name to search with.  This must not be null.</param>
		/// <returns>The matching object, or null</returns>
		public IProcessFlowObject FindByName(string label)
		{
			if (string.IsNullOrEmpty(label))
			{
				throw new ArgumentNullException("label");
			}
			IProcessFlowObject retVal = null;
			foreach (var current in processFlowObjects)
			{
				// Only activities are searched by name; transition labels are never matched.
				Activity activity = current as Activity;
				if (activity != null && activity.Name == label)
				{
					retVal = current;
					break; // BREAK!
				}
			} // foreach
			return retVal;
		}

		/// <summary>
		/// Regenerate all IDs
		/// </summary>
		public void RegenerateAllIDs()
		{
			foreach (IProcessFlowObject obj in processFlowObjects)
			{
				// Each object regenerates its own id; references that hold old ids are not updated
				// here.
				obj.RegenerateID();
			}
		}

		/// <summary>
		/// Objects
		/// </summary>
		public List<IProcessFlowObject> Objects
		{
			get
			{
				// This is the live list, so callers that add or remove through it skip the null,
				// duplicate and mediator handling in Add and Remove.
				return processFlowObjects;
			}
		}

		/// <summary>
		/// Gets the list of transitions in the structure.
		/// </summary>
		public IList<IProcessFlowLink> Transitions
		{
			// Builds a new snapshot list on each call; changes to it do not affect the structure.
			get { return processFlowObjects.OfType<IProcessFlowLink>().ToList(); }
		}
		#endregion IProcessFlowStructure Members

		private static readonly ILog log = LogManager.GetLogger(typeof(ProcessFlowStructure));
	}
}
