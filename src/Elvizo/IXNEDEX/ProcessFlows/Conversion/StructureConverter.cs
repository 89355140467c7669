namespace Elvizo.IXNEDEX.ProcessFlows.Conversion
{
    using log4net;
    using System;
    using Elvizo.IXNEDEX.SAL.DataTypes;
    using Elvizo.IXNEDEX.ProcessFlows.Conversion.Converters;

    /// <summary>
    /// This <see cref="IProcessFlowConverter"/> is responsible for aggregating multiple <see cref="IProcessFlowConverter"/>,
    /// typically ones that thrive in dependency with one another, and executing the conversion of those converters.
    /// </summary>
    public class StructureConverter : IProcessFlowConverter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(StructureConverter));
        /// <summary>
        /// Order matters. Later converters depend on what earlier ones wrote, for example the
        /// location converter needs the activities to already exist.
        /// </summary>
        private IProcessFlowConverter[] converters;

        /// <summary>
        /// Gets or sets the converters that constitute this <see cref="StructureConverter"/>.
        /// Order of the converters defines order of execution.
        /// </summary>
        /// <value>
        /// The <see cref="IProcessFlowConverter"/> structures aggregated within this <see cref="StructureConverter"/>.
        /// </value>
        public IProcessFlowConverter[] ProcessFlowConverters { get => converters; set => converters = value; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureConverter"/> class.
        /// </summary>
        public StructureConverter()
        {
        }

        /// <inheritdoc/>
        public void ConvertToDefinition(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            if (processFlow == null)
            {
                throw new ArgumentNullException("processFlow");
            }

            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            log.DebugFormat("ConvertToDefinition");

            // With no converters set, both directions do nothing and the definition or flow stays
            // as it was passed in.
            if (converters != null)
            {
                // An exception from any converter stops the loop, and converters later in the list
                // do not run.
                foreach (IProcessFlowConverter converter in converters)
                {
                    converter.ConvertToDefinition(processFlow, definition);
                }
            }
        }

        /// <inheritdoc/>
        public void ConvertToProcessFlow(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            if (processFlow == null)
            {
                throw new ArgumentNullException("processFlow");
            }

            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            log.DebugFormat("ConvertToProcessFlow");

            if (converters != null)
            {
                foreach (IProcessFlowConverter converter in converters)
                {
                    converter.ConvertToProcessFlow(processFlow, definition);
                }
            }
        }
    }
}
