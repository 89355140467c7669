/*
 * Builds the shared file-choice actions used by the variables controllers: browse a file server,
 * use a temporary file, or use the file given when the job runs. Each action pairs a resource
 * caption with a handler that returns an IVariableTarget, or null when nothing was chosen.
 * Browsing first checks the user's ACL permission on the default file server connection. It then
 * shows a modal OpenFileForm whose place and resulting target type depend on the browseFileServer
 * flag passed to the handler.
 */
using System.Windows.Forms;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.Controls.FileBrowser;
using Elvizo.IXNEDEX.ProcessFlows.Properties;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets;
using Elvizo.IXNEDEX.SAL;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView
{
    internal class VariableChoiceActionHelper
    {
        #region Member variables
        /// <summary>
        /// Entity type passed to the ACL check together with the default file server's name.
        /// </summary>
        private const string EntityType = "Resource Connection.Data Source";
        #endregion

        #region Static member variables

        /// <summary>
        /// Static, and holds a form only while one browse is in progress; OnBrowseServer disposes
        /// it and resets it to null afterwards.
        /// </summary>
        private static OpenFileForm openFileForm;

        #endregion

        /// <summary>
        /// The returned action calls OnBrowseServer, which receives its browseFileServer flag when
        /// the action is invoked.
        /// </summary>
        public static VariableChoiceAction CreateBrowseServerAction(bool browseFileServers)
        {
            return new VariableChoiceAction(Resources.BrowserFileOnServer, OnBrowseServer);
        }

        public static VariableChoiceAction CreateTempFileAction()
        {
            return new VariableChoiceAction(Resources.ServerManageFile, OnTempFile);
        }

        public static VariableChoiceAction CreateUseDefaultFileAction()
        {
            return new VariableChoiceAction(Resources.UseJobSpecifiedFile, OnUseDefaultFile);
        }

        #region Handlers for Variable Actions

        // Use default file (as specified by the user at job run time)
        private static IVariableTarget OnUseDefaultFile(bool browseFileServer)
        {
            return new UseDefaultFileTarget();
        }

        // Use a temporary file
        private static IVariableTarget OnTempFile(bool browseFileServer)
        {
            return new TempFileTarget();
        }

        // Browse Server
        private static IVariableTarget OnBrowseServer(bool browseFileServer)
        {
            IVariableTarget result = null;
            // Without permission, a warning box is shown and null is returned, and no form is
            // created.
            if (HasBrowseReadPermission())
            {
                SetupOpenFileForm(browseFileServer);
                if (openFileForm.ShowDialog() == DialogResult.OK)
                {
                    // The flag picks the target: HadoopFileServerTarget also records the current
                    // machine name, while ConcreteFileTarget keeps only host, port and path. Both
                    // build the path with PathFormatter from the place's location descriptor and
                    // data item name.
                    if (browseFileServer)
                    {
                        result = new HadoopFileServerTarget(openFileForm.Host, openFileForm.Port,
                            openFileForm.CurrentPlace.CurrentMachineName,
                            PathFormatter.FormatFullPath(
                            openFileForm.CurrentPlace.CurrentLocationDescriptor,
                            openFileForm.CurrentPlace.CurrentDataItemName));
                    }
                    else
                    {
                        result = new ConcreteFileTarget(openFileForm.Host, openFileForm.Port,
                            PathFormatter.FormatFullPath(
                            openFileForm.CurrentPlace.CurrentLocationDescriptor,
                            openFileForm.CurrentPlace.CurrentDataItemName));
                    }
                }

                // The form is disposed whether the dialog ended with OK or not.
                openFileForm.Dispose();
                openFileForm = null;
            }
            else
            {
                MessageBox.Show(Resources.NoFileServerPermission, Resources.WarningCaption);
            }
            return result;
        }

        /// <summary>
        /// Opens in Open mode without requiring the file to exist, with a single place. That place
        /// is a RemoteFilePlace when browsing the file server and an
        /// EnterpriseServerRemoteFilePlace otherwise, both over the same FileServerService.
        /// </summary>
        private static void SetupOpenFileForm(bool browseFileServer)
        {
            openFileForm = new OpenFileForm();
            openFileForm.OpenOrSaveMode = OpenOrSaveType.Open;
            openFileForm.CheckFileExists = false;
            if (!browseFileServer)
            {
                openFileForm.Places = new IPlace[1] { new EnterpriseServerRemoteFilePlace(FileServerServiceFactory.Instance.FileServerService) };
            }
            else
            {
                openFileForm.Places = new IPlace[1] { new RemoteFilePlace(FileServerServiceFactory.Instance.FileServerService) };
            }
        }
        #endregion

        /// <summary>
        /// Returns null when no default file server connection exists, which
        /// HasBrowseReadPermission treats as no permission.
        /// </summary>
        private static string GetDefaultFileServerName()
        {
            string result = null;
            FileServerConnection dfsc = FileServerServiceFactory.Instance.FileServerService.GetDefaultFileServerConnection();
            if (dfsc != null)
            {
                result = dfsc.Name;
            }
            return result;
        }

        private static bool HasPermission(string id, string type, int permission)
        {
            return ServiceFacade.Instance.AclService.HasPermission(id, type, permission);
        }

        private static bool HasBrowseReadPermission()
        {
            var serverName = GetDefaultFileServerName();
            return serverName != null && HasPermission(serverName, EntityType, 1);
        }

    }
}
