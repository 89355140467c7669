// Stand-in for the server's job service: the runs of flows, each kept as jobs/<id>.xml of its data folder.
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class JobService
    {
        private static readonly XmlSerializer jobSerializer = new XmlSerializer(typeof(Job));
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
