namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Controls.Wpf
{
    /// <summary>
    /// A view bound to its presenter's view model through DataContext.
    /// </summary>
    public interface IView<TPresenter>
    {
        object DataContext { get; set; }
    }
}
