namespace Elvizo.IXNEDEX.ProcessFlows.Conversion.Converters
{
    using log4net;
    using System;
    using System.Collections.Generic;
    using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
    using Elvizo.IXNEDEX.ProcessFlows;
    using Elvizo.IXNEDEX.ProcessFlows.Activities;
    using Elvizo.IXNEDEX.SAL.DataTypes;

    /// <summary>
    /// This <see cref="IProcessFlowConverter"/> is responsible for interpreting the <see cref="Activity"/> structure
    /// in a <see cref="ProcessFlow"/> into an <see cref="ActivityDefinition"/> structure for reduced storage footprint.
    /// </summary>
    public class ActivityConverter : IProcessFlowConverter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ActivityConverter));
        private IEventMediator eventMediator;
        private IActivityFactory activityFactory;

        /// <summary>
        /// Gets or sets the event mediator of this converter.
        /// </summary>
        /// <value>The mediator that shuttles events through the system.</value>
        public IEventMediator EventMediator { get => eventMediator; set => eventMediator = value; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityConverter"/> class.
        /// </summary>
        /// <param name="factory">The factory used for creating <see cref="Activity"/> instances.</param>
        public ActivityConverter(IActivityFactory factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }

            this.activityFactory = factory;
        }

        /// <summary>
        /// Converts from process flow activity structure to definition.
        /// </summary>
        /// <param name="processFlow">The <see cref="ProcessFlow"/> instance.</param>
        /// <param name="definition">The <see cref="ProcessFlowDefinition"/> into which to convert.</param>
        public void ConvertToDefinition(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            log.DebugFormat("ConvertToDefinition");
            var activityList = new List<ActivityDefinition>();

            // Only Activity objects are kept; any other structure object is left out of the
            // definition and so does not come back on load.
            foreach (IProcessFlowObject structureObj in processFlow.Structure)
            {
                if (structureObj is Activity)
                {
                    ActivityDefinition actDef = CreateActivityDefinition(structureObj as Activity);
                    activityList.Add(actDef);
                }
            }

            // An empty list is stored as null rather than as an empty array, so readers of the
            // definition must treat a null Activities the same as no activities.
            definition.Activities = activityList.Count > 0 ? activityList.ToArray() : null;
        }

        /// <summary>
        /// Builds the stored form of one step. Throws InvalidOperationException when the step has
        /// no wrapper model, so a single such step stops the whole conversion.
        /// </summary>
        private ActivityDefinition CreateActivityDefinition(Activity activity)
        {
            var actDef = new ActivityDefinition();
            
            actDef.ID = activity.ID;
            actDef.ActivityName = activity.Metadata.ActivityInfo.Descriptor.Name;
            actDef.ActivityType = activity.Metadata.ActivityInfo.Descriptor.Type;

            // The wrapper model is checked only after ID, name and type are copied, because those
            // come from other metadata parts and do not need it.
            if (activity.Metadata.ActivityWrapperModel == null)
            {
                throw new InvalidOperationException(Properties.Resources.ActivityConverterModelErrMsg);
            }

            actDef.Label = activity.Metadata.Label;

            // Settings are copied only when the inner model implements IActivitySettings;
            // otherwise Settings stays at its default.
            if (activity.Metadata.ActivityWrapperModel.InnerModel is EnterpriseServer.PlugInSDK.Interfaces.IActivitySettings)
            {
                actDef.Settings = (activity.Metadata.ActivityWrapperModel.InnerModel as EnterpriseServer.PlugInSDK.Interfaces.IActivitySettings).Settings;
            }

            actDef.Join = CreateJoinDefinition(activity);
            actDef.Split = CreateSplitDefinition(activity);
            return actDef;
        }

        /// <summary>
        /// Converts from process flow activity structure to definition.
        /// </summary>
        /// <param name="processFlow">The <see cref="ProcessFlow"/> instance.</param>
        /// <param name="definition">The <see cref="ProcessFlowDefinition"/> from which to convert.</param>
        public void ConvertToProcessFlow(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            log.DebugFormat("ConvertToProcessFlow");

            // A null Activities array means no steps, which mirrors how ConvertToDefinition stores
            // an empty list.
            if (definition.Activities != null)
            {
                for (int i = 0; i < definition.Activities.Length; i++)
                {
                    ActivityDefinition actDef = definition.Activities[i];
                    // Steps are added in stored order, so the structure keeps the order in which
                    // they were saved.
                    Activity act = this.activityFactory.Create(actDef);

                    processFlow.Structure.Add(act);
                }
            }
        }

        /// <summary>
        /// The join type is kept as its enum name string, so renaming an enum member changes the
        /// stored value.
        /// </summary>
        private JoinDefinition CreateJoinDefinition(Activity activity)
        {
            return new JoinDefinition()
            {
                JoinType = activity.JoinType.ToString()
            };
        }

        private SplitDefinition CreateSplitDefinition(Activity activity)
        {
            return new SplitDefinition()
            {
                SplitType = activity.SplitType.ToString()
            };
        }
    }
}
