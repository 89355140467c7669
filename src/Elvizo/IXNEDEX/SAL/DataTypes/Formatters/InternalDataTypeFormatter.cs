using System;
using System.Globalization;

namespace Elvizo.IXNEDEX.SAL.DataTypes.Formatters
{
    /// <summary>
    /// The internal form: the invariant culture with dates as "yyyy-MM-dd", times as "HH:mm:ss" and
    /// date-times as both with a space between ("2009-12-31 13:45:56", the general format).
    /// </summary>
    public class InternalDataTypeFormatter : IInternalDataTypeFormatter
    {
        private static readonly DateTimeFormatInfo dateTimeFormat = CreateDateTimeFormat();

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(DateTimeFormatInfo))
            {
                return dateTimeFormat;
            }
            return CultureInfo.InvariantCulture.GetFormat(formatType);
        }

        private static DateTimeFormatInfo CreateDateTimeFormat()
        {
            DateTimeFormatInfo format = (DateTimeFormatInfo)CultureInfo.InvariantCulture.DateTimeFormat.Clone();
            format.ShortDatePattern = "yyyy-MM-dd";
            format.LongTimePattern = "HH:mm:ss";
            format.ShortTimePattern = "HH:mm";
            return DateTimeFormatInfo.ReadOnly(format);
        }
    }
}
