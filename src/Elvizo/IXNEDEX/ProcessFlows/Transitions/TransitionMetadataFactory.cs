using System;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Managers.DynamicObjects.Managers;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Views;

namespace Elvizo.IXNEDEX.ProcessFlows.Transitions
{
	/// <summary>
	/// This class is responsible for generating transition metadata that share
	/// common parent objects managers/instances provided.
	/// </summary>
	public class TransitionMetadataFactory : ITransitionMetadataFactory
	{
		#region fields
		private IDynamicObjectManager<IModel> modelManager;
		private IDynamicObjectManager<IView> viewManager;
		private IEventMediator eventMediator;
		#endregion

		#region properties
		/// <summary>
		/// Model manager
		/// </summary>
		public IDynamicObjectManager<IModel> ModelManager
		{
			get
			{
				return modelManager;
			}
			set
			{
				modelManager = value;
			}
		}

		/// <summary>
		/// View manager
		/// </summary>
		public IDynamicObjectManager<IView> ViewManager
		{
			get
			{
				return viewManager;
			}
			set
			{
				viewManager = value;
			}
		}

		/// <summary>
		/// Event mediator
		/// </summary>
		public IEventMediator EventMediator
		{
			get
			{
				return eventMediator;
			}
			set
			{
				eventMediator = value;
			}
		}
		#endregion

		#region ITransitionMetadataFactory Members
		/// <summary>
		/// Creates a TransitionMetadata instance.
		/// </summary>
		/// <returns>The new transition metadata</returns>
		public TransitionMetadata Create()
		{
			// Each created transition gets a fresh GUID string as its id.
			return InternalCreate(Guid.NewGuid().ToString());
		}

		/// <summary>
		/// Creates a TransitionMetadata instance.
		/// </summary>
		/// <param name="transitionID">The tranisiton id to create the metadata from.  Cannot be null.</param>
		/// <returns>The new transition metadata</returns>
		public TransitionMetadata Create(string transitionID)
		{
			// Empty ids are rejected too, unlike the TransitionMetadata constructor which only
			// rejects null.
			if (transitionID == null || transitionID == string.Empty)
			{
				throw new ArgumentNullException("transitionID");
			}
			return InternalCreate(transitionID);
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Create the transition metadata
		/// </summary>
		/// <param name="transitionID">The transition id</param>
		/// <returns>The new transition metadata</returns>
		private TransitionMetadata InternalCreate(string transitionID)
		{
			TransitionModel model = new TransitionModel();
			// The model and view are always new, so no two transitions share them.
			TransitionView view = new TransitionView();

			// New tranistion as its own event mediator.
			// It really shouldn't need this mediator, so this is fine via factory.
			view.EventMediator = eventMediator;

			// Apply event mediator, add to managers
			if (modelManager != null)
			{
				// Managers are optional; without them the model and view are only held by the
				// returned metadata.
				modelManager.Add(model);
			}
			if (viewManager != null)
			{
				viewManager.Add(view);
			}
			return new TransitionMetadata(transitionID, model, view);
		}
		#endregion
	}
}
