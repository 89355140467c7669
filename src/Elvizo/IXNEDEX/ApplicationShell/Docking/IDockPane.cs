using System;
using System.Windows.Forms;
using System.Drawing;
using Elvizo.IXNEDEX.Controls;

namespace Elvizo.IXNEDEX.ApplicationShell.Docking
{
	/// <summary>
	/// This interface provides all capability necessary for the dock pane to be 
	/// registered as a docking pane with the DockManager object.
	/// </summary>
	public interface IDockPane
	{
		// Events
		event System.EventHandler VisibleChanged;
		/// <summary>
		/// Implementations raise these only when the value changes, as DockPane does.
		/// </summary>
		event System.EventHandler EnabledChanged;

		string Key {get;}
		string Caption {get;}

		Control Control {get;set;}
		Image Image {get; set;}

		DockStyle InitialDock {get;}
		/// <summary>
		/// This stays false until MinimumSize has been set, so MinimumSize is meaningful only when
		/// it is true.
		/// </summary>
		bool HasMinimumSize {get;}
		Size MinimumSize {get;set;}

		bool Visible {get;set;}
		bool Enabled {get;set;}
		bool IsTabGroup {get;set;}

		IDockCloseStrategy DockCloseStrategy {get;set;}

		void Initialize();
	}
}
