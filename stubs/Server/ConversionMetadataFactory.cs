// Stand-in for the server's client library: makes the conversion options of a new dataflow from the conversion service's defaults.
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.Services;

namespace Elvizo.IXNEDEX.SAL.BaseClient.Shared
{
    public class ConversionMetadataFactory
    {
        private readonly ConversionService conversionService;

        public ConversionMetadataFactory(ConversionService conversionService)
        {
            this.conversionService = conversionService;
        }

        /// <summary>A new metadata object holding the server's defaults, its own to change.</summary>
        public ConversionMetadata Create()
        {
            return conversionService.GetDefaultConversionMetadata();
        }
    }
}
