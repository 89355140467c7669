using Elvizo.IXNEDEX.Common.Applications.Editing.NodeSpecs;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs
{
    /// <summary>What a palette entry of a stage carries when it is dragged onto a canvas.</summary>
    public class StageSpec : ICanvasNodeSpec
    {
        public StageSpec(string name)
        {
            Name = name;
        }

        /// <summary>The stage's name in the stage catalogue.</summary>
        public string Name { get; private set; }
    }
}
