// Stand-in for the server's gateways: the URLs the client builds to reach the server, all served by this machine, and the endpoint that takes the client's local files for a preview.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;

namespace Elvizo.IXNEDEX.SAL
{
    /// <summary>The gateways of the server that a URL can go through.</summary>
    public enum GatewayType
    {
        Default,
        RemoteBroker
    }

    public partial class Connection
    {
        /// <summary>
        /// The URL of a path on the server: the stand-in's HTTP endpoint on this machine, on the
        /// port of the FileTransferPort setting. A path under the client-file path is served from
        /// then on by the endpoint that takes the client's files.
        /// </summary>
        public string GetUrl(string path)
        {
            return GetUrl(GatewayType.Default, path);
        }

        /// <summary>The URL of a path through a gateway; the stand-in has one gateway for all.</summary>
        public string GetUrl(GatewayType gatewayType, string path)
        {
            if (path.StartsWith(ClientFileEndpoint.PathPrefix, StringComparison.Ordinal))
            {
                ClientFileEndpoint.Start();
            }
            return ClientFileEndpoint.BaseUrl + path;
        }

        /// <summary>A URL of the protocol on the host, without a port: "protocol://host/path".</summary>
        public string GetUrl(string protocol, string host, string path)
        {
            return protocol + "://" + host + "/" + (path ?? string.Empty).TrimStart('/');
        }

        /// <summary>
        /// The URL that names a file of a server by its scheme, as "scheme://host/path" (for
        /// "esfile", the host is the file server, the path the file's path on it).
        /// </summary>
        public string GetUrlWithoutPort(string scheme, string host, string path)
        {
            return scheme + "://" + host + "/" + (path ?? string.Empty).TrimStart('/');
        }
    }

    /// <summary>
    /// Takes the files on the client's machine that a preview reads: a file posted to
    /// …/esclient/v1.0/&lt;id&gt; is kept in a temporary folder, and the client then names it
    /// "esclient:&lt;id&gt;" to the server's services.
    /// </summary>
    internal static class ClientFileEndpoint
    {
        public const string PathPrefix = "/managers/PlatformRuntime/esclient/";

        private static HttpListener listener;

        public static string BaseUrl
        {
            get { return "http://localhost:" + (ConfigurationManager.AppSettings["FileTransferPort"] ?? "8091"); }
        }

        /// <summary>The folder that holds the files the client sent.</summary>
        public static string Folder
        {
            get { return Path.Combine(Path.GetTempPath(), "ixnedex-esclient"); }
        }

        /// <summary>The copy of a file the client sent, named by its id; throws when none came.</summary>
        public static string LocalPath(string id)
        {
            string file = Path.Combine(Folder, id);
            if (id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(file))
            {
                throw new FileNotFoundException("The client sent no file '" + id + "'.");
            }
            return file;
        }

        public static void Start()
        {
            lock (typeof(ClientFileEndpoint))
            {
                if (listener != null)
                {
                    return;
                }
                Directory.CreateDirectory(Folder);
                listener = new HttpListener();
                listener.Prefixes.Add(BaseUrl + PathPrefix);
                listener.Start();
                listener.BeginGetContext(OnRequest, null);
            }
        }

        private static void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context = listener.EndGetContext(result);
            listener.BeginGetContext(OnRequest, null);
            try
            {
                string id = context.Request.Url.Segments.Last();
                if (context.Request.HttpMethod != "POST" || id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                using (FileStream file = File.Create(Path.Combine(Folder, id)))
                {
                    context.Request.InputStream.CopyTo(file);
                }
            }
            finally
            {
                context.Response.Close();
            }
        }
    }
}
