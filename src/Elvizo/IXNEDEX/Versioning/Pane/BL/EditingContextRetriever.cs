/*
 * Opens an editing context for a stored flow version. It loads the dataflow or process flow
 * definition from the version manager by version id and opens it through the matching open helper.
 * Both helpers receive the same ExposeAccess mode held in a field, and the opened context is
 * tagged with the version.
 */
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Opening;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing.Opening;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;
using Elvizo.IXNEDEX.SAL.Services;
using System;

namespace Elvizo.IXNEDEX.Versioning.Pane.BL
{
    public class EditingContextRetriever : IEditingContextRetriever
    {
        private readonly IVersionManager versionManager;
        private readonly DataflowOpenHelper dataflowOpenHelper;
        private readonly ProcessFlowOpenHelper processFlowOpenHelper;
        /// <summary>
        /// Created once per retriever and passed to every open call, whichever flow type is opened.
        /// </summary>
        private readonly IFlowAccessMode accessMode = new ExposeAccess();

        public EditingContextRetriever(IVersionManager versionManager, DataflowOpenHelper dataflowOpenHelper,
            ProcessFlowOpenHelper processFlowOpenHelper)
        {
            this.versionManager = versionManager;
            this.dataflowOpenHelper = dataflowOpenHelper;
            this.processFlowOpenHelper = processFlowOpenHelper;
        }

        public IEditingContext Get(VersionHistory version, string entityType)
        {
            IEditingContext editingContext;

            // Only the exact string Dataflow selects the dataflow path; any other entity type,
            // including null, is opened as a process flow.
            if (entityType == "Dataflow")
            {
                editingContext = GetDataflowContext(version.VersionId);
            }
            else
            {
                editingContext = GetProcessFlowContext(version.VersionId);
            }

            // The UI container of the opened context records which version it shows, so later code
            // can read the version from the context.
            editingContext.UIContainer.Version = version;

            return editingContext;
        }

        private IEditingContext GetDataflowContext(string versionId)
        {
            DataflowDefinition flowDefinition = versionManager.GetDataflow(versionId);
            return dataflowOpenHelper.OpenDataflow(flowDefinition, accessMode);
        }

        private IEditingContext GetProcessFlowContext(string versionId)
        {
            ProcessFlowDefinition processFlow = versionManager.GetProcessFlow(versionId);
            return processFlowOpenHelper.OpenProcessFlow(processFlow, accessMode);
        }
    }
}
