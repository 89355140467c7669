using System;
using Elvizo.IXNEDEX.Managers.Views;

namespace Elvizo.IXNEDEX.Options.OptionsView.Wrapper
{
    /// <summary>
    /// A view of options that can be loaded again from its model.
    /// </summary>
    public interface IOptionView : IView, IDisposable
    {
        void Refresh();
    }
}
