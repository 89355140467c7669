using System;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A dataflow as the server stores it, named by its ID: what it does (Report, Create or
    /// Update), its nodes (stages, built-in input and output), the channels between their ports
    /// and its reports. An embedded flow's stage holds its flow as a nested definition.
    /// </summary>
    public class DataflowDefinition : IFlowDefinition
    {
        public string ID { get; set; }

        public string DataflowType { get; set; }

        /// <summary>The version the user gave the flow.</summary>
        public string Version { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? CreatedDate { get; set; }

        public string LastModifiedBy { get; set; }

        public DateTime? LastModifiedDate { get; set; }

        public DataflowNodeDefinition[] Nodes { get; set; }

        public ChannelDefinition[] Channels { get; set; }

        public ReportDefinition[] Reports { get; set; }

        /// <summary>How the flow's stages convert values between types; none kept for an embedded flow.</summary>
        public ConversionMetadata ConversionMetadata { get; set; }
    }
}
