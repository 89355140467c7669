using System;
using log4net;
using Elvizo.IXNEDEX.ProcessFlows.Properties;

namespace Elvizo.IXNEDEX.ProcessFlows.Transitions
{
	/// <summary>
	/// Metadata for a transition
	/// </summary>
	public class TransitionMetadata : ITransitionMetadata
	{
		#region fields
		private string label = string.Empty;
		private string id = string.Empty;
		private TransitionView transitionView;
		private TransitionModel transitionModel;
		#endregion

		#region properties
		/// <summary>
		/// Model
		/// </summary>
		public TransitionModel TransitionModel
		{
			get
			{
				return transitionModel;
			}
		}

		/// <summary>
		/// View
		/// </summary>
		public TransitionView TransitionView
		{
			get
			{
				return transitionView;
			}
		}

		/// <summary>
		/// ID
		/// </summary>
		public string ID
		{
			get
			{
				return id;
			}
		}
		
		/// <summary>
		/// Name
		/// </summary>
		public string Label
		{
			get
			{
				return label;
			}
			set
			{
				label = value;
			}
		}
		#endregion

		#region construction and destruction
		/// <summary>
		/// Constructor
		/// </summary>
		public TransitionMetadata() : this(Guid.NewGuid().ToString())
		{
			// Delegate
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="transitionID">The transition id</param>
		public TransitionMetadata(string transitionID) : this(
			transitionID, 
			new TransitionModel(), 
			new TransitionView())
		{
			// Delegate
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="transitionID">The transition id</param>
		/// <param name="model">The transition model</param>
		/// <param name="view">The transition view</param>
		public TransitionMetadata(string transitionID, TransitionModel model, TransitionView view)
		{
			// Null is rejected but an empty id is accepted here; the factory's Create(string) is
			// stricter and rejects both.
			if (transitionID == null)
			{
				throw new ArgumentNullException("transitionID");
			}
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}
			if (view == null)
			{
				throw new ArgumentNullException("view");
			}
			id = transitionID;
			transitionView = view;
			transitionModel = model;
			// Every new transition starts with the same resource label until renamed.
			label = Resources.TransitionLabel;
			log.Debug("Constructed");
		}
		#endregion construction and destruction

		#region public methods
		/// <summary>
		/// Regenerate the ID
		/// </summary>
		public void RegenerateID()
		{
			string oldid = id;
			// Only the metadata id changes; the model keeps its own separate id.
			id = Guid.NewGuid().ToString();
			log.Debug("Changed id from " + oldid + " to " + id);
		} // RegenerateID
		#endregion public methods
	
		private static readonly ILog log = LogManager.GetLogger(typeof(TransitionMetadata));
	}
}
