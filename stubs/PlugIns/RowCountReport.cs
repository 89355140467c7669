// Stand-in for the report plug-ins that the server installs: the "Row Count" report: its title setting, the view that edits it and its look on the canvas.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.PlugIns.Activities;
using Elvizo.IXNEDEX.Utilities;

namespace Elvizo.IXNEDEX.PlugIns.Reports
{
    /// <summary>
    /// The settings text is &lt;row-count-report title="…" /&gt;; it stays null until the report is
    /// configured. The host saves it as the report's settings.
    /// </summary>
    public class RowCountReportModel : BaseModel, IStageSettings
    {
        private string title;

        public string Settings
        {
            get
            {
                if (title == null)
                {
                    return null;
                }
                return new XElement("row-count-report", new XAttribute("title", title)).ToString();
            }
            set
            {
                XElement settings = string.IsNullOrEmpty(value) ? null : XElement.Parse(value);
                title = settings == null ? null : (string)settings.Attribute("title");
            }
        }

        /// <summary>The title the report is shown under.</summary>
        public string Title
        {
            get { return title; }
        }

        public void Store(string title)
        {
            this.title = title ?? string.Empty;
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>The title box of the row count view.</summary>
    public class RowCountReportControl : UserControl
    {
        public RowCountReportControl()
        {
            Label titleLabel = new Label { Text = "Title", AutoSize = true, Location = new Point(8, 11) };
            TitleTextBox = new TextBox { Location = new Point(100, 8), Width = 240 };
            Controls.AddRange(new Control[] { titleLabel, TitleTextBox });
            Size = new Size(360, 48);
        }

        public TextBox TitleTextBox { get; private set; }
    }

    /// <summary>Edits the report's title; it must not be empty.</summary>
    public class RowCountReportView : BaseView, IValidate
    {
        private RowCountReportControl control;
        private bool loading;

        public override Control Control
        {
            get { return EditControl; }
        }

        private RowCountReportControl EditControl
        {
            get
            {
                if (control == null)
                {
                    control = new RowCountReportControl();
                    control.TitleTextBox.TextChanged += OnEdited;
                }
                return control;
            }
        }

        private RowCountReportModel ReportModel
        {
            get { return (RowCountReportModel)Model; }
        }

        protected override void OnLoadFromModel()
        {
            loading = true;
            EditControl.TitleTextBox.Text = ReportModel.Title ?? string.Empty;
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
            ReportModel.Store(EditControl.TitleTextBox.Text.Trim());
        }

        protected override void OnReadOnlyChanged(object sender, EventArgs e)
        {
            IViewState viewState = sender as IViewState;
            if (viewState != null && control != null)
            {
                control.TitleTextBox.ReadOnly = viewState.IsReadOnly;
            }
        }

        public IValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            if (EditControl.TitleTextBox.Text.Trim().Length == 0)
            {
                result.Messages.Add("Enter the report's title.");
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

    /// <summary>The document image with the label "Row Count".</summary>
    public class RowCountReportLocalizer : BaseLocalizer
    {
        public override Image Image
        {
            get { return ImageManager.GetImage("document.png"); }
        }

        public override string Label
        {
            get { return "Row Count"; }
        }

        public override string Tooltip
        {
            get { return "Counts the rows that reach the report"; }
        }
    }
}
