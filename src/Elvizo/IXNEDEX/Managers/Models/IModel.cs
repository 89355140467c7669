namespace Elvizo.IXNEDEX.Managers.Models
{
    /// <summary>
    /// The data behind an item of a flow, such as an activity's plug-in model or a transition's condition.
    /// </summary>
    public interface IModel
    {
        string ID { get; }

        void Initialize();

        void Shutdown();
    }
}
