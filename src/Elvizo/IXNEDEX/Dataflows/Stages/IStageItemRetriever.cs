namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>Gives the console items of the server's view archives.</summary>
    public interface IStageItemRetriever
    {
        StageConsoleItemCollection GetStageItems();
    }
}
