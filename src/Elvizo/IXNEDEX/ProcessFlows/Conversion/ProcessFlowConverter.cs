namespace Elvizo.IXNEDEX.ProcessFlows.Conversion
{
    using System;
    using Elvizo.IXNEDEX.SAL.DataTypes;
    using Elvizo.IXNEDEX.ProcessFlows.Conversion.Converters;

    /// <summary>
    /// This class facilitates the conversion from a <see cref="ProcessFlow"/> to a <see cref="ProcessFlowDefinition"/>.
    /// It holds multiple instances of an <see cref="IProcessFlowConverter"/> which are responsible for a specific
    /// portion of the conversion.
    /// </summary>
    public class ProcessFlowConverter
    {
        private IProcessFlowConverter structureConverter;
        private IProcessFlowConverter metadataConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessFlowConverter"/> class.
        /// </summary>
        /// <param name="structureConverter">The <see cref="IProcessFlowConverter"/> that converts the structure of the <see cref="ProcessFlow"/>.</param>
        /// <param name="metadataConverter">The <see cref="IProcessFlowConverter"/> that converts the metadata of the <see cref="ProcessFlow"/>.</param>
        public ProcessFlowConverter(IProcessFlowConverter structureConverter, IProcessFlowConverter metadataConverter)
        {
            if (structureConverter == null)
            {
                throw new ArgumentNullException("structureConverter");
            }

            if (metadataConverter == null)
            {
                throw new ArgumentNullException("metadataConverter");
            }

            this.structureConverter = structureConverter;
            this.metadataConverter = metadataConverter;
        }

        /// <inheritdoc></inheritdoc>
        public void ConvertToDefinition(ProcessFlow processFlow, ProcessFlowDefinition processFlowDefinition)
        {
            // Metadata is written before structure, so the flow ID is already set on the
            // definition before any structure converter runs.
            this.metadataConverter.ConvertToDefinition(processFlow, processFlowDefinition);
            this.structureConverter.ConvertToDefinition(processFlow, processFlowDefinition);
        }

        /// <inheritdoc></inheritdoc>
        public void ConvertToProcessFlow(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            // Metadata is loaded first, so the flow's ID and exposure are set before the steps are
            // rebuilt.
            this.metadataConverter.ConvertToProcessFlow(processFlow, definition);
            this.structureConverter.ConvertToProcessFlow(processFlow, definition);
        }
    }
}
