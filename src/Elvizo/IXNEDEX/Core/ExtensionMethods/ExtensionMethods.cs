using log4net;
using log4net.Core;

namespace Elvizo.IXNEDEX.Core.ExtensionMethods
{
    /// <summary>
    /// Logging below the debug level.
    /// </summary>
    public static class LogExtensions
    {
        public static void Trace(this ILog log, string message)
        {
            log.Logger.Log(typeof(LogExtensions), Level.Trace, message, null);
        }
    }
}
