using System;

namespace Elvizo.IXNEDEX.Common.Applications.Editing
{

	/// <summary>
	/// Values are single bits, so several changes can be combined with | and tested with &amp;.
	/// </summary>
	[Flags]
    public enum ChangeTypes
    {
        None = 0,
		//  There could be something wrong for a change on 0x00000001, be careful not to use it.
        ExposureChanged = 0x00000002,
        /// <summary>
        /// Bit 0x4 is also left unused.
        /// </summary>
        PropertiesChanged = 0x00000008,
        ObjectAddedOrRemoved = 0x00000010,
        LinksChanged = 0x00000020,
        DataflowTypeChanged = 0x00000040,
        DataflowChannelAddedOrRemoved = 0x00000080,
        NodeLabelChanged = 0x00000100,
        ObjectRenamed = 0x00000200,
        InputOrOutputAddedOrRemoved = 0x00000400,
        JoinTypeChanged = 0x00000800,
        NotificationPropertiesChanged = 0x00001000,
        ReportAddedOrRemoved = 0x00002000,
        ReportChanged = 0x00004000,
        InputOrOutputLabelChanged = 0x00008000,
    }
}
