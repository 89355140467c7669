namespace Elvizo.IXNEDEX.Dataflows
{
    /// <summary>An object of a dataflow that is known by its ID.</summary>
    public interface IDataflowIDObject
    {
        string ID { get; }
    }
}
