using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.Versioning
{
	/// <summary>
	/// Tells that another version of the flow in view was chosen in the Versions pane.
	/// </summary>
	public class SelectedVersionChangedEvent : AbstractEvent
	{
		public SelectedVersionChangedEvent(VersionHistory version)
		{
			Version = version;
		}

		public VersionHistory Version { get; private set; }
	}
}
