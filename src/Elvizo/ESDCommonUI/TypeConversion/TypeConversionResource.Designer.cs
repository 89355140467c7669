using System.Globalization;
using System.Resources;

namespace Elvizo.ESDCommonUI.TypeConversion
{
    /// <summary>
    /// The texts of TypeConversionResource.resx: the messages that refuse a default value.
    /// </summary>
    internal class TypeConversionResource
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.ESDCommonUI.TypeConversion.TypeConversionResource", typeof(TypeConversionResource).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string InvalidDoubleValueMsg
        {
            get { return ResourceManager.GetString("InvalidDoubleValueMsg", Culture); }
        }

        internal static string InvalidFloatValueMsg
        {
            get { return ResourceManager.GetString("InvalidFloatValueMsg", Culture); }
        }

        internal static string InvalidBigDecimalValueMsg
        {
            get { return ResourceManager.GetString("InvalidBigDecimalValueMsg", Culture); }
        }

        internal static string InvalidIntegerValueMsg
        {
            get { return ResourceManager.GetString("InvalidIntegerValueMsg", Culture); }
        }

        internal static string InvalidLongValueMsg
        {
            get { return ResourceManager.GetString("InvalidLongValueMsg", Culture); }
        }
    }
}
