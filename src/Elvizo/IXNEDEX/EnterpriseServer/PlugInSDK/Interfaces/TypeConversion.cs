using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    /// <summary>
    /// How values are converted from text and between types: the locale, the patterns of dates,
    /// times and numbers, and per kind of type what a null does ("FailForNull" or "PassNull").
    /// Null means no setting was made.
    /// </summary>
    public interface ITypeConversionOptions
    {
        string DatePattern { get; }

        string TimePattern { get; }

        string DateTimePattern { get; }

        Locale Locale { get; }

        string WholesPattern { get; }

        string DecimalsPattern { get; }

        string NullActionString { get; }

        string NullActionBoolean { get; }

        string NullActionNumeric { get; }

        string NullActionDates { get; }
    }

    /// <summary>The type conversion options of the dataflow a stage is in, from the plug-in context.</summary>
    public interface IDataflowTypeConversionOptions : ITypeConversionOptions
    {
    }
}
