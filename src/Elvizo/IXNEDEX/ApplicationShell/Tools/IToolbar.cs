namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Summary description for IToolbar.
	/// </summary>
    public interface IToolbar
    {
        /// <summary>
        /// The tools placed on this toolbar, listed in display order.
        /// </summary>
        ITool[] Tools
        { get;}

    }
}
