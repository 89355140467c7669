/*
 * Fixes a remote file place to the server's default file server. The constructor makes that
 * connection the current machine, and Up can never climb from it to the list of file servers.
 */
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;

namespace Elvizo.IXNEDEX.Controls.FileBrowser
{
    /// <summary>
    /// The server's own files: the folders of its default file server only.
    /// </summary>
    public class EnterpriseServerRemoteFilePlace : RemoteFilePlace
    {
        public EnterpriseServerRemoteFilePlace(FileServerService fileServerService)
            : base(fileServerService)
        {
            var connection = fileServerService.GetDefaultFileServerConnection();
            // Without a default connection the machine stays unset, so the base class lists the
            // file servers at the top level.
            if (connection != null)
            {
                CurrentMachineName = connection.Name;
            }
        }

        public override string Name
        {
            get { return "Server"; }
        }

        protected override bool CanLeaveMachine
        {
            get { return false; }
        }
    }
}
