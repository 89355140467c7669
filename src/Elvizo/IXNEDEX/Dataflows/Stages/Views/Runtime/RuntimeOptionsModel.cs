using Elvizo.IXNEDEX.Dataflows.Stages.Views.RemoteOptions;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows.Stages.Views.Runtime
{
    /// <summary>
    /// The runtime options of a stage as saved (Initial...) and as edited, with the server that
    /// runs it from the remote options.
    /// </summary>
    public class RuntimeOptionsModel
    {
        public bool HasRuntimeInstances { get; set; }

        public bool IsDistributable { get; set; }

        public string[] InputFields { get; set; }

        public RemoteServiceOptionsModel RemoteModel { get; set; }

        public int InitialRuntimeInstances { get; set; }

        public int InitialBatchSize { get; set; }

        public bool InitialDistributed { get; set; }

        public string InitialGroupFieldName { get; set; }

        public int RuntimeInstances { get; set; }

        public int BatchSize { get; set; }

        public bool Distributed { get; set; }

        public string GroupFieldName { get; set; }

        /// <summary>The chosen server, or null without remote options.</summary>
        public serverStageDefaults RemoteServer
        {
            get { return RemoteModel == null ? null : RemoteModel.RemoteServer; }
        }

        /// <summary>True when the chosen server is not the local one.</summary>
        public bool Remote
        {
            get { return RemoteServer != null && !RemoteServer.local; }
        }

        /// <summary>True when the chosen server differs from the saved one.</summary>
        public bool IsRoutingChanged
        {
            get { return RemoteModel != null && RemoteModel.RemoteServer != RemoteModel.InitialRemoteServer; }
        }

        /// <summary>Drops the edits: the values are those saved.</summary>
        public void Initialize()
        {
            RuntimeInstances = InitialRuntimeInstances;
            BatchSize = InitialBatchSize;
            Distributed = InitialDistributed;
            GroupFieldName = InitialGroupFieldName;
            if (RemoteModel != null)
            {
                RemoteModel.Initialize();
            }
        }

        public bool IsDirty()
        {
            return RuntimeInstances != InitialRuntimeInstances
                || BatchSize != InitialBatchSize
                || Distributed != InitialDistributed
                || GroupFieldName != InitialGroupFieldName
                || IsRoutingChanged;
        }

        /// <summary>The edits become the saved values.</summary>
        public void Save()
        {
            InitialRuntimeInstances = RuntimeInstances;
            InitialBatchSize = BatchSize;
            InitialDistributed = Distributed;
            InitialGroupFieldName = GroupFieldName;
        }

        /// <summary>The title with the chosen server when it is a remote one.</summary>
        public string GetRemoteStageTitle(string title)
        {
            return Remote ? string.Format("{0} [{1}]", title, RemoteServer.serverId) : title;
        }
    }
}
