/*
 * Button with a checked state: setting Checked raises CheckedChanged only when the value flips,
 * while DisplayCheckmark is a plain flag with no event. ExplicitRedrawStateButton is raised only
 * through the protected OnExplicitRedrawStateButton, which is there for derived classes to call.
 */
using System;
using log4net;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Summary description for StateButton.
	/// </summary>
	public class StateButton : Button, IStateButton
	{
		private bool isChecked;
		private bool displayCheckMark;

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				// For example, with Checked false, setting true raises CheckedChanged once, and
				// setting true again raises nothing.
				bool tempIsChecked = isChecked;
				isChecked = value;
				if (tempIsChecked != isChecked)
				{
					OnCheckedChanged();
				}
			}
		}

		public bool DisplayCheckmark
		{
			get { return displayCheckMark; }
			set { displayCheckMark = value; }
		}

		public StateButton(IToolResponder toolResponder, string key) : this(toolResponder, key, key, null)
		{
		}
		public StateButton(IToolResponder toolResponder, string key, string caption) : this(toolResponder, key, caption, null)
		{
		}
		public StateButton(IToolResponder toolResponder, string key, string caption, System.Drawing.Image image) : base(toolResponder, key, caption, image)
		{
		}

		protected virtual void OnCheckedChanged()
		{
			EventHandler ce = CheckedChanged;
			if (ce != null)
				ce(this, EventArgs.Empty);
		}

		protected virtual void OnExplicitRedrawStateButton()
		{
			EventHandler ce = ExplicitRedrawStateButton;
			if (ce != null)
				ce(this, EventArgs.Empty);
		}

		public event EventHandler CheckedChanged;
		public event EventHandler ExplicitRedrawStateButton;
	}
}
