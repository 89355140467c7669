using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Elvizo.IXNEDEX.ProcessFlows;
using Elvizo.IXNEDEX.ProcessFlows.Activities;
using Elvizo.IXNEDEX.ProcessFlows.Conversion;
using Elvizo.IXNEDEX.ProcessFlows.Transitions;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.ESDCommonUI;

namespace Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing.Opening
{
    /// <summary>
    /// Makes the editing context of a process flow: a new empty flow, or a flow of the server
    /// converted from its definition, each with a flow event mediator of its own.
    /// </summary>
    public class ProcessFlowOpenHelper
    {
        public ProcessFlowOpenHelper(ActivityInfoMap activityInfoMap, IActivityFactory activityFactory, ITransitionMetadataFactory transitionMetadataFactory, ProcessFlowConverter converter)
        {
            ActivityInfoMap = activityInfoMap;
            ActivityFactory = activityFactory;
            TransitionMetadataFactory = transitionMetadataFactory;
            Converter = converter;
        }

        public ActivityInfoMap ActivityInfoMap { get; private set; }

        public IActivityFactory ActivityFactory { get; private set; }

        public ITransitionMetadataFactory TransitionMetadataFactory { get; private set; }

        public ProcessFlowConverter Converter { get; private set; }

        public IEventMediator EventMediator { get; set; }

        public CommonEditorDialogFactory CommonEditorDialogFactory { get; set; }

        public ProcessFlowEditingContext NewProcessFlow()
        {
            ProcessFlowEditingContext context = Create(null, new FullAccess());
            context.NewFlow = true;
            return context;
        }

        /// <summary>
        /// The editing context of a flow of the server in its window, not shown yet: the editor
        /// shows it, the Versions pane puts its canvas on the flow's window.
        /// </summary>
        public IEditingContext OpenProcessFlow(ProcessFlowDefinition definition, IFlowAccessMode accessMode)
        {
            ProcessFlowEditingContext context = Create(definition, accessMode);
            new ProcessFlowEditorForm(context);
            return context;
        }

        private ProcessFlowEditingContext Create(ProcessFlowDefinition definition, IFlowAccessMode accessMode)
        {
            var flow = new ProcessFlow(new ProcessFlowMetadata(), new ProcessFlowStructure()) { FlowEventMediator = new FlowEventMediator() };
            if (definition != null)
            {
                Converter.ConvertToProcessFlow(flow, definition);
            }
            return new ProcessFlowEditingContext(flow, definition, ActivityFactory, TransitionMetadataFactory, Converter, EventMediator, accessMode)
            {
                CommonEditorDialogFactory = CommonEditorDialogFactory
            };
        }
    }
}
