namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// This interface is used to allow the Dispatch by recievers and responders
	/// and help clients get to these methods in a centeral place.
	/// </summary>
    public interface IToolResponder
	{
        /// <summary>
        /// These have the same signatures as the ITool handlers, so a tool can hand calls on to a
        /// responder unchanged.
        /// </summary>
        void OnClick(object sender);
        void OnDoubleClick(object sender);
        bool OnBeforeActivate(object sender);
        void OnAfterActivate(object sender);
	}
}
