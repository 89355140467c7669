using System.Collections;
using Elvizo.IXNEDEX.ClientInterfaces;

namespace Elvizo.IXNEDEX.Dataflows.Stages.Models
{
    /// <summary>The model of a stage: its node and the fields of its ports.</summary>
    public interface IStageModel
    {
        IDataflowNode DataflowNode { get; set; }

        IList GetInputMetadata(string portID, IList currentFields);

        IList GetOutputMetadata(string portID, IList currentFields);
    }

    /// <summary>A stage model with settings and runtime options.</summary>
    public interface IStageSettingsModel : IStageModel
    {
        string Settings { get; set; }

        int NumberOfRuntimeInstances { get; set; }

        bool IsDistributable { get; set; }

        bool Distributed { get; set; }

        int BatchSize { get; set; }

        string GroupFieldName { get; set; }
    }

    /// <summary>A stage model with options.</summary>
    public interface IStageOptionsModel : IStageModel
    {
    }

    /// <summary>A model with a configuration kept as one string.</summary>
    public interface IStringConfigurable
    {
        string Configuration { get; set; }
    }
}
