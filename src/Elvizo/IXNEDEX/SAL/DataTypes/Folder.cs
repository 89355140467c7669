using System.Collections.Generic;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A folder of the server's repository trees, by ID and label, holding folders and items.
    /// </summary>
    public class Folder
    {
        public string ID;

        public string label;

        public FolderCollection items;
    }

    /// <summary>An entry of a folder: the name (key) of the thing it files.</summary>
    public class FolderItem : Folder
    {
        public string key;
    }

    public class FolderCollection : List<Folder>
    {
    }
}
