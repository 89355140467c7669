namespace Elvizo.IXNEDEX.Controls.FileBrowser
{
    /// <summary>
    /// What an <see cref="OpenFileForm"/> picks: a file to open, or a folder.
    /// </summary>
    public enum OpenOrSaveType
    {
        Open,
        Directory
    }
}
