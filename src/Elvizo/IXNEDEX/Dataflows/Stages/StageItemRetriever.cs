/*
 * Builds one collection of console items from all view archives that the archive retriever lists.
 * For each archive it looks in the archive's name/version folder under the G1Assemblies path. It
 * reads the items file and then makes one item for each console-item element. Before reading the
 * items, it loads every DLL in the archive's lib folder into the running process.
 */
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Elvizo.IXNEDEX.Common.Applications.Console;
using Elvizo.IXNEDEX.Core;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>
    /// Reads the console items of each view archive (console-inf/console-items.xml under
    /// name/version of the archives folder) and loads the archive's plug-in assemblies (lib/*.dll),
    /// so that the items' types can be made by name.
    /// </summary>
    public class StageItemRetriever : IStageItemRetriever
    {
        private readonly IViewArchiveRetriever viewArchiveRetriever;

        public StageItemRetriever(IViewArchiveRetriever viewArchiveRetriever)
        {
            this.viewArchiveRetriever = viewArchiveRetriever;
        }

        public StageConsoleItemCollection GetStageItems()
        {
            var items = new StageConsoleItemCollection();
            foreach (ViewArchive archive in viewArchiveRetriever.ViewArchives)
            {
                // archive.name and archive.version are used as they stand as folder names, so an
                // archive "a" at version "1.0" is looked for at G1Assemblies/a/1.0.
                string folder = Path.Combine(ApplicationPaths.G1Assemblies.FullName, archive.name, archive.version);
                string file = Path.Combine(folder, "console-inf", "console-items.xml");
                // An archive without an items file is skipped as a whole, so its lib assemblies
                // are not loaded either.
                if (!File.Exists(file))
                {
                    continue;
                }
                string lib = Path.Combine(folder, "lib");
                if (Directory.Exists(lib))
                {
                    // Only DLLs directly in lib are loaded, not those in its subfolders.
                    foreach (string assembly in Directory.GetFiles(lib, "*.dll"))
                    {
                        Assembly.LoadFrom(assembly);
                    }
                }
                // A missing name, model, view or painter attribute leaves that property null, and
                // a missing report attribute gives false.
                foreach (XElement item in XDocument.Load(file).Root.Elements("console-item"))
                {
                    items.Add(new ConsoleItem
                    {
                        Name = (string)item.Attribute("name"),
                        ModelDefinition = (string)item.Attribute("model"),
                        ViewDefinition = (string)item.Attribute("view"),
                        PainterDefinition = (string)item.Attribute("painter"),
                        IsReport = (bool?)item.Attribute("report") ?? false
                    });
                }
            }
            return items;
        }
    }
}
