namespace Elvizo.IXNEDEX.ClientInterfaces
{
    /// <summary>
    /// A port of a dataflow node: the node it belongs to and the channel linked to it.
    /// </summary>
    public interface IDataflowPort
    {
        string ID { get; }

        /// <summary>The channel linked to the port; null when none is.</summary>
        IDataflowChannel Channel { get; set; }

        IDataflowNode DataflowNode { get; }

        /// <summary>Whether the port feeds a report.</summary>
        bool IsReport { get; }

        /// <summary>Whether the port may stay unlinked.</summary>
        bool IsOptional { get; }
    }
}
