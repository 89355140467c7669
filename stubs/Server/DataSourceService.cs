// Stand-in for the server's data-source service: the database drivers (drivers.xml) and connections (connections.xml) of its data folder, opened through Npgsql.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Npgsql;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public partial class DataSourceService
    {
        private const string File = "connections.xml";

        public IList<DataSourceDriver> GetDataSourceDrivers()
        {
            return ServerData.Load("drivers.xml", "drivers").Root.Elements("driver").Select(d => new DataSourceDriver
            {
                ID = (string)d.Attribute("id"),
                Name = (string)d.Attribute("name"),
                DriverOptions = Options(d, "option"),
                ConnectionStringOptions = Options(d, "connectionStringOption"),
            }).ToList();
        }

        public DataSourceConnectionCollection GetConnections()
        {
            IList<DataSourceDriver> drivers = GetDataSourceDrivers();
            DataSourceConnectionCollection connections = new DataSourceConnectionCollection();
            foreach (XElement c in Stored().Root.Elements("connection"))
            {
                string driver = (string)c.Attribute("driver");
                DefinitionPropertyCollection options = new DefinitionPropertyCollection();
                options.AddRange(c.Elements("option").Select(o => new DefinitionProperty { name = (string)o.Attribute("name"), value = (string)o.Attribute("value") }));
                connections.Add(new DataSourceConnection
                {
                    ID = (string)c.Attribute("id"),
                    Name = (string)c.Attribute("name"),
                    DataSourceDriver = drivers.FirstOrDefault(d => d.ID == driver) ?? new DataSourceDriver { ID = driver },
                    Options = options,
                });
            }
            return connections;
        }

        public List<string> GetConnectionNames()
        {
            return GetConnections().Select(c => c.Name).ToList();
        }

        /// <summary>The connection of that name; null if there is none.</summary>
        public DataSourceConnection GetConnectionByName(string name)
        {
            return GetConnections().FirstOrDefault(c => c.Name == name);
        }

        /// <summary>Stores a new connection under a new ID; refuses a name in use (in any case).</summary>
        public void CreateConnection(DataSourceConnection connection)
        {
            XDocument document = Stored();
            document.Root.Add(Element(document, Guid.NewGuid().ToString("N"), connection));
            ServerData.Save(document, File);
        }

        /// <summary>Stores the connection's name, driver and options under its ID.</summary>
        public void UpdateConnection(DataSourceConnection connection)
        {
            XDocument document = Stored();
            XElement stored = document.Root.Elements("connection").FirstOrDefault(c => (string)c.Attribute("id") == connection.ID);
            if (stored == null)
            {
                throw new ArgumentException("There is no connection with the ID '" + connection.ID + "'.");
            }
            stored.ReplaceWith(Element(document, connection.ID, connection));
            ServerData.Save(document, File);
        }

        public void DeleteConnection(string name)
        {
            XDocument document = Stored();
            XElement stored = document.Root.Elements("connection").FirstOrDefault(c => (string)c.Attribute("name") == name);
            if (stored == null)
            {
                throw new ArgumentException("There is no connection named '" + name + "'.");
            }
            stored.Remove();
            ServerData.Save(document, File);
        }

        /// <summary>Opens and closes the connection as given (stored or not); throws with the database's message when it fails.</summary>
        public void TestConnection(DataSourceConnection connection)
        {
            using (Open(connection))
            {
            }
        }

        /// <summary>An open connection to the database: the driver's options with a value, given to Npgsql by name.</summary>
        internal NpgsqlConnection Open(DataSourceConnection connection)
        {
            KnownDriver(connection);
            NpgsqlConnectionStringBuilder settings = new NpgsqlConnectionStringBuilder();
            foreach (DefinitionProperty option in (connection.Options ?? new DefinitionPropertyCollection()).Where(o => !string.IsNullOrEmpty(o.value)))
            {
                settings[option.name] = option.value;
            }
            NpgsqlConnection database = new NpgsqlConnection(settings.ConnectionString);
            try
            {
                database.Open();
                return database;
            }
            catch (Exception e)
            {
                database.Dispose();
                // A failure before the database answers carries its cause (refused, unknown host) inside.
                if (e is NpgsqlException && !(e is PostgresException) && e.InnerException != null)
                {
                    throw new NpgsqlException(e.Message + ": " + e.InnerException.Message, e.InnerException);
                }
                throw;
            }
        }

        /// <summary>The ID of the connection's driver; throws unless the server offers that driver.</summary>
        private string KnownDriver(DataSourceConnection connection)
        {
            string driver = connection.DataSourceDriver?.ID;
            if (!GetDataSourceDrivers().Any(d => d.ID == driver))
            {
                throw new ArgumentException("The server has no database driver '" + driver + "'.");
            }
            return driver;
        }

        private static XDocument Stored()
        {
            return ServerData.Load(File, "connections");
        }

        private static DriverOptionsCollection Options(XElement driver, string kind)
        {
            DriverOptionsCollection options = new DriverOptionsCollection();
            options.AddRange(driver.Elements(kind).Select(o => new DriverOption { Name = (string)o.Attribute("name"), Required = (bool?)o.Attribute("required") ?? true }));
            return options;
        }

        /// <summary>The stored form of a connection; refuses an empty name, a name another connection has, or no known driver.</summary>
        private XElement Element(XDocument document, string id, DataSourceConnection connection)
        {
            string name = connection.Name ?? string.Empty;
            if (name.Trim().Length == 0)
            {
                throw new ArgumentException("A connection needs a name.");
            }
            if (document.Root.Elements("connection").Any(c => (string)c.Attribute("id") != id && string.Equals((string)c.Attribute("name"), name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("There is already a connection named '" + name + "'.");
            }
            return new XElement("connection", new XAttribute("id", id), new XAttribute("name", name), new XAttribute("driver", KnownDriver(connection)),
                (connection.Options ?? new DefinitionPropertyCollection()).Select(o => new XElement("option", new XAttribute("name", o.name ?? string.Empty), new XAttribute("value", o.value ?? string.Empty))));
        }
    }
}
