using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    /// <summary>
    /// Lines up the label columns of the table layouts inside some controls by giving their labels
    /// one width.
    /// </summary>
    public interface IHorizontalAlignAdjustment
    {
        /// <summary>Aligns column 0 of the table layouts, for plain and themed labels.</summary>
        void UpdateControlsWidth(IEnumerable<Control> controls);

        /// <summary>Aligns the given columns (null: column 0) for labels of the given types (null: plain and themed labels).</summary>
        void UpdateControlsWidth(IEnumerable<Control> controls, List<int> columnIndexes, List<Type> controlTypes);
    }
}
