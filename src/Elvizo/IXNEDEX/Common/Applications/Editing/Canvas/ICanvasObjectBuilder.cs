/*
 * Contract for turning an ICanvasNodeSpec into a CanvasNode, with the caller passing in the
 * ICanvasFactory to use.
 */
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

using Elvizo.IXNEDEX.Common.Applications.Editing.NodeSpecs;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Canvas
{
    public interface ICanvasObjectBuilder
    {
        CanvasNode BuildCanvasNode
        (
            ICanvasNodeSpec spec, 
            ICanvasFactory factory
        );
    }
}
