using System;
using System.IO;
using System.Net;
using System.Reflection;
using log4net;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.Services;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    /// <summary>
    /// Reads server files through HTTP URLs built by the connection, and writes them through
    /// chunked uploads to the configuration host and port.
    /// </summary>
    public class ResourceImpl : IResource
    {
        const string httpString = "http://{0}:{1}";
        const string httpsString = "https://{0}:{1}";
        private static readonly ILog log = LogManager.GetLogger(typeof(ResourceImpl));
        #region IResource Members

        public Stream GetStream(string path)
        {
            // On a WebException the error is logged and null is returned, so callers must check
            // for null. Other exceptions are not caught.
            Stream result = null;
            var client = new WebClient();
            try
            {
                var endpoint = new Uri(ServiceFacade.Instance.Connection.GetUrl(path));
                // Must run before OpenRead so the request keeps the path exactly as it was given,
                // including dot segments.
                ForceCanonicalPathAndQuery(endpoint);
                var stopWithDotsUri = endpoint;
                result = client.OpenRead(stopWithDotsUri);
            }
                
            catch (WebException ex)
            {
                // The logged address is built from the scheme template and the raw path; its host
                // and port placeholders are never filled in.
                log.Error(
                    string.Format(
                        "Problem on getting stream on {0}",
                        (ServiceFacade.Instance.Connection.SecureConnection ? httpsString : httpString) + path), ex);
            }
            return result;
        }

        public Stream GetWriteStream(string path)
        {
            var host = ServiceFacade.Instance.Connection.ConfigurationHost;
            var port = ServiceFacade.Instance.Connection.ConfigurationPort;
            // The stream is handed to the caller, who owns it and must dispose it to finish the
            // upload.
            return new ChunkedUploadStream(host, port, path);
        }
        #endregion
        /// <summary>
        /// Force the canonical path and query for an <see cref="Uri"/>.  When an <see cref="Uri"/> is
        /// created, the PathAndQuery, Query and LocalPath may remove some of the path
        /// characters, such as  "//./."
        /// </summary>
        /// <param name="uri">Uri to update</param>
        private static void ForceCanonicalPathAndQuery(Uri uri)
        {
            // Reading PathAndQuery first makes the Uri finish its lazy parsing, so the flag change
            // below is not overwritten when parsing completes later.
            var pathAndQuery = uri.PathAndQuery;  // Forces lazy init to be done so flags below would never get set and override these values in the future
            // This depends on a private field of Uri in this framework. If the field is absent,
            // the uri is left unchanged.
            var fieldInfo = typeof(Uri).GetField("m_Flags", BindingFlags.NonPublic | BindingFlags.Instance);
            if (fieldInfo != null)
            {
                var changeFlags = (ulong)fieldInfo.GetValue(uri);
                // Clears these two bits of the private flags while leaving every other flag as it
                // was.
                changeFlags &= ~((ulong)0x30);   
                fieldInfo.SetValue(uri, changeFlags);
            }

        }
    }
}
