using System.Collections;
using System.Collections.Generic;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    /// <summary>Gives the names of the variables of an activity.</summary>
    public delegate string[] GetVariables();

    /// <summary>An activity model whose settings are kept as one text in the flow.</summary>
    public interface IActivitySettings
    {
        string Settings { get; set; }
    }

    /// <summary>An activity model that reads its activity's variables, through the delegate the host sets.</summary>
    public interface IActivityVariableAware
    {
        GetVariables Variables { get; set; }
    }

    /// <summary>The model of an activity that runs a job, with the job's options by name.</summary>
    public interface IActivityOptions
    {
        Hashtable Options { get; set; }
    }

    /// <summary>Marks an activity model whose variables may point at files of the file servers.</summary>
    public interface IActivityHadoopFileServerAware
    {
    }

    /// <summary>An activity model with control files: their contents by name.</summary>
    public interface IActivityControlFilesModel
    {
        Dictionary<string, string> ControlFiles { get; set; }
    }

    /// <summary>A plug-in object that gives the context the host initialized it with.</summary>
    public interface IContextProvider
    {
        IPlugInContext Context { get; }
    }

    /// <summary>A plug-in view that checks its entries before they are saved.</summary>
    public interface IValidate
    {
        IValidationResult Validate();
    }

    /// <summary>Whether entries are valid, and the messages that tell what is wrong.</summary>
    public interface IValidationResult
    {
        bool Valid { get; }

        IList<string> Messages { get; }

        /// <summary>Adds the other result's messages; gives the result appended to.</summary>
        IValidationResult Append(IValidationResult other);
    }
}
