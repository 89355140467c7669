using System;
using System.IO;
using System.Net;
using Elvizo.IXNEDEX.Common.Applications.FileProcessor.ExceptionListener;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.FileProcessor
{
    /// <summary>Sends the files on this machine that a job on the server asks for, each to its URL.</summary>
    public class LocalFileManager
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(LocalFileManager));

        /// <summary>
        /// Posts each file through a stream connection and waits for the server's answer; a file
        /// that can't be read or sent is told to every listener, and the next one is sent.
        /// </summary>
        public void ProcessLocalFiles(FileResource[] fileResources, IExceptionListener[] exceptionListeners)
        {
            foreach (FileResource resource in fileResources)
            {
                try
                {
                    Send(resource);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is WebException || ex is ArgumentException || ex is UriFormatException)
                {
                    var failure = new LocalFileProcessingException("The file " + resource.LocalPath + " can't be sent to the server: " + ex.Message, ex, resource.ID);
                    foreach (IExceptionListener listener in exceptionListeners)
                    {
                        listener.OnException(failure);
                    }
                }
            }
        }

        private static void Send(FileResource resource)
        {
            log.DebugFormat("Sending {0} to {1}", resource.LocalPath, resource.Url);
            using (FileStream file = File.OpenRead(resource.LocalPath))
            using (var connection = new StreamClientConnection(new Uri(resource.Url)))
            {
                connection.Connect();
                using (Stream request = connection.GetInputStream())
                {
                    file.CopyTo(request);
                }
                connection.GetOutputStream().Close();
            }
        }
    }
}
