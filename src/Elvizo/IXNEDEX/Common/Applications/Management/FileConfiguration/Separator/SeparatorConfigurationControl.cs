using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Elvizo.IXNEDEX.Common.Applications.Management.Properties;
using Elvizo.IXNEDEX.Utilities;

namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator
{
	/// <summary>
	/// SeparatorConfigurationControl allows a user to
	/// manage ESD Separator definitions.
	/// </summary>
	public partial class SeparatorConfigurationControl : UserControl
	{
		#region -  Member Variables  -

		private string separator;
		private Process charMapProcess;
		private bool allowMultiCharRecordSeparator;
		
		/// <summary>
		/// A MaxLength of zero means no length limit on a WinForms TextBox.
		/// </summary>
		private const int TextBoxMaxLengthUnlimited = 0;

		#endregion -  Member Variables  -

		#region -  Constructor(s)/Initialization  -


		/// <summary>
		/// Constructor for the ESD Separator Configuration.
		/// </summary>
		public SeparatorConfigurationControl()
		{
			InitializeComponent();
			Initialize();
		}

		private void Initialize()
		{
			// The separator and description boxes use the Unicode font so that characters outside
			// the default font still render.
			textBoxSeparator.Font = SeparatorConstants.UnicodeFont;
			textBoxDescription.Font = SeparatorConstants.UnicodeFont;
		}

		#endregion -  Constructor(s)/Initialization  -

		#region -  Properties/Indexers  -

		/// <summary>
		/// The Separator value.
		/// </summary>
		public string Separator
		{
			get { return separator; }
		}

		/// <summary>
		/// The description.
		/// </summary>
		public string Description
		{
			get { return textBoxDescription.Text; }
		}

		/// <summary>
		/// Flag that indicates whether a multi-character record separator is to be
		/// allowed in the user interface.
		/// </summary>
		public bool AllowMultiCharRecordSeparator
		{
			set { allowMultiCharRecordSeparator = value; }
		}

		#endregion -  Properties/Indexers  -

		#region -  Methods  -

		public bool IsValid()
		{
			// The separator is valid when it is non-empty; a null value counts as empty. The
			// description is not checked.
			return IsNonEmpty(separator);
		}

		public void PrepareToAdd()
		{
			// If this config form is for multi-char record separators, remove the MaxLength constraint 
			// on the Separator TextBox.
			if (allowMultiCharRecordSeparator)
			{
				// The limit is only lifted, never restored here, so a later add on the same
				// instance keeps the unlimited length.
				textBoxSeparator.MaxLength = TextBoxMaxLengthUnlimited;
			}

			// Enable editing of the textboxes in order for the user to enter a new Separator.
			textBoxSeparator.Enabled = true;
			textBoxCode.Enabled = true;

			// Clear prior values
			textBoxSeparator.Clear();
			textBoxCode.Clear();
			textBoxDescription.Clear();
		}

		/// <summary>
		/// The separator and code boxes are locked below because changing the separator would need
		/// a new database key.
		/// </summary>
		public void PrepareToModify(Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator.Separator existingSeparator)
		{
			// Populate the fields with the existing Separator values.
			textBoxSeparator.Text = existingSeparator.UnicodeValues;
			textBoxCode.Text = existingSeparator.UnicodeValuesHex;
			textBoxDescription.Text = existingSeparator.Description;

			// Disable editing of the textboxes since editing the Separator would require a new database key to be created.
			textBoxSeparator.Enabled = false;
			textBoxCode.Enabled = false;
		}

		public void Close()
		{
			// CloseMainWindow only asks the window to close. The reference is cleared only when
			// the process is still running; if it has already exited, the stale reference stays
			// until the next launch replaces it.
			if ((charMapProcess != null) && (!charMapProcess.HasExited))
			{
				charMapProcess.CloseMainWindow();
				charMapProcess = null;
			}
		}

		private bool IsNonEmpty(string value)
		{
			return ((value != null) && (value.Length > 0));
		}

		#endregion -  Methods  -

		#region -  Event Handlers  -

		private void textBoxSeparator_TextChanged(object sender, System.EventArgs e)
		{
			// Every edit to the separator box, including the ones made programmatically by the
			// Leave handlers and the drag-drop handler, updates the backing field read by
			// Separator and IsValid.
			separator = textBoxSeparator.Text;
		}

		private void textBoxCode_TextChanged(object sender, EventArgs e)
		{

		}

		private void buttonCharacterMap_Click(object sender, EventArgs e)
		{
			// A new character map is started when none has been launched yet or the last one has
			// exited, so at most one tracked instance runs at a time.
			bool launchCharMap = true;

			// If character map is already running, do not launch another one.
			if (charMapProcess != null)
			{
				// Check if the process has exited.
				if (!charMapProcess.HasExited)
				{
					launchCharMap = false;
				}
			}
			if (launchCharMap)
			{
				// Save the process handle.
				charMapProcess = System.Diagnostics.Process.Start("charmap.exe");				
			}
		}

		/// <summary>
		/// The code box wins when it holds text. A valid hex code replaces the separator, and then
		/// the code is always rewritten from the separator, so invalid hex reverts to the current
		/// separator's code.
		/// </summary>
		private void textBoxCode_Leave(object sender, EventArgs e)
		{
			if (IsNonEmpty(textBoxCode.Text))
			{
				if (Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator.Separator.IsHexValid(textBoxCode.Text))
				{
					textBoxSeparator.Text = Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator.Separator.GetStringFromHex(textBoxCode.Text);
				}
				// This also normalises a valid code to whatever format GetHex produces.
				textBoxCode.Text = Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator.Separator.GetHex(textBoxSeparator.Text);
			}
			else if (IsNonEmpty(textBoxSeparator.Text))
			{
				textBoxCode.Text = Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator.Separator.GetHex(textBoxSeparator.Text);
			}

		}

		/// <summary>
		/// Leaving the separator box keeps the code box in step with it, and an empty separator
		/// clears the code.
		/// </summary>
		private void textBoxSeparator_Leave(object sender, EventArgs e)
		{
			if (IsNonEmpty(textBoxSeparator.Text))
			{
				textBoxCode.Text = Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator.Separator.GetHex(textBoxSeparator.Text);
			}
			else
			{
				textBoxCode.Text = string.Empty;
			}
		}

		private void textBoxSeparator_DragDrop(object sender, DragEventArgs e)
		{
			// See if the data is a string of characters.
			string tempString = (string)e.Data.GetData(DataFormats.UnicodeText);

			if (tempString != null && tempString.Length > 0)
			{
				// Only the first UTF-16 char of the dropped text is kept, even when
				// multi-character record separators are allowed.
				textBoxSeparator.Text = tempString.Substring(0, 1);
				textBoxSeparator.Focus();
			}
		}

		private void textBoxSeparator_DragEnter(object sender, DragEventArgs e)
		{
			// Check that the type of data to be dragged and the drag source
			// will be allowed by the drop target.
			if (e.Data.GetDataPresent(DataFormats.UnicodeText, false) == true)
			{
				// Set the effect to Copy to indicate drop is allowed.
				e.Effect = DragDropEffects.Copy;
			}
		}

		#endregion -  Event Handlers  -

		#region - cleanup -

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// The handlers wired in InitializeComponent are detached here; textBoxCode_TextChanged
			// is removed too even though the designer never attaches it.
			this.textBoxSeparator.DragDrop -= new System.Windows.Forms.DragEventHandler(this.textBoxSeparator_DragDrop);
			this.textBoxSeparator.Leave -= new System.EventHandler(this.textBoxSeparator_Leave);
			this.textBoxSeparator.DragEnter -= new System.Windows.Forms.DragEventHandler(this.textBoxSeparator_DragEnter);
			this.textBoxSeparator.TextChanged -= new System.EventHandler(this.textBoxSeparator_TextChanged);
			this.textBoxCode.Leave -= new System.EventHandler(this.textBoxCode_Leave);
			this.textBoxCode.TextChanged -= new System.EventHandler(this.textBoxCode_TextChanged);
			this.buttonCharacterMap.Click -= new System.EventHandler(this.buttonCharacterMap_Click);

			base.Dispose(disposing);
		}

		#endregion
	}

}
