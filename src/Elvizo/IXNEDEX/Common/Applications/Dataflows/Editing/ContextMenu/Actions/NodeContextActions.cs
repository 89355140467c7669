using System;
using System.Collections;
using log4net;

using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Events;
using Elvizo.IXNEDEX.Dataflows.Stages;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.CM;
using System.Diagnostics;
using System.Linq;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.Actions
{
    /// <summary>
    /// Class to handle the actions performed by the items in the context menu that is displayed when the user 
    /// right clicks on the node.
    /// </summary>
    public class NodeContextActions
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(NodeContextActions));

        #region Private Members

        private IEventMediator eventMediator = null;
        private AbstractDataflowNode node = null;
        private Common.Applications.Dataflows.Editing.Clipboard.StageClipboardHelper clipboardHelper = null;
        private CanvasNode canvasNode = null;
        private ICanvasObject[] canvasObjects = null;
        private Hashtable nodesToStages = null;
        private Hashtable nodesToChannels = null;

        #endregion

        #region Public Properties

        /// <summary>
        /// Get/Set canvas id
        /// </summary>
        public string CanvasId { get; set; }

        /// <summary>
        /// Get/Set flow id
        /// </summary>
        public string FlowId { get; set; }

        /// <summary>
        /// Get/Set event mediator.
        /// </summary>
        public IEventMediator EventMediator
        {
            get { return this.eventMediator; }
            set { this.eventMediator = value; }
        }

        /// <summary>
        /// Get/Set stage clipboard
        /// </summary>
        public Editing.Clipboard.StageClipboardHelper ClipboardHelper
        {
            get { return clipboardHelper; }
            set { clipboardHelper = value; }
        }

        /// <summary>
        /// Get/Set canvas node
        /// </summary>
        public CanvasNode CanvasNode
        {
            get { return canvasNode; }
            set { canvasNode = value; }
        }

        /// <summary>
        /// Get/Set canvas objects
        /// </summary>
        public ICanvasObject[] CanvasObjects
        {
            get { return canvasObjects; }
            set { canvasObjects = value; }
        }

        /// <summary>
        /// Get/Set node to stages hashtable 
        /// </summary>
        public Hashtable NodesToStages
        {
            get { return nodesToStages; }
            set { nodesToStages = value; }
        }

        /// <summary>
        /// Get/Set nodes to channels hashtable
        /// </summary>
        public Hashtable NodesToChannels
        {
            get { return nodesToChannels; }
            set { nodesToChannels = value; }
        }

        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public NodeContextActions(AbstractDataflowNode dataflowNode)
        {
            if (dataflowNode == null)
            {
                throw new System.ArgumentNullException(Properties.Resources.ObjNullException);
            }
            this.node = dataflowNode;
        }

        /// <summary>
        /// Used for multi-selection actions, where node stays null; OnDeleteStage, OnNodeOptions
        /// and OnCopyStage need the other constructor.
        /// </summary>
        public NodeContextActions()
        {
        }

        /// <summary>
        /// Event when Delete Stage is selected
        /// </summary>
        public void OnDeleteStage()
        {
            NodeContextActions.log.Debug("OnDeleteStage");
            if (eventMediator != null)
            {
                eventMediator.FireEvent(new RemoveNodeEvent((IDataflowNode)this.node));
            }
        }

        /// <summary>
        /// Event when Node Options is selected
        /// </summary>
        public void OnNodeOptions()
        {
            NodeContextActions.log.Debug("OnNodeOptions");
            node.ShowView();
        }

        /// <summary>
        /// Event when Copy Stage is selected
        /// </summary>
        public void OnCopyStage()
        {
            // A node that is not a Stage is passed on as null.
            this.clipboardHelper.Copy(this.node as Stage, this.canvasNode);
        }

        /// <summary>
        /// Copy current selection.
        /// </summary>
        public void OnCopyItems()
        {
            // Export the stages and channels
            this.clipboardHelper.CopyItems(this.canvasObjects, this.nodesToStages,
                                                this.nodesToChannels);
        }

        /// <summary>
        /// Event when "Group Stages into Embedded Flow" is selected
        /// </summary>
        public void OnNewEmbeddedFlow()
        {
            // Export the stages and channels
            this.clipboardHelper.CopyItems(this.canvasObjects, this.nodesToStages,
                                                this.nodesToChannels);

            // Check if the stages can be embedded
            if(!this.IsSelectionValid())
            {
                // The clipboard has already been filled before validation, so a rejected selection
                // still overwrites it.
                MessageBox.Show(Properties.Resources.UnableToConvertToEmbed);
                return;
            }

            // fire event to embed stages
            if (this.eventMediator != null)
            {
                // Without a mediator, a valid selection is copied but never embedded.
                this.eventMediator.FireEvent(new NewEmbeddedFlowEvent(this.FlowId, this.CanvasId
                                                        , this.canvasObjects
                                                        , this.nodesToStages
                                                        , this.nodesToChannels));

            }
        }

        /// <summary>
        /// check if the selected stages are valid for embedded conversion
        /// </summary>
        private bool IsSelectionValid()
        {
            bool isValid = true;
            foreach (DictionaryEntry nodeStagePair in this.nodesToStages)
            {
                Stage snode = nodeStagePair.Value as Stage;
                if (snode != null)
                {
                    // Stops at the first invalid stage.
                    isValid = this.IsSelectionValid(snode);
                    if(!isValid)
                    {
                        break;
                    }
                }
            }

            return isValid;
        }
        /// <summary>
        /// check if the selected stages are valid for embedded conversion
        /// </summary>
        private bool IsSelectionValid(IDataflowNode dataflowNode)
        {
            bool isValid = true;
            foreach (IDataflowPort dataflowPort in dataflowNode.OutputPorts)
            {
                IDataflowChannel dataflowChannel = dataflowPort.Channel;
                IDataflowPort toport = dataflowChannel == null ? null : dataflowChannel.ToPort;
                if (toport != null)
                {
                    // Walks downstream: an unselected target is itself checked recursively, so a
                    // path that leaves the selection and then returns to it is found through the
                    // channel check.
                    IDataflowNode toNode = toport.DataflowNode;
                    if (!IsNodeSelected(toNode.ID))
                    {
                        if (!this.IsSelectionValid(toNode))
                        {
                            isValid = false;
                            break;
                        }
                    }
                    else if (!IsChannelSelected(dataflowChannel.ID))
                    {
                        // Two selected stages joined by an unselected channel cannot be grouped.
                        isValid = false; // branching from a node that is converted to embedded stage
                        break;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// check if the node is selected for embedded conversion
        /// </summary>
        private bool IsNodeSelected(string id)
        {
            // This is a linear scan of the selected stages on each call.
            return (from stageNode in this.nodesToStages.Cast<object>().Select(node => ((DictionaryEntry)node).Value)
                    .OfType<Stage>() where stageNode.ID == id select stageNode).Any();
        }

        /// <summary>
        /// check if the channel is selected for embedded conversion
        /// </summary>
        private bool IsChannelSelected(string id)
        {
            return (from l in this.nodesToChannels.Cast<object>()
                     .Select(link => ((DictionaryEntry)link).Value)
                     .OfType<Elvizo.IXNEDEX.Dataflows.Channel>()
                    where l.ID == id select l).Any();
        }
    }
}
