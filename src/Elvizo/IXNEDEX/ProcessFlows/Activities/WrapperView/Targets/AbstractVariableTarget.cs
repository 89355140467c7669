using System;

using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.ProcessFlows.Properties;
using UIResources = Elvizo.IXNEDEX.ProcessFlows.Properties.Resources;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets
{
    /// <summary>
    /// Abstract base class for variable targets.
    /// </summary>
    public abstract class AbstractVariableTarget
		: IVariableTarget, ICloneable
    {
        private string id = string.Empty;
        
        /// <summary>
        /// Gets the text to display on the list.
        /// </summary>
		public abstract string Text { get; }

        /// <summary>
        /// Gets or sets the ID of the target.
        /// </summary>
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

		/// <summary>
		/// Constructor.
		/// </summary>
		protected AbstractVariableTarget()
		{
            // Each target gets a unique ID unless a subclass constructor overwrites it, as the
            // file targets do when they are given one.
            id = Guid.NewGuid().ToString();
		}

        /// <summary>
        /// Returns a string representation of the target.
        /// </summary>
        /// <returns>A string representing the target.</returns>
        public override string ToString()
        {
            return this.Text;
        }

        /// <summary>
        /// Makes a copy of the target.
        /// </summary>
        /// <returns>A copy of the target.</returns>
        public abstract object Clone();
    }
}
