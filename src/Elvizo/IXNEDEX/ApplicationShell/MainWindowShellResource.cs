/*
 * Gives typed, read-only access to the shell's localized texts, such as tooltips, labels and
 * server status messages. Each property looks up its own key in one shared ResourceManager, using
 * the culture set in Culture.
 */
using System.Globalization;
using System.Resources;

namespace Elvizo.IXNEDEX.ApplicationShell
{
    /// <summary>
    /// The texts of MainWindowShellResource.resx.
    /// </summary>
    internal class MainWindowShellResource
    {
        /// <summary>
        /// Created on the first read of ResourceManager and reused after that.
        /// </summary>
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            // The base name must match the name of the embedded resource; if it does not, every
            // GetString call throws MissingManifestResourceException.
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.IXNEDEX.ApplicationShell.MainWindowShellResource", typeof(MainWindowShellResource).Assembly)); }
        }

        /// <summary>
        /// While this is null, GetString uses the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string PaneButtonToolTipClose
        {
            get { return ResourceManager.GetString("PaneButtonToolTipClose", Culture); }
        }

        internal static string AutoHide
        {
            get { return ResourceManager.GetString("AutoHide", Culture); }
        }

        /// <summary>
        /// Each property name equals its resource key, including the lowercase ones; GetString
        /// returns null for a key the resource does not hold.
        /// </summary>
        internal static string server
        {
            get { return ResourceManager.GetString("server", Culture); }
        }

        internal static string version
        {
            get { return ResourceManager.GetString("version", Culture); }
        }

        internal static string user
        {
            get { return ResourceManager.GetString("user", Culture); }
        }

        internal static string Unknown
        {
            get { return ResourceManager.GetString("Unknown", Culture); }
        }

        internal static string remoteServerMsgBox
        {
            get { return ResourceManager.GetString("remoteServerMsgBox", Culture); }
        }

        internal static string remoteServerStatusOK
        {
            get { return ResourceManager.GetString("remoteServerStatusOK", Culture); }
        }

        internal static string remoteServerNotAvailable
        {
            get { return ResourceManager.GetString("remoteServerNotAvailable", Culture); }
        }

        internal static string DuplicateKeyFoundMsg
        {
            get { return ResourceManager.GetString("DuplicateKeyFoundMsg", Culture); }
        }
    }
}
