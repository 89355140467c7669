using System;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// What a <see cref="DataTypeFormatEditor"/> edits: the locale with the number patterns, the
    /// date pattern, the time pattern; with both of the last two, also the date-time pattern.
    /// </summary>
    [Flags]
    public enum DataTypeFormatEditorMode
    {
        GeographyEditMode = 1,
        DateEditMode = 2,
        TimeEditMode = 4
    }
}
