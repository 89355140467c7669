namespace Elvizo.IXNEDEX.Managers.Naming.Format
{
    /// <summary>A rule that makes the n-th candidate name from a base name; found by its Name.</summary>
    public interface INamingFormat
    {
        string Name { get; }

        string FormatName(string baseName, int index);
    }
}
