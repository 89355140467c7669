using System.Windows.Forms;
using Elvizo.ESDCommonUI;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties
{
	/// <summary>The properties of a flow in the common editor dialog.</summary>
	public static class FlowPropertiesDialog
	{
		/// <summary>
		/// Shows the properties; a read-only flow's version can't be edited. OK keeps an edited
		/// version (true), Cancel puts the old one back.
		/// </summary>
		public static bool Edit(CommonEditorDialogFactory factory, IFlowProperties properties, bool readOnly)
		{
			string version = properties.Version;
			var viewer = new PropertiesViewer { ReadOnly = readOnly };
			viewer.Initialize(properties);
			using (CommonEditorDialog dialog = factory.CreateCommonEditorDialog(viewer, "Properties", readOnly ? EditorButtons.OK : EditorButtons.OKCancel))
			{
				if (dialog.ShowDialog() == DialogResult.OK && !readOnly)
				{
					return viewer.PropertiesChanged;
				}
			}
			properties.Version = version;
			return false;
		}
	}
}
