/*
 * Supplies the canvas's context menu entries, Paste, Paste as Sink and Paste as Source, and only
 * when something has been copied. The entries call CanvasContextActions, which shares this
 * provider's event mediator and clipboard helper.
 */
using System.Collections;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Clipboard;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.Actions;
using Elvizo.IXNEDEX.Controls.Canvas;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.ItemProviders
{
    /// <summary>The canvas's menu (the object is the canvas): paste, paste as sink, paste as source, once something was copied.</summary>
    public class CanvasContextItemProvider : IDataflowContextItemProvider
    {
        public IEventMediator EventMediator { get; set; }

        public StageClipboardHelper ClipboardHelper { get; set; }

        public bool CanGet(object o, DataflowController controller)
        {
            // No menu is shown for a null controller, a read-only canvas, a missing clipboard
            // helper or an empty clipboard.
            return o is ICanvas && controller != null && !controller.Canvas.IsReadOnly && ClipboardHelper != null && ClipboardHelper.HasCopy;
        }

        public ICollection GetActionItems(object o, DataflowController controller)
        {
            // The cast to ICanvas relies on CanGet having accepted the object first.
            CanvasContextActions actions = new CanvasContextActions(controller, (ICanvas)o) { EventMediator = EventMediator, ClipboardHelper = ClipboardHelper };
            return new[]
            {
                ContextItems.Item("Canvas.Paste", "Paste", "copy.png", actions.OnPasteStage),
                ContextItems.Item("Canvas.PasteAsSink", "Paste as Sink", "element_into.png", actions.OnPasteStageAsSink),
                ContextItems.Item("Canvas.PasteAsSource", "Paste as Source", "element_next.png", actions.OnPasteStageAsSource)
            };
        }
    }
}
