using System;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Controls.Database
{
    /// <summary>
    /// This user control allows a user to configure the runtime settings of a database sink: how
    /// the records are written (insert, update, or insert or update), how many rows go into a
    /// commit and into a batch, and whether the table is truncated or dropped before writing.
    /// Some of these choices exclude each other; the Update..Error properties tell which.
    /// </summary>
    public class DatabaseSinkRuntimeControl : UserControl
    {
        #region Events

        /// <summary>
        /// Occurs when the user makes changes to the content inside of the control; setting the
        /// properties from code raises nothing.
        /// </summary>
        public event EventHandler ContentChanged;

        #endregion

        #region Fields

        /// <summary>
        /// The output modes, in the order of the radio buttons: OutputMode is the index.
        /// </summary>
        private const int INSERT = 0;
        private const int UPDATE = 1;
        private const int INSERT_OR_UPDATE = 2;

        private readonly System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        private readonly System.Windows.Forms.GroupBox outputModeGroupBox = new System.Windows.Forms.GroupBox();
        private readonly System.Windows.Forms.FlowLayoutPanel outputModePanel = new System.Windows.Forms.FlowLayoutPanel();
        private readonly System.Windows.Forms.RadioButton[] outputModeRadioButtons = new System.Windows.Forms.RadioButton[3];
        private readonly System.Windows.Forms.Label commitThresholdLabel = new System.Windows.Forms.Label();
        private readonly NumericEditor commitThresholdEditor = new NumericEditor();
        private readonly System.Windows.Forms.Label batchCountLabel = new System.Windows.Forms.Label();
        private readonly NumericEditor batchCountEditor = new NumericEditor();
        private readonly System.Windows.Forms.CheckBox truncateCheckBox = new System.Windows.Forms.CheckBox();
        private readonly System.Windows.Forms.CheckBox dropCheckBox = new System.Windows.Forms.CheckBox();
        private int outputMode = INSERT;
        private bool readOnly = false;
        private bool setting = false;

        #endregion

        #region Constructor

        public DatabaseSinkRuntimeControl()
        {
            string[] modeTexts = { "Insert", "Update", "Insert or update" };
            for (int i = 0; i < outputModeRadioButtons.Length; i++)
            {
                outputModeRadioButtons[i] = new System.Windows.Forms.RadioButton();
                outputModeRadioButtons[i].Text = modeTexts[i];
                outputModeRadioButtons[i].AutoSize = true;
                outputModeRadioButtons[i].Name = "outputModeRadioButton" + i;
                outputModeRadioButtons[i].CheckedChanged += new EventHandler(OutputModeRadioButton_CheckedChanged);
                outputModePanel.Controls.Add(outputModeRadioButtons[i]);
            }
            outputModeRadioButtons[INSERT].Checked = true;
            outputModePanel.Dock = DockStyle.Fill;
            outputModePanel.WrapContents = false;
            outputModeGroupBox.Text = "Output mode";
            outputModeGroupBox.Height = 46;
            outputModeGroupBox.Dock = DockStyle.Fill;
            outputModeGroupBox.Controls.Add(outputModePanel);

            commitThresholdLabel.Text = "Rows per commit:";
            commitThresholdLabel.AutoSize = true;
            commitThresholdLabel.Anchor = AnchorStyles.Left;
            SetUpCountEditor(commitThresholdEditor);

            batchCountLabel.Text = "Rows per batch:";
            batchCountLabel.AutoSize = true;
            batchCountLabel.Anchor = AnchorStyles.Left;
            SetUpCountEditor(batchCountEditor);

            truncateCheckBox.Text = "Truncate the table before writing";
            truncateCheckBox.AutoSize = true;
            truncateCheckBox.CheckedChanged += new EventHandler(Control_Changed);
            dropCheckBox.Text = "Drop the table before writing";
            dropCheckBox.AutoSize = true;
            dropCheckBox.CheckedChanged += new EventHandler(Control_Changed);

            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowCount = 5;
            for (int i = 0; i < tableLayoutPanel1.RowCount; i++)
            {
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            tableLayoutPanel1.Controls.Add(outputModeGroupBox, 0, 0);
            tableLayoutPanel1.SetColumnSpan(outputModeGroupBox, 2);
            tableLayoutPanel1.Controls.Add(commitThresholdLabel, 0, 1);
            tableLayoutPanel1.Controls.Add(commitThresholdEditor, 1, 1);
            tableLayoutPanel1.Controls.Add(batchCountLabel, 0, 2);
            tableLayoutPanel1.Controls.Add(batchCountEditor, 1, 2);
            tableLayoutPanel1.Controls.Add(truncateCheckBox, 0, 3);
            tableLayoutPanel1.SetColumnSpan(truncateCheckBox, 2);
            tableLayoutPanel1.Controls.Add(dropCheckBox, 0, 4);
            tableLayoutPanel1.SetColumnSpan(dropCheckBox, 2);
            tableLayoutPanel1.Dock = DockStyle.Fill;

            Controls.Add(tableLayoutPanel1);
            Size = new System.Drawing.Size(500, 160);
            Name = "DatabaseSinkRuntimeControl";
        }

        #endregion

        #region Properties

        /// <summary>
        /// How the records are written: 0 insert, 1 update, 2 insert or update.
        /// </summary>
        public int OutputMode
        {
            get { return outputMode; }
            set
            {
                setting = true;
                try
                {
                    outputMode = value;
                    for (int i = 0; i < outputModeRadioButtons.Length; i++)
                    {
                        outputModeRadioButtons[i].Checked = (i == value);
                    }
                }
                finally
                {
                    setting = false;
                }
            }
        }

        /// <summary>
        /// The number of rows written between two commits.
        /// </summary>
        public long BatchCommitThreshold
        {
            get { return Convert.ToInt64(commitThresholdEditor.Value); }
            set { SetEditorValue(commitThresholdEditor, value); }
        }

        /// <summary>
        /// The number of rows sent to the database in one batch.
        /// </summary>
        public int CommitBatchCount
        {
            get { return Convert.ToInt32(batchCountEditor.Value); }
            set { SetEditorValue(batchCountEditor, value); }
        }

        public bool Truncate
        {
            get { return truncateCheckBox.Checked; }
            set { SetChecked(truncateCheckBox, value); }
        }

        public bool Drop
        {
            get { return dropCheckBox.Checked; }
            set { SetChecked(dropCheckBox, value); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                tableLayoutPanel1.Enabled = !readOnly;
            }
        }

        /// <summary>
        /// Updating rows of a table that is emptied first finds nothing to update.
        /// </summary>
        public bool UpdateTruncateError
        {
            get { return outputMode == UPDATE && Truncate; }
        }

        /// <summary>
        /// A dropped table has nothing left to truncate.
        /// </summary>
        public bool TruncateDropError
        {
            get { return Truncate && Drop; }
        }

        /// <summary>
        /// Updating rows of a table that is dropped first finds nothing to update.
        /// </summary>
        public bool UpdateDropError
        {
            get { return outputMode == UPDATE && Drop; }
        }

        #endregion

        #region Methods

        private void SetUpCountEditor(NumericEditor editor)
        {
            editor.MinValue = 1;
            editor.MaxValue = int.MaxValue;
            editor.Value = 1;
            editor.Width = 100;
            editor.Anchor = AnchorStyles.Left;
            editor.ValueChanged += new EventHandler(Control_Changed);
        }

        private void SetEditorValue(NumericEditor editor, long value)
        {
            setting = true;
            try
            {
                editor.Value = value;
            }
            finally
            {
                setting = false;
            }
        }

        private void SetChecked(System.Windows.Forms.CheckBox checkBox, bool value)
        {
            setting = true;
            try
            {
                checkBox.Checked = value;
            }
            finally
            {
                setting = false;
            }
        }

        private void OnContentChanged()
        {
            if (!setting && ContentChanged != null)
            {
                ContentChanged(this, EventArgs.Empty);
            }
        }

        private void Control_Changed(object sender, EventArgs e)
        {
            OnContentChanged();
        }

        /// <summary>
        /// Only the button being checked reports, so one choice raises one ContentChanged.
        /// </summary>
        private void OutputModeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.RadioButton button = (System.Windows.Forms.RadioButton)sender;
            if (button.Checked)
            {
                if (!setting)
                {
                    outputMode = Array.IndexOf(outputModeRadioButtons, button);
                }
                OnContentChanged();
            }
        }

        #endregion
    }
}
