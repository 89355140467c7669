using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Dataflows.Reports
{
    /// <summary>
    /// A report of a dataflow, made from a report descriptor, fed through its input port.
    /// </summary>
    public class Report : AbstractDataflowNode
    {
        public Report(string descriptorName)
        {
            DescriptorName = descriptorName;
            InputPorts = new IDataflowPort[] { new Port("input", this) };
        }

        public string DescriptorName { get; private set; }

        public string Configuration { get; set; }

        public IPainter ReportPainter { get; set; }
    }
}
