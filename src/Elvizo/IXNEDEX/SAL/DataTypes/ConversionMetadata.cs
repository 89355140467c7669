using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// How a dataflow converts field values from one type to another: what a failed conversion does,
    /// the default value per type that replaces a value that can't be converted, the locale and the
    /// patterns that text is read and written with, and what a null does per kind of type. Default
    /// numbers are invariant-culture text; default dates and times are in the internal formatter's
    /// form (an empty text is no default). The server gives its defaults for a new dataflow with the
    /// locales it offers.
    /// </summary>
    public class ConversionMetadata
    {
        public ConversionAction DefaultAction { get; set; }

        public string DefaultBooleanValue { get; set; }

        public string DefaultDoubleValue { get; set; }

        public string DefaultFloatValue { get; set; }

        public string DefaultBigDecimalValue { get; set; }

        public string DefaultIntegerValue { get; set; }

        public string DefaultLongValue { get; set; }

        public string DefaultStringValue { get; set; }

        public string DefaultDateValue { get; set; }

        public string DefaultDateTimeValue { get; set; }

        public string DefaultTimeValue { get; set; }

        /// <summary>The locales the server offers.</summary>
        public LocaleDescriptor[] LocaleDescriptors { get; set; }

        /// <summary>The locale text is read and written in: one of <see cref="LocaleDescriptors"/>.</summary>
        public LocaleDescriptor Locale { get; set; }

        public string DatePattern { get; set; }

        public string TimePattern { get; set; }

        public string DateTimePattern { get; set; }

        /// <summary>The pattern of whole numbers (integer, long).</summary>
        public string WholesPattern { get; set; }

        /// <summary>The pattern of numbers with decimals (double, float, big decimal).</summary>
        public string DecimalsPattern { get; set; }

        public NullAction NullActionString { get; set; }

        public NullAction NullActionBoolean { get; set; }

        public NullAction NullActionNumeric { get; set; }

        public NullAction NullActionDates { get; set; }
    }
}
