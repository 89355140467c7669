namespace Elvizo.IXNEDEX.SAL.Services
{
    /// <summary>
    /// Keeps the flows of one kind for an editor.
    /// </summary>
    public interface IFlowManager
    {
    }
}
