/*
 * Collects the fields carried at each end of a channel and returns them as IField arrays with null
 * entries dropped. Upstream fields come from the from-port: report ports ask their own node for
 * output fields by port ID, and other ports go through FieldHelper.FindOutputFields with the
 * channel's internal flag. Downstream fields come from the to-port node's input fields.
 */
using System.Collections;
using System.Collections.Generic;

using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Dataflows.Fields;

namespace Elvizo.IXNEDEX.Dataflows.Channels
{
	public class ChannelFieldHelper
	{
		private readonly Channel channel;

		public ChannelFieldHelper(Channel channel)
		{
			this.channel = channel;
		}

		public IField[] GetUpStreamFields()
		{
			IDataflowPort port = channel.FromPort;
			IList fields = (port.IsReport)
				? port.DataflowNode.GetOutputFields(port.ID)
				: FieldHelper.FindOutputFields(port, channel.IsInternalChannel);

			if (fields == null)
			{
				return null;
			}

            ArrayList fieldsList = new ArrayList();
			foreach (object field in fields)
			{
				if (field != null)
				{
                    fieldsList.Add(field);
				}
			}

			// ArrayList.ToArray with a type throws if an element is not an IField, so both field
			// lists must hold only fields.
			return (IField[])fieldsList.ToArray(typeof(IField));
		}

		public IField[] GetDownStreamFields()
		{
			// Null here, or from the node, means no field list; an empty array means the list
			// existed but held only nulls.
			if (channel.ToPort == null)
			{
				return null;
			}

			IList fields = channel.ToPort.DataflowNode.GetInputFields(channel.ToPort.ID);
			if (fields == null)
			{
				return null;
			}

            ArrayList fieldsList = new ArrayList();
			foreach (object field in fields)
			{
				if (field != null)
				{
                    fieldsList.Add(field);
				}
			}

			return (IField[])fieldsList.ToArray(typeof(IField));
		}
	}
}
