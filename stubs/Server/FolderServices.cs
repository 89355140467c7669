// Stand-in for the server's folder service: the repository folders of folders.xml in its data folder.
using System.Linq;
using System.Xml.Linq;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class FolderServices
    {
        /// <summary>The top folders, each with its folders and items.</summary>
        public FolderCollection GetRootFolders()
        {
            return Read(ServerData.Load("folders.xml", "folders").Root);
        }

        private static FolderCollection Read(XElement parent)
        {
            var folders = new FolderCollection();
            foreach (XElement e in parent.Elements().Where(e => e.Name == "folder" || e.Name == "item"))
            {
                if (e.Name == "item")
                {
                    folders.Add(new FolderItem { key = (string)e.Attribute("key") });
                }
                else
                {
                    folders.Add(new Folder { ID = (string)e.Attribute("id"), label = (string)e.Attribute("label"), items = Read(e) });
                }
            }
            return folders;
        }
    }
}
