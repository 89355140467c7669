namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    using System;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
    using Elvizo.IXNEDEX.SAL.DataTypes;

    /// <summary>
    /// The type conversion options of the dataflow a stage is in, read when asked, so that they
    /// follow the flow's options as the user changes them; all null while the stage is in no flow
    /// or its flow has none (an embedded flow's).
    /// </summary>
    public class DataflowTypeConversionOptions : IDataflowTypeConversionOptions
    {
        private readonly Func<ConversionMetadata> metadata;

        public DataflowTypeConversionOptions(Func<ConversionMetadata> metadata)
        {
            this.metadata = metadata;
        }

        private ConversionMetadata Metadata
        {
            get { return metadata(); }
        }

        public string DatePattern
        {
            get { return Metadata?.DatePattern; }
        }

        public string TimePattern
        {
            get { return Metadata?.TimePattern; }
        }

        public string DateTimePattern
        {
            get { return Metadata?.DateTimePattern; }
        }

        public Locale Locale
        {
            get { return Metadata?.Locale; }
        }

        public string WholesPattern
        {
            get { return Metadata?.WholesPattern; }
        }

        public string DecimalsPattern
        {
            get { return Metadata?.DecimalsPattern; }
        }

        public string NullActionString
        {
            get { return Metadata?.NullActionString.ToString(); }
        }

        public string NullActionBoolean
        {
            get { return Metadata?.NullActionBoolean.ToString(); }
        }

        public string NullActionNumeric
        {
            get { return Metadata?.NullActionNumeric.ToString(); }
        }

        public string NullActionDates
        {
            get { return Metadata?.NullActionDates.ToString(); }
        }
    }
}
