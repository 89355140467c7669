using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>
    /// A stage the server offers: its name and descriptor.
    /// </summary>
    public class StageInfo
    {
        public string Name { get; set; }

        public StageDescriptor Descriptor { get; set; }
    }
}
