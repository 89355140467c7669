namespace Elvizo.IXNEDEX.Controls.FileBrowser
{
    /// <summary>
    /// Builds full paths from a place's location.
    /// </summary>
    public static class PathFormatter
    {
        /// <summary>
        /// The folder's path.
        /// </summary>
        public static string FormatFullPath(LocationDescriptor descriptor)
        {
            return descriptor.Path;
        }

        /// <summary>
        /// The path of the named item in the folder.
        /// </summary>
        public static string FormatFullPath(LocationDescriptor descriptor, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return descriptor.Path;
            }
            if (descriptor.Path.Length == 0)
            {
                return name;
            }
            return descriptor.Path.TrimEnd(descriptor.Separator) + descriptor.Separator + name;
        }
    }
}
