/*
 * Reorders a channel list in place so that channels follow the dataflow from source nodes
 * downstream. Channels whose from-node has no input ports, or that have no from-port, are the
 * starting points; from each, a depth-first walk follows the to-node's output channels and records
 * each channel ID in a dictionary so it is added only once. Before walking past a node with
 * several input ports, it first pulls in the channels leaving the upstream sources of those
 * inputs. An exception is logged and not rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using log4net;

using Elvizo.IXNEDEX.ClientInterfaces;

namespace Elvizo.IXNEDEX.Dataflows.Channels
{
	public class ChannelSorter
	{
		private readonly ILog log = LogManager.GetLogger(typeof(ChannelSorter));

		private ArrayList channels;

		public ChannelSorter(ArrayList channels)
		{
            this.channels = channels;
		}

        public void Sort()
        {
            if (channels != null)
            {
                try
                {
                    List<IDataflowChannel> sortedChannels = new List<IDataflowChannel>();
                    Dictionary<string, IDataflowChannel> sortedChannelsDictionary = new Dictionary<string, IDataflowChannel>();
                    List<IDataflowChannel> sourceChannels = GetChannelsConnectedToSources(channels);
                    SortChannels(sourceChannels, sortedChannels, sortedChannelsDictionary);
                    // The list is replaced only when the walk reached as many channels as the list
                    // holds. For example, if 5 channels are passed and only 4 are reachable from a
                    // source, the original order is kept.
                    if (channels.Count == sortedChannels.Count)
                    {
                        channels.Clear();
                        channels.AddRange(sortedChannels);
                    }
                }
                catch (Exception e)
                {
                    log.Error("Error sorting channels.", e);
                }
            }
        }

        private void SortChannels(List<IDataflowChannel> sourceChannels, List<IDataflowChannel> sortedChannels, Dictionary<string, IDataflowChannel> sortedChannelsDictionary)
        {
            foreach (IDataflowChannel channel in sourceChannels)
            {
                SortChannel(channel, sortedChannels, sortedChannelsDictionary);
            }
        }

        private void SortChannel(IDataflowChannel channel, List<IDataflowChannel> sortedChannels, Dictionary<string, IDataflowChannel> sortedChannelsDictionary)
        {
            if (channel != null)
            {
                // The channel is added on first visit only, but the walk below still runs for it.
                if (!sortedChannelsDictionary.ContainsKey(channel.ID))
                {
                    sortedChannels.Add(channel);
                    sortedChannelsDictionary.Add(channel.ID, channel);
                }
                // For a node that merges several inputs, the channels leaving each input's
                // upstream source are sorted first, so sibling branches feeding the merge come
                // before the merge's outgoing channels.
                if (channel.ToPort != null && channel.ToPort.DataflowNode.InputPorts != null && channel.ToPort.DataflowNode.InputPorts.Length > 1)
                {
                    foreach (IDataflowPort port in channel.ToPort.DataflowNode.InputPorts)
                    {
                        IDataflowNode node = FindSource(port);
                        if (node != null)
                        {
                            foreach (IDataflowPort outputPort in node.OutputPorts)
                            {
                                if (outputPort.Channel != null && !sortedChannelsDictionary.ContainsKey(outputPort.Channel.ID))
                                {
                                    SortChannel(outputPort.Channel, sortedChannels, sortedChannelsDictionary);
                                }
                            }
                        }
                    }
                }
                // Unconnected output ports give a null channel, which the null check at the top of
                // this method skips.
                if (channel.ToPort != null && channel.ToPort.DataflowNode.OutputPorts != null)
                {
                    foreach (IDataflowPort port in channel.ToPort.DataflowNode.OutputPorts)
                    {
                        SortChannel(port.Channel, sortedChannels, sortedChannelsDictionary);
                    }
                }
            }
        }

        private List<IDataflowChannel> GetChannelsConnectedToSources(ArrayList channels)
        {
            List<IDataflowChannel> sourceChannels = new List<IDataflowChannel>();
            foreach (IDataflowChannel channel in channels)
            {
                if (channel.FromPort == null || channel.FromPort.DataflowNode.InputPorts == null || channel.FromPort.DataflowNode.InputPorts.Length == 0)
                {
                    sourceChannels.Add(channel);
                }
            }
            return sourceChannels;
        }

        /// <summary>
        /// Walks upstream from a port and returns null if the port has no channel. It returns the
        /// port's own node when the channel has no from-port, and the upstream node when that node
        /// has more than one output port or no input ports. Otherwise it recurses through the
        /// upstream node's first input port only. Example: source A feeds B, which has one input
        /// and one output, and B feeds this port: B has an input, so the walk moves to B's input,
        /// whose channel comes from A; A has no inputs, so A is returned.
        /// </summary>
        private IDataflowNode FindSource(IDataflowPort port)
        {
            IDataflowNode node = null;
            if (port.Channel != null)
            {
                if (port.Channel.FromPort == null)
                {
                    node = port.DataflowNode;
                }
                else if (port.Channel.FromPort.DataflowNode.OutputPorts != null && port.Channel.FromPort.DataflowNode.OutputPorts.Length > 1)
                {
                    node = port.Channel.FromPort.DataflowNode;
                }
                else
                {
                    if (port.Channel.FromPort.DataflowNode.InputPorts == null || port.Channel.FromPort.DataflowNode.InputPorts.Length == 0)
                    {
                        node = port.Channel.FromPort.DataflowNode;
                    }
                    else
                    {
                        node = FindSource(port.Channel.FromPort.DataflowNode.InputPorts[0]);
                    }
                }
            }
            return node;
        }
	}
}
