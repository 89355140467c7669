/*
 * Translates where activity variables read and write their data, in both directions, between a
 * live process flow and its stored definition. Each public method first indexes the definition's
 * activities by ID. It then walks the flow's activities and passes each one, with its matching
 * definition, to a per-activity handler; a handler failure is logged and the walk moves on. Saving
 * turns every input and output variable into either a concrete location or a reference to another
 * variable's location, recording each by variable ID so that a variable shared between activities
 * is written once. Loading runs three passes in order: rebuild variables with placeholder targets,
 * swap the placeholders for references to the now-known variables, then refresh each activity's
 * wrapper model.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Conversion.Converters
{
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Elvizo.IXNEDEX.ProcessFlows.Activities;
    using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView;
    using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Input;
    using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Output;
    using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets;
    using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
    using Elvizo.IXNEDEX.SAL.DataTypes;

    /// <summary>
    /// This <see cref="IProcessFlowConverter"/> is responsible for converting the activity location structure in the process flow
    /// for a specific action, such as opening or saving constitutes.
    /// </summary>
    public class ActivityLocationConverter : IProcessFlowConverter
    {
        /// <summary>
        /// The delegate for a conversion.
        /// </summary>
        /// <param name="activity">The <see cref="Activity"/> in the current <see cref="ProcessFlow"/>.</param>
        /// <param name="activityDefinition">The <see cref="ActivityDefinition"/> equivalent of the <see cref="Activity"/>.</param>
        private delegate void ConversionHandler(Activity activity, ActivityDefinition activityDefinition);

        private static readonly ILog log = LogManager.GetLogger(typeof(ActivityLocationConverter));

        /// <summary>
        /// Definitions keyed by activity ID, rebuilt by ScanDefinitions at the start of each public
        /// conversion.
        /// </summary>
        private Dictionary<string, ActivityDefinition> activityDefinitionMap;
        /// <summary>
        /// Used only when saving: maps a variable ID to the location already produced for it, so
        /// repeated or upstream-referenced variables resolve to the same location object within one
        /// conversion.
        /// </summary>
        private Dictionary<string, ActivityInterfaceLocation> locationMap;
        /// <summary>
        /// Used only when loading: maps a location ID to the variable built for it; the placeholder
        /// pass looks up referenced IDs here only after every activity has been converted.
        /// </summary>
        private Dictionary<string, IActivityVariable> variableMap;

        private void ScanDefinitions(ProcessFlowDefinition processFlowDefinition)
        {
            activityDefinitionMap = new Dictionary<string, ActivityDefinition>();

            if (processFlowDefinition.Activities != null)
            {
                foreach (ActivityDefinition activityDefinition in processFlowDefinition.Activities)
                {
                    // Dictionary.Add throws on a duplicate activity ID, and a null Activities
                    // array leaves the map empty, so every later lookup fails.
                    this.activityDefinitionMap.Add(activityDefinition.ID, activityDefinition);
                }
            }
        }

        private void IterateOverActivities(ProcessFlow processFlow, ConversionHandler handler)
        {
            foreach (IProcessFlowObject structureObj in processFlow.Structure)
            {
                if (structureObj is Activity)
                {
                    Activity activity = structureObj as Activity;
                    // This lookup sits outside the try, so an activity with no definition of the
                    // same ID throws KeyNotFoundException and ends the whole pass, not just that
                    // activity.
                    ActivityDefinition activityDefinition = activityDefinitionMap[activity.ID];

                    try
                    {
                        // Exceptions from the handler are logged and the walk continues with the
                        // next activity, so one bad activity leaves the others converted.
                        handler(activity, activityDefinition);
                    }
                    catch (Exception ex)
                    {
                        log.ErrorFormat(Properties.Resources.ActivityLocationConverterErrMsg, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Converts from process flow activity location structure to definition.
        /// </summary>
        /// <param name="processFlow">The <see cref="ProcessFlow"/> instance.</param>
        /// <param name="definition">The <see cref="ProcessFlowDefinition"/> into which to convert.</param>
        public void ConvertToDefinition(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            this.ScanDefinitions(definition);
            // The location map is reset on every call, so recorded locations never carry over from
            // one save into the next.
            this.locationMap = new Dictionary<string, ActivityInterfaceLocation>();
            this.IterateOverActivities(processFlow, this.ConvertToDefinition);
        }

        /// <summary>
        /// Replaces the definition's input and output arrays with fresh ones built from the wrapper
        /// model's variables. Variables that are neither input nor output variables are left out,
        /// and an activity with no variables gets empty arrays rather than null.
        /// </summary>
        private void ConvertToDefinition(Activity activity, ActivityDefinition activityDefinition)
        {
            var inputs = new List<ActivityInterfaceLocation>();
            var outputs = new List<ActivityInterfaceLocation>();

            // The containers are created when absent so that the array assignments at the end
            // cannot hit null.
            if (activityDefinition.Inputs == null)
            {
                activityDefinition.Inputs = new ActivityDefinitionInputs();
            }

            if (activityDefinition.Outputs == null)
            {
                activityDefinition.Outputs = new ActivityDefinitionOutputs();
            }

            foreach (IActivityVariable currentVar in activity.Metadata.ActivityWrapperModel.ActivityVariables)
            {
                if (currentVar is InputActivityVariable)
                {
                    this.ConvertActivityVariablesToDefinition(currentVar, inputs);
                }
                else if (currentVar is OutputActivityVariable)
                {
                    this.ConvertActivityVariablesToDefinition(currentVar, outputs);
                }
            }

            activityDefinition.Inputs.Inputs = inputs.ToArray();
            activityDefinition.Outputs.Outputs = outputs.ToArray();
        }

        private void ConvertActivityVariablesToDefinition(IActivityVariable activityVariable, List<ActivityInterfaceLocation> locations)
        {
            ActivityInterfaceLocation actLoc = this.ConvertVariableToDefinition(activityVariable);
            locations.Add(actLoc);
        }

        /// <summary>
        /// Results are recorded by variable ID. Example: activity A's output o1 has a
        /// ConcreteFileTarget, and B's input i1 targets o1 upstream. If B is visited first,
        /// converting i1 recurses into o1 and records it, and i1 becomes a RefActivityLocation with
        /// LocationReference "o1". When A is visited later, the lookup returns that same o1 object
        /// for A's outputs.
        /// </summary>
        private ActivityInterfaceLocation ConvertVariableToDefinition(IActivityVariable activityVariable)
        {
            ActivityInterfaceLocation retVal = null;

            // If there wasn't an already existing mapping entry, create it!
            if (!this.locationMap.ContainsKey(activityVariable.ID))
            {
                if (activityVariable.Target is UpstreamReferenceTarget)
                {
                    UpstreamReferenceTarget referenceTarget = (activityVariable.Target as UpstreamReferenceTarget);
                    // The referenced variable is converted first, which also records it in the
                    // map; only its ID is kept, as LocationReference.
                    retVal = new RefActivityLocation()
                    {
                        LocationReference = this.ConvertVariableToDefinition(referenceTarget.ActivityVariable).ID
                    };
                }
                else
                {
                    retVal = new ConcreteActivityLocation();
                }

                retVal.Name = activityVariable.Name;
                retVal.ID = activityVariable.ID;

                // Checked in this order, and the first match wins; a target of any other type
                // leaves Location unset.
                if (activityVariable.Target is TempFileTarget)
                {
                    TempFileTarget tempFile = (activityVariable.Target as TempFileTarget);
                    retVal.Location = new TempStreamDataSourceLocation()
                    {
                        Path = tempFile.Path,
                        ID = tempFile.ID
                    };
                }
                else if (activityVariable.Target is HadoopFileServerTarget)
                {
                    HadoopFileServerTarget hadoopServerTarget = (activityVariable.Target as HadoopFileServerTarget);
                    // Stored under the protocol "webhdfs", the exact string the loading side
                    // compares against when it rebuilds a HadoopFileServerTarget.
                    retVal.Location = new StreamDataSourceLocation()
                    {
                        Path = hadoopServerTarget.Path,
                        Protocol = "webhdfs",
                        ID = hadoopServerTarget.ID,
                        Url = hadoopServerTarget.WebHDFSUrl
                    };
                }
                else if (activityVariable.Target is ConcreteFileTarget)
                {
                    ConcreteFileTarget concreteTarget = (activityVariable.Target as ConcreteFileTarget);
                    // Plain file targets use the file URI scheme and keep host and port, which the
                    // loading side passes back to ConcreteFileTarget.
                    retVal.Location = new StreamDataSourceLocation()
                    {
                        Path = concreteTarget.Path,
                        Protocol = Uri.UriSchemeFile,
                        Host = concreteTarget.Host,
                        Port = concreteTarget.Port,
                        ID = concreteTarget.ID
                    };
                }

                //////////////////
                // RECORD 
                //////////////////

                this.locationMap.Add(retVal.ID, retVal);
            }
            else
            {
                // An already recorded variable returns its existing location unchanged, so the
                // first conversion of a variable decides its shape.
                retVal = this.locationMap[activityVariable.ID];
            }

            return retVal;
        }

        /// <summary>
        /// Converts from process flow activity structure to definition.
        /// </summary>
        /// <param name="processFlow">The <see cref="ProcessFlow"/> instance.</param>
        /// <param name="definition">The <see cref="ProcessFlowDefinition"/> from which to convert.</param>
        public void ConvertToProcessFlow(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            this.ScanDefinitions(definition);
            this.variableMap = new Dictionary<string, IActivityVariable>();
            // Pass one builds every variable and records it by location ID, leaving references as
            // placeholders.
            this.IterateOverActivities(processFlow, this.ConvertActivityDefinitionToProcessFlow);
            // This is a separate pass because a placeholder may point at a variable belonging to
            // an activity visited later. A missing ID throws inside the handler, so it is logged,
            // and that activity's remaining variables are skipped.
            this.IterateOverActivities(processFlow, this.SetUpstreamReferenceTargets);
            // Refresh runs last, so each wrapper model sees the final names and targets.
            this.IterateOverActivities(processFlow, this.ResolveActivityMetadata);
        }

        private void ConvertActivityDefinitionToProcessFlow(Activity activity, ActivityDefinition activityDefinition)
        {
            // The wrapper model's own list is changed in place: variables created below are
            // appended to it.
            List<IActivityVariable> variables = activity.Metadata.ActivityWrapperModel.ActivityVariables;

            if (activityDefinition.Inputs != null && activityDefinition.Inputs.Inputs != null)
            {
                foreach (ActivityInterfaceLocation location in activityDefinition.Inputs.Inputs)
                {
                    this.ConvertActivityLocationToProcessFlow<InputActivityVariable>(location, variables);
                }
            }

            if (activityDefinition.Outputs != null && activityDefinition.Outputs.Outputs != null)
            {
                foreach (ActivityInterfaceLocation location in activityDefinition.Outputs.Outputs)
                {
                    this.ConvertActivityLocationToProcessFlow<OutputActivityVariable>(location, variables);
                }
            }
        }

        /// <summary>
        /// Reuses the first variable in the activity whose Name equals the location's Name; T only
        /// decides the type of a variable created when no name matches. If the location ID is
        /// already recorded, the recorded variable is returned, and nothing is changed in or added
        /// to this activity's list.
        /// </summary>
        private IActivityVariable ConvertActivityLocationToProcessFlow<T>(ActivityInterfaceLocation location, List<IActivityVariable> activityVariables) where T : AbstractActivityVariable, new()
        {
            log.Debug("ConvertActivityLocationToProcessFlow");
            IActivityVariable retVal = null;

            foreach (IActivityVariable existingVariable in activityVariables)
            {
                if (existingVariable.Name == location.Name)
                {
                    retVal = existingVariable;
                    break;
                }
            }

            // If there wasn't an already existing mapping entry, create it!
            if (!this.variableMap.ContainsKey(location.ID))
            {
                if (retVal == null)
                {
                    retVal = new T();
                    activityVariables.Add(retVal);
                }

                retVal.Name = location.Name;

                if (location is ConcreteActivityLocation)
                {
                    ConcreteActivityLocation concreteLocation = location as ConcreteActivityLocation;

                    // The temp-stream check comes before the general stream check, so a temp
                    // location never reaches the protocol test below.
                    if (concreteLocation.Location is TempStreamDataSourceLocation)
                    {
                        TempStreamDataSourceLocation tempDataSource = concreteLocation.Location as TempStreamDataSourceLocation;
                        retVal.Target = new TempFileTarget(tempDataSource.Path, tempDataSource.ID);
                    }
                    else if (concreteLocation.Location is StreamDataSourceLocation)
                    {
                        StreamDataSourceLocation dataSource = location.Location as StreamDataSourceLocation;

                        // string.Compare is case-sensitive, so only the exact protocol "webhdfs"
                        // yields a HadoopFileServerTarget, rebuilt from the stored Url alone; any
                        // other protocol, "file" included, gives a ConcreteFileTarget.
                        if (string.Compare(dataSource.Protocol, "webhdfs") == 0)
                        {
                            retVal.Target = new HadoopFileServerTarget(new Uri(dataSource.Url));
                        }
                        else
                        {
                            retVal.Target = new ConcreteFileTarget(dataSource.Host, dataSource.Port, dataSource.Path, dataSource.ID);
                        }
                    }
                }
                else if (location is RefActivityLocation)
                {
                    RefActivityLocation refLocation = location as RefActivityLocation;
                    // Holds only the referenced location ID until SetUpstreamReferenceTargets
                    // swaps it for the real variable.
                    retVal.Target = new UpstreamPlaceholderTarget(refLocation.LocationReference);
                }

                // ID is assigned after Target, so the variable ends with the location's ID
                // whatever the Target assignment did.
                retVal.ID = location.ID;

                //////////////////
                // RECORD 
                //////////////////
                this.variableMap.Add(retVal.ID, retVal);
            }
            else
            {
                retVal = this.variableMap[location.ID];
            }

            return retVal;
        }

        private void ResolveActivityMetadata(Activity activity, ActivityDefinition activityDefinition)
        {
            activity.Metadata.ActivityWrapperModel.Refresh(activity.Metadata.ActivityWrapperModel.Metadata);
        }

        private void SetUpstreamReferenceTargets(Activity activity, ActivityDefinition activityDefinition)
        {
            foreach (IActivityVariable variable in activity.Metadata.ActivityWrapperModel.ActivityVariables)
            {
                if (variable.Target is UpstreamPlaceholderTarget)
                {
                    UpstreamPlaceholderTarget placeholder = variable.Target as UpstreamPlaceholderTarget;

                    if (!this.variableMap.ContainsKey(placeholder.ID))
                    {
                        throw new InvalidOperationException(string.Format(Properties.Resources.ActivityLocationConverterMapErrMsg, placeholder.ID, activityDefinition.ID));
                    }

                    IActivityVariable referencedVariable = variableMap[placeholder.ID];
                    // The variable's ID is saved and written back around the Target assignment, so
                    // it ends with the ID it had before the swap.
                    string id = variable.ID;
                    variable.Target = new UpstreamReferenceTarget(referencedVariable);
                    variable.ID = id;
                }
            }
        }
    }
}
