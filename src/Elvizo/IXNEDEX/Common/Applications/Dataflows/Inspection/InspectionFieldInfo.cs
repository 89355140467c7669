namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection
{
    using System.Collections.Generic;

    /// <summary>
    /// Describes one table in the hierarchy: its parent table key, or "default" for top-level
    /// children, and the field names that become its columns.
    /// </summary>
    public class InspectionFieldInfo
    {
        public InspectionFieldInfo()
        {
            // Empty until set. GetParentIndexNames stops only at "default", so an empty parent
            // adds one extra index name.
            this.ParentField = string.Empty;
            this.ChildFieldNames = new List<string>();
        }

        public string ParentField { get; set; }

        /// <summary>
        /// for hierarchical fields holds a list of its child field names, for column type child field names
        /// would be empty
        /// </summary>
        public List<string> ChildFieldNames { get; set; }
    }
}
