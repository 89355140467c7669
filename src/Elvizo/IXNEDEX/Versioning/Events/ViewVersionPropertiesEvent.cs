/*
 * Declares an event that carries a versions properties view model to the code that shows the
 * properties dialog for it.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Versioning.PropertiesDialog.ViewModels;

namespace Elvizo.IXNEDEX.Versioning.Events
{
    public class ViewVersionPropertiesEvent : AbstractEvent
    {
        public ViewVersionPropertiesEvent(PropertiesViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public PropertiesViewModel ViewModel { get; private set; }
    }
}
