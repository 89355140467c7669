/*
 * Base for menu and toolbar tools: it holds a tool's key, caption, image, tooltip, shortcut and
 * group-start flags, and raises VisibleChanged or EnabledChanged only when Visible or Enabled
 * actually changes. The click and activation hooks do nothing here; derived tools override them to
 * forward to a responder. OnBeforeActivate returns false, meaning activation is not cancelled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Summary description for AbstractTool.
	/// </summary>
	public abstract class AbstractTool : ITool
	{
		private readonly static ILog log = LogManager.GetLogger(typeof(AbstractTool));
		protected string tooltip = string.Empty;
		protected string key;
		protected string caption;
		protected System.Drawing.Image image;
		protected bool visible = true;
		protected bool enabled = true;
		protected Shortcut shortcut;
		protected bool menuBeginGroup;
		protected bool toolbarBeginGroup;

		public AbstractTool(string key, string caption, System.Drawing.Image image)
		{
			this.key = key;
			this.caption = caption;
			this.image = image;
			// Runs after the fields are set, and caption must be non-null, since IndexOf is called
			// on it.
			CheckCaption();
		}

		private void CheckCaption()
		{
			// A caption without '&' has no keyboard mnemonic, so this only logs it at debug level;
			// the tool is still created.
			if (caption.IndexOf('&') == -1)
			{
				log.Debug(string.Format("Tool caption does not have shortcut key: {0}", key));
			}
		}

		public virtual string Key
		{
			get { return key; }
		}

		public virtual string Caption
		{
			get { return caption; }
		}

		public virtual System.Drawing.Image Image
		{
			get { return image; }
		}

		public virtual bool MenuBeginGroup
		{
			get { return menuBeginGroup; }
			set { menuBeginGroup = value; }
		}

		public virtual bool ToolbarBeginGroup
		{
			get { return toolbarBeginGroup; }
			set { toolbarBeginGroup = value; }
		}

		public string Tooltip
		{
			get { return tooltip; }
			set { tooltip = value; }
		}

		public bool Visible
		{
			get { return visible; }
			set
			{
				// The old value is kept so the event fires only on a real change: setting true
				// when already true raises nothing.
				bool tempVisible = visible;
				visible = value;
				if (tempVisible != visible)
				{
					OnVisibleChanged();
				}
			}
		}

		public bool Enabled {
			get { return enabled; }
			set
			{
				bool tempEnabled = enabled;
				enabled = value;
				if (tempEnabled != enabled)
				{
					OnEnabledChanged();
				}
			}
		}

		public Shortcut Shortcut
		{
			get { return shortcut; }
			set { shortcut = value; }
		}

		/// <summary>
		/// Copies the delegate to a local before the null test, then invokes it with
		/// EventArgs.Empty.
		/// </summary>
		private void DoEventHandler(object sender, EventHandler eventHandler)
		{
			EventHandler ce = eventHandler;
			if (ce != null)
				ce(sender, EventArgs.Empty);
		}
		public virtual void OnClick(object sender)
		{
			return;
		}

		public virtual void OnDoubleClick(object sender)
		{
			return;
		}

		/// <summary>
		/// Returning true would cancel activation; derived overrides combine this false with their
		/// responder's answer.
		/// </summary>
		public virtual bool OnBeforeActivate(object sender)
		{
			return false;
		}

		public virtual void OnAfterActivate(object sender)
		{
			return;
		}

		protected virtual void OnVisibleChanged()
		{
			DoEventHandler(this, VisibleChanged);
		}

		protected virtual void OnEnabledChanged()
		{
			DoEventHandler(this, EnabledChanged);
		}

		public event System.EventHandler VisibleChanged;
		public event System.EventHandler EnabledChanged;
	}
}
