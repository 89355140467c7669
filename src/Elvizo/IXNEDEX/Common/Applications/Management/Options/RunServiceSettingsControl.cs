/*
 * Edits three data-preview settings (maximum rows, field delimiter and timeout) and persists them
 * through Settings under the PREVIEW_* keys. The delimiter list comes from a SeparatorListAdapter
 * for field separators. Each combo item's value is the separator's hex string, and its display
 * text comes from Separator. The timeout is shown in seconds but exposed and stored in
 * milliseconds.
 */
namespace Elvizo.IXNEDEX.Common.Applications.Management.Options
{
    using System.Drawing;
    using System.Windows.Forms;

    using Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator;
    using Elvizo.IXNEDEX.Common.Applications.Management.Properties;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

    public partial class RunServiceSettingsControl : UserControl, IToolOptions
    {
        #region Fields

        /// <summary>
        /// This is null until InitializeDelimiterComboBoxItems runs. PopulateDelimiters and the
        /// manage button both dereference it.
        /// </summary>
        private SeparatorListAdapter delimiterAdapter;

        #endregion

        #region Constructors
        
        public RunServiceSettingsControl()
        {
            this.InitializeComponent();
            // This must run before anything sets PreviewDelimiter, because PopulateDelimiters uses
            // the adapter.
            this.InitializeDelimiterComboBoxItems();

            // Sixty seconds, which matches the 60 * 1000 ms default that LoadOptions uses.
            this.timeoutNumericEditor.Value = 60;

            this.Text = Resources.RunServiceSettings;
        }

        #endregion

        #region Public Properties

        public string PreviewDelimiter
        {
            get
            {
                // Returns the hex key stored as the item value, not the text the user sees.
                return (string)this.delimiterComboBox.Value;
            }

            set
            {
                // The loaded value is passed through Separator.ConvertOldSettingsToHex before the
                // list is rebuilt and selected.
                this.PopulateDelimiters(Separator.ConvertOldSettingsToHex(value));
            }
        }

        public int PreviewTimeout
        {
            get
            {
                // The editor holds seconds in the range 1 to 999999, so 90 becomes 90000 ms.
                return ((int)this.timeoutNumericEditor.Value) * 1000;
            }

            set
            {
                // Integer division drops the remainder, so 1500 ms shows as 1 second.
                this.timeoutNumericEditor.Value = value / 1000;
            }
        }

        public int PreviewMaxRows
        {
            get
            {
                return (int)maxRows.Value;
            }

            set
            {
                this.maxRows.Value = value;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Saves the option(s) settings
        /// </summary>
        public void SaveOptions()
        {
            Settings.SaveSetting(PREVIEW_MAXROWS, this.PreviewMaxRows);
            Settings.SaveSetting(PREVIEW_DELIMITER, this.PreviewDelimiter);
            Settings.SaveSetting(PREVIEW_TIMEOUT, this.PreviewTimeout);
        }

        /// <summary>
        /// Loads the option(s) settings
        /// </summary>
        public void LoadOptions()
        {
            // If no value is saved, this falls back to 5 rows and replaces the designer's initial
            // 100. The editor accepts 0 to 100.
            this.PreviewMaxRows = Settings.LoadIntSetting(PREVIEW_MAXROWS, PREVIEW_MAXROWS_DEFAULT);
            // The default is written in the same hex form that PopulateDelimiters uses for item
            // values.
            this.PreviewDelimiter = Settings.LoadSetting(PREVIEW_DELIMITER, ("002C"));
            this.PreviewTimeout = Settings.LoadIntSetting(PREVIEW_TIMEOUT, 60 * 1000);
        }

        #endregion

        #region Private methods

        private const int PREVIEW_MAXROWS_DEFAULT = 5;
        private const string PREVIEW_MAXROWS = "PREVIEW_MAXROWS";
        private const string PREVIEW_AUTOFILL = "PREVIEW_AUTOFILL";
        private const string PREVIEW_DELIMITER = "PREVIEW_DELIMITER";
        private const string PREVIEW_TIMEOUT = "PREVIEW_TIMEOUT";

        private void InitializeDelimiterComboBoxItems()
        {
            this.delimiterAdapter = new SeparatorListAdapter(SeparatorConstants.SeparatorType.FieldSeparator);
        }

        private void buttonManageDelimiter_Click(object sender, System.EventArgs e)
        {
            // After the dialog closes, the current selection is kept unless the adapter reports a
            // selected separator.
            this.delimiterAdapter.ShowDialog();

            string separatorValue = (string)this.delimiterComboBox.Value; // Current value

            if (this.delimiterAdapter.Selected != null)
            {
                separatorValue = this.delimiterAdapter.Selected.UnicodeValuesHex;
            }

            PopulateDelimiters(separatorValue);
        }

        private void PopulateDelimiters(string delimiterValue)
        {
            // Refreshing picks up separators added or changed in the dialog before the combo is
            // rebuilt.
            this.delimiterAdapter.Refresh();

            this.delimiterComboBox.Clear();

            this.delimiterComboBox.Font = SeparatorConstants.UnicodeFont;

            // An unknown value gets a custom entry first, so the assignment below still finds a
            // matching item.
            if (!this.delimiterAdapter.IsSeparatorAvailable(delimiterValue))
            {
                this.delimiterComboBox.AddItem(delimiterValue, Separator.GetCustom(delimiterValue));
            }

            foreach (Separator separator in this.delimiterAdapter.Separators)
            {
                this.delimiterComboBox.AddItem(separator.UnicodeValuesHex, separator.ToString());
            }

            this.delimiterComboBox.Value = delimiterValue;
        }

        #endregion
    }
}
