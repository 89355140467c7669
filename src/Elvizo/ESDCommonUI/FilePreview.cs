/*
 * Previews the records of a data source inside a user control. Setting DataSource picks a file
 * type, then builds a matching reader and preview grid: delimited, database, or fixed-width for
 * any other type. It reads the records and switches between the grid and a message label depending
 * on whether any rows came back. Initialize should run before DataSource is set, because each
 * reader is constructed with the stored plug-in context. Read failures are logged rather than
 * thrown and show the no-data message, and column selections in the grid are re-raised through
 * ColumnSelected.
 */
namespace Elvizo.ESDCommonUI
{
    using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview;
using log4net;
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;

    public class FilePreview : Elvizo.IXNEDEX.Controls.UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FilePreview));

        /// <summary>
        /// Shown when a read returns no rows or fails; the NoDataMessage property can replace it.
        /// </summary>
        private string noDataMessage = Properties.Resources.NoDataMessage;
        /// <summary>
        /// Holds the message of the last exception caught by ReadData; only the database path
        /// clears it and appends it to the label.
        /// </summary>
        private string exceptionMessage = "";

        private Elvizo.IXNEDEX.Controls.PreviewControl previewControl;
        /// <summary>
        /// Replaced at the end of every ReadData, even after a failed read.
        /// </summary>
        private PreviewData previewData;
        private IPreviewDataReader dataReader;
        private FileType fileType;
        private bool isFileLocal;
        private IPlugInContext pluginContext;
        private DataSourceReaderConfiguration dataSource;
        private bool readOnly;
        private TextEditor messageLabel;


        private Container components = null;

        public FilePreview()
        {
            this.InitializeComponent();
        }

        public void Initialize(IPlugInContext pluginContext)
        {
            this.pluginContext = pluginContext;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FilePreview));
            this.messageLabel = new TextEditor();
            ((ISupportInitialize)(this.messageLabel)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.messageLabel, "messageLabel");
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.ReadOnly = true;
            this.messageLabel.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.messageLabel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // FilePreview
            // 
            this.Controls.Add(this.messageLabel);
            this.Name = "FilePreview";
            resources.ApplyResources(this, "$this");
            ((ISupportInitialize)(this.messageLabel)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Properties
        public DataSourceReaderConfiguration DataSource
        {
            get { return this.dataSource; }
            set
            {
                // A null value hides any existing grid but keeps the previous data source, so the
                // getter still returns the old one.
                if (value != null)
                {
                    this.dataSource = value;
                    this.fileType = MetadataFileType.GetFileType(this.dataSource);
                    this.CreatePreviewControl();
                }
                else
                {
                    if (this.previewControl != null)
                    {
                        this.HidePreviewControl();
                    }
                }
            }
        }

        /// <summary>
        /// Stored so that grids built later pick it up in SetControlProperties.
        /// </summary>
        public bool ReadOnly
        {
            get { return this.readOnly; }
            set
            {
                this.readOnly = value;
                if (this.previewControl != null)
                {
                    this.previewControl.ReadOnly = value;
                }
            }
        }

        public string NoDataMessage
        {
            get { return this.noDataMessage; }
            set { this.noDataMessage = value; }
        }
        #endregion



        #region Event Handlers ****************************************************

        public delegate void ColumnSelectedEventHandler(Object sender, RecordPreviewEventArg e);

        // Define events
        public event ColumnSelectedEventHandler ColumnSelected;
        #endregion

        /// <summary>
        /// Ignored when no grid exists or the grid is hidden.
        /// </summary>
        public void SelectColumn(PreviewColumn column)
        {
            if (this.previewControl != null && this.previewControl.Visible)
            {
                this.previewControl.SelectColumn(column);
            }
        }

        protected void OnColumnSelected(RecordPreviewEventArg e)
        {
            if (ColumnSelected != null)
            {
                this.ColumnSelected(this, e);
            }
        }

        /// <summary>
        /// The old grid is removed and disposed before a new one is built, and previewData is reset
        /// so the fixed path, which sets properties before reading, does not hand old rows to the
        /// new grid.
        /// </summary>
        private void CreatePreviewControl()
        {
            if (this.previewControl != null)
            {
                this.Controls.Remove(this.previewControl);
                this.previewControl.Dispose();
                this.previewData = new PreviewData();
            }
            // Any file type other than Delimited or Database falls through to the fixed-width
            // preview.
            switch (this.fileType)
            {
                case FileType.Delimited:
                    this.CreateDelimitedControl();
                    break;
                case FileType.Database:
                    this.CreateDatabaseControl();
                    break;
                default:
                    this.CreateFixedControl();
                    break;
            }
        }

        private void CreateDelimitedControl()
        {
            this.dataReader = new PreviewDelimitedDataReader(this.isFileLocal, this.pluginContext);
            this.dataReader.DataSource = this.dataSource;
            this.previewControl = new DelimitedRecordPreview();
            // Reading happens before SetControlProperties, which always hides the grid, so
            // visibility has to be decided again from the record count below.
            this.ReadData();
            this.SetControlProperties();

            if (this.previewData.PreviewRecords.Count > 0)
            {
                this.ShowPreviewControl();
            }
            else
            {
                this.HidePreviewControl();
            }
        }

        private void CreateDatabaseControl()
        {
            this.dataReader = new PreviewDbDataReader(this.pluginContext);
            this.dataReader.DataSource = this.dataSource;
            this.previewControl = new DelimitedRecordPreview();
            
            // Cleared so that an error from an earlier database read is not appended to this one's
            // message.
            exceptionMessage = "";
            this.ReadData();
            this.SetControlProperties();

            if (this.previewData.PreviewRecords.Count > 0)
            {
                this.ShowPreviewControl();
            }
            else
            {
                this.HidePreviewControl();
                // For example, a failed connection shows the no-data text, a newline, then the
                // exception's message; an empty result shows only the no-data text.
                this.messageLabel.Text = string.IsNullOrEmpty(exceptionMessage) ? this.noDataMessage : this.noDataMessage + "\n" + exceptionMessage;
            }
        }

        private void CreateFixedControl()
        {
            this.dataReader = new PreviewFixDataReader(this.isFileLocal, this.pluginContext);
            this.dataReader.DataSource = this.dataSource;
            this.previewControl = new FixedRecordPreview(0);
            // Properties are set before reading here, so the Show or Hide call inside ReadData
            // decides the final visibility and no exception text is appended.
            this.SetControlProperties();
            this.ReadData();
        }

        private void ShowPreviewControl()
        {
            this.previewControl.Visible = true;
            this.messageLabel.Visible = false;
            // Cleared so that old message text is not left behind in the hidden label.
            this.messageLabel.Text = "";
        }

        private void HidePreviewControl()
        {
            // The label keeps whatever text it already had.
            this.previewControl.Visible = false;
            this.messageLabel.Visible = true;
        }

        /// <summary>
        /// Shows the resource label text but leaves the grid's visibility unchanged.
        /// </summary>
        public void ResetViewer()
        {
            this.messageLabel.Text = Properties.Resources.PreviewBoxLabel;
            this.messageLabel.Visible = true;
        }

        /// <summary>
        /// Reads into a fresh PreviewData. The grid gets that data and is shown only when at least
        /// one record comes back; otherwise it is hidden. Every exception is caught, so the field
        /// assignment and cursor reset at the end always run.
        /// </summary>
        private void ReadData()
        {
            PreviewData previewData = new PreviewData();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                this.dataReader.Read(previewData);
                if (previewData.PreviewRecords.Count > 0)
                {
                    this.previewControl.PreviewData = previewData;
                    this.ShowPreviewControl();
                }
                else
                {
                    this.HidePreviewControl();
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                this.exceptionMessage = ex.Message;
                this.messageLabel.Text = this.noDataMessage;
                this.messageLabel.Visible = true;
                // The grid can be null if the first read ever made fails.
                if (this.previewControl != null)
                {
                    this.previewControl.Visible = false;
                }
            }
            // Kept even when empty or after a failure, so the record-count checks in the callers
            // see what this read produced.
            this.previewData = previewData;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Docks the new grid to fill the control, subscribes to its selection event, and adds it
        /// hidden; callers decide when to show it.
        /// </summary>
        private void SetControlProperties()
        {
            this.previewControl.Location = new Point(0, 0);
            this.previewControl.Size = this.Size;
            this.previewControl.Dock = DockStyle.Fill;

            this.previewControl.ColumnSelected += new Elvizo.IXNEDEX.Controls.ColumnSelectedEventHandler(previewControl_ColumnSelected);
            this.previewControl.Font = new Font("Tahoma", 8);
            this.previewControl.ReadOnly = this.readOnly;
            this.previewControl.PreviewData = this.previewData;
            this.previewControl.Visible = false;
            this.Controls.Add(this.previewControl);
        }

        /// <summary>
        /// Relays the grid's selection to this control's own subscribers.
        /// </summary>
        private void previewControl_ColumnSelected(object sender, RecordPreviewEventArg e)
        {
            this.OnColumnSelected(e);
        }
    }
}
