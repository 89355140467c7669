/*
 * Converts transitions between ProcessFlow structure objects and TransitionDefinition records,
 * covering condition type, condition text, label and ID but not endpoints. ConvertToDefinition
 * replaces definition.Transitions with one record per Transition in the structure.
 * ConvertToProcessFlow builds a Transition from each record, using metadata from the injected
 * factory and a condition from ConditionFactory, and adds it to the structure. ConditionFactory
 * and EventMediator are read during conversion, so they must be set before ConvertToProcessFlow
 * runs.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Conversion.Converters
{
    using System;
    using System.Collections.Generic;
    using log4net;
    using Properties;
    using Transitions;
    using Transitions.Conditions;
	using ApplicationShell.Events.Framework;
	using SAL.DataTypes;

    public class TransitionConverter : IProcessFlowConverter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(TransitionConverter));

        private ITransitionConditionFactory conditionFactory;
        public ITransitionConditionFactory ConditionFactory
        {
            get
            {
                return conditionFactory;
            }
            set
            {
                conditionFactory = value;
            }
        }

        private readonly ITransitionMetadataFactory metadataFactory;

        private IEventMediator eventMediator;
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

        public TransitionConverter(ITransitionMetadataFactory transitionMetadataFactory)
        {
            if (transitionMetadataFactory == null)
            {
                throw new ArgumentNullException("transitionMetadataFactory");
            }

            metadataFactory = transitionMetadataFactory;
        }

        #region IProcessFlowConverter
        public void ConvertToDefinition(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            log.DebugFormat("ConvertToDefinition");

            // Records follow the order in which the structure enumerates its objects.
            var tds = new List<TransitionDefinition>();
            foreach (IProcessFlowObject o in processFlow.Structure)
            {
                if (o is Transition)
                {
                    var td = CreateTransitionDefinition(o as Transition);
                    tds.Add(td);
                }
            }

            if (tds.Count > 0)
            {
                definition.Transitions = tds.ToArray();
            }
            else
            {
                // Null rather than an empty array when there are no transitions; LinkingConverter
                // then skips its definition-side work.
                definition.Transitions = null;
            }
        }

        private TransitionDefinition CreateTransitionDefinition(Transition transition)
        {
            var td = new TransitionDefinition();

            // Only a complex condition fills Condition; simple and otherwise conditions keep the
            // empty string.
            td.Condition = string.Empty;

            ITransitionCondition condition = transition.Metadata.TransitionModel.Condition;
            // Maps condition classes to "simple", "otherwise" and "condition". A condition of any
            // other type leaves TransitionType unset.
            if (condition is SimpleTransitionCondition)
            {
                td.TransitionType = "simple";
            }
            else if (condition is OtherwiseTransitionCondition)
            {
                td.TransitionType = "otherwise";
            }
            else if (condition is ComplexTransitionCondition)
            {
                var complexCondition = condition as ComplexTransitionCondition;

                td.TransitionType = "condition";
                td.Condition = complexCondition.Condition.ToString();
            }

			td.Label = transition.Metadata.Label;
	        td.ID = transition.ID;

            return td;
        }

        public void ConvertToProcessFlow(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            log.DebugFormat("ConvertToProcessFlow");

            if (definition.Transitions != null)
            {
                for (int i = 0; i < definition.Transitions.Length; ++i)
                {
                    TransitionDefinition td = definition.Transitions[i];
                    Transition t = CreateTransition(td);
                    processFlow.Structure.Add(t);
                }
            }
        }

        private Transition CreateTransition(TransitionDefinition transitionDefinition)
        {
            var id = transitionDefinition.ID;

            ITransitionCondition condition = null;
            // Without a factory, every transition gets a simple condition, and the definition's
            // type and condition text are ignored.
            if (conditionFactory != null)
            {
                condition = conditionFactory.Create(transitionDefinition.TransitionType, transitionDefinition.Condition);
            }
            else
            { 
                log.Warn(Resources.TransitionConverterConditionWarnMsg);
                condition = new SimpleTransitionCondition();
            }

            // Metadata is created for the definition's ID, and its model receives the condition
            // before the Transition is built from it.
            var tm = metadataFactory.Create(id);
            ((ITransitionMetadata)tm).TransitionModel.Condition = condition;

            // The nested initializer sets Label on the Metadata object the constructor already
            // holds. The mediator is assigned after construction.
            var transition = new Transition(tm)
                                 {
                                     Metadata = { Label = transitionDefinition.Label },
                                     EventMediator = eventMediator
                                 };

            return transition;
        }
        #endregion        
    }
}
