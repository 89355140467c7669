using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Dataflows.Stages.Views.RemoteOptions
{
    /// <summary>
    /// A stage view whose stage can run on a remote server.
    /// </summary>
    public interface IRemoteRouting
    {
        bool HasRemoteRouting { get; }

        Control RemoteOptionsControl { get; }

        void InitializeRemoteOptionsView();

        void StoreRemoteOptionsChangeToModel();

        void ChangeRouting();

        string GetRemoteStageTitle(string title);
    }
}
