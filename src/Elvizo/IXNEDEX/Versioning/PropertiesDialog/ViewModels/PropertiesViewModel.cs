namespace Elvizo.IXNEDEX.Versioning.PropertiesDialog.ViewModels
{
    /// <summary>
    /// The name and comment of a version as the properties dialog edits them.
    /// </summary>
    public class PropertiesViewModel
    {
        public string Name { get; set; }

        public string Comment { get; set; }

        /// <summary>Whether the name or comment was changed in the dialog.</summary>
        public bool IsDirty { get; set; }

        /// <summary>Whether the user may change them.</summary>
        public bool IsEnabled { get; set; }
    }
}
