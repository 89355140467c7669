namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A flow as the server stores it, of either kind, named by its ID.
    /// </summary>
    public interface IFlowDefinition
    {
        string ID { get; }
    }
}
