using System;

using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.SAL;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets
{
    /// <summary>
    /// A file target with the file information specified.
    /// </summary>
    public class ConcreteFileTarget : AbstractVariableTarget
    {
        private string host = string.Empty;
        private string path = string.Empty;
        private int port = -1;
        private string text = string.Empty;

        #region Public Methods
        /// <summary>
        /// Gets the host of the server where the file to manage resides.
        /// </summary>
        public string Host
        {
            get
            {
                return this.host;
            }
        }

        /// <summary>
        /// Gets the path on the server where the file resides.
        /// </summary>
        public string Path
        {
            get
            {
                return this.path;
            }
        }

        /// <summary>
        /// Gets the port of the host for the file to manage.
        /// </summary>
        public int Port
        {
            get
            {
                return this.port;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="host">The host for the file to manage.</param>
        /// <param name="port">The port of the host for the file.</param>
        /// <param name="path">The path of the file on the server.</param>
		public ConcreteFileTarget(string host, int port, string path) : this( host, port, path, Guid.NewGuid().ToString() )
		{
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="concreteHost">The host for the file to manage.</param>
        /// <param name="concretePort">The port of the host for the file.</param>
        /// <param name="concretePath">The path of the file on the server.</param>
        /// <param name="concreteID">The ID of the target.</param>
        public ConcreteFileTarget( string concreteHost, int concretePort, string concretePath, string concreteID )
        {
            // Empty strings are accepted; only null values are rejected.
            if ( concreteHost == null )
            {
                throw new ArgumentNullException("concreteHost");
            }
            if ( concretePath == null )
            {
                throw new ArgumentNullException("concretePath");
            }
            if ( concreteID == null )
            {
                throw new ArgumentNullException("concreteID");
            }

            this.host = concreteHost;
            this.ID = concreteID;
            this.path = concretePath;
            this.port = concretePort;
            GenerateText();
        }
        #endregion

        /// <summary>
        /// Generates the text for the target.
        /// </summary>
        private void GenerateText()
        {
            string concreteHost = this.host;
            int concretePort = this.port;

            // The host and port resolved here are unused; only the path affects the text.
            if ( concreteHost == null || concreteHost == string.Empty)
            {
                concreteHost = ServiceFacade.Instance.Connection.ConfigurationHost;
            }
            if ( concretePort == 0 )
            {
                string strPort = Convert.ToString( ServiceFacade.Instance.Connection.ConfigurationPort );
            }

            text = string.Format( "file:///{0}", this.path );
        }

        /// <summary>
        /// Gets the text to display on the control.
        /// </summary>
        public override string Text
        {
            get { return this.text; }
        }

        /// <summary>
        /// Gets a new copy of this object.
        /// </summary>
        /// <returns>An Object.</returns>
        public override object Clone()
        {
            // Copies the ID, so the clone stands for the same target.
            return new ConcreteFileTarget( host, port, this.path, this.ID );
        }
    }
}
