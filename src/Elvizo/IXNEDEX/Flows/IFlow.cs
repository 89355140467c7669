using System;
using System.Collections;
using Elvizo.IXNEDEX.Flows;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Flows
{
	/// <summary>
	/// A very abstract flow.
	/// </summary>
	public interface IFlow : IDisposable
	{
		/// <summary>
		/// The metadata for the Flow.
		/// </summary>
		IFlowMetadata Metadata { get; }
		
		/// <summary>
		/// Refreshes the flow using an actual FlowEvent-generated infomap.
		/// </summary>
		/// <param name="infoMap">The dictionary describing the changes in an event.</param>
		void Refresh(DictionaryBase infoMap);
	}
}
