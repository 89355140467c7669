namespace Elvizo.IXNEDEX.Managers.Views
{
    /// <summary>A view that may be hidden: ShowView false means the item has no settings to show.</summary>
    public interface IOptionalView : IView
    {
        bool ShowView { get; set; }
    }
}
