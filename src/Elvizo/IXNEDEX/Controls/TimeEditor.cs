using Infragistics.Win;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's time editor: a date-time editor with spin buttons instead of a calendar,
    /// edited in the culture's long time pattern, whose value is a server time of day.
    /// </summary>
    public class TimeEditor : DateTimeEditor
    {
        public TimeEditor()
        {
            ShowUpDown = true;
            MaskInput = "{longtime}";
        }

        /// <summary>When the spin buttons show; they always do.</summary>
        public ButtonDisplayStyle DropDownButtonDisplayStyle { get; set; }

        /// <summary>The time of day, or null when the editor is empty.</summary>
        public SAL.DataTypes.Time? Time
        {
            get { return DateTime.HasValue ? new SAL.DataTypes.Time(DateTime.Value.TimeOfDay) : (SAL.DataTypes.Time?)null; }
            set { DateTime = value.HasValue ? System.DateTime.Today.Add(value.Value.TimeOfDay) : (System.DateTime?)null; }
        }
    }
}
