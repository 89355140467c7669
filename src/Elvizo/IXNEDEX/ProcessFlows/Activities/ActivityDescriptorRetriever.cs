using System.Collections.Generic;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    /// <summary>Gives the activities that the server offers, from its process-flow service.</summary>
    public class ActivityDescriptorRetriever : IActivityDescriptorRetriever
    {
        public List<ActivityDescriptor> GetActivityDescriptors()
        {
            return ServiceFacade.Instance.ProcessflowService.GetActivityDescriptors();
        }
    }
}
