using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.Versioning.Pane.ViewModels.Factories
{
    /// <summary>
    /// Makes the pane's rows from the server's versions, and the working-copy row.
    /// </summary>
    public class VersionHistoryViewModelFactory
    {
        public VersionHistoryViewModel Create(VersionHistory version)
        {
            return new VersionHistoryViewModel
            {
                VersionId = version.VersionId,
                Name = version.Name,
                Comment = version.Comment,
                IsExposed = version.IsExposed
            };
        }

        /// <summary>The rows in the order of the history (newest first).</summary>
        public IList<VersionHistoryViewModel> Create(IEnumerable<VersionHistory> versions)
        {
            return new ObservableCollection<VersionHistoryViewModel>(versions.Select(Create));
        }

        /// <summary>The row of the flow as it is open in its editor; it has no version id.</summary>
        public VersionHistoryViewModel CreateWorkingCopy(string flowId, string flowType)
        {
            return new VersionHistoryViewModel { Name = "Working Copy", IsWorkingCopy = true };
        }
    }
}
