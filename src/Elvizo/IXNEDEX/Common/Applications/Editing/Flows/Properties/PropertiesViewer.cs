/*
 * A WinForms user control that shows a flow's IFlowProperties in a table and lets the user edit
 * only the version text. Initialize must be called with the properties before any values appear;
 * it sets up the version row, fills the labels and may arm change tracking. Edits to the version
 * box are written straight back to the properties object and set PropertiesChanged. This happens
 * only once tracking is armed, either by Initialize on an already created control or by the Load
 * handler.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using log4net;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties
{
	public partial class PropertiesViewer : UserControl
	{
		public bool PropertiesChanged
		{
			get
			{
				return propertiesChanged;
			}
		}

		/// <summary>
		/// Read only in CheckVersionVisible, so it must be set before Initialize to take effect.
		/// </summary>
		public bool ReadOnly
		{
			set
			{
				readOnly = value;
			}
		}

		public PropertiesViewer()
		{
			InitializeComponent();

			// Captures the designer-set row height and control size so CheckVersionVisible can
			// restore them after the version row has been hidden.
			versionRowHeight = layoutPanel.RowStyles[0].Height;
			originalSize = Size;
		}

		public void Initialize(IFlowProperties flowProperties)
		{
			if (flowProperties == null)
			{
				throw new ArgumentNullException("flowProperties");
			}

			// Tracking is switched off while GetValues fills the version box, so that programmatic
			// text does not count as a user change.
			propertiesChanged = false;
			checkPropertiesChanged = false;

			this.properties = flowProperties;

			CheckVersionVisible();

			GetValues();

			// Before the control is created, OnLoad arms tracking later; after creation it is
			// armed here, but only if the version box is editable.
			if (Created)
			{
				checkPropertiesChanged = versionValue.Enabled;
			}
		}

		private void CheckVersionVisible()
		{
			versionLabel.Visible = properties.IsVersionAvailable;
			versionValue.Visible = properties.IsVersionAvailable;

			versionLabel.Enabled = properties.IsVersionAvailable;
			versionValue.Enabled = properties.IsVersionAvailable && !readOnly;
			versionValue.TabStop = properties.IsVersionAvailable;

			if (!properties.IsVersionAvailable)
			{
				layoutPanel.RowStyles[0].Height = 0;
				// Shrinks the control by a fixed 30 pixels to close the gap left by the hidden
				// row; showing the row again restores originalSize.
				Size = new System.Drawing.Size(originalSize.Width, originalSize.Height - 30);
			}
			else
			{
				layoutPanel.RowStyles[0].Height = versionRowHeight;
				Size = originalSize;
			}
		}

		private void GetValues()
		{
			if (properties.IsVersionAvailable)
			{
				versionValue.Text = properties.Version;
			}

			// Captures the current UI culture so it can be restored after the labels are filled.
			System.Globalization.CultureInfo originalCulture = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentUICulture.LCID);
			Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;

			createdByValue.Text = properties.CreatedBy;
			createdDateValue.Text = properties.CreatedDate.ToString();
			modifiedByValue.Text = properties.LastModifiedBy;
			modifiedDateValue.Text = properties.LastModifiedDate.ToString();

			Thread.CurrentThread.CurrentUICulture = originalCulture;
		}

		private void OnVersionValueTextChanged(object sender, EventArgs e)
		{
			// OnLoad can arm tracking before Initialize has supplied properties, so null is
			// checked here too.
			if (checkPropertiesChanged)
			{
				if (properties != null)
				{
					propertiesChanged = true;
					properties.Version = versionValue.Text;
				}
			}
		}

		/// <summary>
		/// Focuses and selects the version text, then arms tracking so that only later edits count
		/// as changes.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			if (versionValue.Enabled && versionValue.Visible)
			{
				versionValue.Focus();
				versionValue.SelectAll();

				checkPropertiesChanged = true;
			}
		}

		private IFlowProperties properties = null;

		private float versionRowHeight = 0;

		private static readonly ILog log = LogManager.GetLogger(typeof(PropertiesViewer));

		private System.Drawing.Size originalSize;
		private bool checkPropertiesChanged;

		private bool propertiesChanged;
		
		private bool readOnly;

	}
}
