/*
 * Builds dataflow nodes from the server's stage and report catalogues, and converts between the
 * editor's Dataflow graph and the DataflowDefinition the server stores. Making a node looks up its
 * catalogue entry and builds ports from its descriptor. It then asks the optional model, view and
 * painter managers for plug-in parts, falling back to a default painter, and every node and
 * channel gets the shared EventMediator. Loading runs in passes (nodes, reports, embedded flows,
 * then channels), because channels find their ends by node ID. Saving walks the same parts back
 * and recurses into embedded flows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Dataflows.BuiltIns;
using Elvizo.IXNEDEX.Dataflows.Channels;
using Elvizo.IXNEDEX.Dataflows.Reports;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Managers.DynamicObjects.Managers;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows.Conversion
{
    /// <summary>
    /// Makes the nodes of a dataflow (stages and reports with their plug-in model, view and painter,
    /// built-in input and output) and converts a dataflow to and from the definition the server
    /// stores.
    /// </summary>
    public class DataflowConverter
    {
        private readonly StageInfoMap stageInfoMap;
        private readonly ReportInfoMap reportInfoMap;
        private readonly ChannelFactory channelFactory;

        public DataflowConverter(StageInfoMap stageInfoMap, ReportInfoMap reportInfoMap, ChannelFactory channelFactory)
        {
            // The report map may be null, in which case CreateReport rejects every report.
            if (stageInfoMap == null)
            {
                throw new ArgumentNullException("stageInfoMap");
            }
            if (channelFactory == null)
            {
                throw new ArgumentNullException("channelFactory");
            }
            this.stageInfoMap = stageInfoMap;
            this.reportInfoMap = reportInfoMap;
            this.channelFactory = channelFactory;
        }

        public IDynamicObjectManager<IModel> ModelManager { get; set; }

        public IDynamicObjectManager<IView> ViewManager { get; set; }

        public IDynamicObjectManager<IPainter> PainterManager { get; set; }

        /// <summary>Given to the nodes and channels made, for their ShowView.</summary>
        public IEventMediator EventMediator { get; set; }

        /// <summary>A new stage of the catalogue's stage with the name, with the ports its descriptor names.</summary>
        public Stage CreateStage(string stageName)
        {
            return CreateStage(stageName, null);
        }

        /// <summary>
        /// A new embedded flow's stage holding the flow, with the number of input and output ports
        /// given; its stage info is the catalogue's "embeddedflow" stage when the server offers one.
        /// </summary>
        public Stage CreateEmbeddedStage(string name, Dataflow childDataflow, int inputCount, int outputCount)
        {
            // When the lookup gives null, a minimal info is made that uses the embedded-flow name
            // as both name and type, so the stage can still be built.
            StageInfo info = stageInfoMap[Stage.EmbeddedFlowConsoleItemName] ?? new StageInfo
            {
                Name = Stage.EmbeddedFlowConsoleItemName,
                Descriptor = new StageDescriptor { name = Stage.EmbeddedFlowConsoleItemName, typeName = Stage.EmbeddedFlowConsoleItemName }
            };
            Stage stage = new Stage(info.Name, new StageMetadata { StageInfo = info });
            stage.Name = name;
            stage.ConsoleItemName = Stage.EmbeddedFlowConsoleItemName;
            stage.ChildDataflow = childDataflow;
            stage.EventMediator = EventMediator;
            // Ports are numbered from zero: an inputCount of 2 gives ports input0 and input1, each
            // owned by the stage.
            stage.InputPorts = Enumerable.Range(0, inputCount).Select(i => (IDataflowPort)new Port("input" + i, stage)).ToArray();
            stage.OutputPorts = Enumerable.Range(0, outputCount).Select(i => (IDataflowPort)new Port("output" + i, stage)).ToArray();
            // Embedded stages never use a plug-in painter; they always get the component icon
            // wrapped in a status painter.
            stage.StagePainter = new StatusPainter(new DefaultPainter("component.png", false, Stage.EmbeddedFlowConsoleItemName));
            return stage;
        }

        /// <summary>A new report of the catalogue's report with the descriptor name.</summary>
        public Report CreateReport(string descriptorName)
        {
            ReportInfo info = reportInfoMap != null ? reportInfoMap[descriptorName] : null;
            if (info == null)
            {
                throw new ArgumentException("The server offers no report '" + descriptorName + "'.", "descriptorName");
            }
            Report report = new Report(descriptorName) { Name = descriptorName, EventMediator = EventMediator };
            // The model is made before the view and painter because the painter is initialised
            // with it. With no model manager the model is null, and a plug-in painter then
            // receives null.
            IModel model = MakeModel(info.ConsoleItem, report);
            report.View = MakeView(info.ConsoleItem);
            // A plug-in painter is preferred; without one, the document icon is used.
            report.ReportPainter = new StatusPainter(MakePainter(info.ConsoleItem, model) ?? new DefaultPainter("document.png", false, descriptorName));
            return report;
        }

        /// <summary>A new built-in input or output, named and painted as the toolbox shows it.</summary>
        public DataflowInterface CreateBuiltIn(bool isInput, string name)
        {
            DataflowInterface builtIn = isInput ? (DataflowInterface)new Input() : new Output();
            builtIn.Name = name;
            builtIn.EventMediator = EventMediator;
            builtIn.StagePainter = new DefaultPainter(isInput ? "document_into.png" : "document_out.png", false, name);
            return builtIn;
        }

        /// <summary>The dataflow of the definition, its stages made from the catalogue.</summary>
        public Dataflow ToDataflow(DataflowDefinition definition)
        {
            // The top level starts with no outer nodes.
            return ToDataflow(definition, new Dictionary<string, AbstractDataflowNode>());
        }

        private Dataflow ToDataflow(DataflowDefinition definition, Dictionary<string, AbstractDataflowNode> outerNodes)
        {
            Dataflow dataflow = new Dataflow();
            dataflow.Metadata.ID = definition.ID;
            dataflow.Metadata.ConversionMetadata = definition.ConversionMetadata;
            DataflowType type;
            // A missing or unknown type name leaves the dataflow's default type.
            if (Enum.TryParse(definition.DataflowType, out type))
            {
                dataflow.Metadata.DataflowType = type;
            }
            // The outer nodes are copied, so this flow's nodes never reach the caller's map. For
            // an embedded flow, the copy holds the enclosing stage, so internal channels can reach
            // it by ID.
            Dictionary<string, AbstractDataflowNode> nodes = new Dictionary<string, AbstractDataflowNode>(outerNodes);
            foreach (DataflowNodeDefinition nodeDefinition in definition.Nodes ?? new DataflowNodeDefinition[0])
            {
                AbstractDataflowNode node = ToNode(nodeDefinition);
                // Lookup is by ID, so when two nodes share an ID only the last can be a channel
                // end, although both are added to the structure.
                nodes[node.ID] = node;
                dataflow.Structure.AddNode(node);
            }
            foreach (ReportDefinition reportDefinition in definition.Reports ?? new ReportDefinition[0])
            {
                Report report = CreateReport(reportDefinition.DescriptorName);
                // The raw settings always go to Configuration, and also to the settings model when
                // the plug-in has one; this matches how GetSettings reads them back.
                report.Configuration = reportDefinition.Settings;
                IStageSettingsModel settingsModel = report.Model as IStageSettingsModel;
                if (settingsModel != null && reportDefinition.Settings != null)
                {
                    settingsModel.Settings = reportDefinition.Settings;
                }
                // SetNode replaces the report's name and ports with the stored ones.
                SetNode(report, reportDefinition);
                nodes[report.ID] = report;
                dataflow.Reports.Add(report);
            }
            // This pass runs once every node exists. Each embedded flow is loaded recursively with
            // its stage as the only outer node, so its channels can attach to the stage's own
            // ports; the result replaces the empty flow set in ToNode.
            foreach (DataflowNodeDefinition nodeDefinition in definition.Nodes ?? new DataflowNodeDefinition[0])
            {
                StageDefinition stageDefinition = nodeDefinition as StageDefinition;
                if (stageDefinition != null && stageDefinition.EmbeddedFlow != null)
                {
                    Stage stage = (Stage)nodes[stageDefinition.ID];
                    stage.ChildDataflow = ToDataflow(stageDefinition.EmbeddedFlow, new Dictionary<string, AbstractDataflowNode> { { stage.ID, stage } });
                }
            }
            foreach (ChannelDefinition channelDefinition in definition.Channels ?? new ChannelDefinition[0])
            {
                // A channel whose end node or port cannot be found is skipped without error.
                IDataflowPort from = FindPort(nodes, channelDefinition.FromNode, channelDefinition.FromPort, false, channelDefinition.IsInternal);
                IDataflowPort to = FindPort(nodes, channelDefinition.ToNode, channelDefinition.ToPort, true, channelDefinition.IsInternal);
                if (from == null || to == null)
                {
                    continue;
                }
                Channel channel = channelFactory.CreateChannel(channelDefinition.ID);
                channel.IsInternalChannel = channelDefinition.IsInternal;
                channel.FromPort = from;
                channel.ToPort = to;
                // The field order is written through a cast to ChannelNodeModel, so the factory's
                // channel must carry that model; a missing field order loads as an empty list.
                channel.EventMediator = EventMediator;
                ((ChannelNodeModel)channel.Model).FieldOrder = new List<string>(channelDefinition.FieldOrder ?? new string[0]);
                dataflow.Structure.AddChannel(channel);
            }
            return dataflow;
        }

        /// <summary>
        /// The port of the node; an internal channel goes out of an embedded stage's input port
        /// and into its output port, seen from inside.
        /// </summary>
        private static IDataflowPort FindPort(Dictionary<string, AbstractDataflowNode> nodes, string nodeId, string portId, bool input, bool isInternal)
        {
            AbstractDataflowNode node;
            if (nodeId == null || !nodes.TryGetValue(nodeId, out node))
            {
                return null;
            }
            Stage stage = node as Stage;
            // For example, an internal channel that starts at an embedded stage takes its data
            // from one of that stage's input ports, seen from inside the child flow. The from end
            // is looked up with input false, and the flip makes the search use InputPorts.
            if (isInternal && stage != null && stage.IsEmbeddedFlow)
            {
                input = !input;
            }
            // Ports match on exact ID, and no match gives null.
            return (input ? node.InputPorts : node.OutputPorts).FirstOrDefault(port => port.ID == portId);
        }

        private AbstractDataflowNode ToNode(DataflowNodeDefinition definition)
        {
            AbstractDataflowNode node;
            StageDefinition stageDefinition = definition as StageDefinition;
            if (stageDefinition != null)
            {
                Stage stage;
                if (stageDefinition.EmbeddedFlow != null)
                {
                    // The stage starts with no ports and an empty flow. SetNode below supplies the
                    // stored ports, and the later pass in ToDataflow fills the child flow.
                    stage = CreateEmbeddedStage(definition.Name, null, 0, 0);
                    stage.ChildDataflow = new Dataflow();
                }
                else
                {
                    // The stored settings go to the catalogue stage; an unknown stage name throws.
                    stage = CreateStage(stageDefinition.StageName, stageDefinition.Settings);
                }
                stage.ServerId = stageDefinition.ServerId;
                node = stage;
            }
            else
            {
                // Any node that is neither a stage nor an input definition becomes an output.
                node = CreateBuiltIn(definition is InputDefinition, definition.Name);
            }
            SetNode(node, definition);
            return node;
        }

        /// <summary>Takes the definition's ID, name, place and ports (with their fields) onto the node.</summary>
        private static void SetNode(AbstractDataflowNode node, DataflowNodeDefinition definition)
        {
            node.ID = definition.ID;
            node.Name = definition.Name;
            node.Location = new PointF(definition.X, definition.Y);
            // A null port list keeps the ports the node was made with, while an empty array clears
            // them.
            if (definition.InputPorts != null)
            {
                node.InputPorts = definition.InputPorts.Select(port => (IDataflowPort)ToPort(port, node)).ToArray();
            }
            if (definition.OutputPorts != null)
            {
                node.OutputPorts = definition.OutputPorts.Select(port => (IDataflowPort)ToPort(port, node)).ToArray();
            }
        }

        private static Port ToPort(PortDefinition definition, AbstractDataflowNode node)
        {
            Port port = new Port(definition.ID, node) { Name = definition.Name, IsReport = definition.IsReport, IsOptional = definition.IsOptional };
            foreach (DataflowFieldDefinition field in definition.Fields ?? new DataflowFieldDefinition[0])
            {
                // A field without a type name gets no field type.
                port.PortFields.Add(new Field(field.Name, field.Type != null ? new SimpleFieldType(field.Type) : null) { Required = field.Required });
            }
            return port;
        }

        /// <summary>The definition of the dataflow, as the server stores it.</summary>
        public DataflowDefinition ToDefinition(Dataflow dataflow)
        {
            // The dataflow type is written by name, the form that ToDataflow parses back.
            DataflowDefinition definition = new DataflowDefinition
            {
                ID = dataflow.Metadata.ID,
                DataflowType = dataflow.Metadata.DataflowType.ToString(),
                ConversionMetadata = dataflow.Metadata.ConversionMetadata,
                Nodes = dataflow.Structure.Nodes.OfType<AbstractDataflowNode>().Select(ToNodeDefinition).ToArray(),
                Reports = dataflow.Reports.Nodes.Select(report =>
                {
                    // Report settings are read the same way as stage settings, from the plug-in
                    // model first.
                    ReportDefinition reportDefinition = new ReportDefinition { DescriptorName = report.DescriptorName, Settings = GetSettings(report.Model, report.Configuration) };
                    SetNodeDefinition(reportDefinition, report);
                    return reportDefinition;
                }).ToArray(),
                Channels = dataflow.Structure.Channels.Select(ToChannelDefinition).ToArray()
            };
            return definition;
        }

        private DataflowNodeDefinition ToNodeDefinition(AbstractDataflowNode node)
        {
            DataflowNodeDefinition definition;
            Stage stage = node as Stage;
            if (stage != null)
            {
                // An embedded stage carries its whole child flow, converted recursively; other
                // stages carry none.
                definition = new StageDefinition
                {
                    StageName = stage.DescriptorName,
                    ConsoleItemName = stage.ConsoleItemName,
                    Settings = GetSettings(stage.Model, stage.Configuration),
                    ServerId = stage.ServerId,
                    EmbeddedFlow = stage.IsEmbeddedFlow ? ToDefinition(stage.ChildDataflow) : null
                };
            }
            else if (node is Input)
            {
                definition = new InputDefinition();
            }
            else
            {
                // Any node that is neither a stage nor an input is written as an output.
                definition = new OutputDefinition();
            }
            SetNodeDefinition(definition, node);
            return definition;
        }

        private static void SetNodeDefinition(DataflowNodeDefinition definition, AbstractDataflowNode node)
        {
            definition.ID = node.ID;
            definition.Name = node.Name;
            definition.X = node.Location.X;
            definition.Y = node.Location.Y;
            // Port lists are always written, even when empty, so loading replaces the node's
            // created ports.
            definition.InputPorts = node.InputPorts.Select(ToPortDefinition).ToArray();
            definition.OutputPorts = node.OutputPorts.Select(ToPortDefinition).ToArray();
        }

        private static PortDefinition ToPortDefinition(IDataflowPort port)
        {
            // Ports of any other IDataflowPort type are written without a name or fields.
            Port dataflowPort = port as Port;
            return new PortDefinition
            {
                ID = port.ID,
                Name = dataflowPort != null ? dataflowPort.Name : null,
                IsReport = port.IsReport,
                IsOptional = port.IsOptional,
                Fields = dataflowPort == null ? null : dataflowPort.PortFields.OfType<IField>().Select(field => new DataflowFieldDefinition
                {
                    Name = field.Name,
                    Type = field.FieldType != null ? field.FieldType.Name : null,
                    Required = field.Required
                }).ToArray()
            };
        }

        private static ChannelDefinition ToChannelDefinition(Channel channel)
        {
            // A channel with a missing end is written with null node and port IDs, and loading
            // then skips it.
            return new ChannelDefinition
            {
                ID = channel.ID,
                FromNode = channel.FromPort != null ? channel.FromPort.DataflowNode.ID : null,
                FromPort = channel.FromPort != null ? channel.FromPort.ID : null,
                ToNode = channel.ToPort != null ? channel.ToPort.DataflowNode.ID : null,
                ToPort = channel.ToPort != null ? channel.ToPort.ID : null,
                IsInternal = channel.IsInternalChannel,
                FieldOrder = ((ChannelNodeModel)channel.Model).FieldOrder.ToArray()
            };
        }

        /// <summary>The settings text of the node's plug-in: its settings, else its configuration, else the node's own.</summary>
        private static string GetSettings(IModel model, string configuration)
        {
            // For example, a model with both interfaces gives its Settings, and a node with no
            // model gives the configuration passed in.
            IStageSettingsModel settingsModel = model as IStageSettingsModel;
            if (settingsModel != null)
            {
                return settingsModel.Settings;
            }
            IStringConfigurable configurable = model as IStringConfigurable;
            return configurable != null ? configurable.Configuration : configuration;
        }

        private Stage CreateStage(string stageName, string settings)
        {
            // Unlike the embedded-flow lookup, a missing stage here throws.
            StageInfo info = stageInfoMap[stageName];
            if (info == null)
            {
                throw new ArgumentException("The server offers no stage '" + stageName + "'.", "stageName");
            }
            // A stage whose descriptor names a dataflow is marked as a subflow.
            Stage stage = new Stage(stageName, new StageMetadata { StageInfo = info, IsSubflow = !string.IsNullOrEmpty(info.Descriptor.dataflow) });
            stage.Name = stageName;
            stage.ConsoleItemName = info.ConsoleItem != null ? info.ConsoleItem.Name : null;
            stage.Configuration = settings;
            stage.EventMediator = EventMediator;
            // Each descriptor port's name serves as both its ID and its display name, so stored
            // channels refer to these ports by name.
            stage.InputPorts = (info.Descriptor.inputPorts ?? new StagePortDescriptor[0]).Select(p => (IDataflowPort)new Port(p.name, stage) { Name = p.name }).ToArray();
            stage.OutputPorts = (info.Descriptor.outputPorts ?? new StagePortDescriptor[0]).Select(p => (IDataflowPort)new Port(p.name, stage) { Name = p.name }).ToArray();
            IModel model = MakeModel(info.ConsoleItem, stage);
            IStageSettingsModel settingsModel = model as IStageSettingsModel;
            // Stored settings replace the model's initial settings only when there are some;
            // Configuration keeps them either way.
            if (settingsModel != null && settings != null)
            {
                settingsModel.Settings = settings;
            }
            stage.View = MakeView(info.ConsoleItem);
            stage.StagePainter = new StatusPainter(MakePainter(info.ConsoleItem, model) ?? new DefaultPainter("component.png", false, stageName));
            return stage;
        }

        /// <summary>The plug-in model of the console item, joined to the node and initialised; null without a model manager.</summary>
        private IModel MakeModel(ConsoleItem item, AbstractDataflowNode node)
        {
            if (ModelManager == null || item == null)
            {
                return null;
            }
            // The console item's model definition is added to the manager, and the model is
            // fetched by the key that Add returns.
            IModel model = ModelManager.Get(ModelManager.Add(item.ModelDefinition));
            node.Model = model;
            IStageModel stageModel = model as IStageModel;
            if (stageModel != null)
            {
                stageModel.DataflowNode = node;
            }
            if (model != null)
            {
                model.Initialize();
            }
            return model;
        }

        private IView MakeView(ConsoleItem item)
        {
            if (ViewManager == null || item == null)
            {
                return null;
            }
            IView view = ViewManager.Get(ViewManager.Add(item.ViewDefinition));
            if (view != null)
            {
                // Views get the shared mediator, as nodes do.
                view.EventMediator = EventMediator;
            }
            return view;
        }

        private IPainter MakePainter(ConsoleItem item, IModel model)
        {
            if (PainterManager == null || item == null)
            {
                return null;
            }
            IPainter painter = PainterManager.Get(PainterManager.Add(item.PainterDefinition));
            if (painter != null)
            {
                // The painter is bound to the node's model, which is null when there is no model
                // manager.
                painter.Initialize(model);
            }
            return painter;
        }
    }
}
