using Infragistics.Win.UltraWinDock;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.Versioning
{
	/// <summary>
	/// Asks for a version to be exposed, or withdrawn when it is exposed. With no version the
	/// selected one is used; Exposed tells the outcome back.
	/// </summary>
	public class VersionExposeToggleEvent : AbstractEvent
	{
		/// <summary>The Validation pane, shown when ShowError is set and the version fails.</summary>
		public DockablePaneBase ValidateControlPane { get; set; }

		public VersionHistory Version { get; set; }

		public bool ShowError { get; set; }

		public bool Exposed { get; set; }
	}
}
