// Stand-in for the server's stage preview: runs one stage of the archives in-process, with the dataflow engine stand-in, on the sample records the client sends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.WebServiceProxies.Dataflow;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public partial class DataflowService
    {
        /// <summary>
        /// Runs the stage on the records of each input port (in the order of its descriptor's
        /// input ports) and gives the records of each output port, a field per value; the stages
        /// of the stand-in take no options. A stage without output ports is not run.
        /// </summary>
        public PreviewData[] PreviewStage(string stageName, string settings, MapEntry[] options, PreviewData[] inputData)
        {
            var engine = new DataflowEngine(GetStageDescriptors());
            List<DataflowEngine.Rows> inputs = (inputData ?? new PreviewData[0]).Select(ToRows).ToList();
            return engine.RunStage(stageName, settings, inputs).Select(ToPreviewData).ToArray();
        }

        private static DataflowEngine.Rows ToRows(PreviewData data)
        {
            DataMap[] maps = (data == null ? null : data.dataMaps) ?? new DataMap[0];
            string[] fields = maps.SelectMany(m => m.data_entries ?? new DataEntry[0]).Select(e => e.name).Distinct().ToArray();
            var rows = new DataflowEngine.Rows(fields);
            foreach (DataMap map in maps.Where(m => m.data_entries != null && m.data_entries.Length > 0))
            {
                string[] values = fields.Select(f => Text(map.data_entries.FirstOrDefault(e => e.name == f))).ToArray();
                rows.Add(values, new KeyValuePair<string, int>("input", rows.Values.Count));
            }
            return rows;
        }

        /// <summary>The text of a value (a StringValue, BooleanValue, IntegerValue …); empty for none or a nested record.</summary>
        private static string Text(DataEntry entry)
        {
            if (entry == null || entry.Item == null)
            {
                return string.Empty;
            }
            System.Reflection.FieldInfo value = entry.Item.GetType().GetField("value");
            return value == null ? string.Empty : Convert.ToString(value.GetValue(entry.Item), CultureInfo.InvariantCulture);
        }

        private static PreviewData ToPreviewData(DataflowEngine.Rows rows)
        {
            if (rows == null)
            {
                return new PreviewData { dataMaps = new DataMap[0] };
            }
            return new PreviewData
            {
                dataMaps = rows.Values.Select(values => new DataMap
                {
                    data_entries = rows.Fields.Select((name, i) => new DataEntry { name = name, Item = new StringValue { value = values[i] } }).ToArray()
                }).ToArray()
            };
        }
    }

    internal partial class DataflowEngine
    {
        /// <summary>
        /// Runs one stage of the archives by its name on the rows of its input ports; gives the
        /// rows of each output port in the order of its descriptor (none for a stage without
        /// output ports, which is not run, so that a preview writes nothing).
        /// </summary>
        public List<Rows> RunStage(string stageName, string settings, List<Rows> inputs)
        {
            StageDescriptor descriptor = descriptors.FirstOrDefault(d => d.name == stageName || d.typeName == stageName);
            if (descriptor == null)
            {
                throw new InvalidOperationException("The server has no stage '" + stageName + "'.");
            }
            StagePortDescriptor[] outputPorts = descriptor.outputPorts ?? new StagePortDescriptor[0];
            if (outputPorts.Length == 0)
            {
                return new List<Rows>();
            }
            StagePortDescriptor[] inputPorts = descriptor.inputPorts ?? new StagePortDescriptor[0];
            var stage = new StageDefinition
            {
                ID = "preview",
                Name = stageName,
                StageName = stageName,
                Settings = settings,
                InputPorts = inputPorts.Select(p => new PortDefinition { ID = p.name, Name = p.name }).ToArray(),
                OutputPorts = outputPorts.Select(p => new PortDefinition { ID = p.name, Name = p.name }).ToArray()
            };
            var rowsIn = new Dictionary<string, Rows>();
            for (int i = 0; i < inputPorts.Length; i++)
            {
                rowsIn[inputPorts[i].name] = i < inputs.Count ? inputs[i] : new Rows(new string[0]);
            }
            Dictionary<string, Rows> rowsOut = RunNode(stage, rowsIn);
            return outputPorts.Select(p => rowsOut[p.name]).ToList();
        }
    }
}
