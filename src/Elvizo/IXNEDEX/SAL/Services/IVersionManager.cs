using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.SAL.Services
{
    /// <summary>
    /// The server's store of the saved versions of flows. A flow type of "Dataflow" means a
    /// dataflow, any other a process flow.
    /// </summary>
    public interface IVersionManager
    {
        /// <summary>The versions of the flow, newest first; empty when it has none.</summary>
        VersionHistory[] GetVersionHistory(string flowId, string flowType);

        /// <summary>Stores the definition as the flow's next version; "Version n" when no name is given.</summary>
        VersionHistory Add(IFlowDefinition flowDefinition, string name, string comment);

        /// <summary>Changes the version's name and comment.</summary>
        void Update(string versionId, string name, string comment);

        /// <summary>Removes the version; throws InvalidOperationException when it is exposed.</summary>
        void Remove(string versionId);

        /// <summary>The dataflow as stored in the version.</summary>
        DataflowDefinition GetDataflow(string versionId);

        /// <summary>The process flow as stored in the version.</summary>
        ProcessFlowDefinition GetProcessFlow(string versionId);

        /// <summary>The flow of the given type as stored in the version.</summary>
        IFlowDefinition GetFlow(string flowType, string versionId);

        /// <summary>Validates the version and, when it passes, makes it the flow's exposed version; the results either way.</summary>
        ValidationResults Expose(string flowType, string versionId);

        /// <summary>Withdraws the flow's exposed version, if it has one.</summary>
        void UnExpose(string flowType, string flowId);
    }
}
