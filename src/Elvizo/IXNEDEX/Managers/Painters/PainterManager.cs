using Elvizo.IXNEDEX.Managers.DynamicObjects.Managers;

namespace Elvizo.IXNEDEX.Managers.Painters
{
    /// <summary>Makes and keeps the painters of items from their definitions.</summary>
    public class PainterManager : DynamicObjectManager<IPainter>
    {
    }
}
