namespace Elvizo.IXNEDEX.SAL.Services
{
    /// <summary>
    /// The server's store of dataflows.
    /// </summary>
    public interface IDataflowService
    {
        /// <summary>The stored dataflow as XML text; throws when there is no such dataflow.</summary>
        string ExportDataflowByID(string id);
    }
}
