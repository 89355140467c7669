// Stand-in for the stage plug-ins that the server installs: the "Uppercase Field" transform, turning one field of its rows to upper case.
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.System;
using Elvizo.IXNEDEX.PlugIns.Activities;
using Elvizo.IXNEDEX.Utilities;

namespace Elvizo.IXNEDEX.PlugIns.Stages
{
    /// <summary>
    /// The settings text is &lt;uppercase-field field="…" /&gt;; it stays null until the stage is
    /// configured. The output port gives the input port's fields, unchanged in name and type.
    /// </summary>
    public class UppercaseFieldModel : BaseModel, IStageSettings, IDynamicMetadata, IConsumableMetadata, IStageCompatibility
    {
        private string fieldName;

        public string Settings
        {
            get
            {
                if (fieldName == null)
                {
                    return null;
                }
                return new XElement("uppercase-field", new XAttribute("field", fieldName)).ToString();
            }
            set
            {
                XElement settings = string.IsNullOrEmpty(value) ? null : XElement.Parse(value);
                fieldName = settings == null ? null : (string)settings.Attribute("field");
            }
        }

        /// <summary>The field turned to upper case.</summary>
        public string FieldName
        {
            get { return fieldName; }
        }

        /// <summary>The stage in its dataflow, set by the host.</summary>
        public IDataflowNode DataflowNode { get; set; }

        /// <summary>The output lists every field itself, so the input's fields aren't added to it.</summary>
        public bool ConsumeInput
        {
            get { return true; }
        }

        /// <summary>The fields that come into the input port; none while the stage has no input port.</summary>
        public IList InputFields
        {
            get
            {
                if (DataflowNode == null || DataflowNode.InputPorts == null || DataflowNode.InputPorts.Length == 0)
                {
                    return new ArrayList();
                }
                return DataflowNode.GetInputFields(DataflowNode.InputPorts[0].ID) ?? new ArrayList();
            }
        }

        public void Store(string fieldName)
        {
            this.fieldName = fieldName ?? string.Empty;
        }

        /// <summary>The input takes whatever fields come to it.</summary>
        public IList GetInputMetadata(int portIndex)
        {
            return null;
        }

        /// <summary>Copies of the input's fields.</summary>
        public IList GetOutputMetadata(int portIndex)
        {
            ArrayList fields = new ArrayList();
            if (portIndex == 0)
            {
                foreach (IField inputField in InputFields.OfType<IField>())
                {
                    fields.Add(new Field(inputField));
                }
            }
            return fields;
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>The field list of the uppercase field view.</summary>
    public class UppercaseFieldControl : UserControl
    {
        public UppercaseFieldControl()
        {
            Label fieldLabel = new Label { Text = "Field", AutoSize = true, Location = new Point(8, 11) };
            FieldComboBox = new ComboBox { Location = new Point(100, 8), Width = 240, DropDownStyle = ComboBoxStyle.DropDownList };
            Controls.AddRange(new Control[] { fieldLabel, FieldComboBox });
            Size = new Size(360, 48);
        }

        public ComboBox FieldComboBox { get; private set; }
    }

    /// <summary>Chooses the field among the fields that come into the stage; one must be chosen.</summary>
    public class UppercaseFieldView : BaseView, IValidate
    {
        private UppercaseFieldControl control;
        private bool loading;

        public override Control Control
        {
            get { return EditControl; }
        }

        private UppercaseFieldControl EditControl
        {
            get
            {
                if (control == null)
                {
                    control = new UppercaseFieldControl();
                    control.FieldComboBox.SelectedIndexChanged += OnEdited;
                }
                return control;
            }
        }

        private UppercaseFieldModel TransformModel
        {
            get { return (UppercaseFieldModel)Model; }
        }

        /// <summary>Lists the input's fields; a saved field that no longer comes in is listed too, so that it isn't lost unseen.</summary>
        protected override void OnLoadFromModel()
        {
            loading = true;
            ComboBox box = EditControl.FieldComboBox;
            box.Items.Clear();
            box.Items.AddRange(TransformModel.InputFields.OfType<IField>().Select(f => f.Name).Distinct().ToArray());
            string field = TransformModel.FieldName;
            if (!string.IsNullOrEmpty(field) && !box.Items.Contains(field))
            {
                box.Items.Add(field);
            }
            box.SelectedItem = string.IsNullOrEmpty(field) ? null : field;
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
            TransformModel.Store((string)EditControl.FieldComboBox.SelectedItem);
        }

        protected override void OnReadOnlyChanged(object sender, EventArgs e)
        {
            IViewState viewState = sender as IViewState;
            if (viewState != null && control != null)
            {
                control.FieldComboBox.Enabled = !viewState.IsReadOnly;
            }
        }

        public IValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            string field = (string)EditControl.FieldComboBox.SelectedItem;
            if (EditControl.FieldComboBox.Items.Count == 0)
            {
                result.Messages.Add("No fields come into the stage: connect its input first.");
            }
            else if (field == null)
            {
                result.Messages.Add("Choose the field to turn to upper case.");
            }
            else if (!TransformModel.InputFields.OfType<IField>().Any(f => f.Name == field))
            {
                result.Messages.Add("The field '" + field + "' doesn't come into the stage.");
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

    /// <summary>The edit image with the label "Uppercase Field".</summary>
    public class UppercaseFieldLocalizer : BaseLocalizer
    {
        public override Image Image
        {
            get { return ImageManager.GetImage("edit.png"); }
        }

        public override string Label
        {
            get { return "Uppercase Field"; }
        }

        public override string Tooltip
        {
            get { return "Turns a field of the rows to upper case"; }
        }
    }
}
