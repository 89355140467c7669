using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    /// <summary>
    /// Stands for an activity that the server doesn't offer (any more): its name and type only,
    /// with empty metadata that asks for no configuration.
    /// </summary>
    public class EmptyActivityDescriptor : ActivityDescriptor
    {
        public EmptyActivityDescriptor(string name, string type)
        {
            Name = name;
            Type = type;
            ActivityMetadata = new SAL.DataTypes.ActivityMetadata();
        }

        public EmptyActivityDescriptor(string name, ActivityDefinition activityDefinition)
            : this(name, activityDefinition.ActivityType)
        {
        }
    }
}
