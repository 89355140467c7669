using System.Collections;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;

namespace Elvizo.IXNEDEX.ClientInterfaces
{
    /// <summary>
    /// Gives the context menu items (ActionItem) for the objects of a dataflow editor that it knows.
    /// </summary>
    public interface IDataflowContextItemProvider
    {
        bool CanGet(object o, DataflowController controller);

        ICollection GetActionItems(object o, DataflowController controller);
    }
}
