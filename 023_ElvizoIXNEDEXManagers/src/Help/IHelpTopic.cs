namespace Elvizo.IXNEDEX.Managers.Help
{
    /// <summary>
    /// Something that has a page in the help: the page's name.
    /// </summary>
    public interface IHelpTopic
    {
        string Topic { get; }
    }
}
