/*
 * Creates the interaction tools for one DiagramView and hands them out to IDiagramToolStrategy
 * callers, grouped by mouse phase. Initialize must run first. It builds every tool against the
 * view and collects them in one array. Until it has run, the three list properties throw; after
 * that, each list is built on first access and the same instance is returned from then on. Setting
 * EventMediator passes the mediator to each tool that is an IEventSubscriber. Dispose empties the
 * lists, detaches every tool from its view and drops the references.
 */
namespace Elvizo.IXNEDEX.Controls.Canvas.Tools
{
    using System;
    using System.Collections.Generic;

    using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

    using Northwoods.Go;

    using Elvizo.IXNEDEX.Controls.Canvas.Properties;

    public class DefaultToolStrategy : IDiagramToolStrategy, IDisposable
    {
        #region Fields
        /// <summary>
        /// Set only at the end of Initialize and never reset, so after Dispose the list properties
        /// return the cached lists, which are now empty.
        /// </summary>
        private bool initialized;

        private IEventMediator eventMediator;

        /// <summary>
        /// Built lazily by the Construct methods and null until then. The list itself is returned
        /// to callers, so any change a caller makes to it is seen by every later caller.
        /// </summary>
        private IList<IGoTool> mouseDownTools;
        private IList<IGoTool> mouseMoveTools;
        private IList<IGoTool> mouseUpTools;

        private DiagramView view;

        private GoToolContext contextTool;
        private GoToolPanning panningTool;
        private GoToolRelinking relinkingTool;
        private GoToolResizing resizingTool;
        private GoToolLinkingNew newLinkingTool;
        private GoToolDragging draggingTool;
        private GoToolRubberBanding rubberBandingTool;
        private GoToolSelecting selectingTool;

        /// <summary>
        /// Holds all eight tools so UpdateTools can reach them in one loop; it is null before
        /// Initialize and after Dispose.
        /// </summary>
        private IGoTool[] allTools;
        #endregion

        public IEventMediator EventMediator
        {
            get
            {
                return eventMediator;
            }

            set
            {
                eventMediator = value;
                // While allTools is null this does nothing, and Initialize does not call it, so a
                // mediator set before Initialize reaches the tools only if it is set again
                // afterwards.
                this.UpdateTools();
            }
        }

        public GoToolContext ContextTool
        {
            get
            {
                return this.contextTool;
            }
        }

        public GoToolPanning PanningTool
        {
            get
            {
                return this.panningTool;
            }
        }

        public GoToolRelinking RelinkingTool
        {
            get
            {
                return this.relinkingTool;
            }
        }

        public GoToolResizing ResizingTool
        {
            get
            {
                return this.resizingTool;
            }
        }

        public GoToolLinkingNew NewLinkingTool
        {
            get
            {
                return this.newLinkingTool;
            }
        }

        public GoToolDragging DraggingTool
        {
            get
            {
                return this.draggingTool;
            }
        }

        public GoToolRubberBanding RubberBandingTool
        {
            get
            {
                return this.rubberBandingTool;
            }
        }

        public GoToolSelecting SelectingTool
        {
            get
            {
                return this.selectingTool;
            }
        }

        #region Methods
        private void InitializeMouseDownTools(DiagramView view)
        {
            this.view = view;

            this.contextTool = new GoToolContext(view);
            this.contextTool.SingleSelection = false;
            this.panningTool = new GoToolPanning(view);
            // Relinking, new-link and dragging use the Diagram subclasses, but the fields and
            // properties expose them only as the base Go types.
            this.relinkingTool = new DiagramToolRelinking(view);
            this.resizingTool = new GoToolResizing(view);
            this.newLinkingTool = new DiagramToolLinkingNew(view);
        }

        private void InitializeMouseMoveTools(DiagramView view)
        {
            this.draggingTool = new DiagramToolDragging(view);
            this.rubberBandingTool = new GoToolRubberBanding(view);
        }

        private void InitializeMouseUpTools(DiagramView view)
        {
            this.selectingTool = new GoToolSelecting(view);
        }

        private void InitializeAllTools()
        {
            // Every tool created by the three initializers appears here once, and each one is also
            // placed in exactly one of the three phase lists.
            this.allTools = new IGoTool[]
                            {
                                this.contextTool,
                                this.panningTool,
                                this.relinkingTool,
                                this.resizingTool,
                                this.newLinkingTool,
                                this.draggingTool,
                                this.rubberBandingTool,
                                this.selectingTool
                            };
        }
        #endregion

        #region Initialize
        /// <summary>
        /// A second call creates fresh tools and a fresh array, but any phase list already built
        /// keeps the earlier tool instances, because the Construct methods build only when their
        /// list is null.
        /// </summary>
        public void Initialize(DiagramView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            // The tools must exist before InitializeAllTools runs, because the array copies
            // whatever the fields hold at that moment.
            this.InitializeMouseDownTools(view);
            this.InitializeMouseMoveTools(view);
            this.InitializeMouseUpTools(view);
            this.InitializeAllTools();

            this.initialized = true;
        }
        #endregion

        #region IDiagramToolStrategy Members
        /// <summary>
        /// The Construct methods are virtual, so a subclass can supply different lists while still
        /// getting the initialization check.
        /// </summary>
        public virtual IList<IGoTool> MouseDownTools
        {
            get
            {
                this.CheckInitialized();

                return this.ConstructMouseDownTools();
            }
        }

        public virtual IList<IGoTool> MouseMoveTools
        {
            get
            {
                this.CheckInitialized();

                return this.ConstructMouseMoveTools();
            }
        }

        public virtual IList<IGoTool> MouseUpTools
        {
            get
            {
                this.CheckInitialized();

                return this.ConstructMouseUpTools();
            }
        }
        #endregion

        #region Construct&CheckTools
        private void CheckInitialized()
        {
            if (!this.initialized)
            {
                // The message text comes from the project's resource strings.
                throw new InvalidOperationException(Resources.NotYetInitializeError);
            }
        }

        /// <summary>
        /// The first call fills the list in this fixed order: context, panning, relinking,
        /// resizing, new linking. Later calls return the same list unchanged.
        /// </summary>
        protected virtual IList<IGoTool> ConstructMouseDownTools()
        {
            if (this.mouseDownTools == null)
            {
                this.mouseDownTools = new List<IGoTool>();

                this.mouseDownTools.Add(this.contextTool);
                this.mouseDownTools.Add(this.panningTool);
                this.mouseDownTools.Add(this.relinkingTool);
                this.mouseDownTools.Add(this.resizingTool);
                this.mouseDownTools.Add(this.newLinkingTool);
            }

            return this.mouseDownTools;
        }

        protected virtual IList<IGoTool> ConstructMouseMoveTools()
        {
            if (this.mouseMoveTools == null)
            {
                this.mouseMoveTools = new List<IGoTool>();

                this.mouseMoveTools.Add(this.draggingTool);
                this.mouseMoveTools.Add(this.rubberBandingTool);
            }

            return this.mouseMoveTools;
        }

        protected virtual IList<IGoTool> ConstructMouseUpTools()
        {
            if (this.mouseUpTools == null)
            {
                this.mouseUpTools = new List<IGoTool>();

                this.mouseUpTools.Add(this.selectingTool);
            }

            return this.mouseUpTools;
        }
        #endregion

        #region UpdateTools
        private void UpdateTools()
        {
            if (this.allTools != null)
            {
                foreach (IGoTool tool in this.allTools)
                {
                    // Tools that do not implement IEventSubscriber are skipped, so today the
                    // mediator reaches only those tool classes that opt in.
                    if (tool is IEventSubscriber)
                    {
                        (tool as IEventSubscriber).EventMediator = eventMediator;
                    }
                }
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// The lists are cleared before the fields are nulled, so callers still holding a returned
        /// list see it empty. Calling this twice is harmless, because the emptied lists clear again
        /// and the null tools are skipped.
        /// </summary>
        public void Dispose()
        {
            this.ClearList(mouseDownTools);
            this.ClearList(mouseMoveTools);
            this.ClearList(mouseUpTools);

            this.ClearIGoTool(this.contextTool);
            this.contextTool = null;
            this.ClearIGoTool(this.panningTool);
            this.panningTool = null;
            this.ClearIGoTool(this.relinkingTool);
            this.relinkingTool = null;
            this.ClearIGoTool(this.resizingTool);
            this.resizingTool = null;
            this.ClearIGoTool(this.newLinkingTool);
            this.newLinkingTool = null;
            this.ClearIGoTool(this.draggingTool);
            this.draggingTool = null;
            this.ClearIGoTool(this.rubberBandingTool);
            this.rubberBandingTool = null;
            this.ClearIGoTool(this.selectingTool);
            this.selectingTool = null;

            this.allTools = null;
        }

        private void ClearList(IList<IGoTool> list)
        {
            if (list != null)
            {
                list.Clear();
            }
        }

        private void ClearIGoTool(IGoTool tool)
        {
            // Both the null tool and the already-detached tool are skipped, so repeated disposal
            // does not touch the view.
            if (tool != null && tool.View != null)
            {
                tool.View = null;
            }
        }
        #endregion
    }
}
