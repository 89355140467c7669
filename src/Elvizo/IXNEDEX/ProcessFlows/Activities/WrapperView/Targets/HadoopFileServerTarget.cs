using System;

using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.ProcessFlows.Properties;
using UIResources = Elvizo.IXNEDEX.ProcessFlows.Properties.Resources;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets
{
    /// <summary>
    /// A FileTarget that also holds a machine name.
    /// </summary>
    public class HadoopFileServerTarget : ConcreteFileTarget
    {
        /// <summary>
        /// Gets the machine name.
        /// </summary>
        public string MachineName
        {
            get { return machineName; }
        }

        /// <summary>
        /// Gets whether the target is a WebHDFS file target.
        /// </summary>
        public bool WebHDFS
        {
            get { return this.webHDFS; }
            set { webHDFS = value; }
        }

        /// <summary>
        /// Gets the URL for a WebHDFS file target.
        /// </summary>
        public string WebHDFSUrl
        {
            get { return this.webHDFSUrl; }
            set { webHDFSUrl = value; }
        }

        const string WEBHDFS_STRING = "webhdfs";
        const string STP_STRING = "Spectrum Technology Platform";
        private string text = string.Empty;
        private string machineName=string.Empty;
        private bool webHDFS;
        private string webHDFSUrl = string.Empty;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="host">The host where the file is to be written or read.</param>
        /// <param name="port">The port where you make a request to a file.</param>
        /// <param name="machineName">The machine name.</param>
        /// <param name="path">The path to a file.</param>
        public HadoopFileServerTarget( string host, int port, string machineName, string path )
            : this( host, port, machineName, path, Guid.NewGuid().ToString() )
        {
        }

        /// <summary>
        /// Built from a full URL, so the target is always WebHDFS and its URL is the given one.
        /// </summary>
        public HadoopFileServerTarget( Uri url )
            : base( url.Host, url.Port, url.AbsolutePath )
        {
            webHDFS = true;
            webHDFSUrl = url.AbsoluteUri;
            text = string.Format( "hdfs:/{0}", Path );
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="concreteHost">The host where the file is to be written or read.</param>
        /// <param name="concretePort">The port where you make a request to a file.</param>
        /// <param name="machineName">The machine name.</param>
        /// <param name="concretePath">The path to a file.</param>
        /// <param name="concreteID">The ID of the target.</param>
        public HadoopFileServerTarget( string concreteHost, int concretePort, string machineName, String concretePath, string concreteID)
            : base( concreteHost, concretePort, concretePath, concreteID )
        {
            if ( machineName == null )
            {
                throw new ArgumentNullException("machineName");
            }

            this.machineName = machineName;

            if ( machineName.CompareTo( STP_STRING ) != 0 )
            {
                this.GenerateText();
            }
        }

        /// <summary>
        /// Generate the text for the target.
        /// </summary>
        private void GenerateText()
        {
            string concreteHost = this.Host;
            int concretePort = this.Port;

            // The resolved host and port are not used later in this method.
            if ( concreteHost == null || concreteHost == string.Empty )
            {
                concreteHost = ServiceFacade.Instance.Connection.ConfigurationHost;
            }
            if ( concretePort == 0 )
            {
                string strPort = Convert.ToString( ServiceFacade.Instance.Connection.ConfigurationPort );
            }

            FileServerConnection[] connection = FileServerServiceFactory.Instance.FileServerService.GetFileServers();
            // Only the first server whose name matches and whose scheme is webhdfs ends the
            // search; a match on another scheme leaves webHDFS false and keeps looking.
            foreach( FileServerConnection conn in connection )
            {
                if ( string.Compare( conn.Name, machineName ) == 0 )
                {
                    Uri uri = new Uri(conn.Url);

                    webHDFS = ( string.Compare( uri.Scheme, WEBHDFS_STRING ) == 0 );
                    if ( webHDFS )
                    {
                        webHDFSUrl = string.Format( "{0}://{1}:{2}{3}{4}{5}",
                            uri.Scheme,
                            uri.Host,
                            uri.Port,
                            uri.AbsolutePath.TrimEnd( '/' ),
                            Path,
                            uri.Query );
                        break;
                    }
                }
            }

            // Without a WebHDFS match, text stays empty and the list shows a blank location.
            if( webHDFS ) 
            {
                text = string.Format( "hdfs:/{0}", Path );
            }
        }

        /// <summary>
        /// Gets the text that displays in the list view for the variable.
        /// </summary>
        public override string Text
        {
            get
            {
                return machineName.CompareTo( STP_STRING ) == 0
                    ? base.Text
                    : text;
            }
        }

        /// <summary>
        /// Make a copy of the target.
        /// </summary>
        /// <returns>A new IVariableTarget that is identical to this one.</returns>
        public override object Clone()
        {
            // The clone goes through the constructor again, so it repeats the server lookup and
            // keeps the same ID; a target built from a full URL keeps its URL and text.
            HadoopFileServerTarget clone = new HadoopFileServerTarget( this.Host, this.Port, this.machineName, this.Path, this.ID );
            if ( string.IsNullOrEmpty( this.machineName ) )
            {
                clone.webHDFS = this.webHDFS;
                clone.webHDFSUrl = this.webHDFSUrl;
                clone.text = this.text;
            }
            return clone;
        }
    }
}
