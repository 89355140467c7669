/*
 * Wraps one HttpWebRequest to a fixed Uri so callers can stream data to it and read the reply.
 * Connect must run first: it builds a GET request with no timeouts, keep-alive and no write
 * buffering. GetInputStream then turns it into a chunked POST and returns the body stream, and
 * GetOutputStream sends the request and returns the response stream. Dispose, also reached from
 * the finalizer, closes both streams once and ignores any error.
 */
using System;
using System.Linq;
using System.Net;
using System.IO;

namespace Elvizo.IXNEDEX.Common.Applications.FileProcessor
{
    /// <summary>
    /// Class responsible for creation of a stream connection
    /// </summary>
    public class StreamClientConnection : IStreamClientConnection, IDisposable
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(StreamClientConnection));
        private bool disposed = false;
        private readonly Uri uri;
        /// <summary>
        /// Stays null until Connect runs, or if WebRequest.Create yields a non-HTTP request; the
        /// public methods then return null or do nothing.
        /// </summary>
        private HttpWebRequest req = null;

        /// <summary>
        /// Creates a new object
        /// </summary>
        /// <param name="uri">Uri containing remote connection</param>
        public StreamClientConnection(Uri uri)
        {
            this.uri = uri;
        }

        /// <summary>
        /// Connects to the remote resource
        /// </summary>
        public void Connect()
        {
            req = CreateWebRequest();
            if (req != null)
            {
                req.Method = "GET";
                // -1 is Timeout.Infinite, so neither connecting nor reading and writing the
                // streams ever times out.
                req.Timeout = req.ReadWriteTimeout = -1;
                req.KeepAlive = true;
                req.AllowWriteStreamBuffering = false;
                // Changes the per-host cap on the ServicePoint, which other requests to the same
                // host share.
                req.ServicePoint.ConnectionLimit = 50;
            }
        }

        private HttpWebRequest CreateWebRequest()
        {
            log.DebugFormat("Creating web request w/uri {0}", uri);
            // Alters the caller's Uri instance in place before the request is built from it.
            ForceCanonicalPathAndQuery(uri);
            return WebRequest.Create(uri) as HttpWebRequest;
        }

        /// <summary>
        /// gets the request stream
        /// </summary>
        /// <returns>stream</returns>
        public Stream GetInputStream()
        {
            if (req != null)
            {
                // Overrides the GET from Connect; this has to happen before the body stream is
                // opened.
                req.Method = "POST";
                req.ContentType = "application/octet-stream";
                // Chunked transfer lets the body be written without a known length, since write
                // buffering is off.
                req.SendChunked = true;
                log.DebugFormat("Getting request stream to post data to {0}", req.RequestUri.OriginalString);
                return req.GetRequestStream();
            }

            return null;
        }

        /// <summary>
        /// Gets the output stream
        /// </summary>
        /// <returns>stream</returns>
        public Stream GetOutputStream()
        {
            // GetResponse sends the request, so any body must already be written and its stream
            // closed.
            if (req != null && req.GetResponse() != null)
            {
                log.DebugFormat("Getting response stream from {0}", req.RequestUri.OriginalString);
                return req.GetResponse().GetResponseStream();
            }

            return null;
        }

        private static void ForceCanonicalPathAndQuery(Uri uri)
        {
            string paq = uri.PathAndQuery; // need to access PathAndQuery
            System.Reflection.FieldInfo flagsFieldInfo = typeof(Uri).GetField("m_Flags", System.Reflection.BindingFlags.Instance |
                                                                        System.Reflection.BindingFlags.NonPublic);
            // If the private field is absent, the Uri is left as it is and no error is raised.
            if (flagsFieldInfo != null)
            {
                ulong flags = (ulong)flagsFieldInfo.GetValue(uri);
                flags &= ~((ulong)0x30); // Flags.PathNotCanonical|Flags.QueryNotCanonical
                flagsFieldInfo.SetValue(uri, flags);
            }
        }

        /// <summary>
        /// Dispose of resources
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                // Set first so later calls, including the one from the finalizer, do nothing.
                disposed = true;
                if (req != null)
                {
                    // Errors are swallowed; for example, GetRequestStream throws when the request
                    // is still a GET.
                    try
                    {
                        if (req.GetRequestStream() != null)
                        {
                            req.GetRequestStream().Close();
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if (req.HaveResponse && req.GetResponse() != null)
                        {
                            Stream response = req.GetResponse().GetResponseStream();
                            if (response != null)
                            {
                                response.Close();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        ~StreamClientConnection()
        {
            Dispose();
        }
    }
}
