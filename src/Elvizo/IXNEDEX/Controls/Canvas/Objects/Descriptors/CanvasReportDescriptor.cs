/*
 * Node descriptor subtype whose constructor repeats the base defaults. It therefore differs from
 * CanvasNodeDescriptor only by its type.
 */
using System;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors
{
	/// <summary>
	/// Describes the Reports on the Canvas
	/// </summary>
	public class CanvasReportDescriptor : Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors.CanvasNodeDescriptor
	{
		public CanvasReportDescriptor()
		{
			this.Name = String.Empty;
			this.OutputPortSpecifications = null;
			this.InputPortSpecifications = null;
			this.AllowDynamicOutputPorts = false;
			this.AllowDynamicInputPorts = false;
		}
	}
}
