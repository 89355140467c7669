using System;

using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.Dataflows.Stages;

using log4net;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    /// <summary>
    /// Class to encapsulate the activity and its application view.
    /// </summary>
    public class ActivityInfo
    {
        #region Fields
        static readonly ILog log = LogManager.GetLogger(typeof(ActivityInfo));
        #endregion

        #region Properties
        /// <summary>
        /// Activity descriptor.
        /// </summary>
        public ActivityDescriptor Descriptor { get; private set; }

        /// <summary>
        /// Console item.
        /// </summary>
        public ConsoleItem ConsoleItem { get; private set; }

        /// <summary>
        /// Activity name.
        /// </summary>
        public string Name
        {
            get { return Descriptor.Name; }
        }

        /// <summary>
        /// True if this instance has an empty activity descriptor.
        /// </summary>
        public bool IsEmptyActivityDescriptor
        {
            // This is a type test, so subclasses of EmptyActivityDescriptor also count as empty.
            get { return Descriptor is EmptyActivityDescriptor; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="activityDescriptor">Activity descriptor.</param>
        /// <param name="consoleItem">Console item.</param>
        public ActivityInfo(ActivityDescriptor activityDescriptor, ConsoleItem consoleItem)
        {
            Initialize(activityDescriptor, consoleItem);
        }

        private void Initialize(ActivityDescriptor activityDescriptor, ConsoleItem consoleItem)
        {
            // Only the descriptor is required, because Name and IsEmptyActivityDescriptor
            // dereference it; a null console item is stored as given.
            if (activityDescriptor == null)
            {
                throw new ArgumentNullException("activityDescriptor");
            }

            ConsoleItem = consoleItem;
            // Must be assigned before the log call below, which reads Name through Descriptor.
            Descriptor = activityDescriptor;

            log.DebugFormat("Constructed. Name: {0}", Name);
        }
        #endregion
    }
}
