namespace Elvizo.ESDCommonUI.TypeConversion
{
    using Elvizo.IXNEDEX.Controls;

    public partial class TypeConversionOptionsControl
    {
        /// <summary>
        /// The format editor edits all that the conversion options hold: the locale with the number
        /// patterns, and the date, time and date-time patterns.
        /// </summary>
        private void InitDataTypeFormatEditor()
        {
            dataTypeFormatEditor.EditMode = DataTypeFormatEditorMode.GeographyEditMode | DataTypeFormatEditorMode.DateEditMode | DataTypeFormatEditorMode.TimeEditMode;
        }
    }
}
