using System.Collections.Generic;
using System.Linq;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Input;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Output;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView
{
    /// <summary>
    /// Brings an activity's variables in line with the inputs and outputs that the server's
    /// metadata of the activity declares.
    /// </summary>
    public static class ActivityMetadataResolver
    {
        /// <summary>
        /// Each declared input and output gets its static variable, added when missing. A static
        /// variable that is no longer declared stays as the user's own where the activity lets the
        /// user add variables of its kind, and is removed otherwise.
        /// </summary>
        /// <returns>Whether a variable was added, changed or removed.</returns>
        public static bool Resolve(List<IActivityVariable> variables, SAL.DataTypes.ActivityMetadata metadata, DataflowDefinition dataflowDefinition)
        {
            if (variables == null || metadata == null)
            {
                return false;
            }
            bool changed = Resolve<InputActivityVariable>(variables, metadata.Inputs, metadata.DynamicInputs);
            return Resolve<OutputActivityVariable>(variables, metadata.Outputs, metadata.DynamicOutputs) || changed;
        }

        private static bool Resolve<T>(List<IActivityVariable> variables, ActivityLocationMetadata[] declared, bool dynamic) where T : IActivityVariable, new()
        {
            bool changed = false;
            declared = declared ?? new ActivityLocationMetadata[0];
            foreach (ActivityLocationMetadata location in declared)
            {
                IActivityVariable variable = variables.OfType<T>().FirstOrDefault(v => v.Name == location.Name);
                if (variable == null)
                {
                    variable = new T();
                    variables.Add(variable);
                    changed = true;
                }
                else if (!variable.IsStatic)
                {
                    changed = true;
                }
                variable.Refresh(location);
            }
            foreach (T variable in variables.OfType<T>().Where(v => v.IsStatic && declared.All(l => l.Name != v.Name)).ToList())
            {
                if (dynamic)
                {
                    variable.Refresh(null);
                }
                else
                {
                    variables.Remove(variable);
                }
                changed = true;
            }
            return changed;
        }
    }
}
