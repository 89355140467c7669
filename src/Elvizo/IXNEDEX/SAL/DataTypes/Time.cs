using System;
using System.Globalization;
using Elvizo.IXNEDEX.SAL.DataTypes.Formatters;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A time of day without a date, as the server's time type holds it (to the second).
    /// </summary>
    public struct Time
    {
        private readonly TimeSpan timeOfDay;

        public Time(TimeSpan timeOfDay)
        {
            this.timeOfDay = new TimeSpan(timeOfDay.Hours, timeOfDay.Minutes, timeOfDay.Seconds);
        }

        public TimeSpan TimeOfDay
        {
            get { return timeOfDay; }
        }

        /// <summary>Reads a time in the internal formatter's form ("13:45:56"); throws FormatException for any other text.</summary>
        public static Time Parse(string s)
        {
            return new Time(DateTime.ParseExact(s, "T", new InternalDataTypeFormatter(), DateTimeStyles.NoCurrentDateDefault).TimeOfDay);
        }

        /// <summary>The time in the formatter's time pattern.</summary>
        public string ToString(IInternalDataTypeFormatter formatter)
        {
            return DateTime.MinValue.Add(timeOfDay).ToString("T", formatter);
        }

        public override string ToString()
        {
            return ToString(new InternalDataTypeFormatter());
        }
    }
}
