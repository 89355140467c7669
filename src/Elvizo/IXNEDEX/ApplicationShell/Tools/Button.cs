/*
 * Tool that forwards each click, double-click and activation hook to a required IToolResponder,
 * which the constructor checks for null; the shorter constructors use the key as the caption and
 * pass no image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Summary description for Button.
	/// </summary>
	public class Button : AbstractTool, IButtonTool
	{
		protected IToolResponder toolResponder;

		public Button(IToolResponder toolResponder, string key) : this(toolResponder, key, key, null)
		{
		}
		public Button(IToolResponder toolResponder, string key, string caption) : this(toolResponder, key, caption, null)
		{
		}
		public Button(IToolResponder toolResponder, string key, string caption, Image image) : base(key, caption, image)
		{
			if (toolResponder == null)
			{
				throw new ArgumentNullException("buttonResponder");
			}
			this.toolResponder = toolResponder;
		}

		public override void OnClick(object sender)
		{
			base.OnClick(sender);
			toolResponder.OnClick(sender);
		}

		public override void OnDoubleClick(object sender)
		{
			base.OnDoubleClick (sender);
			toolResponder.OnDoubleClick(sender);
		}

		public override bool OnBeforeActivate(object sender)
		{
			// The || short-circuits, and the base always returns false, so the responder alone
			// decides whether activation is cancelled.
			return base.OnBeforeActivate(sender) || toolResponder.OnBeforeActivate(sender);
		}

		public override void OnAfterActivate(object sender)
		{
			base.OnAfterActivate(sender);
			toolResponder.OnAfterActivate(sender);
		}
	}
}
