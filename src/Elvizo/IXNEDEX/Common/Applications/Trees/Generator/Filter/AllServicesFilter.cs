using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Common.Applications.Trees.Generators.Filter;

namespace Elvizo.IXNEDEX.Common.Applications.Trees.Generator.Filter
{
	/// <summary>
	/// The purpose of this class is to filter through all services 
	/// in the shared repository not just the ones associated to a 
	/// particular project.  This allows the user to add services to
	/// a project from the repository.
	/// </summary>
	public class AllServicesFilter : FolderFilter
	{
        /// <param name="newInfoMap">The information map containing
        /// dataflow stage information.</param>
        public AllServicesFilter(StageInfoMap newInfoMap, AllInfoFactory newFactory)
            : base(newInfoMap, newFactory)
        {
        }	
	
		/// <summary>
        /// key and name for a stage are inherently the same thing.
        /// </summary>
        /// <param name="infoObject"></param>
        /// <returns></returns>
        protected override string GetObjectDescriptorName(object infoObject)
        {
            // The as-cast gives null for a non-StageInfo entry, so this throws
            // NullReferenceException on it.
            return ((infoObject as StageInfo).Name);
        }

        /// <summary>
        /// key and name for a stage are inherently the same thing.
        /// </summary>
        /// <param name="infoObject"></param>
        /// <returns></returns>
        protected override string GetObjectName(object infoObject)
        {
            // Same name as the descriptor, so the duplicate check and the node label use one key.
            return ((infoObject as StageInfo).Name);
        }
	}
}
