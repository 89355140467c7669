/*
 * A view for a channel that lists the names of its upstream fields and lets the user reorder them
 * with Up and Down buttons. Initialize binds the channel model and fills the list. Move changes
 * only the list and marks the view dirty. SaveChanges copies the list order into the model's
 * FieldOrder, and Revert reloads the list from the model's upstream fields. Every member that
 * touches the list calls MakeControls first, so the order of calls does not matter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Views;

namespace Elvizo.IXNEDEX.Dataflows.Channels
{
    /// <summary>
    /// Lists the fields a channel carries and moves them up and down; saving keeps the order in
    /// the channel's model.
    /// </summary>
    public class ChannelView : IView
    {
        private Panel panel;
        private ListBox fieldList;
        private ChannelNodeModel model;

        public ChannelView()
        {
            // Each view instance gets its own random ID.
            ID = Guid.NewGuid().ToString();
        }

        /// <summary>The controls are made when first shown, not with each channel.</summary>
        private void MakeControls()
        {
            if (panel != null)
            {
                return;
            }
            panel = new Panel();
            fieldList = new ListBox();
            Button upButton = new Button();
            Button downButton = new Button();
            upButton.Text = "Up";
            upButton.Dock = DockStyle.Top;
            // Both buttons go through the public Move, so the read-only and bounds checks apply to
            // clicks too.
            upButton.Click += (sender, e) => Move(-1);
            downButton.Text = "Down";
            downButton.Dock = DockStyle.Top;
            downButton.Click += (sender, e) => Move(1);
            Panel buttons = new Panel { Dock = DockStyle.Right, Width = 80 };
            // Controls docked to the top stack with the last one added highest, so Up appears
            // above Down. Likewise, the filling list is added before the right-docked buttons so
            // that it takes the space the buttons leave.
            buttons.Controls.Add(downButton);
            buttons.Controls.Add(upButton);
            fieldList.Dock = DockStyle.Fill;
            fieldList.IntegralHeight = false;
            panel.Controls.Add(fieldList);
            panel.Controls.Add(buttons);
            panel.Size = new System.Drawing.Size(320, 240);
        }

        public string ID { get; private set; }

        public Control Control
        {
            get
            {
                MakeControls();
                return panel;
            }
        }

        public bool Dirty { get; private set; }

        public bool IsActive { get; set; }

        public bool IsShown { get; set; }

        public bool IsReadOnly { get; set; }

        public IEventMediator EventMediator { get; set; }

        /// <summary>The field names in the order shown.</summary>
        public string[] FieldNames
        {
            get
            {
                MakeControls();
                List<string> names = new List<string>();
                foreach (object item in fieldList.Items)
                {
                    // Items are only ever added as strings, by Revert, so this cast holds.
                    names.Add((string)item);
                }
                return names.ToArray();
            }
        }

        public void Initialize(IModel model)
        {
            // Any model other than a ChannelNodeModel makes this cast throw; a null model passes
            // and leaves the list empty.
            this.model = (ChannelNodeModel)model;
            Revert();
        }

        /// <summary>Moves the selected field by the offset (-1 up, 1 down).</summary>
        public void Move(int offset)
        {
            MakeControls();
            int index = fieldList.SelectedIndex;
            int target = index + offset;
            // For example, with three fields and the last one selected, Down gives target 3 and
            // nothing moves. With no selection the index is -1, which is ignored as well.
            if (IsReadOnly || index < 0 || target < 0 || target >= fieldList.Items.Count)
            {
                return;
            }
            object item = fieldList.Items[index];
            // Removing and then inserting at the target swaps the item with its neighbour, and
            // reselecting keeps the moved field selected for repeated clicks.
            fieldList.Items.RemoveAt(index);
            fieldList.Items.Insert(target, item);
            fieldList.SelectedIndex = target;
            Dirty = true;
        }

        public bool Validate()
        {
            return true;
        }

        public void Revert()
        {
            MakeControls();
            fieldList.Items.Clear();
            if (model != null)
            {
                foreach (object item in model.UpStreamFields)
                {
                    // Upstream fields are held untyped and cast to IField for their names.
                    fieldList.Items.Add(((IField)item).Name);
                }
            }
            Dirty = false;
        }

        public void SaveChanges()
        {
            if (model != null)
            {
                // A fresh list is stored, so later edits in the view do not reach the model until
                // the next save.
                model.FieldOrder = new List<string>(FieldNames);
            }
            Dirty = false;
        }

        public void Shutdown()
        {
        }
    }
}
