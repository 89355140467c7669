using System.Collections;
using Elvizo.IXNEDEX.ClientInterfaces;

namespace Elvizo.IXNEDEX.Dataflows.Fields
{
    /// <summary>
    /// Follows fields along a flow: what leaves a port is what its node gives there, which for a
    /// stage is worked out from what reaches its inputs through their channels.
    /// </summary>
    public static class FieldHelper
    {
        /// <summary>
        /// The fields that leave the port into a channel; for an internal channel the port is an
        /// embedded stage's input seen from inside, so the fields are those that reach that input.
        /// Null when the port has no node.
        /// </summary>
        public static IList FindOutputFields(IDataflowPort port, bool isInternal)
        {
            if (port == null || port.DataflowNode == null)
            {
                return null;
            }
            return isInternal
                ? port.DataflowNode.GetInputFields(port.ID)
                : port.DataflowNode.GetOutputFields(port.ID);
        }
    }
}
