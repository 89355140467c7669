/*
 * Node built from a CanvasReportDescriptor whose ports, as CreatePort makes them, are report ports
 * drawn as light gray rectangles with a black pen. The node's port initialisation afterwards
 * copies each specification's flags over them.
 */
using System;
using Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors;
using Northwoods.Go;
using Nwg = Northwoods.Go;
using log4net;
using System.Drawing;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    public class CanvasReportNode : CanvasNode
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (CanvasReportNode));

        #region Initialization

        internal CanvasReportNode(CanvasReportDescriptor canvasNodeDescriptor)
        {
            if (canvasNodeDescriptor == null)
            {
                throw new ArgumentNullException("canvasNodeDescriptor");
            }

            // The implicit base constructor has already run Init with a dummy descriptor.
            // Assigning the real descriptor and calling Init again rebuilds the ID, subscriptions
            // and ports, and RemoveAllPorts clears the dummy ports.
            descriptor = canvasNodeDescriptor;
            Init();
        }

        protected override GoGeneralNodePort CreatePort(bool input)
        {
            Log.DebugFormat("CreatePort called. Input {0}", input);

            var port = base.CreatePort(input) as CanvasPort;
            SetPortAppearance(port);

            return port;
        }

        private void SetPortAppearance(CanvasPort port)
        {
            // Skips the styling when the base port is not a CanvasPort.
            if (port != null)
            {
                port.Report = true;
                port.Style = GoPortStyle.Rectangle;
                port.Brush = Brushes.LightGray;
                port.Pen = Pens.Black;
            }
        }
        #endregion
    }
}
