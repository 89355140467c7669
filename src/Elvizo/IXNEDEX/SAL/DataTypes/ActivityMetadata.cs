using System.Xml.Serialization;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// What an activity needs and gives: whether it must be set up before it runs, its fixed
    /// inputs and outputs, and whether the user may add inputs or outputs of its own.
    /// </summary>
    [XmlInclude(typeof(JobActivityMetadata))]
    public class ActivityMetadata
    {
        public bool RequireConfig { get; set; }

        public ActivityLocationMetadata[] Inputs { get; set; }

        public ActivityLocationMetadata[] Outputs { get; set; }

        public bool DynamicInputs { get; set; }

        public bool DynamicOutputs { get; set; }
    }

    /// <summary>The metadata of an activity that runs a job, with the job's options.</summary>
    public class JobActivityMetadata : ActivityMetadata
    {
        public Option[] options;
    }

    /// <summary>A fixed input or output of an activity, by name.</summary>
    public class ActivityLocationMetadata
    {
        public string Name { get; set; }
    }

    /// <summary>An option of a job: its name, its type ("string", "integer", ...), its default value and a description.</summary>
    public class Option
    {
        public string name;

        public string type;

        public string defaultValue;

        public string description;
    }
}
