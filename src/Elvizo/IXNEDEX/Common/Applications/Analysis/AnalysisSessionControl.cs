using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Common.Applications.Analysis.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis
{
    /// <summary>
    /// The session part of an analysis tool ("SessionAnalysis"): the server's jobs, newest first;
    /// choosing one gives the tool that job's resource bundles of the tool's types. A job that
    /// ends while the tool is open joins the list.
    /// </summary>
    public class AnalysisSessionControl : UserControl, IAnalysisSessionControl, IJobResultObserver
    {
        private readonly ComboBox jobs = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(40, 4), Width = 300 };
        private IAnalysisTool tool;

        public AnalysisSessionControl()
        {
            Height = 30;
            Controls.Add(new Label { Text = "Job:", AutoSize = true, Location = new Point(4, 8) });
            Controls.Add(jobs);
            jobs.SelectedIndexChanged += (s, e) => UpdateTool();
        }

        public IPlugInInterfaceFactory InterfaceFactory { private get; set; }

        public IAnalysisTool Tool
        {
            set { tool = value; }
        }

        public Control Control
        {
            get { return this; }
        }

        public void OnOpen()
        {
            LoadJobs(null);
        }

        public void Notify(JobResult result)
        {
            if (IsHandleCreated)
            {
                BeginInvoke((Action)(() => LoadJobs(result.id)));
            }
        }

        private void LoadJobs(string selectedId)
        {
            jobs.Items.Clear();
            foreach (JobResult job in ServiceFacade.Instance.JobService.GetJobs())
            {
                int index = jobs.Items.Add(new JobResultListItem(job));
                if (job.id == selectedId)
                {
                    jobs.SelectedIndex = index;
                }
            }
        }

        /// <summary>Gives the tool the chosen job's bundles of the tool's resource types, at most as many as it takes.</summary>
        private void UpdateTool()
        {
            JobResultListItem item = jobs.SelectedItem as JobResultListItem;
            if (tool == null || item == null)
            {
                return;
            }
            JobResult job = item.JobResult;
            IEnumerable<ResourceBundleDescriptor> bundles = (job.resourceBundles ?? new ResourceBundleDescriptor[0])
                .Where(b => tool.ResourceTypes == null || tool.ResourceTypes.Contains(b.type));
            if (tool.MaximumResourceBundles > 0)
            {
                bundles = bundles.Take(tool.MaximumResourceBundles);
            }
            tool.Update(bundles.Select(b => (IResourceBundle)new ResourceBundleImpl { JobName = job.name, JobId = job.id, Name = b.id, Type = b.type, Source = b.source, LocationMap = new Dictionary<string, string>() }).ToList());
        }
    }
}
