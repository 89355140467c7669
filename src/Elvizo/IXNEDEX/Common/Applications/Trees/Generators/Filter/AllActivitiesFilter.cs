using Elvizo.IXNEDEX.ProcessFlows.Activities;

namespace Elvizo.IXNEDEX.Common.Applications.Trees.Generators.Filter
{
    /// <summary>
    /// The purpose of this class is to filter through all activities 
    /// in the shared repository not just the ones associated to a 
    /// particular project.  This allows the user to add activities to
    /// a project from the repository.
    /// </summary>
    public class AllActivitiesFilter : FolderFilter
    {
        /// <param name="activityInfoMap">The information map containing
        /// Process Flow activity information.</param>
        public AllActivitiesFilter(ActivityInfoMap activityInfoMap, AllInfoFactory newFactory)
            : base(activityInfoMap, newFactory)
        {
        }

        /// <summary>
        /// key and name for a activity are inherently the same thing.
        /// </summary>
        /// <param name="infoObject"></param>
        /// <returns></returns>
        protected override string GetObjectDescriptorName(object infoObject)
        {
            // Both names come from one helper so the label and the duplicate key cannot drift
            // apart.
            return GetName(infoObject);
        }

        /// <summary>
        /// key and name for a activity are inherently the same thing.
        /// </summary>
        /// <param name="infoObject"></param>
        /// <returns></returns>
        protected override string GetObjectName(object infoObject)
        {
            return GetName(infoObject);
        }

        private string GetName(object infoObject) 
        {
            // A non-ActivityInfo entry makes the cast null and this throws NullReferenceException.
            return ((infoObject as ActivityInfo).Name);
        }
    }
}
