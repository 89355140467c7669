using System.Collections;
using System.Collections.Generic;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Managers.Models;

namespace Elvizo.IXNEDEX.Dataflows.Channels
{
    /// <summary>
    /// The model of a channel: the fields that its output port gives, in the order the user chose.
    /// </summary>
    public class ChannelNodeModel : IModel
    {
        private readonly Channel channel;

        public ChannelNodeModel(Channel channel)
        {
            this.channel = channel;
            FieldOrder = new List<string>();
        }

        public string ID
        {
            get { return channel.ID; }
        }

        public Channel Channel
        {
            get { return channel; }
        }

        /// <summary>The names of the fields in the chosen order; fields not named follow in their own order.</summary>
        public List<string> FieldOrder { get; set; }

        /// <summary>The fields that come from the channel's output port, in the chosen order; empty when it has none.</summary>
        public IList UpStreamFields
        {
            get
            {
                ArrayList ordered = new ArrayList();
                if (channel.FromPort == null)
                {
                    return ordered;
                }
                IField[] fields = new ChannelFieldHelper(channel).GetUpStreamFields();
                if (fields == null)
                {
                    return ordered;
                }
                List<IField> rest = new List<IField>(fields);
                foreach (string name in FieldOrder)
                {
                    IField match = rest.Find(f => f.Name == name);
                    if (match != null)
                    {
                        ordered.Add(match);
                        rest.Remove(match);
                    }
                }
                ordered.AddRange(rest);
                return ordered;
            }
        }

        public void Initialize()
        {
        }

        public void Shutdown()
        {
        }
    }
}
