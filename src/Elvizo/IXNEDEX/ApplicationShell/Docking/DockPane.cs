/*
 * Describes one dockable pane: its key, caption, hosted control, image, initial dock side,
 * optional minimum size, and its visible and enabled flags. The constructors fix the key, caption
 * and initial dock, with the two-argument form using DockStyle.None. They also install a close
 * strategy whose CanClose always returns true. The Visible and Enabled setters raise their change
 * events only when the value actually changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Elvizo.IXNEDEX.Controls;

namespace Elvizo.IXNEDEX.ApplicationShell.Docking
{
	public class DockPane : IDockPane
	{
		// Protected Variables
		protected DockStyle initialDock;
		protected Control control;
		protected Image image;

		/// <summary>
		/// The MinimumSize setter sets this to true, and nothing in this class sets it back to
		/// false.
		/// </summary>
		public bool hasMinSize;
		protected Size minSize;
		private IDockCloseStrategy dockCloseStrategy;

		public DockPane(string key, string caption) : this( key, caption, DockStyle.None )
		{

		}

		public event EventHandler VisibleChanged;
		public event EventHandler EnabledChanged;

		protected string key = string.Empty;
		public string Key 
		{
			get { return key; }
		}
		protected string caption = string.Empty;
		public string Caption 
		{
			get { return caption; }
		}

		public Image Image
		{
			get{ return image; }
			set{ image = value; }
		}

		public Control Control
		{
			get { return control; }
			set { control = value; }
		}

		public DockStyle InitialDock
		{
			get { return initialDock; }
		}

		public bool HasMinimumSize
		{
			get	{ return hasMinSize; }
		}

		/// <summary>
		/// Assigning any size, even Size.Empty, turns HasMinimumSize on, so callers should check
		/// that flag before relying on this value.
		/// </summary>
		public Size MinimumSize
		{
			get { return minSize; }
			set 
			{
				minSize = value;
				hasMinSize = true;
			}
		}

		protected bool visible = true;
		public bool Visible 
		{
			get { return visible; }
			// Assigning the value it already has raises no VisibleChanged event, and Enabled
			// follows the same rule.
			set 
			{	
				bool oldValue = visible;
				visible = value;

				if (oldValue != visible)
				{
					OnVisibleChanged();
				}
			}
		}

		protected bool enabled = true;
		public bool Enabled 
		{
			get { return enabled; }
			set 
			{
				bool oldValue = enabled;
				enabled = value;

				if (oldValue != enabled)
				{
					OnEnabledChanged();
				}
			}
		}

		public bool IsTabGroup
		{
			get;
			set;
		}

		public DockPane(string key, string caption, DockStyle initialDock)
		{
			// Default these panes to not being tab hosts
			IsTabGroup = false;

			this.key = key;
			this.caption = caption;
			this.initialDock = initialDock;

			// Assign our default close strategy
			DockCloseStrategy = new DefaultDockCloseStrategy();
		}

		/// <summary>
		/// Calls the given handler with this pane as sender and EventArgs.Empty, and does nothing
		/// when there are no subscribers.
		/// </summary>
		private void DoEventHandler(EventHandler eventHandler)
		{
			if (eventHandler != null)
			{
				eventHandler(this, System.EventArgs.Empty);
			}
		}

		private void OnVisibleChanged()
		{
			DoEventHandler(this.VisibleChanged);
		}

		private void OnEnabledChanged()
		{
			DoEventHandler(this.EnabledChanged);
		}

		#region IDockPane Members

		public IDockCloseStrategy DockCloseStrategy
		{
			get { return dockCloseStrategy; }
			set { dockCloseStrategy = value; }
		}

		public virtual void Initialize()
		{
		}

		#endregion
	}
}
