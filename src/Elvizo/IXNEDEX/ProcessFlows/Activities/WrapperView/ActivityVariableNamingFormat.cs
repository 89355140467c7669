using Elvizo.IXNEDEX.Managers.Naming.Format;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView
{
    /// <summary>Names new variables and control files of an activity as the base name and a number: Input1, Input2, …</summary>
    public class ActivityVariableNamingFormat : INamingFormat
    {
        public const string ACTIVITY_VARIABLE_NAMING_FORMAT = "ActivityVariable";

        public string Name
        {
            get { return ACTIVITY_VARIABLE_NAMING_FORMAT; }
        }

        public string FormatName(string baseName, int index)
        {
            return baseName + index;
        }
    }
}
