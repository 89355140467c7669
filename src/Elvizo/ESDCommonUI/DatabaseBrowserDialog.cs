/*
 * Themed dialog with no controls or logic of its own; its only setup applies the form's
 * resource-file settings between suspended and resumed layout.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.ESDCommonUI
{
	public class DatabaseBrowserDialog : Elvizo.IXNEDEX.Controls.ThemeForm
	{
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseBrowserDialog));
			this.SuspendLayout();
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "DatabaseBrowserDialog";
			this.ResumeLayout(false);
		}

		public DatabaseBrowserDialog()
		{
			InitializeComponent();
		}
	}
}
