using System.Collections;
using System.Collections.Specialized;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    /// <summary>A model that says whether it consumes its input.</summary>
    public interface IConsumableMetadata
    {
        bool ConsumeInput { get; }
    }

    /// <summary>A view whose help topic takes its own prefix.</summary>
    public interface IHelpPrefix
    {
        bool HasPrefix { get; }
    }

    /// <summary>A stage model with settings kept as one string.</summary>
    public interface IStageSettings
    {
        string Settings { get; set; }
    }

    /// <summary>A stage model with named options.</summary>
    public interface IStageOptions
    {
        NameValueCollection Options { get; set; }
    }

    /// <summary>A stage model with options that it makes itself.</summary>
    public interface IDynamicOptions
    {
        NameValueCollection DynamicOptions { get; }
    }

    /// <summary>A stage model that gives the fields of its ports by port index.</summary>
    public interface IDynamicMetadata
    {
        IList GetInputMetadata(int portIndex);

        IList GetOutputMetadata(int portIndex);
    }

    /// <summary>A model that takes the configuration of its stage.</summary>
    public interface IConfigurable
    {
        string Configuration { set; }
    }

    /// <summary>The stage a plug-in runs in.</summary>
    public interface IStage
    {
        string StageName { set; }
    }

    /// <summary>The log the host gives a plug-in.</summary>
    public interface IPlugInLog
    {
        void Debug(string message);

        void Error(string message, global::System.Exception exception);
    }

    /// <summary>A field of a port or record.</summary>
    public interface IField
    {
        string Name { get; set; }

        IFieldType FieldType { get; set; }

        bool Required { get; set; }

        /// <summary>The name of the field's type.</summary>
        string Type { get; }
    }

    /// <summary>The type of a field, by name.</summary>
    public interface IFieldType
    {
        string Name { get; set; }
    }
}
