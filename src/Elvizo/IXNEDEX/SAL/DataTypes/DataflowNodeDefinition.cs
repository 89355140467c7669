using System.Xml.Serialization;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>A node of a stored dataflow: its ID, name, place on the canvas and ports.</summary>
    [XmlInclude(typeof(StageDefinition))]
    [XmlInclude(typeof(InputDefinition))]
    [XmlInclude(typeof(OutputDefinition))]
    [XmlInclude(typeof(ReportDefinition))]
    public abstract class DataflowNodeDefinition
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public float X { get; set; }

        public float Y { get; set; }

        public PortDefinition[] InputPorts { get; set; }

        public PortDefinition[] OutputPorts { get; set; }
    }

    /// <summary>
    /// A stage: the descriptor's name and console item, its plug-in's settings text, the server
    /// that runs it, and for an embedded flow the flow inside it.
    /// </summary>
    public class StageDefinition : DataflowNodeDefinition
    {
        public string StageName { get; set; }

        public string ConsoleItemName { get; set; }

        public string Settings { get; set; }

        public string ServerId { get; set; }

        public DataflowDefinition EmbeddedFlow { get; set; }
    }

    /// <summary>The flow's built-in input.</summary>
    public class InputDefinition : DataflowNodeDefinition
    {
    }

    /// <summary>The flow's built-in output.</summary>
    public class OutputDefinition : DataflowNodeDefinition
    {
    }

    /// <summary>A report: its descriptor's name and its settings text.</summary>
    public class ReportDefinition : DataflowNodeDefinition
    {
        public string DescriptorName { get; set; }

        public string Settings { get; set; }
    }

    /// <summary>A port by ID and name, whether it feeds a report or may stay unlinked, and the fields set on it.</summary>
    public class PortDefinition
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public bool IsReport { get; set; }

        public bool IsOptional { get; set; }

        public DataflowFieldDefinition[] Fields { get; set; }
    }

    /// <summary>A field by name and type name.</summary>
    public class DataflowFieldDefinition
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public bool Required { get; set; }
    }

    /// <summary>
    /// A channel from a node's output port to a node's input port (nodes and ports by ID), whether
    /// it runs inside an embedded flow, and the order of its fields by name.
    /// </summary>
    public class ChannelDefinition
    {
        public string ID { get; set; }

        public string FromNode { get; set; }

        public string FromPort { get; set; }

        public string ToNode { get; set; }

        public string ToPort { get; set; }

        public bool IsInternal { get; set; }

        public string[] FieldOrder { get; set; }
    }
}
