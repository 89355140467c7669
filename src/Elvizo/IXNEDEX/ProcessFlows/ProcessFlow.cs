using System;
using log4net;
using Elvizo.IXNEDEX.Flows;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.ProcessFlows.Activities;
using Elvizo.IXNEDEX.ProcessFlows.Properties;

namespace Elvizo.IXNEDEX.ProcessFlows
{
	/// <summary>
	/// This class is the model for a process flow.
	/// </summary>
	public class ProcessFlow : IFlow, IDisposable
	{
		#region fields
		private ProcessFlowMetadata metadata;
		private IProcessFlowStructure structure;
		
		/// <summary>
		/// This is the event mediator for firing events within the realm of
		/// Flow events.
		/// </summary>
		private Flows.FlowEvents.Framework.IFlowEventMediator flowEventMediator;
		#endregion fields

		#region properties
		/// <summary>
		/// Gets the Metadata for this ProcessFlow
		/// </summary>
		public IFlowMetadata Metadata
		{
			get
			{
				return metadata;
			}
		}

		/// <summary>
		/// Gets the Structure for this ProcessFlow
		/// </summary>
		public IProcessFlowStructure Structure
		{
			get
			{
				return structure;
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
		public Flows.FlowEvents.Framework.IFlowEventMediator FlowEventMediator
		{
			get { return flowEventMediator; }
			set { SetFlowEventMediator(value); }
		}
		
		/// <summary>
		/// This method is a support method for the FlowEventMediator property.
		/// </summary>
		/// <param name="value">The new value for the Flow Event Mediator</param>
		private void SetFlowEventMediator(Flows.FlowEvents.Framework.IFlowEventMediator value)
		{
			// The structure is never null here while the flow is live, because the constructor
			// rejects null; after Dispose this line throws a NullReferenceException.
			flowEventMediator = value;
			// Also set this mediator into all the children in the structure.
			structure.FlowEventMediator = value;
		}
		#endregion properties

		#region construction and destruction
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="processFlowMetadata">The ProcessFlowMetadata instance</param>
		/// <param name="processFlowStructure">The ProcessFlowStructure instance</param>
		public ProcessFlow(ProcessFlowMetadata processFlowMetadata, IProcessFlowStructure processFlowStructure)
		{
			// Both parts are required, so every other member can use metadata and structure
			// without a null check until Dispose clears them.
			if (processFlowMetadata == null)
			{
				throw new ArgumentNullException("processFlowMetadata");
			}
			if (processFlowStructure == null)
			{
				throw new ArgumentNullException("processFlowStructure");
			}

			metadata = processFlowMetadata;
			structure = processFlowStructure;
			log.Debug("Constructed");
		}

		#endregion construction and destruction

		#region public methods
		/// <summary>
		/// Support list entries (Activities) in the infoMap
		/// </summary>
		/// <param name="infoMap">Incoming info map</param>
		public void Refresh(System.Collections.DictionaryBase infoMap)
		{
			// Loop through the structure objects
			foreach (IProcessFlowObject obj in structure)
			{
				// Activities will include this info...
				Activity flowObject = obj as Activity;
				// Only activities take part in a refresh; transitions and other objects are
				// skipped.
				if (flowObject != null)
				{
					// If infoMap is not an ActivityInfoMap, the "as" cast passes null to each
					// activity.
					flowObject.Refresh(infoMap as ActivityInfoMap);
				}
			}
		}

		/// <summary>
		/// This method is a support method to figure out if this processflow
		/// has an activity inside with the give descriptor name.
		/// </summary>
		/// <param name="descriptorName">The descriptor name to look for</param>
		/// <returns>True if an activity with that name exists</returns>
		public bool ContainsActivity(string descriptorName)
		{
			bool contains = false;

			// Matching is by exact, case-sensitive Name, and only activities are tested; the first
			// hit stops the scan.
			foreach (IProcessFlowObject obj in Structure.Objects)
			{
				Activity activity = obj as Activity;
				if (activity != null
					&& activity.Name == descriptorName)
				{
					contains = true;
					break;
				} // if
			} // foreach

			return contains;
		}
		#endregion public methods

		#region IDisposable Members
		/// <summary>
		/// Dispose the object, releasing the references for garbage
		/// collection.
		/// </summary>
		public void Dispose()
		{
			// Dispose only drops references; it does not dispose the structure or its children,
			// and later calls to Refresh or the mediator setter will throw.
			metadata = null;
			structure = null;
		}
		#endregion IDisposable Members

		private static readonly ILog log = LogManager.GetLogger(typeof(ProcessFlow));
	}
}
