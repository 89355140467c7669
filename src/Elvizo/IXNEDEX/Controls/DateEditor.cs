namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's date editor: a date-time editor edited in the culture's short date pattern,
    /// whose value is a server date.
    /// </summary>
    public class DateEditor : DateTimeEditor
    {
        public DateEditor()
        {
            MaskInput = "{date}";
        }

        /// <summary>The date, or null when the editor is empty.</summary>
        public SAL.DataTypes.Date? Date
        {
            get { return DateTime.HasValue ? new SAL.DataTypes.Date(DateTime.Value) : (SAL.DataTypes.Date?)null; }
            set { DateTime = value.HasValue ? value.Value.ToDateTime() : (System.DateTime?)null; }
        }
    }
}
