using System.Collections;
using Elvizo.IXNEDEX.ClientInterfaces;

namespace Elvizo.IXNEDEX.Dataflows
{
    /// <summary>
    /// A port of a dataflow node with the fields that pass through it.
    /// </summary>
    public class Port : IDataflowPort
    {
        public Port(string id)
        {
            ID = id;
            PortFields = new ArrayList();
        }

        public string ID { get; private set; }

        public IList PortFields { get; private set; }
    }
}
