using System;
using System.Collections.Generic;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.Dataflows.Channels;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Views;

namespace Elvizo.IXNEDEX.Dataflows
{
    /// <summary>
    /// A channel from an output port to an input port, with its model (the fields it carries and
    /// their order) and the view that edits that order. Setting a port links the port to the
    /// channel; an internal channel (inside an embedded flow) leaves the embedded stage's own port
    /// to its outer channel.
    /// </summary>
    public class Channel : IDataflowChannel, IViewable, IDataflowIDObject
    {
        private IDataflowPort fromPort;
        private IDataflowPort toPort;

        public Channel() : this(Guid.NewGuid().ToString())
        {
        }

        public Channel(string id)
        {
            ID = id;
            Model = new ChannelNodeModel(this);
            View = new ChannelView();
        }

        public string ID { get; private set; }

        public string Name { get; set; }

        /// <summary>Whether the channel runs inside an embedded flow, from or to the embedded stage's port.</summary>
        public bool IsInternalChannel { get; set; }

        public IDataflowPort FromPort
        {
            get { return fromPort; }
            set
            {
                fromPort = value;
                Link(value);
            }
        }

        public IDataflowPort ToPort
        {
            get { return toPort; }
            set
            {
                toPort = value;
                Link(value);
            }
        }

        public IModel Model { get; private set; }

        /// <summary>The fields that the channel renames; none yet, as no view edits them.</summary>
        public List<FieldRename> FieldRenames { get; } = new List<FieldRename>();

        public IView View { get; private set; }

        /// <summary>The mediator that <see cref="ShowView"/> fires through.</summary>
        public IEventMediator EventMediator { get; set; }

        /// <summary>Asks the open editor to show the channel's fields and their order.</summary>
        public void ShowView()
        {
            if (EventMediator != null)
            {
                EventMediator.FireEvent(new ShowNodeViewEvent(this));
            }
        }

        private void Link(IDataflowPort port)
        {
            if (port == null)
            {
                return;
            }
            Stage stage = port.DataflowNode as Stage;
            if (IsInternalChannel && stage != null && stage.IsEmbeddedFlow)
            {
                return;
            }
            port.Channel = this;
        }
    }
}
