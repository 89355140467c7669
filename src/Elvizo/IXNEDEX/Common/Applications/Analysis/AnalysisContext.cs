/*
 * Holds a flow identifier and a job flag, and compares by value so two contexts with the same pair
 * are equal and hash alike.
 */
using Common.Applications.Analysis.Interfaces;
using System;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis
{
    #region AnalysisContext class	
    /// <summary>
	/// Contains common parametage to all or a single repository 
	/// </summary>

	public class AnalysisContext : IAnalysisContext
	{
        public string FlowID { get { return flowID; } set { flowID = value; } }

        public bool IsJob { get { return isJob; } set { isJob = value; } }

        private  bool isJob;

		private Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory.PlugInInterfaceFactory interfaceFactory 
			= new Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory.PlugInInterfaceFactory();

        private string flowID;

		public AnalysisContext(string flowID, bool isJob) 
		{
            this.flowID = flowID;
            this.isJob = isJob;
		}

        public override bool Equals(object obj)
        {
            AnalysisContext ac = obj as AnalysisContext;

            if (ac == null)
                return false;

            // Equality requires both the flow identifier string and the job flag to match. Any
            // object that is not an AnalysisContext, including null, is unequal.
            return (ac.flowID.Equals(this.flowID) && (ac.isJob.Equals(this.isJob)));
        }

        public override int GetHashCode()
        {
            // A null flowID hashes as 0. Boolean hashes are 1 for true and 0 for false, so the XOR
            // flips only the lowest bit. For example, a hash of 6 becomes 7 for a job context.
            return (flowID == null ? 0 : flowID.GetHashCode()) ^ isJob.GetHashCode();
        }

    }
    #endregion
}
