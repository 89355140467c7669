namespace Elvizo.IXNEDEX.ProcessFlows.Conversion
{
    using Elvizo.IXNEDEX.SAL.DataTypes;
    using Elvizo.IXNEDEX.SAL.Services;
    using System;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using Elvizo.IXNEDEX.ProcessFlows.Conversion.Converters;

    /// <summary>
    /// This <see cref="IProcessFlowConverter"/> is responsible for interpreting the Metadata
    /// in a <see cref="ProcessFlow"/> defined by <see cref="ProcessFlowMetadata"/>
    /// along with security information such as security descriptors and triplets.
    /// </summary>
    public class MetadataConverter : IProcessFlowConverter
    {
        private readonly IProcessflowService processFlowManager;
       
        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataConverter"/> class.
        /// </summary>
        /// <param name="processFlowManager">The manager for the process flows, used to check for exposure.</param>
        public MetadataConverter(IProcessflowService processFlowManager)
        {
            this.processFlowManager = processFlowManager; 
        }

        /// <inheritdoc></inheritdoc>
        public void ConvertToDefinition(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            // This assumes the metadata is a ProcessFlowMetadata. Any other type gives null, and
            // the next line throws NullReferenceException.
            var md = processFlow.Metadata as ProcessFlowMetadata;

            definition.CreatedBy = md.CreatedBy;
            definition.CreatedDate = md.CreatedDate;
            definition.ID = md.ID;
            definition.LastModifiedBy = md.LastModifiedBy;
            definition.LastModifiedDate = md.LastModifiedDate;
            definition.User = md.CheckedOutUser;
            definition.Notifications = md.Notifications;
        }

        /// <inheritdoc></inheritdoc>
        public void ConvertToProcessFlow(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            var md = processFlow.Metadata as ProcessFlowMetadata;

            md.CheckedOutUser = definition.User;
            md.CreatedBy = definition.CreatedBy;
            
            // A missing creation or modification date is filled with the local current time, so
            // loading and then saving writes a date that was never stored.
            if ((definition.CreatedDate).HasValue)
            {
                md.CreatedDate = definition.CreatedDate.Value;
            }
            else
            {
                md.CreatedDate = DateTime.Now;
            }

            md.ID = definition.ID;
            md.LastModifiedBy = definition.LastModifiedBy;

            if ((definition.LastModifiedDate).HasValue)
            {
                md.LastModifiedDate = definition.LastModifiedDate.Value;
            }
            else
            {
                md.LastModifiedDate = DateTime.Now;
            }

            // Exposure is not part of the stored definition. It is looked up from the service by
            // flow ID each time the flow is loaded.
            md.Exposed = processFlowManager.IsExposed(definition.ID);
            md.Notifications = definition.Notifications;
        }
    }
}
