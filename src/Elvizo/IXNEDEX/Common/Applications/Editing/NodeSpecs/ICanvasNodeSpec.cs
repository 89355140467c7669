
namespace Elvizo.IXNEDEX.Common.Applications.Editing.NodeSpecs
{
    /// <summary>
    /// Describes a kind of canvas node; it is the input to ICanvasObjectBuilder.
    /// </summary>
    public interface ICanvasNodeSpec
    {
        /// <summary>
        /// Gets the spec name. This is typically used to create a Tool Kit entry.
        /// </summary>
        string Name
        {
            get;
        }
    }
}
