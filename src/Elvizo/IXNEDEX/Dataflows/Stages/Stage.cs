using System.Collections;
using System.Collections.Generic;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Dataflows.Fields;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>
    /// A stage of a dataflow: the descriptor it was made from, its configuration, its painter, the
    /// server that runs it and, for an embedded flow, the flow inside it. Its model decides the
    /// fields of its ports.
    /// </summary>
    public class Stage : AbstractDataflowNode
    {
        /// <summary>The console item name of an embedded flow's stage.</summary>
        public const string EmbeddedFlowConsoleItemName = "embeddedflow";

        public Stage(string descriptorName, StageMetadata stageMetadata)
        {
            DescriptorName = descriptorName;
            StageMetadata = stageMetadata;
            DataflowInfo = new DataflowInfo();
        }

        public string DescriptorName { get; private set; }

        public StageMetadata StageMetadata { get; private set; }

        public string Configuration { get; set; }

        public string ServerId { get; set; }

        /// <summary>The name of the console item that shows the stage.</summary>
        public string ConsoleItemName { get; set; }

        /// <summary>The flow inside an embedded flow's stage; null for other stages.</summary>
        public Dataflow ChildDataflow { get; set; }

        /// <summary>The saved dataflow that a user service runs, once read.</summary>
        public DataflowInfo DataflowInfo { get; private set; }

        public bool IsEmbeddedFlow
        {
            get { return ChildDataflow != null; }
        }

        /// <summary>The arriving fields, as the stage's model takes them.</summary>
        public override IList GetInputFields(string portId)
        {
            IList fields = base.GetInputFields(portId);
            IStageModel model = Model as IStageModel;
            return model != null ? model.GetInputMetadata(portId, fields) : fields;
        }

        /// <summary>
        /// The fields that leave the port: for an embedded flow those that reach the port from
        /// inside; else those the model gives, from the port's own fields or the passed ones.
        /// </summary>
        public override IList GetOutputFields(string portId)
        {
            if (IsEmbeddedFlow)
            {
                foreach (Channel channel in ChildDataflow.Structure.Channels)
                {
                    if (channel.IsInternalChannel && channel.ToPort != null && channel.ToPort.DataflowNode == this && channel.ToPort.ID == portId)
                    {
                        return FieldHelper.FindOutputFields(channel.FromPort, false) ?? new ArrayList();
                    }
                }
                return new ArrayList();
            }
            IList fields = base.GetOutputFields(portId);
            IStageModel model = Model as IStageModel;
            return model != null ? model.GetOutputMetadata(portId, fields) : fields;
        }

        /// <summary>The names of the fields on the input ports, in port order.</summary>
        public string[] GetInputFieldName()
        {
            List<string> names = new List<string>();
            foreach (IDataflowPort port in InputPorts)
            {
                Port dataflowPort = port as Port;
                if (dataflowPort != null)
                {
                    foreach (object item in dataflowPort.PortFields)
                    {
                        IField field = item as IField;
                        if (field != null && !names.Contains(field.Name))
                        {
                            names.Add(field.Name);
                        }
                    }
                }
            }

            return names.ToArray();
        }
    }
}
