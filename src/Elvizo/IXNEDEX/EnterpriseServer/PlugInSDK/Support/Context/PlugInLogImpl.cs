/*
 * Passes plug-in debug and error messages to one shared log4net logger named "PlugIns", whichever
 * instance is used.
 */
namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    using System;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
    using log4net;

    /// <summary>The plug-ins' log: the program's log, under the plug-ins' name.</summary>
    public class PlugInLogImpl : IPlugInLog
    {
        private static readonly ILog log = LogManager.GetLogger("PlugIns");

        public void Debug(string message)
        {
            log.Debug(message);
        }

        public void Error(string message, Exception exception)
        {
            log.Error(message, exception);
        }
    }
}
