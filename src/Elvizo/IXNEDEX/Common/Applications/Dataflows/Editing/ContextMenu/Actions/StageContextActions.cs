using System;

using log4net;

using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Events;
using Elvizo.IXNEDEX.Dataflows.Stages;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.Actions
{
    // The namespace Common.Applications.Dataflow (of the preview types) hides the model's Dataflow here.
    using Dataflow = Elvizo.IXNEDEX.Dataflows.Dataflow;

    /// <summary>
    /// Class to handle the actions performed by the items in the context menu that is displayed when the user 
    /// right clicks on the node.
    /// </summary>
    public class StageContextActions
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(StageContextActions));

        #region Private Members

        private IEventMediator eventMediator = null;
        private Stage stage = null;

        #endregion

        #region Public Properties

        /// <summary>
        /// Get/Set event mediator.
        /// </summary>
        public IEventMediator EventMediator
        {
            get { return this.eventMediator; }
            set { this.eventMediator = value; }
        }

        /// <summary>
        /// Get/Set DataflowController property
        /// </summary>
        public DataflowController Controller { get; set; }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public StageContextActions(Stage newStage)
        {
            if (newStage == null)
            {
                // A null stage is refused here, so every action can dereference stage.
                throw new System.ArgumentNullException(Properties.Resources.NewStageNullException);
            }
            this.stage = newStage;
        }

        /// <summary>
        /// Event when "Reusable Stage" is selected
        /// </summary>
        public void OnReusableStage()
        {
            StageContextActions.log.Debug("OnReusableStage");
            if (eventMediator != null)
            {
                // Controller must be set before this runs, or it throws NullReferenceException.
                var reeventmap = new NewReusableStageEvent(stage, this.Controller.Canvas.ID);
                eventMediator.FireEvent(reeventmap);

                // update document tree
                var openDataflowEvent = new UpdateDocumentTreeEvent(this.Controller);
                // The document tree is refreshed only after the reusable-stage event has been
                // fired.
                eventMediator.FireEvent(openDataflowEvent);
            }
        }

        /// <summary>
        /// Event when Open Subflow is selected
        /// </summary>
        public void OnOpenSubflow()
        {
            StageContextActions.log.Debug("OnOpenSubflow");
            if (eventMediator != null)
            {
                // Only valid for stages whose descriptor names a dataflow; it is not checked here.
                OpenDataflowEvent eventMap = new OpenDataflowEvent(stage.StageMetadata.StageInfo.Descriptor.dataflow);
                eventMediator.FireEvent(eventMap);
            }
        }

        /// <summary>
        /// Event when Inspect Subflow is selected
        /// </summary>
        public void OnInspectSubflow()
        {
            StageContextActions.log.Debug("OnInspectSubflow");
            if (eventMediator != null)
            {
                var eventMap = new Dataflows.Inspection.Events.ShowInspectionResultsEvent(
                    stage.StageMetadata.StageInfo.Descriptor.dataflow, stage.Name);

                eventMediator.FireEvent(eventMap);
            }
        }

        /// <summary>
        /// Event when refresh Subflow is selected
        /// </summary>
        public void OnRefreshSubflow()
        {
            StageContextActions.log.Debug("OnRefreshSubflow");
            if (eventMediator != null)
            {
                var eventMap = new RefreshSubflowEvent(stage);
                eventMediator.FireEvent(eventMap);
            }
        }

        /// <summary>
        /// Event when "Create Iterator" is selected
        /// </summary>
        public void OnCreateIterator()
        {
            StageContextActions.log.Debug("OnCreateIterator");
            if (eventMediator != null)
            {
                var eventMap = new IteratorCreateEvent(stage);
                eventMediator.FireEvent(eventMap);
            }
        }

        /// <summary>
        /// Event to open subflow of embedded node
        /// </summary>
        public void OnOpenEmbeddedflow()
        {
            StageContextActions.log.Debug("OnOpenEmbeddedflow");

            if (eventMediator != null)
            {
                Dataflow parent = this.Controller.Parentflow;
                if (parent == null)
                {
                    // In a top-level flow the controller's own dataflow is the parent, so the ID
                    // always names the outermost flow.
                    parent = this.Controller.Dataflow;
                }

                eventMediator.FireEvent(new GetEmbeddedFlowEvent(stage, parent.Metadata.ID));
            }
        }

        /// <summary>
        /// Event to ungroup embedded node
        /// </summary>
        public void OnUngroupEmbeddedflow()
        {
            StageContextActions.log.Debug("OnUngroupEmbeddedflow");

            if (eventMediator != null)
            {
                Dataflow parent = this.Controller.Parentflow;
                if (parent == null)
                {
                    parent = this.Controller.Dataflow;
                }

                // The controller goes along so the handler can rewire in this canvas.
                eventMediator.FireEvent(new UngroupEmbeddedFlowEvent(stage, parent.Metadata.ID, this.Controller));
            }
        }
    }
}
