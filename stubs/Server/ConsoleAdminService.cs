// Stand-in for the server: the view archives it offers, listed in archives/archives.xml of its data folder, with the stage types of each archive's console-inf/stage-descriptors.xml.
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
                .Select(a => new ViewArchive { name = (string)a.Attribute("name"), version = (string)a.Attribute("version"), remote = (bool)a.Attribute("remote"), resource = (bool)a.Attribute("resource"), stages = GetStageTypeNames((string)a.Attribute("name"), (string)a.Attribute("version")) })
                .ToList();
        }

        /// <summary>The type names of the stage descriptors of an archive; none when it has no stage-descriptors.xml.</summary>
        private static string[] GetStageTypeNames(string name, string version)
        {
            string file = Path.Combine(ServerData.Folder, "archives", name, version, "console-inf", "stage-descriptors.xml");
            if (!File.Exists(file))
            {
                return new string[0];
            }
            return XDocument.Load(file).Root.Elements("StageDescriptor").Select(d => (string)d.Element("typeName")).Where(t => t != null).Distinct().ToArray();
        }
    }
}
