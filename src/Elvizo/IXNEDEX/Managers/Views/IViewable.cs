using Elvizo.IXNEDEX.Managers.Models;

namespace Elvizo.IXNEDEX.Managers.Views
{
    /// <summary>An item of a flow that has a model and a view of its settings.</summary>
    public interface IViewable
    {
        string ID { get; }

        string Name { get; set; }

        IModel Model { get; }

        IView View { get; }
    }
}
