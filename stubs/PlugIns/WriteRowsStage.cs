// Stand-in for the stage plug-ins that the server installs: the "Write Rows" sink, writing its rows to a file of the default file server.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.PlugIns.Activities;
using Elvizo.IXNEDEX.Utilities;

namespace Elvizo.IXNEDEX.PlugIns.Stages
{
    /// <summary>
    /// The settings text is &lt;write-rows file="…" /&gt;, the output file's path on the default
    /// file server; it stays null until the stage is configured. The input port takes whatever
    /// fields come to it; the stage has no output port.
    /// </summary>
    public class WriteRowsModel : BaseModel, IStageSettings, IDynamicMetadata, IConsumableMetadata
    {
        private string file;

        public string Settings
        {
            get
            {
                if (file == null)
                {
                    return null;
                }
                return new XElement("write-rows", new XAttribute("file", file)).ToString();
            }
            set
            {
                XElement settings = string.IsNullOrEmpty(value) ? null : XElement.Parse(value);
                file = settings == null ? null : (string)settings.Attribute("file");
            }
        }

        public string FilePath
        {
            get { return file; }
        }

        /// <summary>The rows end here.</summary>
        public bool ConsumeInput
        {
            get { return true; }
        }

        public void Store(string file)
        {
            this.file = file ?? string.Empty;
        }

        /// <summary>The input takes whatever fields come to it.</summary>
        public IList GetInputMetadata(int portIndex)
        {
            return null;
        }

        /// <summary>The stage has no output port.</summary>
        public IList GetOutputMetadata(int portIndex)
        {
            return null;
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>The file box of the write rows view.</summary>
    public class WriteRowsControl : UserControl
    {
        public WriteRowsControl()
        {
            Label fileLabel = new Label { Text = "Output file", AutoSize = true, Location = new Point(8, 11) };
            FileTextBox = new TextBox { Location = new Point(100, 8), Width = 240 };
            Controls.AddRange(new Control[] { fileLabel, FileTextBox });
            Size = new Size(360, 48);
        }

        public TextBox FileTextBox { get; private set; }
    }

    /// <summary>Edits the output file: a path within the file server, such as output/customers.csv.</summary>
    public class WriteRowsView : BaseView, IValidate
    {
        private WriteRowsControl control;
        private bool loading;

        public override Control Control
        {
            get { return EditControl; }
        }

        private WriteRowsControl EditControl
        {
            get
            {
                if (control == null)
                {
                    control = new WriteRowsControl();
                    control.FileTextBox.TextChanged += OnEdited;
                }
                return control;
            }
        }

        private WriteRowsModel SinkModel
        {
            get { return (WriteRowsModel)Model; }
        }

        protected override void OnLoadFromModel()
        {
            loading = true;
            EditControl.FileTextBox.Text = SinkModel.FilePath ?? string.Empty;
            loading = false;
        }

        /// <summary>Only the user's edits count as changes, not loading from the model.</summary>
        private void OnEdited(object sender, EventArgs e)
        {
            if (!loading)
            {
                OnContentChanged(sender, e);
            }
        }

        protected override void OnStoreToModel()
        {
            SinkModel.Store(EditControl.FileTextBox.Text.Trim());
        }

        protected override void OnReadOnlyChanged(object sender, EventArgs e)
        {
            IViewState viewState = sender as IViewState;
            if (viewState != null && control != null)
            {
                control.FileTextBox.ReadOnly = viewState.IsReadOnly;
            }
        }

        public IValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            string file = EditControl.FileTextBox.Text.Trim();
            string[] parts = file.Split('/');
            if (file.Length == 0)
            {
                result.Messages.Add("Enter the file to write.");
            }
            else if (file.StartsWith("/") || parts.Any(p => p.Length == 0 || p == "." || p == ".." || p.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
            {
                result.Messages.Add("Enter the file as a path within the file server, with '/' between its folders, such as output/customers.csv.");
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

    /// <summary>The document-out image with the label "Write Rows".</summary>
    public class WriteRowsLocalizer : BaseLocalizer
    {
        public override Image Image
        {
            get { return ImageManager.GetImage("document_out.png"); }
        }

        public override string Label
        {
            get { return "Write Rows"; }
        }

        public override string Tooltip
        {
            get { return "Writes the rows to a file of the file server"; }
        }
    }
}
