using System;

using log4net;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Managers.DynamicObjects.Managers;
using Elvizo.IXNEDEX.Managers.Help;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.Dataflows.Properties;

namespace Elvizo.IXNEDEX.Dataflows.Channels
{
	/// <summary>
	/// The ChannelFactory can be used to create a dataflow channel.
	/// </summary>
	public class ChannelFactory
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(ChannelFactory));

		private IEventMediator eventMediator;
		private IDynamicObjectManager<IModel> modelManager;
		private IDynamicObjectManager<IView> viewManager;
		private PainterManager painterManager;
		private HelpManager helpManager;

		/// <summary>
		/// Gets and sets the event mediator.
		/// </summary>
		public IEventMediator EventMediator
		{
			get { return eventMediator; }
			set { eventMediator = value; }
		}

		/// <summary>
		/// Gets and sets the model IDynamicObjectManager.
		/// </summary>
		public IDynamicObjectManager<IModel> ModelManager
		{
			get { return modelManager; }
			set { modelManager = value; }
		}

		/// <summary>
		/// Gets and sets the view IDynamicObjectManager.
		/// </summary>
		public IDynamicObjectManager<IView> ViewManager
		{
			get { return viewManager; }
			set { viewManager = value; }
		}

		/// <summary>
		/// Gets and sets the painter manager.
		/// </summary>
		public PainterManager PainterManager
		{
			get { return painterManager; }
			set { painterManager = value; }
		}

		public HelpManager HelpManager { get => helpManager; set => helpManager = value; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public ChannelFactory()
		{
			log.Debug("Constructed");
		}

		/// <summary>
		/// Creates a channel.
		/// </summary>
		/// <param name="fromPort">The channel's from port.</param>
		/// <param name="toPort">The channel's to port.</param>
		/// <returns></returns>
		public Channel CreateChannel(IDataflowPort fromPort, IDataflowPort toPort)
		{
			return CreateChannel(fromPort, toPort, false);
		}

		/// <summary>
		/// Creates a channel.
		/// </summary>
		/// <param name="fromPort">The channel's from port.</param>
		/// <param name="toPort">The channel's to port.</param>
		/// <param name="isInternalChannel">Indicates whether the channel is internal.</param>
		/// <returns></returns>
		public Channel CreateChannel(IDataflowPort fromPort, IDataflowPort toPort, bool isInternalChannel)
		{
			if (fromPort == null)
			{
				throw new ArgumentNullException("fromPort");
			}

			if (toPort == null)
			{
				throw new ArgumentNullException("toPort");
			}

			Channel channel = new Channel();
			channel.IsInternalChannel = isInternalChannel;
			channel.FromPort = fromPort;
			channel.ToPort = toPort;

			// SetModel and SetView throw if the Channel constructor did not create a model or
			// view, so a channel missing either is never returned.
			SetModel(channel);
			SetView(channel);

			return channel;
		}

		/// <summary>
		/// Creates a channel from the specified id.
		/// </summary>
		/// <param name="id">The channel's id.</param>
		/// <returns></returns>
		public Channel CreateChannel(string id)
		{
			Channel channel = new Channel(id);

			SetModel(channel);
			SetView(channel);

			return channel;
		}

		/// <summary>
		/// Throws when the model is missing. Registration is skipped when no model manager has been
		/// assigned.
		/// </summary>
		private void SetModel(Channel channel)
		{
			if (channel.Model == null)
			{
				throw new InvalidOperationException(Resources.ChannelModelNotSet);
			}

			if (modelManager != null)
			{
				modelManager.Add(channel.Model);
			}
		}

		private void SetView(Channel channel)
		{
			if (channel.View == null)
			{
				// The missing-view case reports the same resource message as the missing model.
				throw new InvalidOperationException(Resources.ChannelModelNotSet);
			}

			// Registration is skipped when no view manager has been assigned.
			if (viewManager != null)
			{
				viewManager.Add(channel.View);
			}
		}
	}
}
