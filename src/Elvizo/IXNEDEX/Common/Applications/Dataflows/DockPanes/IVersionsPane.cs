using Elvizo.IXNEDEX.ApplicationShell.Docking;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.DockPanes
{
    /// <summary>Marks the dock pane of the flow's versions.</summary>
    public interface IVersionsPane : IDockPane
    {
    }
}
