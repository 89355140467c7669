// Stand-in for the stage plug-ins that the server installs: the "Read Sample Rows" source, reading a delimited file of the default file server or of the client's machine.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;
using Elvizo.IXNEDEX.PlugIns.Activities;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.Utilities;

namespace Elvizo.IXNEDEX.PlugIns.Stages
{
    /// <summary>
    /// The settings text is &lt;read-sample-rows file="…" delimiter="…" local="…" /&gt;, the file's
    /// path on the default file server, or with local="true" on the client's machine; it stays null
    /// until the stage is configured. The output port's fields are the names of the file's header
    /// row, all strings.
    /// </summary>
    public class ReadSampleRowsModel : BaseModel, IStageSettings, IDynamicMetadata, IConsumableMetadata
    {
        private string file;
        private string delimiter;
        private bool local;

        public string Settings
        {
            get
            {
                if (file == null)
                {
                    return null;
                }
                return new XElement("read-sample-rows", new XAttribute("file", file), new XAttribute("delimiter", Delimiter), local ? new XAttribute("local", true) : null).ToString();
            }
            set
            {
                XElement settings = string.IsNullOrEmpty(value) ? null : XElement.Parse(value);
                file = settings == null ? null : (string)settings.Attribute("file");
                delimiter = settings == null ? null : (string)settings.Attribute("delimiter");
                local = settings != null && (bool?)settings.Attribute("local") == true;
            }
        }

        public string FilePath
        {
            get { return file; }
        }

        /// <summary>Whether the file is on this machine rather than on the file server.</summary>
        public bool Local
        {
            get { return local; }
        }

        /// <summary>The delimiter of the file's values; a comma until another is set.</summary>
        public string Delimiter
        {
            get { return string.IsNullOrEmpty(delimiter) ? "," : delimiter; }
        }

        /// <summary>The output is made here, not taken from an input.</summary>
        public bool ConsumeInput
        {
            get { return true; }
        }

        public void Store(string file, string delimiter, bool local)
        {
            this.file = file ?? string.Empty;
            this.delimiter = delimiter;
            this.local = local;
        }

        /// <summary>The stage has no input port.</summary>
        public IList GetInputMetadata(int portIndex)
        {
            return null;
        }

        /// <summary>The header's fields; none while the file is unset or can't be read.</summary>
        public IList GetOutputMetadata(int portIndex)
        {
            ArrayList fields = new ArrayList();
            if (portIndex == 0 && !string.IsNullOrEmpty(file))
            {
                try
                {
                    foreach (string name in ReadHeader(file, Delimiter, local))
                    {
                        fields.Add(new Field(name, new SimpleFieldType("string")));
                    }
                }
                catch (IOException)
                {
                }
                catch (ArgumentException)
                {
                }
            }
            return fields;
        }

        /// <summary>The names of the first row of a file of the default file server or of this machine, trimmed and unquoted; none for an empty file.</summary>
        public static string[] ReadHeader(string file, string delimiter, bool local)
        {
            FileServerService service = FileServerServiceFactory.Instance.FileServerService;
            FileServerConnection server = local ? null : service.GetDefaultFileServerConnection();
            if (!local && server == null)
            {
                throw new IOException("The server has no default file server.");
            }
            using (StreamReader reader = new StreamReader(local ? File.OpenRead(file) : service.OpenFile(server.Name, file)))
            {
                string header = reader.ReadLine();
                if (header == null)
                {
                    return new string[0];
                }
                return header.Split(new[] { delimiter }, StringSplitOptions.None).Select(n => n.Trim().Trim('"')).ToArray();
            }
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>The file box, the delimiter list and the header's fields of the read sample rows view.</summary>
    public class ReadSampleRowsControl : UserControl
    {
        public ReadSampleRowsControl()
        {
            Label fileLabel = new Label { Text = "File", AutoSize = true, Location = new Point(8, 11) };
            FileTextBox = new TextBox { Location = new Point(100, 8), Width = 240 };
            Label delimiterLabel = new Label { Text = "Delimiter", AutoSize = true, Location = new Point(8, 43) };
            DelimiterComboBox = new ComboBox { Location = new Point(100, 40), Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
            Label fieldsLabel = new Label { Text = "Fields", AutoSize = true, Location = new Point(8, 75) };
            FieldsListBox = new ListBox { Location = new Point(100, 72), Size = new Size(240, 100), SelectionMode = SelectionMode.None };
            LocalCheckBox = new CheckBox { Text = "File on this computer", AutoSize = true, Location = new Point(100, 180) };
            Controls.AddRange(new Control[] { fileLabel, FileTextBox, delimiterLabel, DelimiterComboBox, fieldsLabel, FieldsListBox, LocalCheckBox });
            Size = new Size(360, 208);
        }

        public TextBox FileTextBox { get; private set; }

        public CheckBox LocalCheckBox { get; private set; }

        public ComboBox DelimiterComboBox { get; private set; }

        public ListBox FieldsListBox { get; private set; }
    }

    /// <summary>Edits the file and its delimiter and shows the header's fields; the file must be readable and its header must name each field once.</summary>
    public class ReadSampleRowsView : BaseView, IValidate
    {
        private static readonly string[] delimiterNames = { "Comma", "Semicolon", "Pipe", "Tab" };
        private static readonly string[] delimiters = { ",", ";", "|", "\t" };

        private ReadSampleRowsControl control;
        private bool loading;

        public override Control Control
        {
            get { return EditControl; }
        }

        private ReadSampleRowsControl EditControl
        {
            get
            {
                if (control == null)
                {
                    control = new ReadSampleRowsControl();
                    control.DelimiterComboBox.Items.AddRange(delimiterNames);
                    control.FileTextBox.TextChanged += OnEdited;
                    control.FileTextBox.Leave += OnFileLeave;
                    control.DelimiterComboBox.SelectedIndexChanged += OnEdited;
                    control.DelimiterComboBox.SelectedIndexChanged += OnFileLeave;
                    control.LocalCheckBox.CheckedChanged += OnEdited;
                    control.LocalCheckBox.CheckedChanged += OnFileLeave;
                }
                return control;
            }
        }

        private ReadSampleRowsModel SourceModel
        {
            get { return (ReadSampleRowsModel)Model; }
        }

        private string SelectedDelimiter
        {
            get { return EditControl.DelimiterComboBox.SelectedIndex < 0 ? null : delimiters[EditControl.DelimiterComboBox.SelectedIndex]; }
        }

        protected override void OnLoadFromModel()
        {
            loading = true;
            EditControl.FileTextBox.Text = SourceModel.FilePath ?? string.Empty;
            EditControl.DelimiterComboBox.SelectedIndex = Array.IndexOf(delimiters, SourceModel.Delimiter);
            EditControl.LocalCheckBox.Checked = SourceModel.Local;
            loading = false;
            ShowFields();
        }

        /// <summary>Only the user's edits count as changes, not loading from the model.</summary>
        private void OnEdited(object sender, EventArgs e)
        {
            if (!loading)
            {
                OnContentChanged(sender, e);
            }
        }

        private void OnFileLeave(object sender, EventArgs e)
        {
            if (!loading)
            {
                ShowFields();
            }
        }

        /// <summary>Lists the header's fields of the file as entered; nothing when it can't be read.</summary>
        private void ShowFields()
        {
            EditControl.FieldsListBox.Items.Clear();
            string file = EditControl.FileTextBox.Text.Trim();
            if (file.Length == 0 || SelectedDelimiter == null)
            {
                return;
            }
            try
            {
                EditControl.FieldsListBox.Items.AddRange(ReadSampleRowsModel.ReadHeader(file, SelectedDelimiter, EditControl.LocalCheckBox.Checked));
            }
            catch (IOException)
            {
            }
            catch (ArgumentException)
            {
            }
        }

        protected override void OnStoreToModel()
        {
            SourceModel.Store(EditControl.FileTextBox.Text.Trim(), SelectedDelimiter, EditControl.LocalCheckBox.Checked);
        }

        protected override void OnReadOnlyChanged(object sender, EventArgs e)
        {
            IViewState viewState = sender as IViewState;
            if (viewState != null && control != null)
            {
                control.FileTextBox.ReadOnly = viewState.IsReadOnly;
                control.DelimiterComboBox.Enabled = !viewState.IsReadOnly;
                control.LocalCheckBox.Enabled = !viewState.IsReadOnly;
            }
        }

        public IValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            string file = EditControl.FileTextBox.Text.Trim();
            if (file.Length == 0)
            {
                result.Messages.Add("Enter the file to read.");
            }
            if (SelectedDelimiter == null)
            {
                result.Messages.Add("Choose a delimiter.");
            }
            if (result.Messages.Count > 0)
            {
                return result;
            }
            string[] names;
            try
            {
                names = ReadSampleRowsModel.ReadHeader(file, SelectedDelimiter, EditControl.LocalCheckBox.Checked);
            }
            catch (Exception ex) when (ex is IOException || ex is ArgumentException)
            {
                result.Messages.Add("The file can't be read: " + ex.Message);
                return result;
            }
            if (names.Length == 0)
            {
                result.Messages.Add("The file has no header row.");
            }
            if (names.Any(n => n.Length == 0))
            {
                result.Messages.Add("The file's header has a field without a name.");
            }
            foreach (string name in names.Where(n => n.Length > 0).GroupBy(n => n).Where(g => g.Count() > 1).Select(g => g.Key))
            {
                result.Messages.Add("The file's header names the field '" + name + "' more than once.");
            }
            return result;
        }

        protected override void OnDispose()
        {
            if (control != null)
            {
                control.Dispose();
                control = null;
            }
        }
    }

    /// <summary>The document-in image with the label "Read Sample Rows".</summary>
    public class ReadSampleRowsLocalizer : BaseLocalizer
    {
        public override Image Image
        {
            get { return ImageManager.GetImage("document_into.png"); }
        }

        public override string Label
        {
            get { return "Read Sample Rows"; }
        }

        public override string Tooltip
        {
            get { return "Reads the rows of a delimited file of the file server"; }
        }
    }
}
