using Northwoods.Go;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;

namespace Elvizo.IXNEDEX.Controls.Canvas.Tools
{
	/// <summary>
	/// Description of DiagramToolRelinking.
	/// </summary>
	public class DiagramToolRelinking : GoToolRelinking, IEventSubscriber
	{
		private IEventMediator eventMediator = null;
		#region Protected

		protected DiagramView diagramView = null;

		#endregion

		/// <summary>
  /// Gets or sets event that will fire when scenario changes such as activate
  /// are required.
  /// </summary>
		public IEventMediator EventMediator {
			get
			{
				return eventMediator;
			}
			set
			{
				eventMediator = value;
			}
		}

		public DiagramToolRelinking(DiagramView view) : base(view)
		{
			diagramView = view;
		}

		/// <summary>
		/// Does the no relink.
		/// </summary>
		/// <param name="oldlink">Oldlink.</param>
		/// <param name="fromPort">From port.</param>
		/// <param name="toPort">To port.</param>
		public override void DoNoRelink(IGoLink oldlink, IGoPort fromPort, IGoPort toPort)
		{
			// The base handling runs first, then removal of a canvas link is announced, so
			// listeners see the change after GoDiagram has applied it.
			base.DoNoRelink(oldlink, fromPort, toPort);
			if (oldlink is Objects.ICanvasLink) {
				if (eventMediator != null) {
					eventMediator.FireEvent(new ObjectDeletedEvent(diagramView.ID, oldlink as Objects.ICanvasObject));
				}
			}
		}

		/// <summary>
		/// Determines whether the specified fromPort toPort is valid link.
		/// </summary>
		/// <param name="fromPort">From port.</param>
		/// <param name="toPort">To port.</param>
		/// <returns><c>true</c> if the specified fromPort toPort is valid link;
		/// otherwise, <c>false</c>.</returns>
		public override bool IsValidLink(IGoPort fromPort, IGoPort toPort)
		{
			// Relinking applies exactly the same rules as drawing a new link, so an existing link
			// cannot be moved into a shape a new one could not have.
			return base.IsValidLink(fromPort, toPort) && DiagramToolLinkingNew.IsValidNodeLink(fromPort, toPort) && DiagramToolLinkingNew.ValidSubGraphLink(fromPort, toPort);
		}
	}
}
