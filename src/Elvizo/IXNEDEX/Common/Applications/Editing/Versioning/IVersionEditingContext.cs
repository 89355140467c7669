using System;

using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Versioning
{
    /// <summary>
    /// Interface for an editing context that handles versioning
    /// </summary>
    public interface IVersionEditingContext
    {
        /// <summary>
        /// Returns true if this flow is a working copy
        /// </summary>
        bool IsWorkingCopy
        {
            get;
        }

        /// <summary>
        /// Version of the flow being edited.
        /// </summary>
        VersionHistory Version
        {
            get;
        }
    }
}
