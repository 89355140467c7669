using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Common.Applications.Analysis.Interfaces;
using Elvizo.IXNEDEX.Common.Applications.Analysis;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Execution.History
{
    /// <summary>
    /// An analysis tool that lists runs from the server: a grid of the rows of a relation's parent
    /// table, and below it a grid of the selected row's child rows. The rows are loaded when the tool is
    /// first shown, on Refresh, and again when a submitted job ends.
    /// </summary>
    public abstract class HistoryTool : UserControl, IAnalysisTool, IHelpTopic, IJobResultObserver
    {
        private readonly string caption;
        private readonly string toolKey;
        private readonly string topic;
        private readonly BindingSource rows;
        private readonly DataRelation children;
        private readonly DataGridView childGrid;

        protected HistoryTool(string caption, string toolKey, string topic, DataRelation children)
        {
            this.caption = caption;
            this.toolKey = toolKey;
            this.topic = topic;
            this.children = children;
            rows = new BindingSource(children.DataSet, children.ParentTable.TableName);
            var refresh = new Button { Name = "refresh", Text = "Refresh", Dock = DockStyle.Right };
            refresh.Click += (s, e) => Reload();
            Bar = new Panel { Dock = DockStyle.Top, Height = 25 };
            Bar.Controls.Add(refresh);
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(Grid(children.ParentTable.TableName, rows));
            childGrid = Grid(children.ChildTable.TableName, null);
            rows.CurrentChanged += (s, e) => ShowChildren();
            split.Panel2.Controls.Add(childGrid);
            Controls.Add(split);
            Controls.Add(Bar);
            Size = new Size(600, 300);
        }

        /// <summary>The bar above the grids, with the Refresh button at its right.</summary>
        protected Panel Bar { get; private set; }

        private static DataGridView Grid(string name, object source)
        {
            return new DataGridView
            {
                Name = name,
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                DataSource = source
            };
        }

        /// <summary>Loads the rows from the server.</summary>
        protected abstract void LoadRows();

        /// <summary>Loads the rows, then shows the current row's children (which may have been added after it).</summary>
        private void Reload()
        {
            LoadRows();
            ShowChildren();
        }

        private void ShowChildren()
        {
            childGrid.DataSource = ((DataRowView)rows.Current)?.CreateChildView(children);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Reload();
        }

        public IPlugInInterfaceFactory InterfaceFactory { get; set; }

        public Control Control
        {
            get { return this; }
        }

        public string Caption
        {
            get { return caption; }
        }

        public string GroupCaption
        {
            get { return "History"; }
        }

        public string Title
        {
            get { return caption; }
        }

        public string ToolKey
        {
            get { return toolKey; }
        }

        public Image Image
        {
            get { return null; }
        }

        public abstract string[] ResourceTypes { get; }

        /// <summary>No limit.</summary>
        public int MaximumResourceBundles
        {
            get { return 0; }
        }

        public string Topic
        {
            get { return topic; }
        }

        /// <summary>Selects the run that the first bundle comes from, when it is listed.</summary>
        public void Update(List<IResourceBundle> resourceBundles)
        {
            IResourceBundle bundle = resourceBundles.FirstOrDefault();
            int index = bundle == null ? -1 : rows.Find(children.ParentColumns[0].ColumnName, bundle.JobId);
            if (index >= 0)
            {
                rows.Position = index;
            }
        }

        public void UpdateDetails()
        {
            Reload();
        }

        /// <summary>Called on the job monitor's thread: the rows are loaded again on the tool's own.</summary>
        public void Notify(JobResult result)
        {
            if (IsHandleCreated)
            {
                BeginInvoke((Action)Reload);
            }
        }
    }
}
