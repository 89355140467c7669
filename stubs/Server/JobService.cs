// Stand-in for the server's job service: the runs of flows, each kept as jobs/<id>.xml of its data folder; their statuses, a query of their results and the runs of process flows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class JobService : IJobService
    {
        private static readonly XmlSerializer jobSerializer = new XmlSerializer(typeof(Job), StoredAsJob());
        private static readonly object numbering = new object();

        private static string Folder
        {
            get { return Path.Combine(ServerData.Folder, "jobs"); }
        }

        /// <summary>The job with the ID; null when there is none.</summary>
        public Job GetJob(string id)
        {
            string file = Path.Combine(Folder, id + ".xml");
            if (string.IsNullOrEmpty(id) || id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(file))
            {
                return null;
            }
            using (FileStream stream = File.OpenRead(file))
            {
                return (Job)jobSerializer.Deserialize(stream);
            }
        }

        JobResult IJobService.GetJob(string id)
        {
            return GetJob(id);
        }

        /// <summary>The job's status: "running", "succeeded" or "failed"; null when there is no such job.</summary>
        public string GetJobStatus(string id)
        {
            return GetJob(id)?.Status;
        }

        /// <summary>Every job, newest first.</summary>
        public Job[] GetJobs()
        {
            if (!Directory.Exists(Folder))
            {
                return new Job[0];
            }
            return Directory.GetFiles(Folder, "*.xml")
                .Select(f => GetJob(Path.GetFileNameWithoutExtension(f)))
                .Where(j => j != null)
                .OrderByDescending(j => j.Start)
                .ThenByDescending(j => Number(j.ID))
                .ToArray();
        }

        private const string Bundle = @"(?<alias>\w+)\.type\s*=\s*'(?<type>(?:[^']|'')*)'";
        private static readonly Regex Join = new Regex(@"^\s*join\s+this\.resourceBundles\s+as\s+(?<alias>\w+)\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex Group = new Regex(@"\G\s*and\s*\(\s*(?:" + Bundle + @"(?:\s+or\s+" + Bundle + @")*)?\s*\)", RegexOptions.IgnoreCase);

        /// <summary>
        /// The job results, newest first, that the join and filter of a job history let through and
        /// whose name, user, status or comment holds the user's filter text (in any case; an empty
        /// text holds all). The join is empty or "join this.resourceBundles as A": the jobs with a
        /// resource bundle, A naming it. The filter is empty or clauses " and ( A.type = 'x' or
        /// A.type = 'y' … )" (quotes doubled inside the value): a job passes when one of its bundles
        /// has one of the types of each clause; an empty clause lets none through. Each job comes
        /// once, with all its bundles. Other forms are refused with ArgumentException.
        /// </summary>
        public JobResultCollection GetJobResults(string join, string filter, string userFilter)
        {
            string alias = null;
            if (!string.IsNullOrWhiteSpace(join))
            {
                Match joined = Join.Match(join);
                if (!joined.Success)
                {
                    throw new ArgumentException("The server can't read the join: " + join);
                }
                alias = joined.Groups["alias"].Value;
            }
            var clauses = new List<string[]>();
            filter = filter ?? string.Empty;
            for (int at = 0; filter.Substring(at).Trim().Length > 0; )
            {
                Match clause = Group.Match(filter, at);
                if (!clause.Success)
                {
                    throw new ArgumentException("The server can't read the filter: " + filter.Substring(at));
                }
                if (clause.Groups["alias"].Captures.Cast<Capture>().Any(c => c.Value != alias))
                {
                    throw new ArgumentException("The filter names a bundle that the join doesn't: " + clause.Value);
                }
                clauses.Add(clause.Groups["type"].Captures.Cast<Capture>().Select(c => c.Value.Replace("''", "'")).ToArray());
                at += clause.Length;
            }
            var results = new JobResultCollection();
            results.AddRange(GetJobs().Where(job => (alias == null || job.resourceBundles.Any(b => clauses.All(types => types.Contains(b.type))))
                && (string.IsNullOrEmpty(userFilter) || new[] { job.name, job.user, job.status, job.comment }.Any(text => text != null && text.IndexOf(userFilter, StringComparison.OrdinalIgnoreCase) >= 0))));
            return results;
        }

        /// <summary>The runs of process flows, newest first, with each activity's state ("succeeded", "failed", "not run") and what it did or why it failed as its comment.</summary>
        public ProcessFlowStatus[] GetProcessFlowStatus()
        {
            return GetJobs().Where(job => job.Kind == "ProcessFlow").Select(job => new ProcessFlowStatus
            {
                ProcessId = job.ID,
                ProcessNum = job.num,
                ProcessFlowId = job.Name,
                StartedBy = job.User,
                State = job.Status,
                Started = job.Start,
                Finished = job.Finish,
                Comments = job.Message == null ? new string[0] : new[] { job.Message },
                ActivitiesStatus = (job.Activities ?? new JobActivity[0]).Select(activity => new ActivityStatus
                {
                    Label = activity.Name,
                    State = activity.Status.Split(':')[0],
                    Comment = activity.Status.Contains(": ") ? activity.Status.Substring(activity.Status.IndexOf(": ") + 2) : string.Empty
                }).ToArray()
            }).ToArray();
        }

        /// <summary>A new running job of the flow, by the signed-in user, numbered after the last one and kept.</summary>
        internal Job Start(string name, string kind)
        {
            lock (numbering)
            {
                Directory.CreateDirectory(Folder);
                int last = Directory.GetFiles(Folder, "*.xml").Select(f => Number(Path.GetFileNameWithoutExtension(f))).DefaultIfEmpty(0).Max();
                Job job = new Job
                {
                    ID = (last + 1).ToString(),
                    num = last + 1,
                    Name = name,
                    Kind = kind,
                    User = ServiceFacade.Instance.Connection?.UserName,
                    Start = DateTime.Now,
                    Status = "running"
                };
                Save(job);
                return job;
            }
        }

        /// <summary>Ends the job as succeeded, or failed with the message when there is one, and keeps it.</summary>
        internal void Finish(Job job, string failure)
        {
            job.Finish = DateTime.Now;
            job.Status = failure == null ? "succeeded" : "failed";
            job.Message = failure;
            Save(job);
        }

        /// <summary>Adds to the job's resource bundles one of the type per file (its path on the file server), numbered after the job's others.</summary>
        internal static void AddBundles(Job job, string type, IEnumerable<string> files)
        {
            job.resourceBundles = job.resourceBundles.Concat(files.Select((file, i) => new ResourceBundleDescriptor
            {
                id = job.ID + "." + (job.resourceBundles.Length + i + 1),
                type = type,
                source = file
            })).ToArray();
        }

        /// <summary>The job result's fields that the job's properties read and write are stored under the properties' names.</summary>
        private static XmlAttributeOverrides StoredAsJob()
        {
            var overrides = new XmlAttributeOverrides();
            foreach (string field in new[] { "id", "name", "user", "started", "finished", "status", "recordsSucceeded", "recordsFailed", "comment" })
            {
                overrides.Add(typeof(JobResult), field, new XmlAttributes { XmlIgnore = true });
            }
            return overrides;
        }

        private static void Save(Job job)
        {
            using (FileStream stream = File.Create(Path.Combine(Folder, job.ID + ".xml")))
            {
                jobSerializer.Serialize(stream, job);
            }
        }

        private static int Number(string id)
        {
            int number;
            return int.TryParse(id, out number) ? number : 0;
        }
    }
}
