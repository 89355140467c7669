/*
 * Edits a RuntimeOptionsModel in a two-column table of labels and inputs. LoadFromModel shows or
 * hides the instance, batch-size and distribution controls according to what the stage supports,
 * then fills them from the model. StoreToModel writes back only the options the stage supports.
 * ReadOnly turns the whole table off at once. The grouping field can be edited only while
 * Distributed is checked.
 */
using System;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Dataflows.Stages.Views.Runtime
{
    /// <summary>
    /// The runtime options of a stage: instances and batch size, and whether it is distributed
    /// by a group field; each shown only where the stage has it.
    /// </summary>
    public class RuntimeOptionsView
    {
        private readonly TableLayoutPanel panel = new TableLayoutPanel();
        /// <summary>
        /// Instances may be from 1 to 1000. The batch size may be from 1 up to the largest int, so
        /// the casts back to int in StoreToModel cannot overflow.
        /// </summary>
        private readonly NumericUpDown instances = new NumericUpDown { Minimum = 1, Maximum = 1000 };
        private readonly NumericUpDown batchSize = new NumericUpDown { Minimum = 1, Maximum = int.MaxValue };
        private readonly CheckBox distributed = new CheckBox { Text = "Distributed", AutoSize = true };
        private readonly ComboBox groupField = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Label instancesLabel = new Label { Text = "Runtime instances:", AutoSize = true };
        private readonly Label batchSizeLabel = new Label { Text = "Batch size:", AutoSize = true };
        private readonly Label groupFieldLabel = new Label { Text = "Group by field:", AutoSize = true };
        private RuntimeOptionsModel model;

        public RuntimeOptionsView()
        {
            panel.ColumnCount = 2;
            panel.Dock = DockStyle.Fill;
            panel.Controls.Add(instancesLabel, 0, 0);
            panel.Controls.Add(instances, 1, 0);
            panel.Controls.Add(batchSizeLabel, 0, 1);
            panel.Controls.Add(batchSize, 1, 1);
            panel.Controls.Add(distributed, 1, 2);
            panel.Controls.Add(groupFieldLabel, 0, 3);
            panel.Controls.Add(groupField, 1, 3);
            // The group field follows the check box while the user edits, but stays off while the
            // view is read-only.
            distributed.CheckedChanged += (sender, e) => groupField.Enabled = distributed.Checked && !ReadOnly;
        }

        public Control Control
        {
            get { return panel; }
        }

        public bool ReadOnly
        {
            // ReadOnly is stored as the panel's Enabled flag, which also disables every child
            // control.
            get { return !panel.Enabled; }
            set { panel.Enabled = !value; }
        }

        public void LoadFromModel(RuntimeOptionsModel runtimeModel)
        {
            model = runtimeModel;
            if (model == null)
            {
                return;
            }

            // A label is hidden together with its input, so no row is left with a label and no
            // field.
            instancesLabel.Visible = instances.Visible = model.HasRuntimeInstances;
            batchSizeLabel.Visible = batchSize.Visible = model.HasRuntimeInstances;
            distributed.Visible = model.IsDistributable;
            groupFieldLabel.Visible = groupField.Visible = model.IsDistributable;

            // Model values are clamped into the control's range, so a value outside it cannot
            // cause the NumericUpDown to throw. For example, 0 instances shows 1 and 5000 shows
            // 1000, and StoreToModel then saves the clamped number.
            instances.Value = Math.Max(instances.Minimum, Math.Min(instances.Maximum, model.RuntimeInstances));
            batchSize.Value = Math.Max(batchSize.Minimum, Math.Min(batchSize.Maximum, model.BatchSize));
            distributed.Checked = model.Distributed;
            groupField.Items.Clear();
            if (model.InputFields != null)
            {
                groupField.Items.AddRange(model.InputFields);
            }

            // A null group name, or one not among the input fields, leaves nothing selected.
            groupField.SelectedItem = model.GroupFieldName;
            // This runs after Checked is set so the final state follows the model. A read-only
            // panel still keeps the field disabled.
            groupField.Enabled = model.Distributed;
        }

        public void StoreToModel()
        {
            if (model == null)
            {
                return;
            }

            // Hidden controls are not read, so options the stage lacks keep their model values.
            if (model.HasRuntimeInstances)
            {
                model.RuntimeInstances = (int)instances.Value;
                model.BatchSize = (int)batchSize.Value;
            }

            if (model.IsDistributable)
            {
                model.Distributed = distributed.Checked;
                // When not distributed, the previous group field name is left untouched.
                if (distributed.Checked)
                {
                    // With no selection, this stores null.
                    model.GroupFieldName = groupField.SelectedItem as string;
                }
            }
        }
    }
}
