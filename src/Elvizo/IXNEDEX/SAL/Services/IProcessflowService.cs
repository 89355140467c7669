using System.Collections.Generic;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    /// <summary>
    /// The server's store of process flows and the activities they can use.
    /// </summary>
    public interface IProcessflowService
    {
        /// <summary>Whether the flow is exposed for others to run.</summary>
        bool IsExposed(string id);

        /// <summary>The stored flow as XML text; throws when there is no such flow.</summary>
        string ExportProcessFlowByID(string id);

        /// <summary>The IDs of the stored flows, sorted.</summary>
        string[] GetProcessFlowIDs();

        /// <summary>The stored flow; null when there is none with the ID.</summary>
        ProcessFlowDefinition GetProcessFlow(string id);

        /// <summary>Stores the flow under its ID, stamping who changed it and when (and who made it and when, on the first save).</summary>
        void SaveProcessFlow(ProcessFlowDefinition definition);

        /// <summary>The activities that the server's archives offer.</summary>
        List<ActivityDescriptor> GetActivityDescriptors();

        /// <summary>The server's check of the flow: unknown activities, activities not configured, conditional transitions without a condition.</summary>
        ValidationResults ValidateProcessFlow(ProcessFlowDefinition definition);

        /// <summary>Runs the flow and returns its job's ID; throws InvalidOperationException when it fails validation.</summary>
        string RunProcessFlow(ProcessFlowDefinition definition);

        /// <summary>Stores the flow of an exported text under its ID and returns the ID; throws ArgumentException when the text is not a process flow.</summary>
        string ImportProcessFlow(string text);
    }
}
