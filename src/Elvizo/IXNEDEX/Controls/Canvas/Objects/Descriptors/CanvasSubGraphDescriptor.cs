/*
 * Node descriptor subtype for sub-graphs, which ICanvasFactory.CreateSubGraphNode takes as its
 * parameter.
 */
using Elvizo.IXNEDEX.Controls.Canvas.Properties;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors
{
	/// <summary>
	/// Describes the SubGraphs on the Canvas
	/// </summary>
	public class CanvasSubGraphDescriptor : Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors.CanvasNodeDescriptor
	{
		public CanvasSubGraphDescriptor()
		{
			
		}
		/// <summary>
		/// Uses the same port layout and name as CanvasNodeDescriptor.CreateDummyDescriptor: one
		/// required input port and one optional output port. It returns this subtype so the result
		/// can be passed to CreateSubGraphNode.
		/// </summary>
		public static CanvasSubGraphDescriptor CreateDescriptor()
		{
			CanvasPortDescriptor input = new CanvasPortDescriptor() { Label = Resources.InputPortLabel, Optional = false };
			CanvasPortDescriptor output = new CanvasPortDescriptor() { Label = Resources.OutputPortLabel, Optional = true };
			CanvasSubGraphDescriptor descriptor = new CanvasSubGraphDescriptor()
			{
				AllowDynamicInputPorts = false,
				AllowDynamicOutputPorts = false,
				InputPortSpecifications = new[] { input },
				OutputPortSpecifications = new[] { output },
				Name = Resources.DummyNodeText
			};
			return descriptor;
		}
	}
}
