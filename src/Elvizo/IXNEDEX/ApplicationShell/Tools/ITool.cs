/*
 * Contract for a shell tool: identity and display data, grouping flags for menus and toolbars, and
 * settable visibility, enabled state and tooltip with change events. It also has click,
 * double-click and activation callbacks.
 */
using System;
using System.Drawing;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Summary description for IToolItem.
	/// </summary>
	public interface ITool
    {
        // Events
        event EventHandler VisibleChanged;
        event EventHandler EnabledChanged;

        string Key { get; }
        string Caption { get; }
        Image Image { get; }
        bool MenuBeginGroup { get; }
        bool ToolbarBeginGroup { get; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        string Tooltip { get; set; }
        void OnClick( object sender );
        void OnDoubleClick( object sender );
        bool OnBeforeActivate( object sender );
        void OnAfterActivate( object sender );
	}
}
