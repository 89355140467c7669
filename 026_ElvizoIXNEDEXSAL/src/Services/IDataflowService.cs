using System.Collections.Generic;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    /// <summary>
    /// The server's store of dataflows and the stages they can use.
    /// </summary>
    public interface IDataflowService
    {
        /// <summary>The stored dataflow as XML text; throws when there is no such dataflow.</summary>
        string ExportDataflowByID(string id);

        /// <summary>The IDs of the stored dataflows, sorted.</summary>
        string[] GetDataflowIDs();

        /// <summary>The stored dataflow; null when there is none with the ID.</summary>
        DataflowDefinition GetDataflow(string id);

        /// <summary>Stores the dataflow under its ID.</summary>
        void SaveDataflow(DataflowDefinition definition);

        /// <summary>The stages that the server's archives offer.</summary>
        List<StageDescriptor> GetStageDescriptors();
    }
}
