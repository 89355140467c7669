using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows.Reports
{
    /// <summary>A report the server offers: its name, its descriptor and the console item that shows it.</summary>
    public class ReportInfo
    {
        public string Name { get; set; }

        public StageDescriptor Descriptor { get; set; }

        public ConsoleItem ConsoleItem { get; set; }
    }
}
