/*
 * Describes a canvas node to build: its name, its input and output port descriptors, whether ports
 * may be added dynamically, and whether it is reportable. The parameterless constructor leaves
 * both port arrays null and the name empty. A default descriptor therefore has no port arrays at
 * all, only null.
 */
using System;
using Elvizo.IXNEDEX.Controls.Canvas.Properties;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors
{
	public class CanvasNodeDescriptor
	{
		public CanvasNodeDescriptor()
		{
			this.Name = String.Empty;
			this.OutputPortSpecifications = null;
			this.InputPortSpecifications = null;
			this.AllowDynamicOutputPorts = false;
			this.AllowDynamicInputPorts = false;
		}

		public bool AllowDynamicInputPorts { get; set; }
		public bool AllowDynamicOutputPorts { get; set; }
		public bool IsReportable { get; set; }
		public CanvasPortDescriptor[] InputPortSpecifications { get; set; }
		public CanvasPortDescriptor[] OutputPortSpecifications { get; set; }
		public String Name { get; set; }

        /// <summary>
        /// Builds a ready-made descriptor with one required input port and one optional output
        /// port. The labels and the name come from resources, and IsReportable is left false.
        /// </summary>
        public static CanvasNodeDescriptor CreateDummyDescriptor()
        {
            CanvasPortDescriptor input = new CanvasPortDescriptor { Label = Resources.InputPortLabel, Optional = false };
            CanvasPortDescriptor output = new CanvasPortDescriptor { Label = Resources.OutputPortLabel, Optional = true };
            
            CanvasNodeDescriptor descriptor = new CanvasNodeDescriptor 
            { 
                AllowDynamicInputPorts = false, 
                AllowDynamicOutputPorts = false, 
                InputPortSpecifications = new[]  { input }, 
                OutputPortSpecifications = new[] { output },                 
                Name = Resources.DummyNodeText
            };


            return descriptor;
        }
	}
}
