/*
 * Component that saves a ThemeForm's normal-state bounds and window state when the form closes,
 * and restores them when it loads. It follows Move and Resize only while the form is in the Normal
 * state, so a maximized form still saves the size it returns to. Settings are stored under the
 * form's Name plus a suffix.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using log4net;

using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

namespace Elvizo.IXNEDEX.ApplicationShell
{
	/// <summary>
	/// Summary description for WindowStatePersister.
	/// </summary>
	public class WindowStatePersister : System.ComponentModel.Component
	{
		private readonly static ILog log = LogManager.GetLogger(typeof(WindowStatePersister));
		private ThemeForm parent;
		private int normalLeft, normalTop, normalWidth, normalHeight;
		private FormWindowState windowState;

		/// <summary>
		/// Each suffix starts with a space, so a form named MainForm stores "MainForm Left",
		/// "MainForm Top" and so on.
		/// </summary>
		private const string LEFT = " Left";
		private const string TOP = " Top";
		private const string WIDTH = " Width";
		private const string HEIGHT = " Height";
		private const string WINDOW_STATE = " WindowState";

		public WindowStatePersister(ThemeForm Parent)
		{
			if (Parent == null)
			{
				throw new ArgumentNullException("Parent");
			}

			parent = Parent;
			HockToParent();
			if (log.IsDebugEnabled)
			{
				log.Debug(String.Format("Created. Class: {0}, Parent: {1}", "WindowStatePersister", parent.Name));
			}
		}

		private void HockToParent()
		{
			parent.Closing += new System.ComponentModel.CancelEventHandler(OnClosing);
			parent.Resize += new System.EventHandler(OnResize);
			parent.Move += new System.EventHandler(OnMove);
			parent.Load += new System.EventHandler(OnLoad);

			// Seeds the size from the form as constructed; left and top stay 0 until a Move
			// happens in the Normal state.
			normalWidth = parent.Width;
			normalHeight = parent.Height;
		}

		#region WndProc
		private void OnResize(object sender, System.EventArgs e)
		{
			if (parent.WindowState == FormWindowState.Normal)
			{
				normalWidth = parent.Width;
				normalHeight = parent.Height;
			}
		}

		private void OnMove(object sender, System.EventArgs e)
		{
			if (parent.WindowState == FormWindowState.Normal)
			{
				normalLeft = parent.Left;
				normalTop = parent.Top;
			}
			// windowState is recorded only here, not in OnResize, and keeps its value from the
			// last Move.
			windowState = parent.WindowState;
		}
		private void OnClosing(object sender, CancelEventArgs e)
		{
			Settings.SaveSetting(parent.Name + LEFT, normalLeft);
			Settings.SaveSetting(parent.Name + TOP, normalTop);
			Settings.SaveSetting(parent.Name + WIDTH, normalWidth);
			Settings.SaveSetting(parent.Name + HEIGHT, normalHeight);

			// A minimized form is saved as Normal, so it never reopens minimized.
			if (windowState == FormWindowState.Minimized)
			{
				windowState = FormWindowState.Normal;
			}
			Settings.SaveSetting(parent.Name + WINDOW_STATE, (int)windowState);
		}
		private void OnLoad(object sender, System.EventArgs e)
		{
			// Each read falls back to the form's current value when nothing was saved.
			int left = Settings.LoadIntSetting(parent.Name + LEFT, parent.Left);
			int top = Settings.LoadIntSetting(parent.Name + TOP, parent.Top);
			int width = Settings.LoadIntSetting(parent.Name + WIDTH, parent.Width);
			int height = Settings.LoadIntSetting(parent.Name + HEIGHT, parent.Height);
			FormWindowState ws = (FormWindowState)Settings.LoadIntSetting(parent.Name + WINDOW_STATE, (int)parent.WindowState);

			// Bounds are applied before WindowState, so the restored normal bounds are what a
			// maximized form returns to.
			parent.Location = new Point(left, top);
			parent.Size = new Size(width, height);
			parent.WindowState = ws;
		}
		#endregion
	}
}
