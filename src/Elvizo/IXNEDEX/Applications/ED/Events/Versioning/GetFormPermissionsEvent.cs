using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.Security;

namespace Elvizo.IXNEDEX.Applications.ED.Events.Versioning
{
    /// <summary>
    /// Asks what the user may do with the flow a window shows; the handler fills Permission.
    /// </summary>
    public class GetFormPermissionsEvent : AbstractEvent
    {
        public GetFormPermissionsEvent(Form form)
        {
            Form = form;
        }

        public Form Form { get; private set; }

        public Permission Permission { get; set; }
    }
}
