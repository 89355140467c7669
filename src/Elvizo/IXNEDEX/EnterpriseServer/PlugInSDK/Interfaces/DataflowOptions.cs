using System.Collections.Generic;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    /// <summary>An option of the dataflow that a stage is in.</summary>
    public interface IDataflowOption
    {
    }

    /// <summary>The dataflow options that reach a stage (its factory and connection rank options).</summary>
    public interface IStageDataflowOptions
    {
        IList<IDataflowOption> DataflowOptions { get; }
    }
}
