namespace Elvizo.IXNEDEX.Controls.FileBrowser
{
    /// <summary>
    /// A folder of a place: its path in the place's own form, and the separator of that form.
    /// </summary>
    public class LocationDescriptor
    {
        public LocationDescriptor(string path, char separator)
        {
            Path = path ?? string.Empty;
            Separator = separator;
        }

        public string Path { get; private set; }

        public char Separator { get; private set; }
    }
}
