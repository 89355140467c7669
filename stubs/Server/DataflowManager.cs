// Stand-in for the server's internal dataflow store: the dataflows of flows/<id>.dflow.xml in its data folder, read by id.
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services.Internal
{
    public class DataflowManager
    {
        /// <summary>The dataflow with the id; null when the server has none.</summary>
        public DataflowDefinition get(string id)
        {
            return ServiceFacade.Instance.DataFlowService.GetDataflow(id);
        }
    }
}
