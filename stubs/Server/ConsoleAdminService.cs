// Stand-in for the server: the view archives it offers, listed in archives/archives.xml of its data folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class ConsoleAdminService
    {
        public List<ViewArchive> GetViewArchives()
        {
            return XDocument.Load(Path.Combine(ServerData.Folder, "archives", "archives.xml")).Root.Elements("archive")
                .Select(a => new ViewArchive { name = (string)a.Attribute("name"), version = (string)a.Attribute("version"), remote = (bool)a.Attribute("remote"), resource = (bool)a.Attribute("resource") })
                .ToList();
        }
    }
}
