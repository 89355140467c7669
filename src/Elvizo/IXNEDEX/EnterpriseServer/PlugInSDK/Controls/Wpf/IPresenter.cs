namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Controls.Wpf
{
    /// <summary>
    /// A presenter with its view and the view model the view shows.
    /// </summary>
    public interface IPresenter<TView, TViewModel>
    {
        TView View { get; }

        TViewModel ViewModel { get; }
    }
}
