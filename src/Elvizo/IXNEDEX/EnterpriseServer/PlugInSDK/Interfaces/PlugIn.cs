using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    /// <summary>What the host gives a plug-in: its services by type.</summary>
    public interface IPlugInContext
    {
        T GetInterface<T>();

        string ServerId { get; set; }
    }

    /// <summary>The data of a plug-in.</summary>
    public interface IPlugInModel
    {
        IPlugInContext Context { get; set; }

        void Initialize(IPlugInContext context);

        void Terminate();
    }

    /// <summary>The user interface of a plug-in over its model.</summary>
    public interface IPlugInView
    {
        event EventHandler ContentChanged;

        Control Control { get; }

        string HelpTopic { get; }

        void Initialize(IPlugInContext context);

        void LoadFromModel(IPlugInModel model);

        void StoreToModel();

        void Terminate();
    }

    /// <summary>A plug-in view of the options of a service.</summary>
    public interface IPlugInOptionView : IPlugInView
    {
    }

    /// <summary>A plug-in view of a tool.</summary>
    public interface IPlugInToolView : IPlugInView
    {
    }

    /// <summary>How the host shows a plug-in: its image and texts.</summary>
    public interface IPlugInLocalizer
    {
        Image Image { get; }

        string Label { get; }

        string Tooltip { get; }

        string Folder { get; }

        Image FolderImage { get; }

        void Initialize(IPlugInModel model, IPlugInContext context);

        void Terminate();
    }

    /// <summary>The state of the view of a plug-in: read-only and active, with their changes.</summary>
    public interface IViewState
    {
        event EventHandler ReadOnlyChanged;

        event EventHandler ActiveChanged;

        bool IsReadOnly { get; set; }

        bool IsActive { get; set; }
    }

    /// <summary>The server and user that the host is signed in with.</summary>
    public interface IServerConnectionInfo
    {
        string UserName { get; }

        string Server { get; }

        string Port { get; }
    }
}
