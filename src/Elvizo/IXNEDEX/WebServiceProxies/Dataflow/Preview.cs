namespace Elvizo.IXNEDEX.WebServiceProxies.Dataflow
{
    /// <summary>The records of one port of a stage preview: sent as a stage's input, given back for each output.</summary>
    public class PreviewData
    {
        public DataMap[] dataMaps;
    }

    /// <summary>An option of a stage preview: its name and value.</summary>
    public class MapEntry
    {
        public string key;

        public string value;
    }
}
