using System;
using System.IO;
using System.Net;

namespace Elvizo.IXNEDEX.Common.Applications.FileProcessor
{
    /// <summary>Sends a file on this machine to the server's URL for it, so that the server can preview it.</summary>
    public class PreviewLocalFileProcessor
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(PreviewLocalFileProcessor));
        private readonly Uri uri;
        private readonly string localPath;

        public PreviewLocalFileProcessor(Uri uri, string localPath)
        {
            this.uri = uri;
            this.localPath = localPath;
        }

        /// <summary>
        /// Posts the file through a stream connection and waits for the server's answer; throws
        /// LocalFileProcessingException when the file can't be read or sent.
        /// </summary>
        public void Process()
        {
            log.DebugFormat("Sending {0} to {1} for a preview", localPath, uri);
            try
            {
                using (FileStream file = File.OpenRead(localPath))
                using (var connection = new StreamClientConnection(uri))
                {
                    connection.Connect();
                    using (Stream request = connection.GetInputStream())
                    {
                        file.CopyTo(request);
                    }
                    connection.GetOutputStream().Close();
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is WebException)
            {
                throw new LocalFileProcessingException("The file " + localPath + " can't be sent to the server: " + ex.Message, ex);
            }
        }
    }
}
