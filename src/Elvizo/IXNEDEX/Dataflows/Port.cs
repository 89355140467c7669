using System.Collections;
using Elvizo.IXNEDEX.ClientInterfaces;

namespace Elvizo.IXNEDEX.Dataflows
{
    /// <summary>
    /// A port of a dataflow node with the fields set on it (the field types a user chose, or the
    /// fields a built-in input gives).
    /// </summary>
    public class Port : IDataflowPort
    {
        public Port(string id)
        {
            ID = id;
            PortFields = new ArrayList();
        }

        public Port(string id, IDataflowNode dataflowNode) : this(id)
        {
            DataflowNode = dataflowNode;
        }

        public string ID { get; private set; }

        /// <summary>The port's name as the stage's descriptor gives it.</summary>
        public string Name { get; set; }

        public IList PortFields { get; private set; }

        public IDataflowChannel Channel { get; set; }

        public IDataflowNode DataflowNode { get; set; }

        public bool IsReport { get; set; }

        public bool IsOptional { get; set; }
    }
}
