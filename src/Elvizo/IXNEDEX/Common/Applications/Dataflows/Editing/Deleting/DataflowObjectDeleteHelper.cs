using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Deleting
{
    /// <summary>
    /// Deletes a canvas object the way the user does: the canvas removes it and tells the editor,
    /// which removes its model object.
    /// </summary>
    public class DataflowObjectDeleteHelper
    {
        public IEventMediator EventMediator { get; set; }

        public void FireDeleteObjectEvent(ICanvasObject canvasObject)
        {
            if (EventMediator != null)
            {
                EventMediator.FireEvent(new DeleteObjectEvent(canvasObject));
            }
        }
    }
}
