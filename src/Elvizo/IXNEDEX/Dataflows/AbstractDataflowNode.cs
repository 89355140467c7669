using System;
using System.Collections;
using System.Drawing;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.Dataflows.Fields;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Views;

namespace Elvizo.IXNEDEX.Dataflows
{
    /// <summary>
    /// Base of the nodes of a dataflow: an ID, a name, the input and output ports, the model and
    /// view of its settings, where it stands on the canvas, and the fields that pass its ports.
    /// </summary>
    public abstract class AbstractDataflowNode : IDataflowNode, IViewable, IDataflowIDObject
    {
        protected AbstractDataflowNode()
        {
            ID = Guid.NewGuid().ToString();
            InputPorts = new IDataflowPort[0];
            OutputPorts = new IDataflowPort[0];
        }

        public string ID { get; set; }

        public string Name { get; set; }

        /// <summary>The flow the node is in; null until it is added to one.</summary>
        public Dataflow ParentDataflow { get; internal set; }

        public IDataflowPort[] InputPorts { get; set; }

        public IDataflowPort[] OutputPorts { get; set; }

        public IModel Model { get; set; }

        public IView View { get; set; }

        /// <summary>The look of a stage or built-in on the canvas and in the document tree.</summary>
        public IPainter StagePainter { get; set; }

        /// <summary>Where the node stands on the canvas; kept with the flow.</summary>
        public PointF Location { get; set; }

        /// <summary>The mediator that <see cref="ShowView"/> fires through.</summary>
        public IEventMediator EventMediator { get; set; }

        /// <summary>Asks the open editor to show the node's settings.</summary>
        public void ShowView()
        {
            if (EventMediator != null)
            {
                EventMediator.FireEvent(new ShowNodeViewEvent(this));
            }
        }

        /// <summary>
        /// The fields that reach the input port: those that leave the other end of its channel; none
        /// when the port is not linked.
        /// </summary>
        public virtual IList GetInputFields(string portId)
        {
            IDataflowPort port = FindPort(InputPorts, portId);
            if (port == null || port.Channel == null)
            {
                return new ArrayList();
            }
            Channel channel = port.Channel as Channel;
            IList fields = FieldHelper.FindOutputFields(port.Channel.FromPort, channel != null && channel.IsInternalChannel);
            return fields ?? new ArrayList();
        }

        /// <summary>
        /// The fields that leave the output port: the fields set on the port, or else the fields of
        /// every input port passed through, each name once.
        /// </summary>
        public virtual IList GetOutputFields(string portId)
        {
            Port port = FindPort(OutputPorts, portId) as Port;
            if (port != null && port.PortFields.Count > 0)
            {
                return new ArrayList(port.PortFields);
            }
            return GetPassedFields();
        }

        /// <summary>The fields of every input port, each name once, in port order.</summary>
        protected IList GetPassedFields()
        {
            ArrayList fields = new ArrayList();
            Hashtable names = new Hashtable();
            foreach (IDataflowPort input in InputPorts)
            {
                foreach (object item in GetInputFields(input.ID))
                {
                    IField field = item as IField;
                    if (field != null && !names.ContainsKey(field.Name))
                    {
                        names[field.Name] = field;
                        fields.Add(field);
                    }
                }
            }
            return fields;
        }

        /// <summary>The port with the ID; null when there is none.</summary>
        protected static IDataflowPort FindPort(IDataflowPort[] ports, string portId)
        {
            foreach (IDataflowPort port in ports)
            {
                if (port.ID == portId)
                {
                    return port;
                }
            }
            return null;
        }
    }
}
