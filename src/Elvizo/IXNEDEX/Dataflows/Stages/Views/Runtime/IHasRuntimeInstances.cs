using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Dataflows.Stages.Views.Runtime
{
    /// <summary>
    /// A stage view with runtime options: instances, batch size, distribution.
    /// </summary>
    public interface IHasRuntimeInstances
    {
        bool HasRuntimeInstances { get; set; }

        Control RuntimeOptionsControl { get; }

        void StoreRuntimeOptionsChangeToModel();
    }

    /// <summary>
    /// A stage view whose stage can be distributed.
    /// </summary>
    public interface IDistributable
    {
        bool IsDistributable { get; set; }
    }
}
