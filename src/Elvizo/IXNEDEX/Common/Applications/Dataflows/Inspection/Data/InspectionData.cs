using System.Xml.Serialization;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data
{
    /// <summary>The result file of an inspection run: its state, the server's comments and the records of each channel.</summary>
    [XmlRoot("dataflow_data")]
    public class dataflow_data
    {
        [XmlArrayItem("channel")]
        public channel[] channels;

        public string state;

        [XmlArrayItem("comment")]
        public string[] comments;
    }

    /// <summary>The records that passed a channel, as they entered it and as its field mapping left them.</summary>
    public class channel
    {
        [XmlAttribute]
        public string id;

        [XmlArrayItem("data_map")]
        public data_map[] post_transform_data_maps;

        [XmlArrayItem("data_map")]
        public data_map[] pre_transform_data_maps;
    }

    /// <summary>One record: its fields and the source records it came from.</summary>
    public class data_map
    {
        [XmlArrayItem("field")]
        public field[] fields;

        [XmlArrayItem("correlation")]
        public correlation[] correlations;
    }

    /// <summary>A field of a record: a text, a list of values or a nested record.</summary>
    public class field
    {
        [XmlAttribute]
        public string name;

        [XmlElement("string", typeof(string))]
        [XmlElement("items", typeof(items))]
        [XmlElement("data_map", typeof(data_map))]
        public object Item;
    }

    /// <summary>The values of a list field.</summary>
    public class items
    {
        [XmlElement("string", typeof(string))]
        [XmlElement("items", typeof(items))]
        [XmlElement("data_map", typeof(data_map))]
        public object[] Items;
    }

    /// <summary>A source record that a record came from: the channel its source wrote it to and its place there.</summary>
    public class correlation
    {
        [XmlAttribute]
        public string channel_id;

        [XmlAttribute]
        public int index;
    }
}
