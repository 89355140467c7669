namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A field separator, record separator or text qualifier as the server keeps it: its name (a
    /// resource key for the built-in ones), whether it is built in, its kind and its characters as
    /// four hex digits per UTF-16 code unit ("002C", "000D000A").
    /// </summary>
    public class Separator
    {
        public string name;

        public bool readOnly;

        public string type;

        public string value;
    }
}
