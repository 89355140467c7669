using System.Collections.Generic;
using System.Linq;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Dataflows.Reports;
using Elvizo.IXNEDEX.Dataflows.Stages;

namespace Elvizo.IXNEDEX.Dataflows
{
    /// <summary>
    /// A dataflow: its metadata, its structure (nodes and channels) and its reports.
    /// </summary>
    public class Dataflow
    {
        public Dataflow()
        {
            Metadata = new DataflowMetadata();
            Structure = new DataflowStructure(this);
            Reports = new DataflowReports();
        }

        public DataflowMetadata Metadata { get; private set; }

        public DataflowStructure Structure { get; private set; }

        public DataflowReports Reports { get; private set; }

        /// <summary>Whether a stage of the flow holds an embedded flow.</summary>
        public bool HasEmbeddedFlow()
        {
            return Structure.Nodes.OfType<Stage>().Any(stage => stage.IsEmbeddedFlow);
        }
    }

    /// <summary>What names a dataflow and says what it does.</summary>
    public class DataflowMetadata
    {
        public string ID { get; set; }

        public DataflowType DataflowType { get; set; }

        /// <summary>How the flow's stages convert values between types.</summary>
        public SAL.DataTypes.ConversionMetadata ConversionMetadata { get; set; }
    }

    /// <summary>The nodes (stages and built-in input and output) of a dataflow and its channels.</summary>
    public class DataflowStructure
    {
        private readonly List<IDataflowNode> nodes = new List<IDataflowNode>();
        private readonly List<Channel> channels = new List<Channel>();
        private readonly Dataflow dataflow;

        public DataflowStructure(Dataflow dataflow)
        {
            this.dataflow = dataflow;
        }

        public IDataflowNode[] Nodes
        {
            get { return nodes.ToArray(); }
        }

        public Channel[] Channels
        {
            get { return channels.ToArray(); }
        }

        /// <summary>Adds a node; a stage, built-in or report node knows the flow it is in.</summary>
        public void AddNode(IDataflowNode node)
        {
            nodes.Add(node);
            var flowNode = node as AbstractDataflowNode;
            if (flowNode != null)
            {
                flowNode.ParentDataflow = dataflow;
            }
        }

        public void RemoveNode(IDataflowNode node)
        {
            nodes.Remove(node);
        }

        public void AddChannel(Channel channel)
        {
            channels.Add(channel);
        }

        public void RemoveChannel(Channel channel)
        {
            channels.Remove(channel);
        }
    }

    /// <summary>The reports of a dataflow.</summary>
    public class DataflowReports
    {
        private readonly List<Report> nodes = new List<Report>();

        public Report[] Nodes
        {
            get { return nodes.ToArray(); }
        }

        public void Add(Report report)
        {
            nodes.Add(report);
        }

        public void Remove(Report report)
        {
            nodes.Remove(report);
        }
    }
}
