namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A stage the server offers, with the servers that can run it.
    /// </summary>
    public class StageDescriptor
    {
        public ServerStageDefaultsCollection serverStageDefaults = new ServerStageDefaultsCollection();
    }
}
