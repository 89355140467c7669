/*
 * Edits the text of canvas objects in place through a text box, wrapping at 105 units with no
 * trimming. After an edit it sends rename events through its optional mediator so a handler can
 * veto the rename or hear the new name. Nothing is sent unless a mediator is set, the parent is an
 * ICanvasObject and the text is in a DiagramDocument.
 */
using System;
using System.Drawing;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using log4net;
using Northwoods.Go;


namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    public class CanvasText : GoText, IEventSubscriber
    {
        private IEventMediator eventMediator;

        public IEventMediator EventMediator
        {
            get { return eventMediator; }
            set { eventMediator = value; }
        }

        private DiagramDocument DiagramDocument
        {
            get
            {
                DiagramDocument diagramDocument = null;
                if (Document is DiagramDocument)
                {
                    diagramDocument = Document as DiagramDocument;
                }
                return diagramDocument;
            }
        }

        public CanvasText()
        {
            // With auto-resizing and wrapping on, the text grows in height and wraps once it
            // reaches 105 units wide.
            AutoResizes = true;
            Wrapping = true;
            WrappingWidth = 105;
            Clipping = false;
            Editable = true;
            base.EditorStyle = GoTextEditorStyle.TextBox;
            FontSize = 10;
            Selectable = false;
            StringTrimming = StringTrimming.None;
            Copyable = false;
        }

        public override bool DoEdit(GoView view, string oldtext, string newtext)
        {
            // The base edit runs first; its result is returned whether or not the rename is later
            // cancelled.
            var edit = base.DoEdit(view, oldtext, newtext);
            if (eventMediator != null && Parent != null && Parent is ICanvasObject && DiagramDocument != null)
            {
                AbstractObjectRenamedEvent rename;
                // Inspection point parents get InspectionPointRenameEvent; any other canvas object
                // gets ObjectRenamedEvent.
                if (Parent is ICanvasInspectionPoint)
                {
                    rename = new InspectionPointRenameEvent(
                        DiagramDocument.ID, Parent as ICanvasObject, oldtext, Text);
                }
                else
                {
                    rename = new ObjectRenamedEvent(
                        DiagramDocument.ID, Parent as ICanvasObject, oldtext, Text);
                }
                // No event is sent when the text is unchanged.
                if (!newtext.Equals(oldtext))
                {
                    eventMediator.FireEvent(rename);
                    // Cancel is read right after FireEvent returns, so a handler must set it
                    // during that call to roll the text back to oldtext.
                    if (rename.Cancel)
                    {
                        Text = oldtext;
                        return edit;
                    }
                    // The final text comes from GoText.ComputeEdit and is the one NodeRenamedEvent
                    // reports as the new name.
                    Text = ComputeEdit(oldtext, newtext);
                    var renamed = new NodeRenamedEvent { NewName = Text, OldName = oldtext };
                    eventMediator.FireEvent(renamed);
                }
            }
            return edit;
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(CanvasText));
    }
}
