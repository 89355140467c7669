using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events.Versioning
{
	/// <summary>
	/// Event to obtain the editing context of the selected version
	/// </summary>
	public class GetEditingContextForSelectedVersionEvent : AbstractEvent
	{
		/// <summary>
		/// Left empty when raised; a handler fills it in for the sender to read back.
		/// </summary>
		public IEditingContext Context { get; set; }
	}
}
