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

        /// <summary>The server's check of the dataflow: unknown stages, stages not configured, required input ports without a channel.</summary>
        ValidationResults ValidateDataflow(DataflowDefinition definition);

        /// <summary>Runs the dataflow and returns its job's ID; throws InvalidOperationException when it fails validation.</summary>
        string RunDataflow(DataflowDefinition definition);

        /// <summary>Stores the dataflow of an exported text under its ID and returns the ID; throws ArgumentException when the text is not a dataflow.</summary>
        string ImportDataflow(string text);

        /// <summary>
        /// Runs a stage of the archives, by its name, on sample records given to its input ports;
        /// gives the records of each of its output ports (none for a stage without outputs).
        /// </summary>
        WebServiceProxies.Dataflow.PreviewData[] PreviewStage(string stageName, string settings, WebServiceProxies.Dataflow.MapEntry[] options, WebServiceProxies.Dataflow.PreviewData[] inputData);
    }
}
