/*
 * Exception listener that logs each failure at Error level with a fixed message and the exception,
 * through one log4net logger shared by all instances.
 */
using System;

namespace Elvizo.IXNEDEX.Common.Applications.FileProcessor.ExceptionListener
{
    /// <summary>Writes the failure to the log.</summary>
    public class LogExceptionListener : IExceptionListener
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(LogExceptionListener));

        public void OnException(Exception exception)
        {
            log.Error("Processing local files failed.", exception);
        }
    }
}
