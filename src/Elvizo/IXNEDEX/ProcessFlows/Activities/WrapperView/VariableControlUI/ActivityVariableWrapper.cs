using System;
using log4net;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI
{
    /// <summary>
    /// A wrapper class for the IActivityVariable interface.
    /// </summary>
    internal class ActivityVariableWrapper
    {
        #region Instance Fields
        /// <summary>
        /// log4net logger
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ActivityVariableWrapper));

        /// <summary>
        /// Wrapped acivity variable on which this class exposes a set of Setters  
        /// </summary>
        private IActivityVariable activityVariable;

        /// <summary>
        /// Flag indicates if the wrapped variable has been modified 
        /// </summary>
        private bool dirty;

        #endregion Instance Fields

        #region Properties
        /// <summary>
        /// The name of the activity variable.  
        /// </summary>
        public string Name
        {
            get { return activityVariable.Name; }
            set
            {
                // Dirty is set only on a real change. Assigning the current name leaves it
                // unchanged.
                if (activityVariable.Name != value)
                {
                    dirty = true;
                }

                // The value is assigned even when it is equal, so the variable's own setter always
                // runs.
                activityVariable.Name = value;
            }
        }

        /// <summary>
        /// The target of the activity variable.  
        /// </summary>
        public IVariableTarget Target
        {
            get { return activityVariable.Target; }
            set
            {
                // The != operator on an interface type compares references, so an equal but
                // distinct target object still counts as a change.
                if (activityVariable.Target != value)
                {
                    dirty = true;
                }

                activityVariable.Target = value;
            }
        }

        /// <summary>
        /// Wrapped activity variable
        /// </summary>
        public IActivityVariable ActivityVariable
        {
            get { return activityVariable; }
        }

        /// <summary>
        /// Flag indicating if there have been modification in the wrapped activity variable
        /// </summary>
        public bool Dirty
        {
            // Once set, the flag stays true. Nothing in this class clears it, even if the value is
            // changed back.
            get { return dirty; }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="variable">IActivityVariable type</param>
        public ActivityVariableWrapper(IActivityVariable variable)
        {
            // Check parameter
            if (variable == null)
            {
                // Every property dereferences the wrapped variable, so it is required here.
                throw new ArgumentNullException("variable");
            }

            activityVariable = variable;
            log.DebugFormat("Constructed with activity variable: {0}", activityVariable);
        }
        #endregion Constructor
    }
}
