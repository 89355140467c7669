using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events.Versioning
{
	/// <summary>
	/// Event to update the selected version
	/// </summary>
	public class GetSelectedVersionEvent : AbstractEvent
	{
		/// <summary>
		/// Left empty when raised; a handler fills it in for the sender to read back.
		/// </summary>
		public VersionHistory Version { get; set; }
	}
}
