/*
 * Describes one port of a node as a label and three flags; by default all flags are false and the
 * label is empty.
 */
using System;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors
{
	public class CanvasPortDescriptor
	{
		public CanvasPortDescriptor()
		{
			this.Failure = false;
			this.Optional = false;
			this.Report = false;
			this.Label = String.Empty;
		}

		public String Label { get; set; }
		public bool Optional { get; set; }
		public bool Failure { get; set; }
		public bool Report { get; set; }
	}
}
