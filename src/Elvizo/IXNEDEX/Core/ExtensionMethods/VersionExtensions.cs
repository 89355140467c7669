using System;

namespace Elvizo.IXNEDEX.Core.ExtensionMethods
{
    /// <summary>
    /// The next version number.
    /// </summary>
    public static class VersionExtensions
    {
        /// <summary>
        /// Adds one to the last part the version has: 1.0.0 gives 1.0.1, 2.1 gives 2.2.
        /// </summary>
        public static Version Increment(this Version version)
        {
            if (version.Revision >= 0)
            {
                return new Version(version.Major, version.Minor, version.Build, version.Revision + 1);
            }
            if (version.Build >= 0)
            {
                return new Version(version.Major, version.Minor, version.Build + 1);
            }
            return new Version(version.Major, version.Minor + 1);
        }
    }
}
