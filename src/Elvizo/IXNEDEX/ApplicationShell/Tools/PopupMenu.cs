/*
 * Tool that owns a ToolCollection of child tools and, as Button does, forwards click, double-click
 * and activation hooks to a required IToolResponder. The shorter constructors use the key as the
 * caption and pass no image.
 */
using System;
using log4net;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Summary description for PopupMenu.
	/// </summary>
	public class PopupMenu : AbstractTool, IPopupTool
	{
		protected IToolResponder toolResponder;
		protected ToolCollection tools = new ToolCollection();

		public PopupMenu(IToolResponder toolResponder, string key) : this(toolResponder, key, key, null)
		{
		}
		public PopupMenu(IToolResponder toolResponder, string key, string caption) : this(toolResponder, key, caption, null)
		{
		}
		public PopupMenu(IToolResponder toolResponder, string key, string caption, System.Drawing.Image image) : base(key, caption, image)
		{
			if (toolResponder == null)
			{
				throw new ArgumentNullException("toolResponder");
			}
			this.toolResponder = toolResponder;
		}

		public ToolCollection Tools
		{
			get { return tools; }
			// Replaces the whole child collection; nothing from the old one is copied.
			set { tools = value; }
		}

		public override void OnClick(object sender)
		{
			base.OnClick(sender);
			toolResponder.OnClick(sender);
		}

		public override void OnDoubleClick(object sender)
		{
			base.OnDoubleClick(sender);
			toolResponder.OnDoubleClick(sender);
		}

		public override bool OnBeforeActivate(object sender)
		{
			// Cancellation comes from the responder alone, since the base always returns false and
			// || stops at a true.
			return base.OnBeforeActivate(sender) || toolResponder.OnBeforeActivate(sender);
		}

		public override void OnAfterActivate(object sender)
		{
			base.OnAfterActivate(sender);
			toolResponder.OnAfterActivate(sender);
		}
	}
}
