// Stand-in for the stage plug-ins that the server installs: the delimited file source, which previews its file through the host's file preview, and the "Pick Field Path" transform, which picks a field path with the host's field path control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.System;
using Elvizo.IXNEDEX.Utilities;
using EditorButton = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.EditorButton;
using EditorButtons = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.EditorButtons;
using EditorResult = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.EditorResult;
using Field = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base.Field;

namespace Elvizo.IXNEDEX.PlugIns.Stages
{
    /// <summary>
    /// The settings text is &lt;delimited-file file delimiter header&gt;: a file of the default file
    /// server, the delimiter of its values and whether its first row names the fields (else they
    /// are Field1, Field2, …); null until configured. All fields are strings.
    /// </summary>
    public class DelimitedFileSourceModel : BaseModel, IStageSettings, IDynamicMetadata, IConsumableMetadata
    {
        public string FilePath { get; private set; }

        public string Delimiter { get; private set; } = ",";

        public bool Header { get; private set; } = true;

        public string Settings
        {
            get
            {
                return FilePath == null ? null : new XElement("delimited-file", new XAttribute("file", FilePath), new XAttribute("delimiter", Delimiter), new XAttribute("header", Header)).ToString();
            }
            set
            {
                XElement settings = string.IsNullOrEmpty(value) ? null : XElement.Parse(value);
                FilePath = settings == null ? null : (string)settings.Attribute("file");
                Delimiter = settings == null ? "," : (string)settings.Attribute("delimiter") ?? ",";
                Header = settings == null || ((bool?)settings.Attribute("header") ?? true);
            }
        }

        public bool ConsumeInput
        {
            get { return true; }
        }

        public void Store(string file, string delimiter, bool header)
        {
            FilePath = file ?? string.Empty;
            Delimiter = delimiter;
            Header = header;
        }

        public IList GetInputMetadata(int portIndex)
        {
            return null;
        }

        /// <summary>The first row's names, or Field1… as many as it has values; none while the file can't be read.</summary>
        public IList GetOutputMetadata(int portIndex)
        {
            var fields = new ArrayList();
            if (portIndex == 0 && !string.IsNullOrEmpty(FilePath))
            {
                try
                {
                    string[] first = ReadSampleRowsModel.ReadHeader(FilePath, Delimiter, false);
                    for (int i = 0; i < first.Length; i++)
                    {
                        fields.Add(new Field(Header ? first[i] : "Field" + (i + 1), new SimpleFieldType("string")));
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is ArgumentException)
                {
                }
            }
            return fields;
        }

        /// <summary>The file's reader configuration for the host's preview: comma, semicolon, pipe or tab as hex, double quotes as qualifier.</summary>
        public CSVStreamDataSourceReaderConfiguration ReaderConfiguration(string file, string delimiter, bool header)
        {
            return new CSVStreamDataSourceReaderConfiguration
            {
                Path = file,
                DelimiterAsHex = ((int)delimiter[0]).ToString("x2"),
                TextQualifierAsHex = "22",
                SkipFirstRow = header,
                Fields = new Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.Field[0]
            };
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>The file box, delimiter, header check box, Preview button and the host's file preview.</summary>
    public class DelimitedFileSourceControl : UserControl
    {
        public DelimitedFileSourceControl()
        {
            FileTextBox = new TextBox { Location = new Point(100, 8), Width = 300 };
            DelimiterComboBox = new ComboBox { Location = new Point(100, 40), Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
            HeaderCheckBox = new CheckBox { Text = "First row names the fields", AutoSize = true, Location = new Point(240, 42) };
            PreviewButton = new Button { Text = "Preview", Location = new Point(410, 6) };
            Preview = new FilePreview { Location = new Point(8, 76), Size = new Size(480, 220), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "File", AutoSize = true, Location = new Point(8, 11) }, FileTextBox, PreviewButton,
                new Label { Text = "Delimiter", AutoSize = true, Location = new Point(8, 43) }, DelimiterComboBox, HeaderCheckBox, Preview
            });
            Size = new Size(500, 310);
        }

        public TextBox FileTextBox { get; private set; }

        public ComboBox DelimiterComboBox { get; private set; }

        public CheckBox HeaderCheckBox { get; private set; }

        public Button PreviewButton { get; private set; }

        public FilePreview Preview { get; private set; }
    }

    /// <summary>Edits the file, its delimiter and header row; Preview shows the file's first records as the delimiter splits them.</summary>
    public class DelimitedFileSourceView : BaseView, IValidate
    {
        private static readonly string[] delimiterNames = { "Comma", "Semicolon", "Pipe", "Tab" };
        private static readonly string[] delimiters = { ",", ";", "|", "\t" };
        private DelimitedFileSourceControl control;

        public override Control Control
        {
            get { return EditControl; }
        }

        private DelimitedFileSourceModel SourceModel
        {
            get { return (DelimitedFileSourceModel)Model; }
        }

        private DelimitedFileSourceControl EditControl
        {
            get
            {
                if (control == null)
                {
                    control = new DelimitedFileSourceControl();
                    control.DelimiterComboBox.Items.AddRange(delimiterNames);
                    control.Preview.Initialize(Context);
                    control.PreviewButton.Click += (s, e) => ShowPreview();
                    control.FileTextBox.TextChanged += OnContentChanged;
                    control.DelimiterComboBox.SelectedIndexChanged += OnContentChanged;
                    control.HeaderCheckBox.CheckedChanged += OnContentChanged;
                }
                return control;
            }
        }

        private string SelectedDelimiter
        {
            get { return EditControl.DelimiterComboBox.SelectedIndex < 0 ? "," : delimiters[EditControl.DelimiterComboBox.SelectedIndex]; }
        }

        /// <summary>The file's first records, split by the chosen delimiter.</summary>
        public void ShowPreview()
        {
            string file = EditControl.FileTextBox.Text.Trim();
            if (file.Length > 0)
            {
                EditControl.Preview.DataSource = SourceModel.ReaderConfiguration(file, SelectedDelimiter, EditControl.HeaderCheckBox.Checked);
            }
        }

        protected override void OnLoadFromModel()
        {
            EditControl.FileTextBox.Text = SourceModel.FilePath ?? string.Empty;
            EditControl.DelimiterComboBox.SelectedIndex = Math.Max(0, Array.IndexOf(delimiters, SourceModel.Delimiter));
            EditControl.HeaderCheckBox.Checked = SourceModel.Header;
        }

        protected override void OnStoreToModel()
        {
            SourceModel.Store(EditControl.FileTextBox.Text.Trim(), SelectedDelimiter, EditControl.HeaderCheckBox.Checked);
        }

        public IValidationResult Validate()
        {
            var result = new ValidationResult();
            if (EditControl.FileTextBox.Text.Trim().Length == 0)
            {
                result.Messages.Add("Enter the file to read.");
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

    /// <summary>
    /// The settings text is &lt;pick-field-path path&gt;: the path ("A/B") of a field among the
    /// fields that come in, null until one is picked. The rows leave with that field alone.
    /// </summary>
    public class PickFieldPathModel : BaseModel, IStageSettings, IDynamicMetadata, IConsumableMetadata, IStageCompatibility
    {
        public string Path { get; set; }

        /// <summary>The stage in its dataflow, set by the host.</summary>
        public IDataflowNode DataflowNode { get; set; }

        public string Settings
        {
            get { return Path == null ? null : new XElement("pick-field-path", new XAttribute("path", Path)).ToString(); }
            set { Path = string.IsNullOrEmpty(value) ? null : (string)XElement.Parse(value).Attribute("path"); }
        }

        /// <summary>The fields that come into the input port.</summary>
        public List<IField> InputFields
        {
            get
            {
                if (DataflowNode == null || DataflowNode.InputPorts == null || DataflowNode.InputPorts.Length == 0)
                {
                    return new List<IField>();
                }
                return (DataflowNode.GetInputFields(DataflowNode.InputPorts[0].ID) ?? new ArrayList()).OfType<IField>().ToList();
            }
        }

        /// <summary>The output gives the picked field alone, not the fields that come in.</summary>
        public bool ConsumeInput
        {
            get { return true; }
        }

        public IList GetInputMetadata(int portIndex)
        {
            return null;
        }

        /// <summary>The field that comes in at the path, as a run gives it; no field while no path is picked.</summary>
        public IList GetOutputMetadata(int portIndex)
        {
            var fields = new ArrayList();
            IField picked = string.IsNullOrEmpty(Path) ? null : InputFields.FirstOrDefault(f => f.Name == Path);
            if (picked != null)
            {
                fields.Add(new Field(picked));
            }
            return fields;
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>Shows the picked path; "Choose…" opens the host's field path control on the fields that come in.</summary>
    public class PickFieldPathView : BaseView, IValidate
    {
        private Panel panel;
        private TextBox pathBox;

        public override Control Control
        {
            get { return Build(); }
        }

        private Panel Build()
        {
            {
                if (panel == null)
                {
                    pathBox = new TextBox { Location = new Point(100, 8), Width = 220, ReadOnly = true };
                    var choose = new Button { Text = "Choose...", Location = new Point(330, 6) };
                    choose.Click += (s, e) => Choose(((PickFieldPathModel)Model).InputFields);
                    panel = new Panel { Size = new Size(420, 40) };
                    panel.Controls.AddRange(new Control[] { new Label { Text = "Field path", AutoSize = true, Location = new Point(8, 11) }, pathBox, choose });
                }
                return panel;
            }
        }

        /// <summary>The field path control on the fields in the editor dialog; OK takes the selected path. Gives the path, or null when cancelled.</summary>
        public string Choose(List<IField> fields)
        {
            IFieldSchemaPathControl pathControl = Context.GetInterface<IFieldFactory>().CreateFieldSchemaPathControl();
            pathControl.Initialize();
            pathControl.Add(fields);
            using (ICommonEditorDialog dialog = Context.GetInterface<IDialog>().CreateEditorDialog((Control)pathControl, "Field Path", EditorButtons.OKCancel, EditorButton.OK, EditorButton.Cancel))
            {
                // With the dialog set, selecting the current path leaves OK off until a node with a path is selected.
                pathControl.Dialog = dialog;
                pathControl.SelectedFieldPath = pathBox.Text;
                if (dialog.ShowDialog() != EditorResult.OK)
                {
                    return null;
                }
                pathBox.Text = pathControl.SelectedFieldPath;
                OnContentChanged(this, EventArgs.Empty);
                return pathBox.Text;
            }
        }

        protected override void OnLoadFromModel()
        {
            Build();
            pathBox.Text = ((PickFieldPathModel)Model).Path ?? string.Empty;
        }

        protected override void OnStoreToModel()
        {
            ((PickFieldPathModel)Model).Path = pathBox.Text;
        }

        public IValidationResult Validate()
        {
            var result = new ValidationResult();
            if (string.IsNullOrEmpty(pathBox.Text))
            {
                result.Messages.Add("Choose a field path.");
            }
            return result;
        }
    }

    /// <summary>The document image with the stage's label.</summary>
    public class DelimitedFileSourceLocalizer : BaseLocalizer
    {
        public override Image Image
        {
            get { return ImageManager.GetImage("document.png"); }
        }

        public override string Label
        {
            get { return "Delimited File Source"; }
        }

        public override string Tooltip
        {
            get { return "Reads the rows of a delimited file of the file server"; }
        }
    }

    public class PickFieldPathLocalizer : BaseLocalizer
    {
        public override Image Image
        {
            get { return ImageManager.GetImage("element.png"); }
        }

        public override string Label
        {
            get { return "Pick Field Path"; }
        }

        public override string Tooltip
        {
            get { return "Picks the path of one of the fields that come in"; }
        }
    }
}
