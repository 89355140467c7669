// Stand-in for the activity plug-ins that the server installs: the "Copy File" activity, with its overwrite flag and file pattern.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Utilities;

namespace Elvizo.IXNEDEX.PlugIns.Activities
{
    /// <summary>
    /// The settings text is &lt;copy-file overwrite="…" pattern="…" /&gt;; it stays null until the
    /// activity is configured.
    /// </summary>
    public class CopyFileActivityModel : BaseModel, IActivitySettings, IActivityVariableAware, IActivityControlFilesModel
    {
        private bool? overwrite;
        private string pattern;

        /// <summary>The settings with the control files: &lt;copy-file overwrite pattern&gt;&lt;control-file name&gt;contents…; null until configured.</summary>
        public string Settings
        {
            get
            {
                if (pattern == null)
                {
                    return null;
                }
                return new XElement("copy-file", new XAttribute("overwrite", Overwrite), new XAttribute("pattern", pattern),
                    (ControlFiles ?? new Dictionary<string, string>()).Select(f => new XElement("control-file", new XAttribute("name", f.Key), f.Value))).ToString();
            }
            set
            {
                XElement settings = string.IsNullOrEmpty(value) ? null : XElement.Parse(value);
                overwrite = settings == null ? null : (bool?)settings.Attribute("overwrite");
                pattern = settings == null ? null : (string)settings.Attribute("pattern");
                ControlFiles = settings == null ? null : settings.Elements("control-file").ToDictionary(f => (string)f.Attribute("name"), f => f.Value);
            }
        }

        public GetVariables Variables { get; set; }

        public Dictionary<string, string> ControlFiles { get; set; }

        public bool Overwrite
        {
            get { return overwrite ?? false; }
        }

        public string Pattern
        {
            get { return pattern; }
        }

        public void Store(bool overwrite, string pattern)
        {
            this.overwrite = overwrite;
            this.pattern = pattern ?? string.Empty;
        }

        public override object Clone()
        {
            CopyFileActivityModel clone = (CopyFileActivityModel)MemberwiseClone();
            clone.ControlFiles = ControlFiles == null ? null : new Dictionary<string, string>(ControlFiles);
            return clone;
        }
    }

    /// <summary>The check box and text box of the copy file view.</summary>
    public class CopyFileActivityControl : UserControl
    {
        public CopyFileActivityControl()
        {
            OverwriteCheckBox = new CheckBox { Text = "Overwrite existing files", AutoSize = true, Location = new Point(8, 8) };
            Label patternLabel = new Label { Text = "File pattern", AutoSize = true, Location = new Point(8, 42) };
            PatternTextBox = new TextBox { Location = new Point(100, 39), Width = 240 };
            Controls.AddRange(new Control[] { OverwriteCheckBox, patternLabel, PatternTextBox });
            Size = new Size(360, 80);
        }

        public CheckBox OverwriteCheckBox { get; private set; }

        public TextBox PatternTextBox { get; private set; }
    }

    /// <summary>Edits the overwrite flag and the file pattern; a pattern is required.</summary>
    public class CopyFileActivityView : BaseView, IValidate
    {
        private CopyFileActivityControl control;
        private bool loading;

        public override Control Control
        {
            get { return EditControl; }
        }

        private CopyFileActivityControl EditControl
        {
            get
            {
                if (control == null)
                {
                    control = new CopyFileActivityControl();
                    control.OverwriteCheckBox.CheckedChanged += OnEdited;
                    control.PatternTextBox.TextChanged += OnEdited;
                }
                return control;
            }
        }

        private CopyFileActivityModel CopyFileModel
        {
            get { return (CopyFileActivityModel)Model; }
        }

        protected override void OnLoadFromModel()
        {
            loading = true;
            EditControl.OverwriteCheckBox.Checked = CopyFileModel.Overwrite;
            EditControl.PatternTextBox.Text = CopyFileModel.Pattern ?? string.Empty;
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
            CopyFileModel.Store(EditControl.OverwriteCheckBox.Checked, EditControl.PatternTextBox.Text);
        }

        protected override void OnReadOnlyChanged(object sender, EventArgs e)
        {
            IViewState viewState = sender as IViewState;
            if (viewState != null && control != null)
            {
                control.OverwriteCheckBox.Enabled = !viewState.IsReadOnly;
                control.PatternTextBox.ReadOnly = viewState.IsReadOnly;
            }
        }

        public IValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            if (EditControl.PatternTextBox.Text.Trim().Length == 0)
            {
                result.Messages.Add("Enter a file pattern.");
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

    /// <summary>The copy image with the label "Copy File".</summary>
    public class CopyFileActivityLocalizer : BaseLocalizer
    {
        public override Image Image
        {
            get { return ImageManager.GetImage("copy.png"); }
        }

        public override string Label
        {
            get { return "Copy File"; }
        }

        public override string Tooltip
        {
            get { return "Copies files that match a pattern"; }
        }
    }
}
