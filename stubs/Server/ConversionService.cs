// Stand-in for the server's type-conversion service: its default conversion options for a new dataflow and the locales it offers, from conversion.xml of its data folder.
using System;
using System.Linq;
using System.Xml.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class ConversionService
    {
        /// <summary>
        /// The server's default conversion options: the defaults element of conversion.xml, with the
        /// locales it offers; the default locale is the offered one that the defaults name.
        /// </summary>
        public ConversionMetadata GetDefaultConversionMetadata()
        {
            XElement root = ServerData.Load("conversion.xml", "conversion").Root;
            XElement defaults = root.Element("defaults") ?? new XElement("defaults");
            LocaleDescriptor[] locales = root.Elements("locale").Select(l => new LocaleDescriptor
            {
                Language = (string)l.Attribute("language") ?? string.Empty,
                Country = (string)l.Attribute("country") ?? string.Empty,
                Variant = (string)l.Attribute("variant") ?? string.Empty,
                DisplayName = (string)l.Attribute("name")
            }).ToArray();
            XElement locale = defaults.Element("locale") ?? new XElement("locale");
            return new ConversionMetadata
            {
                DefaultAction = Parse(defaults, "action", ConversionAction.FailDataflow),
                DefaultBooleanValue = Value(defaults, "boolean", "false"),
                DefaultDoubleValue = Value(defaults, "double", "0"),
                DefaultFloatValue = Value(defaults, "float", "0"),
                DefaultBigDecimalValue = Value(defaults, "bigDecimal", "0"),
                DefaultIntegerValue = Value(defaults, "integer", "0"),
                DefaultLongValue = Value(defaults, "long", "0"),
                DefaultStringValue = Value(defaults, "string", string.Empty),
                DefaultDateValue = Value(defaults, "date", string.Empty),
                DefaultDateTimeValue = Value(defaults, "dateTime", string.Empty),
                DefaultTimeValue = Value(defaults, "time", string.Empty),
                LocaleDescriptors = locales,
                Locale = locales.FirstOrDefault(d => d.Language == ((string)locale.Attribute("language") ?? string.Empty)
                    && d.Country == ((string)locale.Attribute("country") ?? string.Empty)
                    && d.Variant == ((string)locale.Attribute("variant") ?? string.Empty)) ?? locales.FirstOrDefault(),
                DatePattern = Value(defaults, "datePattern", "yyyy-MM-dd"),
                TimePattern = Value(defaults, "timePattern", "HH:mm:ss"),
                DateTimePattern = Value(defaults, "dateTimePattern", "yyyy-MM-dd HH:mm:ss"),
                WholesPattern = Value(defaults, "wholesPattern", "#,##0"),
                DecimalsPattern = Value(defaults, "decimalsPattern", "#,##0.00"),
                NullActionString = Parse(defaults, "nullString", NullAction.PassNull),
                NullActionBoolean = Parse(defaults, "nullBoolean", NullAction.PassNull),
                NullActionNumeric = Parse(defaults, "nullNumeric", NullAction.PassNull),
                NullActionDates = Parse(defaults, "nullDates", NullAction.PassNull)
            };
        }

        private static string Value(XElement defaults, string name, string fallback)
        {
            XElement element = defaults.Element(name);
            return element == null ? fallback : element.Value;
        }

        private static T Parse<T>(XElement defaults, string name, T fallback) where T : struct
        {
            XElement element = defaults.Element(name);
            return element == null ? fallback : (T)Enum.Parse(typeof(T), element.Value);
        }
    }
}
