/*
 * Suggests the next version number from the names of existing versions. Only the first name that
 * parses as a Version is used, incremented, so list order matters. For example, names Draft and
 * 2.1.0 give 2.1.0 incremented. An empty list, or no parsable name, gives 1.0.0.
 */
using Elvizo.IXNEDEX.Core.ExtensionMethods;
using Elvizo.IXNEDEX.Versioning.Pane.ViewModels;
using System;
using System.Collections.Generic;

namespace Elvizo.IXNEDEX.Versioning.Pane.BL
{
    public class VersionFactory
    {
        public Version Create(IList<VersionHistoryViewModel> versions)
        {
            foreach (VersionHistoryViewModel version in versions)
            {
                Version currentVersion;

                if (Version.TryParse(version.Name, out currentVersion))
                {
                    return currentVersion.Increment();
                }
            }

            return new Version(1, 0, 0);
        }
    }
}
