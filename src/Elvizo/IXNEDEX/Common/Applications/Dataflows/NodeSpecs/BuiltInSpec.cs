using Elvizo.IXNEDEX.Common.Applications.Editing.NodeSpecs;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs
{
    /// <summary>What a palette entry of the built-in input or output carries when it is dragged onto a canvas.</summary>
    public class BuiltInSpec : ICanvasNodeSpec
    {
        public BuiltInSpec(bool isInput)
        {
            IsInput = isInput;
        }

        /// <summary>True for the built-in input, false for the output.</summary>
        public bool IsInput { get; private set; }

        /// <summary>"Input" or "Output".</summary>
        public string Name
        {
            get { return IsInput ? "Input" : "Output"; }
        }
    }
}
