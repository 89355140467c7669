using System;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView
{
    /// <summary>
    /// An input or output variable of an activity: its name, where its file is (its target), and
    /// whether the activity's metadata declares it (static) or the user added it.
    /// </summary>
    public abstract class AbstractActivityVariable : IActivityVariable
    {
        protected AbstractActivityVariable()
        {
            RegenerateID();
        }

        public string Name { get; set; }

        public IVariableTarget Target { get; set; }

        public string ID { get; set; }

        public bool IsStatic { get; set; }

        public void RegenerateID()
        {
            ID = Guid.NewGuid().ToString();
        }

        /// <summary>Takes the variable's declaration from the activity's metadata: a declared variable is static.</summary>
        public void Refresh(ActivityLocationMetadata metadata)
        {
            IsStatic = metadata != null;
            if (metadata != null)
            {
                Name = metadata.Name;
            }
        }

        /// <summary>Makes an empty variable of the same kind, for Clone to fill.</summary>
        protected abstract AbstractActivityVariable CreateClone(AbstractActivityVariable variable);

        public object Clone()
        {
            AbstractActivityVariable clone = CreateClone(this);
            clone.Name = Name;
            clone.ID = ID;
            clone.IsStatic = IsStatic;
            clone.Target = Target == null ? null : (IVariableTarget)Target.Clone();
            return clone;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
