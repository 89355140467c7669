/*
 * Holds two flags, All and SplitAll, alongside the data inherited from CanvasNodeDescriptor; both
 * start false and are plain stored values with no logic of their own.
 */
namespace Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors
{
    public class CanvasActivityDescriptor : CanvasNodeDescriptor
    {
        private bool all;
        private bool splitAll;

        public bool All
        {
            get { return all; }
            set { all = value; }
        }

        public bool SplitAll
        {
            get { return splitAll; }
            set { splitAll = value; }
        }

        public CanvasActivityDescriptor()
        {
        }
    }
}
