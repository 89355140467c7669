using System;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Describes the tool that supports a dynamib image.
	/// </summary>
	public interface IDynamicImageTool : ITool
	{
		/// <summary>
		/// Image property is notified.
		/// </summary>
		event EventHandler ImageChanged;
	}
}
