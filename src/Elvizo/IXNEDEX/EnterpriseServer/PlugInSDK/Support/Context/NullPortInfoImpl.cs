using System.Collections;
using System.Collections.Generic;

using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    /// <summary>
    /// Implementation of PortInfo interface that simply returns an empty ArrayList.
    /// This should be used in test cases where just enough of the infrastructure must be there 
    /// to get the code to run correctly.
    /// </summary>
    public class NullPortInfoImpl : IPortInfo, IStageDataflowOptions
    {

        #region IPortInfo methods

        /// <summary>
        /// A list of fields from the input dataflow at the supplied index.
        /// 
        /// </summary>
        /// <param name="portIndex">The port index.</param>
        /// <returns>
        /// A list of fields from the input dataflow at the supplied index.
        /// </returns>
        public IList GetInputFields(int portIndex)
        {
            // Each call builds a new, empty, writable list, so anything a caller adds is never
            // seen by a later call.
            return new ArrayList();
        }

        /// <summary>
        /// A list of fields from the output dataflow at the supplied index.
        /// </summary>
        /// <remarks> 
        /// NOT USEFUL UNLESS a stage executes and observes its own output dataflows.
        /// </remarks>
        /// <param name="portIndex">The port index.</param>
        /// <returns>
        /// A list of fields from the output dataflow at the supplied index.
        /// </returns>
        public IList GetOutputFields(int portIndex)
        {
            return new ArrayList();
        }

        /// <summary>
        /// Gets all downstream input fields.
        /// </summary>
        /// <returns>IList of fields.</returns>
        public IList GetAllDownStreamInputFields()
        {
            return new ArrayList();
        }

        /// <summary>
        /// A count of input ports on this stage.
        /// </summary>
        public int InputPortCount
        {
            // Zero ports are reported, so code that loops over the counts never calls the field
            // getters.
            get { return 0; }
        }

        /// <summary>
        /// A count of output ports from this stage instance.
        /// </summary>
        public int OutputPortCount
        {
            get { return 0; }
        }

        #endregion

        #region IStageDataflowOptions Members

        /// <summary>
        /// Gets the factory and connection rank dataflow options.
        /// </summary>
        /// <value>
        /// The factory and connection rank dataflow options.
        /// </value>
        public IList<IDataflowOption> DataflowOptions
        {
            // A new empty list is returned on every read, so options added to it are lost.
            get { return new List<IDataflowOption>(); }
        }

        #endregion
    }
}
