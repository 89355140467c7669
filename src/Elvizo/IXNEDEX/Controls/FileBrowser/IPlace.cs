namespace Elvizo.IXNEDEX.Controls.FileBrowser
{
    /// <summary>
    /// A tree of folders and files that an <see cref="OpenFileForm"/> browses, and where in it the
    /// user is.
    /// </summary>
    public interface IPlace
    {
        /// <summary>
        /// The name shown in the form's list of places.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The machine of the current location; null while no machine is chosen.
        /// </summary>
        string CurrentMachineName { get; }

        LocationDescriptor CurrentLocationDescriptor { get; }

        /// <summary>
        /// The chosen file's name in the current location.
        /// </summary>
        string CurrentDataItemName { get; set; }

        /// <summary>
        /// The names of the folders in the current location (the machines, while none is chosen).
        /// </summary>
        string[] GetFolders();

        /// <summary>
        /// The names of the files in the current location.
        /// </summary>
        string[] GetDataItems();

        /// <summary>
        /// Goes into the named folder of the current location.
        /// </summary>
        void Open(string folder);

        /// <summary>
        /// Goes to the parent of the current location; false at the top.
        /// </summary>
        bool Up();

        /// <summary>
        /// Goes to the given path of the current machine.
        /// </summary>
        void GoTo(string path);
    }
}
