using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Channels;
using Elvizo.IXNEDEX.Dataflows.Conversion;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Clipboard
{
    // The namespace Common.Applications.Dataflow (of the preview types) hides the model's Dataflow here.
    using Dataflow = Elvizo.IXNEDEX.Dataflows.Dataflow;

    /// <summary>
    /// Copies stages, with the channels between them, and pastes them as new stages into a flow
    /// and onto its canvas. The copy is kept as the text of the stages' definition, one for the
    /// whole program, so it can be pasted into any dataflow.
    /// </summary>
    public class StageClipboardHelper
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(DataflowDefinition));

        private static string clipboard;

        public StageClipboardHelper()
        {
            StageCopier = new StageCopier();
            PastedStages = new List<Stage>();
        }

        /// <summary>Gives the definition of the copied stages and makes the pasted ones.</summary>
        public DataflowConverter DataflowConverter { get; set; }

        /// <summary>Makes the channel of a paste as sink or source.</summary>
        public ChannelFactory ChannelFactory { get; set; }

        public StageCopier StageCopier { get; private set; }

        /// <summary>The stages of the last paste.</summary>
        public List<Stage> PastedStages { get; private set; }

        /// <summary>Whether something was copied.</summary>
        public bool HasCopy
        {
            get { return clipboard != null; }
        }

        /// <summary>Copies the stage, placed where its node stands.</summary>
        public void Copy(Stage stage, CanvasNode canvasNode)
        {
            if (stage != null)
            {
                Store(new List<Stage> { stage }, new List<PointF> { canvasNode != null ? canvasNode.Location : stage.Location }, new Channel[0]);
            }
        }

        /// <summary>
        /// Copies the stages of the canvas objects (the stages by the ID of their canvas node) and
        /// the channels given (by the ID of their link) that run between two of them.
        /// </summary>
        public void CopyItems(ICanvasObject[] canvasObjects, Hashtable nodesToStages, Hashtable linksToChannels)
        {
            if (canvasObjects == null || nodesToStages == null)
            {
                return;
            }
            List<Stage> stages = new List<Stage>();
            List<PointF> places = new List<PointF>();
            foreach (ICanvasObject canvasObject in canvasObjects)
            {
                Stage stage = nodesToStages[canvasObject.ID] as Stage;
                if (stage != null && !stages.Contains(stage))
                {
                    stages.Add(stage);
                    places.Add(canvasObject.Location);
                }
            }
            if (stages.Count == 0)
            {
                return;
            }
            IEnumerable<Channel> channels = (linksToChannels != null ? linksToChannels.Values.OfType<Channel>() : new Channel[0])
                .Where(channel => channel.FromPort != null && channel.ToPort != null
                    && stages.Contains(channel.FromPort.DataflowNode as Stage) && stages.Contains(channel.ToPort.DataflowNode as Stage));
            Store(stages, places, channels);
        }

        /// <summary>Pastes the copy with its top left corner at the point, into the parent's embedded flow or else the controller's flow.</summary>
        /// <param name="move">Whether the copies take the place of the copied stages, so keep their IDs where the flow has none such.</param>
        public void Paste(DataflowController controller, Point point, Stage parent, bool move)
        {
            PasteInto(controller, point, parent, move);
        }

        /// <summary>Pastes the copy where the copied stages stood, moved by the paste offset.</summary>
        public void Paste(DataflowController controller, Stage parent, bool move)
        {
            PasteInto(controller, null, parent, move);
        }

        /// <summary>Pastes the copy at the point and links it as a sink of the copied stage: the copied stage's first free output to the copy's first free input.</summary>
        public void PasteAsSink(DataflowController controller, Point point)
        {
            List<AbstractDataflowNode> originals = FindCopied(controller.Dataflow);
            PasteInto(controller, point, null, false);
            Link(controller, originals.Cast<IDataflowNode>(), PastedStages.Cast<IDataflowNode>());
        }

        /// <summary>Pastes the copy at the point and links it as a source of the copied stage: the copy's first free output to the copied stage's first free input.</summary>
        public void PasteAsSource(DataflowController controller, Point point)
        {
            List<AbstractDataflowNode> originals = FindCopied(controller.Dataflow);
            PasteInto(controller, point, null, false);
            Link(controller, PastedStages.Cast<IDataflowNode>(), originals.Cast<IDataflowNode>());
        }

        private void Store(List<Stage> stages, List<PointF> places, IEnumerable<Channel> channels)
        {
            Dataflow copy = new Dataflow();
            stages.ForEach(copy.Structure.AddNode);
            foreach (Channel channel in channels)
            {
                copy.Structure.AddChannel(channel);
            }
            DataflowDefinition definition = DataflowConverter.ToDefinition(copy);
            for (int i = 0; i < stages.Count; i++)
            {
                definition.Nodes[i].X = places[i].X;
                definition.Nodes[i].Y = places[i].Y;
            }
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, definition);
            clipboard = writer.ToString();
        }

        private static DataflowDefinition Read()
        {
            return clipboard == null ? null : (DataflowDefinition)serializer.Deserialize(new StringReader(clipboard));
        }

        private void PasteInto(DataflowController controller, Point? point, Stage parent, bool move)
        {
            PastedStages = new List<Stage>();
            DataflowDefinition copy = Read();
            if (copy == null)
            {
                return;
            }
            Dataflow target = parent != null && parent.IsEmbeddedFlow ? parent.ChildDataflow : controller.Dataflow;
            AbstractDataflowNode[] nodes = target.Structure.Nodes.OfType<AbstractDataflowNode>().Concat(target.Reports.Nodes).ToArray();
            HashSet<string> usedIds = new HashSet<string>(nodes.Select(node => node.ID).Concat(target.Structure.Channels.Select(channel => channel.ID)));
            HashSet<string> usedNames = new HashSet<string>(nodes.Select(node => node.Name));
            StageCopier.Prepare(copy, usedIds, usedNames, point.HasValue ? (PointF?)new PointF(point.Value.X, point.Value.Y) : null, move);

            Dataflow pasted = DataflowConverter.ToDataflow(copy);
            foreach (AbstractDataflowNode node in pasted.Structure.Nodes.OfType<AbstractDataflowNode>())
            {
                target.Structure.AddNode(node);
                DataflowCanvasBuilder.AddNode(controller, node, node.Location);
                if (node is Stage)
                {
                    PastedStages.Add((Stage)node);
                }
            }
            foreach (Channel channel in pasted.Structure.Channels)
            {
                target.Structure.AddChannel(channel);
                DataflowCanvasBuilder.AddChannel(controller, channel);
            }
        }

        /// <summary>The copied stages that are still in the flow, in the copy's order.</summary>
        private static List<AbstractDataflowNode> FindCopied(Dataflow dataflow)
        {
            DataflowDefinition copy = Read();
            List<AbstractDataflowNode> nodes = new List<AbstractDataflowNode>();
            foreach (DataflowNodeDefinition definition in copy != null && copy.Nodes != null ? copy.Nodes : new DataflowNodeDefinition[0])
            {
                AbstractDataflowNode node = dataflow.Structure.Nodes.OfType<AbstractDataflowNode>().FirstOrDefault(n => n.ID == definition.ID);
                if (node != null)
                {
                    nodes.Add(node);
                }
            }
            return nodes;
        }

        /// <summary>Links the first free output port of the sources to the first free input port of the targets, if both have one.</summary>
        private void Link(DataflowController controller, IEnumerable<IDataflowNode> sources, IEnumerable<IDataflowNode> targets)
        {
            IDataflowPort from = sources.SelectMany(node => node.OutputPorts).FirstOrDefault(port => port.Channel == null && !port.IsReport);
            IDataflowPort to = targets.SelectMany(node => node.InputPorts).FirstOrDefault(port => port.Channel == null);
            if (from == null || to == null)
            {
                return;
            }
            Channel channel = ChannelFactory != null ? ChannelFactory.CreateChannel(from, to) : new Channel { FromPort = from, ToPort = to };
            channel.EventMediator = DataflowConverter.EventMediator;
            controller.Dataflow.Structure.AddChannel(channel);
            DataflowCanvasBuilder.AddChannel(controller, channel);
        }
    }
}
