namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A dataflow as the server stores it, named by its ID.
    /// </summary>
    public class DataflowDefinition : IFlowDefinition
    {
        public string ID { get; set; }
    }
}
