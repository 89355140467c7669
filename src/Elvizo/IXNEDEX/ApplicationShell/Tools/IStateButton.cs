using System;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// This interface describes the tool that supports a state button tool.
	/// </summary>
    public interface IStateButton : ITool
	{
		/// <summary>
		/// This property describes the state of the button.
		/// </summary>
		bool Checked
		{ get; set; }

		/// <summary>
		/// Describes whether checkmark is being displayed.
		/// </summary>
		bool DisplayCheckmark
		{ get; set; }

		/// <summary>
		/// This event occurs when the Checked property of the
		/// tool changes.
		/// </summary>
		event EventHandler CheckedChanged;
	}
}
