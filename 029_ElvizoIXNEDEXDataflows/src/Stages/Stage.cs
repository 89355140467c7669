using System.Collections.Generic;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>
    /// A stage of a dataflow: the descriptor it was made from, its configuration, its painter and
    /// the server that runs it.
    /// </summary>
    public class Stage : AbstractDataflowNode
    {
        public Stage(string descriptorName, StageMetadata stageMetadata)
        {
            DescriptorName = descriptorName;
            StageMetadata = stageMetadata;
        }

        public string DescriptorName { get; private set; }

        public StageMetadata StageMetadata { get; private set; }

        public string Configuration { get; set; }

        public IPainter StagePainter { get; set; }

        public string ServerId { get; set; }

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
