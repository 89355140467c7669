namespace Elvizo.IXNEDEX.WebServiceProxies.Dataflow
{
    /// <summary>A record as the dataflow web service sends it: its entries in field order.</summary>
    public class DataMap
    {
        public DataEntry[] data_entries;
    }

    /// <summary>A field of a record: its name and its value (a <see cref="StringValue"/>, a <see cref="List"/> or a typed value).</summary>
    public class DataEntry
    {
        public string name;

        public object Item;
    }

    /// <summary>A text value of a field.</summary>
    public class StringValue
    {
        public string value;
    }

    /// <summary>A list value of a field: its records.</summary>
    public class List
    {
        public DataMap[] Items;
    }
}

namespace Elvizo.IXNEDEX.WebServiceProxies.Dataflow
{
    /// <summary>A true-or-false value of a field.</summary>
    public class BooleanValue
    {
        public bool value;
    }

    /// <summary>A double value of a field.</summary>
    public class DoubleValue
    {
        public double value;
    }

    /// <summary>A float value of a field.</summary>
    public class FloatValue
    {
        public float value;
    }

    /// <summary>An integer value of a field.</summary>
    public class IntegerValue
    {
        public int value;
    }

    /// <summary>A long value of a field.</summary>
    public class LongValue
    {
        public long value;
    }
}
