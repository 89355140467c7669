namespace Elvizo.IXNEDEX.SAL.DataTypes.Versioning
{
    /// <summary>
    /// A stored version of a flow.
    /// </summary>
    public class VersionHistory
    {
        public string VersionId { get; set; }

        public string Name { get; set; }

        public string Comment { get; set; }

        /// <summary>Whether this is the flow's exposed version.</summary>
        public bool IsExposed { get; set; }
    }
}
