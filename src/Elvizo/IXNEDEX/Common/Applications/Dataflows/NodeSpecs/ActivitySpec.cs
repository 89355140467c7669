using Elvizo.IXNEDEX.Common.Applications.Editing.NodeSpecs;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs
{
    /// <summary>What a palette entry of an activity carries when it is dragged onto a canvas: the activity's name.</summary>
    public class ActivitySpec : ICanvasNodeSpec
    {
        public ActivitySpec(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
