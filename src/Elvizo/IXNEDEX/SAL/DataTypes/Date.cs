using System;
using System.Globalization;
using Elvizo.IXNEDEX.SAL.DataTypes.Formatters;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A calendar date without a time of day, as the server's date type holds it.
    /// </summary>
    public struct Date
    {
        private readonly DateTime date;

        public Date(DateTime dateTime)
        {
            date = dateTime.Date;
        }

        /// <summary>The date at midnight.</summary>
        public DateTime ToDateTime()
        {
            return date;
        }

        /// <summary>Reads a date in the internal formatter's form ("2009-12-31"); throws FormatException for any other text.</summary>
        public static Date Parse(string s)
        {
            return new Date(DateTime.ParseExact(s, "d", new InternalDataTypeFormatter(), DateTimeStyles.None));
        }

        /// <summary>The date in the formatter's date pattern.</summary>
        public string ToString(IInternalDataTypeFormatter formatter)
        {
            return date.ToString("d", formatter);
        }

        public override string ToString()
        {
            return ToString(new InternalDataTypeFormatter());
        }
    }
}
