using System;
using Elvizo.IXNEDEX.ProcessFlows.Properties;
using Elvizo.IXNEDEX.ProcessFlows.Transitions.Conditions;
using Elvizo.IXNEDEX.Managers.Models;

namespace Elvizo.IXNEDEX.ProcessFlows.Transitions
{
	/// <summary>
	/// Model for a transition
	/// </summary>
	public class TransitionModel : IModel
	{
		#region fields
		/// <summary>
		/// Condition for this transition
		/// </summary>
		private ITransitionCondition condition;

		/// <summary>
		/// Check to see whether otherwise is allowed to be checked
		/// </summary>
		private ConditionChecker otherwiseChecker;
		#endregion

		#region properties
		/// <summary>
		/// Otherwise checker
		/// </summary>
		public ConditionChecker OtherwiseChecker
		{
			get
			{
				return otherwiseChecker;
			}
			set
			{
				otherwiseChecker = value;
			}
		}

		/// <summary>
		/// Condition
		/// </summary>
		public ITransitionCondition Condition
		{
			get
			{
				return condition;
			}
			set
			{
				// Null is refused here to keep the non-null condition rule; only Shutdown clears
				// it.
				if (value == null)
				{
					throw new InvalidOperationException(Resources.TransitionConditionNullErrMsg);
				}

				condition = value;
			}
		}
		#endregion

		#region construction and destruction
		/// <summary>
		/// Constructor
		/// </summary>
		public TransitionModel() : this(Guid.NewGuid().ToString())
		{
			// Delegate
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="newID">The model id</param>
		public TransitionModel(string newID)
		{
			// This id is independent of the transition's own id and is not changed by
			// RegenerateID.
			id = newID;
			// New models default to a simple condition, so Condition is non-null until Shutdown
			// clears it.
			condition = new SimpleTransitionCondition();
		}
		#endregion

		#region IModel Members
		/// <summary>
		/// The id of the model
		/// </summary>
		public string ID
		{
			get
			{
				return id;
			}
		}

		/// <summary>
		/// Initialize
		/// </summary>
		public void Initialize()
		{
		}

		/// <summary>
		/// Shutdown
		/// </summary>
		public void Shutdown()
		{
			condition = null;
			otherwiseChecker = null;
		}
		#endregion

		#region public methods

		/// <summary>
		/// Converts this transition model to a string representation
		/// </summary>
		/// <returns>A string that represents this model</returns>
		public override string ToString()
		{
			return String.Format("TransitionModel: <id: {0}, condition: {1}>", id, condition);
		}

		/// <summary>
		/// Can this transition be the otherwise transition?  Currently,
		/// there is only one restriction: the left has to be in control of the
		/// with no other otherwise transitions.
		/// </summary>
		/// <returns>True if this transition may be the otherwise transition</returns>
		public bool CanUseOtherwise()
		{
			// Return true by default
			bool value = true;

			// Are we allowed to do a comparison
			ConditionChecker checker = otherwiseChecker;
			// With no checker set, the otherwise type is always allowed.
			if (otherwiseChecker != null)
			{
				// The delegate is called through the local copy taken above, not the field.
				value = checker();
			}

			return value;
		}
		#endregion public methods

		#region private fields
		/// <summary>
		/// ID
		/// </summary>
		private string id = String.Empty;
		#endregion
	}
}
