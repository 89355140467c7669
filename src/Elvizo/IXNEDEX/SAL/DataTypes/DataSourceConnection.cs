using System.Collections.Generic;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A named database connection: its driver and the values of the driver's options. ID is
    /// null until the server has stored the connection.
    /// </summary>
    public class DataSourceConnection
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public DataSourceDriver DataSourceDriver { get; set; }

        public DefinitionPropertyCollection Options { get; set; }

        /// <summary>The name: lists show it and permissions are asked by it.</summary>
        public override string ToString()
        {
            return Name;
        }
    }

    public class DataSourceConnectionCollection : List<DataSourceConnection>
    {
    }
}
