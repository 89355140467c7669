// Stand-in for the server: the client's entry to the server's services, signed in against the users of its data folder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Authentication;
using System.Xml.Linq;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.Services;

namespace Elvizo.IXNEDEX.SAL
{
    public class ServiceFacade
    {
        private static readonly ServiceFacade instance = new ServiceFacade();

        public static ServiceFacade Instance
        {
            get { return instance; }
        }

        public ServerService ServerService { get; } = new ServerService();

        public DataService DataService { get; } = new DataService();

        public DataSourceService DataSourceService { get; } = new DataSourceService();

        public JdbcDataSourceService JdbcDataSourceService { get; } = new JdbcDataSourceService();

        public IProcessflowService ProcessflowService { get; } = new ProcessflowService();

        public IDataflowService DataFlowService { get; } = new DataflowService();

        public FolderServices FolderServices { get; } = new FolderServices();

        public AclService AclService { get; } = new AclService();

        public JobService JobService { get; } = new JobService();

        public ConversionService ConversionService { get; } = new ConversionService();

        /// <summary>The .NET encoding name of each file encoding of the server's clients (encodings.xml), by the server's name for it.</summary>
        public static IDictionary<string, string> ClientCodingDictionary
        {
            get
            {
                return ServerData.Load("encodings.xml", "encodings").Root.Elements("encoding")
                    .ToDictionary(e => (string)e.Attribute("client"), e => (string)e.Attribute("dotnet"), StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// The web service's records as the client's data types: an array of the type of
        /// SAL.DataTypes with the proxy type's name, each field or property copied to the
        /// property of that name whatever its case.
        /// </summary>
        public object ConvertArrayToOM(Array proxies, Type proxyType)
        {
            Type type = typeof(Job).Assembly.GetType(typeof(Job).Namespace + "." + proxyType.Name, true);
            Array converted = Array.CreateInstance(type, proxies.Length);
            for (int i = 0; i < proxies.Length; i++)
            {
                object proxy = proxies.GetValue(i);
                object item = Activator.CreateInstance(type);
                foreach (FieldInfo field in proxyType.GetFields())
                {
                    PropertyInfo property = type.GetProperty(field.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    property.SetValue(item, field.GetValue(proxy));
                }
                converted.SetValue(item, i);
            }
            return converted;
        }

        /// <summary>The connection of the signed-in session; null before sign-in.</summary>
        public Connection Connection { get; private set; }

        /// <summary>Signs in, or throws AuthenticationException when the server doesn't know the user and password.</summary>
        public void SignIn(string host, string port, string username, string password, bool secureConnection)
        {
            bool known = ServerData.Server.Elements("user").Any(u => (string)u.Attribute("name") == username && (string)u.Attribute("password") == password);
            if (!known)
            {
                throw new AuthenticationException("Unknown user name or bad password.");
            }
            Connection = new Connection { ConfigurationHost = host, ConfigurationPort = port, UserName = username, SecureConnection = secureConnection };
        }
    }

    /// <summary>The address and user of the signed-in session.</summary>
    public partial class Connection
    {
        public string ConfigurationHost { get; set; }

        public string ConfigurationPort { get; set; }

        public string UserName { get; set; }

        public bool SecureConnection { get; set; }
    }
}
