/*
 * Reads the tool-definitions.xml file of each view archive, turns every tool-menu entry into an
 * EDMenuToolDefinition, and registers the objects each entry names with Spring through the
 * SpringLoader. The parsed list is cached in edMenus on the first call of any of the three public
 * getters. After that, the getters return either the whole cache or the plugin or analysis entries
 * filtered from it. SpringLoader must be set before the first getter call, because loading calls
 * it for every plugin or analysis entry. GetImage loads a menu icon from a manifest resource of an
 * assembly on disk.
 */
using System;
using System.Collections.Generic;
using Elvizo.IXNEDEX.SAL.DataTypes;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Reflection;
using Elvizo.IXNEDEX.Core;
using log4net;
using Elvizo.IXNEDEX.SAL.Services;

namespace Common.Applications.Console
{
    public class ConsoleFileHelper
    {
        /// <summary>
        /// Name of the folder, inside each archive's version folder, that holds the tool
        /// definitions file.
        /// </summary>
        public static readonly string CONSOLE_INF = "console-inf";
        private static readonly string CONFIG_NODES_FILE = "tool-definitions.xml";
        public static readonly string CONSOLE_MUTEX_NAME = "G1ConsoleMutex";
        // xml node/attr names
        private static readonly string TOOL_DEFINITIONS = "tool-definitions";
        private static readonly string TOOL_MENU = "tool-menu";
        private static readonly string TOOL = "tool";
        private static readonly string MODEL = "model";
        private static readonly string VIEW = "view";
        private static readonly string OBJECT = "object";
        private static readonly string ID_ATTR = "id";
        private static readonly string NAME_ATTR = "name";
        private static readonly string TYPE_ATTR = "type";
        private static readonly string IMAGE_ATTR = "image";
        private static readonly string PLUGIN = "plugin";
        private static readonly string ANALYSIS = "analysis";
        private static readonly string REMOTABLE = "remotable";

        static readonly string XPATH_SEPARATOR = "/";
        /// <summary>
        /// Absolute path "/tool-definitions/tool-menu", so only tool-menu elements directly under
        /// the root element are selected.
        /// </summary>
        private static readonly string TOOL_MENUS_XPATH = XPATH_SEPARATOR + TOOL_DEFINITIONS + XPATH_SEPARATOR + TOOL_MENU;
        /// <summary>
        /// Relative paths "model/object" and "view/object", evaluated against a tool element.
        /// </summary>
        private static readonly string MODEL_XPATH = MODEL + XPATH_SEPARATOR + OBJECT;
        private static readonly string VIEW_XPATH = VIEW + XPATH_SEPARATOR + OBJECT;
        /// <summary>
        /// Cache of all parsed definitions; it stays null until some archive yields at least one
        /// tool-menu element.
        /// </summary>
        private List<EDMenuToolDefinition> edMenus;
        
        private SpringLoader springLoader;

        public SpringLoader SpringLoader
        {
            get { return springLoader; }
            set { springLoader = value; }
        }

        /// <summary>
        /// Returns the cached list, loading it from the archives on first use. If no archive
        /// contains a tool-menu element, the cache stays null, so this returns null and the next
        /// call scans the archives again.
        /// </summary>
        public List<EDMenuToolDefinition> GetAllToolMenuDefinitions(List<ViewArchive> archives)
        {
            if (edMenus == null)
            {
                LoadAllEDToolMenuDefinitions(archives);
            }
            return this.edMenus;
        }

        /// <summary>
        /// Archives are read in list order and their entries are appended to one list, so menu
        /// order follows archive order and then document order within each file.
        /// </summary>
        private void LoadAllEDToolMenuDefinitions(List<ViewArchive> archives)
        {
            if (edMenus == null)
            {
                foreach (ViewArchive archive in archives)
                {
                    LoadEDToolMenuDefinitions(archive);
                }
            }
        }

        /// <summary>
        /// Parses one archive's file and appends its entries to edMenus, registering their objects
        /// with springLoader as it goes.
        /// </summary>
        private void LoadEDToolMenuDefinitions(ViewArchive archive)
        {
            XmlDocument doc = GetArchiveConfigDocument(archive);
            XmlNodeList toolMenuNodeList = doc.SelectNodes(TOOL_MENUS_XPATH);
            // A missing file gives an empty document, so the method ends here without creating the
            // cache.
            if (toolMenuNodeList == null || toolMenuNodeList.Count == 0) return;
            if (edMenus == null)
            {
                edMenus = new List<EDMenuToolDefinition>();
            }
            if (toolMenuNodeList != null)
            {
                foreach (XmlNode toolMenuNode in toolMenuNodeList)
                {
                    XmlNode toolNode = toolMenuNode.SelectSingleNode(TOOL);
                    
                    // Entries from remote archives are kept only when their tool-menu element has
                    // remotable="true" and no entry already loaded has the same caption; entries
                    // from other archives are not checked for duplicates. For example, a remote
                    // "Report" menu read after a local "Report" is skipped.
                    if (archive.remote)
                    {
                        // check remotable attribute. If not set ignore tool.
                        XmlAttribute remoteableAttr = toolMenuNode.Attributes[REMOTABLE];
                        if ((null == remoteableAttr) || (remoteableAttr.Value != "true") || ToolAlreadyLoaded(toolMenuNode.Attributes[NAME_ATTR].Value))
                            continue;
                    }
                    XmlAttribute nameAttr = toolMenuNode.Attributes[NAME_ATTR];
                    EDMenuToolDefinition def = new EDMenuToolDefinition();
                    if (nameAttr != null)
                    {
                        def.Caption = nameAttr.Value;
                    }
                    
                    // The tool element's type attribute picks the branch: "plugin" fills the view
                    // and model fields, "analysis" fills the analysis fields, and any other value
                    // adds the entry with only its caption set and no ToolType.
                    XmlAttribute typeAttr = toolNode.Attributes[TYPE_ATTR];
                    if (typeAttr.Value == PLUGIN)
                    {
                        XmlAttribute imageAttr = toolNode.Attributes[IMAGE_ATTR];
                        if (imageAttr != null)
                        {
                            SetMenuImage(def, imageAttr.Value);
                        }
                        def.ToolType = EDMenuToolDefinition.PLUGIN_TOOL;
                        XmlNode viewObjNode = toolNode.SelectSingleNode(VIEW_XPATH);
                        XmlNode modelObjNode = toolNode.SelectSingleNode(MODEL_XPATH);
                        if (viewObjNode != null)
                        {
                            XmlAttribute viewIdAttr = viewObjNode.Attributes[ID_ATTR];
                            XmlAttribute viewTypeAttr = viewObjNode.Attributes[TYPE_ATTR];
                            if (viewIdAttr != null)
                            {
                                def.ViewDefinition = viewIdAttr.Value;
                            }
                            if (viewTypeAttr != null)
                            {
                                def.ViewType = viewTypeAttr.Value;
                            }
                        }
                        if (modelObjNode != null)
                        {
                            XmlAttribute modelIdAttr = modelObjNode.Attributes[ID_ATTR];
                            XmlAttribute modelTypeAttr = modelObjNode.Attributes[TYPE_ATTR];
                            if (modelIdAttr != null)
                            {
                                def.ModelDefinition = modelIdAttr.Value;
                            }
                            if (modelTypeAttr != null)
                            {
                                def.ModelType = modelTypeAttr.Value;
                            }
                        }
                        
                        // Both objects are registered as singletons through the two-argument
                        // overload; an id already present in the application context keeps its
                        // existing definition.
                        springLoader.RegisterObjectDefinition(def.ViewDefinition, def.ViewType);
                        springLoader.RegisterObjectDefinition(def.ModelDefinition, def.ModelType);

                    }
                    else if (typeAttr.Value == ANALYSIS)
                    {
                        def.ToolType = EDMenuToolDefinition.ANALYSIS_TOOL;
                        // An analysis tool reads a single object element directly under tool,
                        // taking its id and type attributes.
                        XmlNode objNode = toolNode.SelectSingleNode(OBJECT);
                        XmlAttribute idAttr = objNode.Attributes[ID_ATTR];
                        XmlAttribute clsAttr = objNode.Attributes[TYPE_ATTR];
                        def.AnalysisToolDefinition = idAttr.Value;
                        def.AnalysisToolType = clsAttr.Value;

                        // Registered with isSingleton false, so each request for this id from the
                        // context yields a new object.
                        springLoader.RegisterObjectDefinition(def.AnalysisToolDefinition, def.AnalysisToolType, false);
                    }
                    edMenus.Add(def);
                }
            }
        }

        /// <summary>
        /// Loads if needed, then filters the cache by ToolType; it returns an empty list rather
        /// than null when nothing was loaded.
        /// </summary>
        public List<EDMenuToolDefinition> GetAnalysisToolMenuDefinitions(List<ViewArchive> archives)
        {
            if (edMenus == null)
            {
                LoadAllEDToolMenuDefinitions(archives);
            }
            List<EDMenuToolDefinition> analysisTools = new List<EDMenuToolDefinition>();
            if (edMenus != null)
            {
                foreach (EDMenuToolDefinition def in edMenus)
                {
                    if (def.ToolType == EDMenuToolDefinition.ANALYSIS_TOOL)
                    {
                        analysisTools.Add(def);
                    }
                }
            }
            return analysisTools;
        }


        /// <summary>
        /// Same filtering as for analysis tools but on PLUGIN_TOOL; the result is never null.
        /// </summary>
        public List<EDMenuToolDefinition> GetPlugInToolMenuDefinitions(List<ViewArchive> archives)
        {
            List<EDMenuToolDefinition> pluginTools = new List<EDMenuToolDefinition>();
            if (edMenus == null)
            {
                LoadAllEDToolMenuDefinitions(archives);
            }
            if (edMenus != null)
            {
                foreach (EDMenuToolDefinition def in edMenus)
                {
                    if (def.ToolType == EDMenuToolDefinition.PLUGIN_TOOL)
                    {
                        pluginTools.Add(def);
                    }
                }
            }
            return pluginTools;
        }

        /// <summary>
        /// Expects "resourceName, assemblyName" with exactly one comma. For example,
        /// "Icons.tool.png, Tools" gives resource "Icons.tool.png" and file "Tools.dll". Only the
        /// assembly part is trimmed, and any other number of parts returns null.
        /// </summary>
        public Image GetImage(string imageDefinition)
        {
            string[] args = imageDefinition.Split(new char[] { ',' });
            if (args.Length == 2)
            {
                string imageLoc = args[0];           
                string jarname = args[1].Trim() + ".dll";
                // No alternate path is passed, so the assembly file is resolved only as given,
                // relative to the current working directory.
                return GetImage(null, imageLoc, jarname);
            }
            return null;
        }

        /// <summary>
        /// Tries imageAssembly as given, then combined with alternatePath if the first attempt
        /// loaded nothing. It reads imageName as a manifest resource from whichever assembly
        /// loaded. Load errors are swallowed, and a missing assembly or resource yields null.
        /// </summary>
        public Image GetImage(string alternatePath, string imageName, string imageAssembly)
        {
            Image img = null;
            if (imageName != null)
            {
                Assembly asm = null;

                if (File.Exists(imageAssembly))
                {
                    try
                    {
                        asm = Assembly.LoadFrom(imageAssembly);
                    }
                    catch
                    { }
                }
                if ((asm == null) && (alternatePath != null))
                {
                    try
                    {
                        asm = Assembly.LoadFrom(Path.Combine(alternatePath, imageAssembly));
                    }
                    catch
                    { }
                }
                if (asm != null)
                {
                    // The name must match a manifest resource name exactly; otherwise the stream
                    // is null and no image is returned.
                    Stream imageStream = asm.GetManifestResourceStream(imageName);
                    if (imageStream != null)
                    {
                        img = Image.FromStream(imageStream);
                    }
                }
            }
            return img;
        }

        private XmlDocument GetArchiveConfigDocument(ViewArchive archive)
        {
            var configDoc = new XmlDocument();
            // Builds <G1Assemblies>/<archive name>/<archive
            // version>/console-inf/tool-definitions.xml.
            string path = Path.Combine(Path.Combine(ApplicationPaths.G1Assemblies.FullName, archive.name, archive.version), CONSOLE_INF, CONFIG_NODES_FILE);
            if (File.Exists(path))
            {
                configDoc.Load(path);
            }
            return configDoc;
        }

        private void SetMenuImage(EDMenuToolDefinition def, string imageDef)
        {
            if (def != null)
            {
                def.Image = GetImage(imageDef);
            }
        }

        /// <summary>
        /// Compares captions by exact string equality; the loader calls it only for entries from
        /// remote archives.
        /// </summary>
        private bool ToolAlreadyLoaded(string ToolName)
        {
            bool result = false;
            if (edMenus != null)
            {
                foreach (EDMenuToolDefinition def in edMenus)
                {
                    if (def.Caption == ToolName)
                    {
                        return true;
                    }
                }
            }
            return result;
        }
    }
}
