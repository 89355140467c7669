using System.Reflection;
using System.Resources;

namespace Elvizo.IXNEDEX.Utilities.I18N
{
    /// <summary>
    /// The localized texts of the resources with a base name in an assembly, by key.
    /// </summary>
    public class LocalResourceManager
    {
        private readonly ResourceManager resourceManager;

        public LocalResourceManager(string baseName, string assemblyName)
        {
            resourceManager = new ResourceManager(baseName, Assembly.Load(assemblyName));
        }

        public string GetString(string key)
        {
            return resourceManager.GetString(key);
        }
    }
}
