namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A stage the server offers: its name, its type (the console item that shows it), the
    /// dataflow it runs when it is a user service, its ports, whether the palette shows it and
    /// the servers that can run it.
    /// </summary>
    public class StageDescriptor
    {
        public string name;

        public string typeName;

        /// <summary>The ID of the saved dataflow that the stage runs; null for a stage of a view archive.</summary>
        public string dataflow;

        public StagePortDescriptor[] inputPorts;

        public StagePortDescriptor[] outputPorts;

        public bool paletteItem = true;

        public ServerStageDefaultsCollection serverStageDefaults = new ServerStageDefaultsCollection();
    }

    /// <summary>
    /// A port of a stage, by name.
    /// </summary>
    public class StagePortDescriptor
    {
        public string name;
    }
}
