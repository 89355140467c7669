using Elvizo.IXNEDEX.Common.Applications.Editing.NodeSpecs;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs
{
    /// <summary>What a palette entry of a report carries when it is dragged onto a canvas.</summary>
    public class ReportSpec : ICanvasNodeSpec
    {
        public ReportSpec(string name)
        {
            Name = name;
        }

        /// <summary>The report's name in the report catalogue.</summary>
        public string Name { get; private set; }
    }
}
