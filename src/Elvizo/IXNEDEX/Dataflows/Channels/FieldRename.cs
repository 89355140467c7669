namespace Elvizo.IXNEDEX.Dataflows.Channels
{
    /// <summary>A field that a channel passes on under another name.</summary>
    public class FieldRename
    {
    }
}
