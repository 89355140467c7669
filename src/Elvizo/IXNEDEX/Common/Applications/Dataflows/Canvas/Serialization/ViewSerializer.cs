namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Canvas.Serialization
{
    /// <summary>
    /// The serializer of a dataflow's view; only named as a parameter type (the canvas places are
    /// kept with the flow's definition).
    /// </summary>
    public class ViewSerializer
    {
    }
}
