using System.Xml.Serialization;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A named input or output of an activity in a stored flow, by ID; where its data lives is
    /// given by a concrete location or taken from another location by reference.
    /// </summary>
    [XmlInclude(typeof(ConcreteActivityLocation))]
    [XmlInclude(typeof(RefActivityLocation))]
    public abstract class ActivityInterfaceLocation
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public StreamDataSourceLocation Location { get; set; }
    }

    /// <summary>A location whose data lives where its <see cref="ActivityInterfaceLocation.Location"/> says.</summary>
    public class ConcreteActivityLocation : ActivityInterfaceLocation
    {
    }

    /// <summary>A location that is another activity's location, named by its ID.</summary>
    public class RefActivityLocation : ActivityInterfaceLocation
    {
        public string LocationReference { get; set; }
    }

    /// <summary>
    /// A file a location reads or writes: its path on a server given by protocol, host and port
    /// ("file" for the file server, "webhdfs" for a Hadoop server, whose full URL is kept too).
    /// </summary>
    [XmlInclude(typeof(TempStreamDataSourceLocation))]
    public class StreamDataSourceLocation
    {
        public string ID { get; set; }

        public string Path { get; set; }

        public string Url { get; set; }

        public string Protocol { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }
    }

    /// <summary>A temporary file that the server makes for the run.</summary>
    public class TempStreamDataSourceLocation : StreamDataSourceLocation
    {
    }
}
