using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Stages;

using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Canvas.Serialization;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Clipboard;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Deleting;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.EmbeddedFlow
{
    /// <summary>
    /// Class to ungroup an embedded flow that was grouped using the Embed action
    /// </summary>
    public class EmbeddedFlowUngroupConverter
    {
        /// <summary>
        /// Get/Set EmbeddedFlowBuilder object
        /// </summary>
        public EmbeddedFlowBuilder EmbeddedFlowBuilder { get; set; }

        /// <summary>
        /// Get/Set StageClipboardHepler
        /// </summary>
        public StageClipboardHelper StageClipboardHelper { get; set; }

        /// <summary>
        /// Get/Set DataflowObjectDeleteHelper
        /// </summary>
        public DataflowObjectDeleteHelper DeleteHelper { get; set; }
        
        /// <summary>
        /// Ungroup embedded flow
        /// </summary>
        /// <param name="embeddedstage">Stage that should be ungrouped</param>
        /// <param name="controller">Root DataflowController</param>
        /// <param name="childController">DataflowController created for embedded child flow</param>
        /// <param name="viewSerializer">ViewSerializer</param>
        public void Convert(Stage embeddedstage, DataflowController controller
            , DataflowController childController
            , ViewSerializer viewSerializer)
        {
            // Copy embedded stages and channels to clipboard
            if (!CopyEmbeddedFlowItems(childController))
            {
                // Nothing is pasted or rewired when the child canvas is missing or empty, so the
                // embedded stage is left in place rather than deleted with nothing to replace it.
                return;
            }
            // Snapshot of the parent's canvas objects before pasting; any ID not in this snapshot
            // afterwards is treated as pasted.
            ICanvasObject[] prevCanvasObj = controller.Canvas.CanvasObjects;

            // Paste stages and channels to the parent
            StageClipboardHelper.StageCopier.PasteOffset = 0;
            // A paste offset of zero keeps the pasted stages at their copied positions instead of
            // shifting them.
            StageClipboardHelper.Paste(controller, null, true);

            // get pasted canvasobjects
            IEnumerable<ICanvasObject> pastedCanvasObjects = GetPastedCanvasObjects(controller, prevCanvasObj);

            // sort canvasObjects.
            List<ICanvasObject> sortedCanvasObjects = EmbeddedFlowBuilder.OrderCanvasObjects(pastedCanvasObjects);

            // get input and output canvasnodes
            List<ICanvasNode> inputCanvasNodes = new List<ICanvasNode>();
            // The input and output lists are filled in place by GetInputOutput from the sorted
            // objects, so their order follows that sort.
            List<ICanvasNode> outputCanvasNodes = new List<ICanvasNode>();
            EmbeddedFlowBuilder.GetInputOutput(sortedCanvasObjects, inputCanvasNodes, outputCanvasNodes);

            // get stages of input and output
            IEnumerable<Stage> pastedInputStages = GetStages(controller, inputCanvasNodes);
            // Both stage lists are materialised with ToList, so each one resolves the association
            // only once.
            IEnumerable<Stage> pastedOutputStages = GetStages(controller, outputCanvasNodes);

            // change in/out channels of pasted stages with embedded stage
            ChangeInputChannel(pastedInputStages, embeddedstage, controller);
            // Inputs are rewired before outputs; each pass walks the embedded stage's ports in
            // order, so the Nth free boundary port pairs with the Nth embedded port.
            ChangeOutputChannel(pastedOutputStages, embeddedstage, controller);

            // Delete the embeddedstage
            ICanvasObject canObj = controller.ModelViewAssociation.GetAssociatedCanvasObject(embeddedstage);
            // The embedded stage is deleted only after its channels have been moved to the pasted
            // stages; with no DeleteHelper it stays on the canvas.
            if (canObj != null && this.DeleteHelper != null)
            {
                this.DeleteHelper.FireDeleteObjectEvent(canObj);
            }
        }


        /// <summary>
        /// Searches the canvas cankvasobjects which is not included in the canvasObjsBeforePaste.
        /// </summary>
        private IEnumerable<ICanvasObject> GetPastedCanvasObjects(DataflowController controller, ICanvasObject[] canvasObjsBeforePaste)
        {
            // Objects are matched by ID, not by reference, at a cost of before × after
            // comparisons.
            List<ICanvasObject> pastedObjs = new List<ICanvasObject>();
            foreach (ICanvasObject cobject in controller.Canvas.CanvasObjects)
            {
                bool isNewObj = true;
                foreach (ICanvasObject pObj in canvasObjsBeforePaste)
                {
                    if (cobject.ID == pObj.ID)
                    {
                        isNewObj = false;
                    }
                }

                if (isNewObj)
                {
                    pastedObjs.Add(cobject);
                }
            }

            // A copy is returned so callers can't change the working list.
            return pastedObjs.ToArray();
        }


        /// <summary>
        /// Copies items to clipboard
        /// </summary>
        /// <param name="childController">Dataflow child controller</param>
        private bool CopyEmbeddedFlowItems(DataflowController childController)
        {
            // The clipboard is filled from the child flow's canvas, not the root's.
            DataflowController controller = childController;
            CanvasControl canvas = controller.Canvas;
            if (canvas == null)
            {
                // False tells Convert to abort the whole ungroup.
                return false;
            }

            ICanvasObject[] canvasObjects = canvas.CanvasObjects;
            if (canvasObjects == null || canvasObjects.Length == 0)
            {
                return false;
            }

            Hashtable nodesToStages = new Hashtable();
            Hashtable linksToChannels = new Hashtable();

            IModelViewAssociation association = controller.ModelViewAssociation;

            foreach (ICanvasObject canvasObj in canvasObjects)
            {
                // Nodes
                CanvasNode node = canvasObj as CanvasNode;
                if (node != null)
                {
                    Stage stage = association.GetAssociatedModelObject(node) as Stage;
                    if (stage != null)
                    {
                        // Hashtable.Add throws on a duplicate ID, so every node ID on the canvas
                        // must be unique.
                        nodesToStages.Add(node.ID, stage);
                    }
                }
                // Channels
                CanvasLink link = canvasObj as CanvasLink;
                if (link != null)
                {
                    Channel dataflowchannel = association.GetAssociatedModelObject(link) as Channel;
                    if (dataflowchannel != null)
                    {
                        linksToChannels.Add(link.ID, dataflowchannel);
                    }
                }
            }
            // Export the stages and channels
            StageClipboardHelper.CopyItems(canvasObjects, nodesToStages,
                                                linksToChannels);

            // True only means the copy was attempted; the maps may still be empty if no objects
            // had model associations.
            return true;
        }


        /// <summary>
        /// Find input stages/ports and change them to embedded stage's input port
        /// </summary>
        /// <param name="inputStages">Stages satisfying the input boundary condition</param>
        /// <param name="embeddedStage">Embedded stage</param>
        /// <param name="controller">Root DataflowController</param>
        private void ChangeInputChannel(
             IEnumerable<Stage> inputStages
            , Stage embeddedStage
            , DataflowController controller)
        {
            IDataflowPort[] inputports = embeddedStage.InputPorts;
            if (inputports == null || inputports.Length == 0)
            {
                // If the embedded stage has no input ports, there are no incoming channels to
                // move.
                return;
            }

            int portIdx = 0;
            foreach(Stage inputStage in inputStages)
            {
                foreach(IDataflowPort port in inputStage.InputPorts)
                {
                    if(port.Channel != null)
                    {
                        // Ports that already carry a channel, for example ones wired inside the
                        // pasted group, are left alone.
                        continue;
                    }

                    // portIdx advances once per free port. Free ports beyond the embedded inputs
                    // are left unconnected.
                    if (portIdx >= inputports.Length)
                    {
                        return;
                    }
                    IDataflowPort inputport = inputports[portIdx];
                    IDataflowChannel inputchannel = inputport.Channel;
                    if (inputchannel == null)
                    {
                        // An unconnected embedded port leaves this free port unconnected and
                        // moves on to the next embedded port.
                        ++portIdx;
                        continue;
                    }

                    inputchannel.ToPort = port;
                    // The channel keeps its source but now ends on the pasted port; the old port
                    // lets go of it so the channel is not claimed twice.
                    inputport.Channel = null;

                    ICanvasLink canvaslink = controller.ModelViewAssociation
                        .GetAssociatedCanvasObject(inputchannel) as ICanvasLink;

                    if(canvaslink != null) 
                        canvaslink.ToCanvasPort = 
                            controller.ModelViewAssociation.GetAssociatedCanvasObject(port) as ICanvasPort;

                    // Example: with embedded inputs A (connected) and B, the first free port takes
                    // A's channel and the next free port goes to B.
                    ++portIdx;
                }
            }
        }

        /// <summary>
        /// Find output stages/ports and change them to embedded stage's output port
        /// </summary>
        /// <param name="outputStages">Stages satisfying the output boundary condition</param>
        /// <param name="embeddedStage">Embedded stage</param>
        /// <param name="controller">Root DataflowController</param>
        private void ChangeOutputChannel(
             IEnumerable<Stage> outputStages
            , Stage embeddedStage
            , DataflowController controller)
        {
            IDataflowPort[] outputports = embeddedStage.OutputPorts;
            if (outputports == null || outputports.Length == 0)
            {
                return;
            }

            int portIdx = 0;
            foreach (Stage outputStage in outputStages)
            {
                foreach (IDataflowPort port in outputStage.OutputPorts)
                {
                    // Report and optional output ports are never treated as boundary outputs,
                    // unlike the input pass, which has no such filter.
                    if (port.Channel != null || port.IsReport || port.IsOptional)
                    {
                        continue;
                    }

                    if (portIdx >= outputports.Length)
                    {
                        return;
                    }
                    IDataflowPort outputport = outputports[portIdx];
                    IDataflowChannel outputchannel = outputport.Channel;
                    if (outputchannel == null)
                    {
                        ++portIdx;
                        continue;
                    }

                    // The channel keeps its target but now starts from the pasted port; the canvas
                    // link follows below.
                    outputchannel.FromPort = port;
                    outputport.Channel = null;

                    ICanvasLink canvaslink = controller.ModelViewAssociation
                        .GetAssociatedCanvasObject(outputchannel) as ICanvasLink;

                    if (canvaslink != null)
                        canvaslink.FromCanvasPort =
                            controller.ModelViewAssociation.GetAssociatedCanvasObject(port) as ICanvasPort;

                    // This follows the same pairing rule as the inputs: the index moves once per free port.
                    ++portIdx;
                }
            }
            
        }

        /// <summary>
        /// Get stages
        /// </summary>
        /// <param name="controller">DataflowController</param>
        /// <param name="canvasNodes">canvasNodes</param>
        private IEnumerable<Stage> GetStages(DataflowController controller, IEnumerable<ICanvasNode> canvasNodes)
        {
            return canvasNodes.Select(pasteCanvasInput =>
            {
                // Nodes with no associated Stage drop out through OfType.
                return controller.ModelViewAssociation.GetAssociatedModelObject(pasteCanvasInput);
            }).OfType<Stage>().ToList();
        }
    }
}
