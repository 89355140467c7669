// Stand-in for the server's dataflow web service: inspects a dataflow in-process, keeping the rows that pass each channel, and takes the client's local files through an HTTP endpoint on this machine.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;
using System.Xml.Linq;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.Services;
using Elvizo.IXNEDEX.WebServiceProxies.Dataflow;
using DataflowDefinition = Elvizo.IXNEDEX.WebServiceProxies.Dataflow.DataflowDefinition;
using FileResource = Elvizo.IXNEDEX.WebServiceProxies.Dataflow.FileResource;

namespace Elvizo.IXNEDEX.SAL.AuthorizedServices
{
    public class DataflowService
    {
        /// <summary>
        /// Inspects the dataflow as a job: the rows that pass each channel go to the result file
        /// that the answer names (inspections/&lt;job&gt;.xml of the data folder). When a source
        /// reads a file on the client's machine, the answer asks for those files and the run waits
        /// until the last of them has come. A flow that fails validation, or whose built-in inputs
        /// get no records, is refused with a SOAP fault.
        /// </summary>
        public InspectionInfo inspectDataflow(DataflowDefinition dataflowDefinition, InspectionInputData[] inspectInputData)
        {
            SAL.DataTypes.DataflowDefinition flow = dataflowDefinition.definition;
            ValidationResults results = ServiceFacade.Instance.DataFlowService.ValidateDataflow(flow);
            if (!results.Success)
            {
                throw Fault("The dataflow '" + flow.ID + "' is not valid:" + Environment.NewLine + Services.DataflowService.Describe(results));
            }
            if (dataflowDefinition.inputs != null && inspectInputData == null)
            {
                throw Fault("The dataflow '" + flow.ID + "' has inputs, and no records were given for them.");
            }
            Job job = ServiceFacade.Instance.JobService.Start(flow.ID, "Dataflow");
            string previewPath = Path.Combine(ServerData.Folder, "inspections", job.ID + ".xml");
            var inspection = new Inspection(flow, job, previewPath);
            FileResource[] resources = LocalSources(flow).Select(s => inspection.Ask(s.Key, s.Value)).ToArray();
            if (resources.Length == 0)
            {
                inspection.Run();
            }
            return new InspectionInfo { fileResources = resources, previewPath = previewPath };
        }

        private static SoapException Fault(string message)
        {
            return new SoapException("Server was unable to process request: " + message, SoapException.ServerFaultCode);
        }

        /// <summary>The sources, an embedded flow's too, that read a file on the client's machine: their IDs and files.</summary>
        private static IEnumerable<KeyValuePair<string, string>> LocalSources(SAL.DataTypes.DataflowDefinition flow)
        {
            foreach (StageDefinition stage in (flow.Nodes ?? new DataflowNodeDefinition[0]).OfType<StageDefinition>())
            {
                if (stage.EmbeddedFlow != null)
                {
                    foreach (KeyValuePair<string, string> source in LocalSources(stage.EmbeddedFlow))
                    {
                        yield return source;
                    }
                    continue;
                }
                XElement settings = string.IsNullOrEmpty(stage.Settings) ? null : XElement.Parse(stage.Settings);
                if (settings != null && (bool?)settings.Attribute("local") == true)
                {
                    yield return new KeyValuePair<string, string>(stage.ID, (string)settings.Attribute("file"));
                }
            }
        }

        /// <summary>An inspection's job: the files it waits for, its run and its result file.</summary>
        private class Inspection
        {
            private readonly SAL.DataTypes.DataflowDefinition flow;
            private readonly Job job;
            private readonly string previewPath;
            private readonly Dictionary<string, string> waiting = new Dictionary<string, string>();
            private readonly Dictionary<string, string> sent = new Dictionary<string, string>();

            public Inspection(SAL.DataTypes.DataflowDefinition flow, Job job, string previewPath)
            {
                this.flow = flow;
                this.job = job;
                this.previewPath = previewPath;
            }

            /// <summary>Asks the client for the file of a source, to be posted to the file endpoint.</summary>
            public FileResource Ask(string stageId, string localPath)
            {
                string id = Guid.NewGuid().ToString("N");
                waiting[id] = stageId;
                return new FileResource { id = id, localPath = localPath, url = FileEndpoint.Expect(id, Receive) };
            }

            /// <summary>Keeps a file that came; with the last one the inspection runs.</summary>
            private void Receive(string id, string copy)
            {
                lock (this)
                {
                    sent[waiting[id]] = copy;
                    waiting.Remove(id);
                    if (waiting.Count > 0)
                    {
                        return;
                    }
                }
                try
                {
                    Run();
                }
                finally
                {
                    foreach (string file in sent.Values)
                    {
                        File.Delete(file);
                    }
                }
            }

            /// <summary>Runs the flow, then writes the rows each channel carried and the job's state to the result file.</summary>
            public void Run()
            {
                var engine = new DataflowEngine(ServiceFacade.Instance.DataFlowService.GetStageDescriptors())
                {
                    Channels = new Dictionary<string, DataflowEngine.Rows>(),
                    LocalFiles = sent
                };
                engine.RunAs(job, flow);
                var channels = new XElement("channels", engine.Channels.Select(c => new XElement("channel", new XAttribute("id", c.Key),
                    new XElement("post_transform_data_maps", Records(c.Value)),
                    new XElement("pre_transform_data_maps", Records(c.Value)))));
                var comments = new XElement("comments", job.Message == null ? null : new XElement("comment", job.Message));
                Directory.CreateDirectory(Path.GetDirectoryName(previewPath));
                new XElement("dataflow_data", channels, new XElement("state", job.Status), comments).Save(previewPath);
            }

            private static IEnumerable<XElement> Records(DataflowEngine.Rows rows)
            {
                return rows.Values.Select((values, row) => new XElement("data_map",
                    new XElement("fields", rows.Fields.Select((name, i) => new XElement("field", new XAttribute("name", name), new XElement("string", values[i])))),
                    new XElement("correlations", new XElement("correlation",
                        new XAttribute("channel_id", rows.Origins[row].Key), new XAttribute("index", rows.Origins[row].Value)))));
            }
        }

        /// <summary>
        /// The endpoint that takes the client's files: an HTTP listener on this machine, on the
        /// port of the FileTransferPort setting, started with the first file asked for. A file
        /// posted to the URL of an expected ID is kept in a temporary file and handed on before
        /// the answer is sent; any other request is answered 404.
        /// </summary>
        private static class FileEndpoint
        {
            private static readonly Dictionary<string, Action<string, string>> expected = new Dictionary<string, Action<string, string>>();
            private static HttpListener listener;
            private static string prefix;

            public static string Expect(string id, Action<string, string> received)
            {
                lock (expected)
                {
                    if (listener == null)
                    {
                        prefix = "http://localhost:" + (ConfigurationManager.AppSettings["FileTransferPort"] ?? "8091") + "/files/";
                        listener = new HttpListener();
                        listener.Prefixes.Add(prefix);
                        listener.Start();
                        listener.BeginGetContext(OnRequest, null);
                    }
                    expected[id] = received;
                    return prefix + id;
                }
            }

            private static void OnRequest(IAsyncResult result)
            {
                HttpListenerContext context = listener.EndGetContext(result);
                listener.BeginGetContext(OnRequest, null);
                string id = context.Request.Url.Segments.Last();
                Action<string, string> received;
                lock (expected)
                {
                    if (expected.TryGetValue(id, out received) && context.Request.HttpMethod == "POST")
                    {
                        expected.Remove(id);
                    }
                    else
                    {
                        received = null;
                    }
                }
                try
                {
                    if (received == null)
                    {
                        context.Response.StatusCode = 404;
                        return;
                    }
                    string copy = Path.GetTempFileName();
                    using (FileStream file = File.Create(copy))
                    {
                        context.Request.InputStream.CopyTo(file);
                    }
                    received(id, copy);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }
    }
}
