// Stand-in for the server's process-flow service: flows kept as flows/<id>.pflow.xml of its data folder, exposure in flows/exposed.xml, activity descriptors from the view archives, validation, runs (kept as jobs) and import.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class ProcessflowService : IProcessflowService
    {
        /// <summary>The type of the activity that runs a job (the program's ActivityInfoMap.JOB_CONSOLE_ITEM_NAME).</summary>
        private const string JobActivityType = "com.g1.dcg.server.processflow.activities.job.JobActivity";
        private const string CopyFileActivityType = "Elvizo.IXNEDEX.PlugIns.Activities.CopyFileActivity";
        /// <summary>The folder of the default file server that Copy File copies into.</summary>
        private const string CopyFolder = "copies";
        private static readonly FlowStore<ProcessFlowDefinition> flows = new FlowStore<ProcessFlowDefinition>(".pflow.xml", "process flow");
        private static readonly XmlSerializer descriptorsSerializer = new XmlSerializer(typeof(ActivityDescriptor[]));

        /// <summary>Whether flows/exposed.xml lists the flow; no flow is exposed until something adds it there.</summary>
        public bool IsExposed(string id)
        {
            return ServerData.Load(Path.Combine("flows", "exposed.xml"), "exposed").Root.Elements("flow")
                .Any(e => (string)e.Attribute("id") == id);
        }

        public string ExportProcessFlowByID(string id)
        {
            return flows.Export(id);
        }

        public string[] GetProcessFlowIDs()
        {
            return flows.GetIDs();
        }

        public ProcessFlowDefinition GetProcessFlow(string id)
        {
            return flows.Get(id);
        }

        /// <summary>Stores the flow; the stored flow's creator and creation date stay, the signed-in user and now become its last change.</summary>
        public void SaveProcessFlow(ProcessFlowDefinition definition)
        {
            string user = ServiceFacade.Instance.Connection?.UserName;
            DateTime now = DateTime.Now;
            ProcessFlowDefinition stored = GetProcessFlow(definition.ID);
            definition.CreatedBy = stored != null ? stored.CreatedBy : user;
            definition.CreatedDate = stored != null ? stored.CreatedDate : now;
            definition.LastModifiedBy = user;
            definition.LastModifiedDate = now;
            flows.Write(definition);
        }

        /// <summary>
        /// Checks each activity (the server must offer its type; one whose metadata requires
        /// configuration must have settings) and each conditional transition (it must have a condition).
        /// </summary>
        public ValidationResults ValidateProcessFlow(ProcessFlowDefinition definition)
        {
            List<ActivityDescriptor> descriptors = GetActivityDescriptors();
            var errors = new List<ValidationError>();
            foreach (ActivityDefinition activity in definition.Activities ?? new ActivityDefinition[0])
            {
                ActivityDescriptor descriptor = descriptors.FirstOrDefault(d => d.Type == activity.ActivityType);
                string message = null;
                if (descriptor == null)
                {
                    message = "The server offers no activity '" + activity.ActivityName + "' (" + activity.ActivityType + ").";
                }
                else if (descriptor.ActivityMetadata != null && descriptor.ActivityMetadata.RequireConfig && string.IsNullOrEmpty(activity.Settings))
                {
                    message = "The activity is not configured.";
                }
                if (message != null)
                {
                    errors.Add(new ValidationError { Label = LabelOf(activity), Flow = "/", Error = message, ErrorType = validationErrorType.Stage });
                }
            }
            foreach (TransitionDefinition transition in definition.Transitions ?? new TransitionDefinition[0])
            {
                if (transition.TransitionType == "condition" && string.IsNullOrWhiteSpace(transition.Condition))
                {
                    string label = string.IsNullOrEmpty(transition.Label) ? transition.ID : transition.Label;
                    errors.Add(new ValidationError { Label = label, Flow = "/", Error = "The conditional transition has no condition.", ErrorType = validationErrorType.Flow });
                }
            }
            return new ValidationResults { Success = errors.Count == 0, Errors = new string[0], ValidationErrors = errors.ToArray() };
        }

        private static string LabelOf(ActivityDefinition activity)
        {
            return string.IsNullOrEmpty(activity.Label) ? activity.ActivityName : activity.Label;
        }

        /// <summary>
        /// Validates the flow, then runs its activities in-process, once each, from those no
        /// transition leads to: after an activity a simple transition is always followed, a
        /// conditional one when its condition is "true" or the activity's status ("succeeded",
        /// "failed"), an otherwise one when no conditional one was. The job keeps each activity's
        /// status and fails when an activity failed.
        /// </summary>
        public string RunProcessFlow(ProcessFlowDefinition definition)
        {
            ValidationResults results = ValidateProcessFlow(definition);
            if (!results.Success)
            {
                throw new InvalidOperationException("The process flow '" + definition.ID + "' is not valid:" + Environment.NewLine + DataflowService.Describe(results));
            }
            JobService jobs = ServiceFacade.Instance.JobService;
            Job job = jobs.Start(definition.ID, "ProcessFlow");
            ActivityDefinition[] activities = definition.Activities ?? new ActivityDefinition[0];
            TransitionDefinition[] transitions = definition.Transitions ?? new TransitionDefinition[0];
            var statuses = new Dictionary<string, string>();
            var next = new Queue<ActivityDefinition>(activities.Where(a => !transitions.Any(t => t.ToActivity == a.ID)));
            while (next.Count > 0)
            {
                ActivityDefinition activity = next.Dequeue();
                if (statuses.ContainsKey(activity.ID))
                {
                    continue;
                }
                string status = RunActivity(activity, job);
                statuses[activity.ID] = status;
                string outcome = status.Split(':')[0];
                TransitionDefinition[] outgoing = transitions.Where(t => t.FromActivity == activity.ID).ToArray();
                var followed = outgoing.Where(t => t.TransitionType == "condition" && t.Condition != null
                    && (t.Condition.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || t.Condition.Trim().Equals(outcome, StringComparison.OrdinalIgnoreCase))).ToList();
                if (followed.Count == 0)
                {
                    followed.AddRange(outgoing.Where(t => t.TransitionType == "otherwise"));
                }
                followed.AddRange(outgoing.Where(t => t.TransitionType != "condition" && t.TransitionType != "otherwise"));
                foreach (TransitionDefinition transition in followed)
                {
                    ActivityDefinition target = activities.FirstOrDefault(a => a.ID == transition.ToActivity);
                    if (target != null)
                    {
                        next.Enqueue(target);
                    }
                }
            }
            job.Activities = activities.Select(a => new JobActivity { Name = LabelOf(a), Status = statuses.ContainsKey(a.ID) ? statuses[a.ID] : "not run" }).ToArray();
            JobActivity failed = job.Activities.FirstOrDefault(a => a.Status.StartsWith("failed"));
            jobs.Finish(job, failed == null ? null : failed.Name + ": " + failed.Status.Substring("failed: ".Length));
            return job.ID;
        }

        /// <summary>The activity's work: "succeeded", or "succeeded: …" with what it did, or "failed: …" with why.</summary>
        private string RunActivity(ActivityDefinition activity, Job job)
        {
            try
            {
                XElement settings = string.IsNullOrEmpty(activity.Settings) ? null : XElement.Parse(activity.Settings);
                switch (activity.ActivityType)
                {
                    case JobActivityType:
                        return RunJob(settings, job);
                    case CopyFileActivityType:
                        return CopyFiles(settings, job);
                    default:
                        return "failed: the server has no engine for the activity type '" + activity.ActivityType + "'";
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is IOException || ex is ArgumentException || ex is System.Xml.XmlException || ex is UnauthorizedAccessException)
            {
                return "failed: " + ex.Message;
            }
        }

        /// <summary>Runs the dataflow named by the jobName option, adding its counts and resource bundles to the job; without such a dataflow nothing is run.</summary>
        private static string RunJob(XElement settings, Job job)
        {
            string jobName = settings == null ? null : settings.Elements("option").Where(o => (string)o.Attribute("name") == "jobName").Select(o => (string)o.Attribute("value")).FirstOrDefault();
            if (string.IsNullOrEmpty(jobName))
            {
                return "succeeded: no job is named, nothing was run";
            }
            IDataflowService dataflows = ServiceFacade.Instance.DataFlowService;
            DataflowDefinition dataflow = dataflows.GetDataflow(jobName);
            if (dataflow == null)
            {
                return "succeeded: there is no dataflow '" + jobName + "', nothing was run";
            }
            Job run = ServiceFacade.Instance.JobService.GetJob(dataflows.RunDataflow(dataflow));
            job.Processed += run.Processed;
            job.Succeeded += run.Succeeded;
            job.Failed += run.Failed;
            job.resourceBundles = job.resourceBundles.Concat(run.resourceBundles).ToArray();
            if (run.Status != "succeeded")
            {
                return "failed: the dataflow '" + jobName + "' (job " + run.ID + ") failed: " + run.Message;
            }
            return "succeeded: ran the dataflow '" + jobName + "' as job " + run.ID;
        }

        /// <summary>
        /// Copies the files of the default file server that match the pattern of &lt;copy-file
        /// overwrite pattern&gt; (a path whose file name may hold * and ?) into its copies/ folder;
        /// a copy that is there already fails the activity unless overwrite is set. Each copy made is a
        /// "copy" resource bundle of the job.
        /// </summary>
        private static string CopyFiles(XElement settings, Job job)
        {
            string pattern = settings == null ? null : (string)settings.Attribute("pattern");
            if (string.IsNullOrWhiteSpace(pattern))
            {
                return "failed: the settings give no file pattern";
            }
            bool overwrite = (bool?)settings.Attribute("overwrite") ?? false;
            FileServerService fileServer = FileServerServiceFactory.Instance.FileServerService;
            FileServerConnection server = fileServer.GetDefaultFileServerConnection();
            if (server == null)
            {
                return "failed: the server has no default file server";
            }
            pattern = pattern.Trim().TrimStart('/');
            int slash = pattern.LastIndexOf('/');
            string folder = FileServerService.LocalPath(server.Name, slash < 0 ? string.Empty : pattern.Substring(0, slash));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, pattern.Substring(slash + 1)) : new string[0];
            string target = FileServerService.LocalPath(server.Name, CopyFolder);
            Directory.CreateDirectory(target);
            foreach (string file in files)
            {
                string copy = Path.Combine(target, Path.GetFileName(file));
                if (File.Exists(copy) && !overwrite)
                {
                    return "failed: " + CopyFolder + "/" + Path.GetFileName(file) + " is there already and overwrite is off";
                }
                File.Copy(file, copy, true);
                JobService.AddBundles(job, "copy", new[] { CopyFolder + "/" + Path.GetFileName(file) });
            }
            return "succeeded: copied " + files.Length + " file(s) to " + CopyFolder + "/";
        }

        /// <summary>Stores the flow of an exported text under its own ID, as it is, over a stored one with that ID.</summary>
        public string ImportProcessFlow(string text)
        {
            ProcessFlowDefinition definition = flows.Read(text);
            flows.Write(definition);
            return definition.ID;
        }

        /// <summary>The descriptors of every archive of archives/archives.xml that has console-inf/activity-descriptors.xml.</summary>
        public List<ActivityDescriptor> GetActivityDescriptors()
        {
            var descriptors = new List<ActivityDescriptor>();
            string archives = Path.Combine(ServerData.Folder, "archives");
            foreach (XElement archive in XDocument.Load(Path.Combine(archives, "archives.xml")).Root.Elements("archive"))
            {
                string file = Path.Combine(archives, (string)archive.Attribute("name"), (string)archive.Attribute("version"), "console-inf", "activity-descriptors.xml");
                if (File.Exists(file))
                {
                    using (FileStream stream = File.OpenRead(file))
                    {
                        descriptors.AddRange((ActivityDescriptor[])descriptorsSerializer.Deserialize(stream));
                    }
                }
            }
            return descriptors;
        }
    }
}
