using System.Collections.Generic;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A database driver the server offers: the options given to the driver and the options that
    /// make up its connection string, whose values a connection holds.
    /// </summary>
    public class DataSourceDriver
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public DriverOptionsCollection DriverOptions { get; set; } = new DriverOptionsCollection();

        public DriverOptionsCollection ConnectionStringOptions { get; set; } = new DriverOptionsCollection();

        /// <summary>Whether connections of this driver may only be read.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>The class of the driver that the server loads.</summary>
        public string JdbcDriverClassName { get; set; }

        /// <summary>The URL of a connection, with a token per connection-string option.</summary>
        public string ConnectionStringTemplate { get; set; }

        public List<DataSourceDriverURL> DriverUrls { get; set; } = new List<DataSourceDriverURL>();

        /// <summary>Orders drivers by ID; 0 for the same driver, and any driver comes after none.</summary>
        public int CompareTo(DataSourceDriver other)
        {
            return other == null ? 1 : string.CompareOrdinal(ID, other.ID);
        }
    }

    /// <summary>An option of a driver, by name, and whether a connection must give it a value.</summary>
    public class DriverOption
    {
        public string Name { get; set; }

        public bool Required { get; set; }

        /// <summary>The token that stands for the option's value in the connection-string template.</summary>
        public string Token { get; set; }
    }

    /// <summary>A URL of a driver.</summary>
    public class DataSourceDriverURL
    {
        public string Url { get; set; }
    }

    public class DriverOptionsCollection : List<DriverOption>
    {
    }
}
