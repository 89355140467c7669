using System;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Options.OptionsView;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.System
{
    /// <summary>A channel was connected to or disconnected from a port of the stage.</summary>
    public delegate void PortChangedHandler(bool isInput, int portIndex);

    /// <summary>The fields of a port of the stage changed.</summary>
    public class FieldChangedEventArgs : EventArgs
    {
    }

    /// <summary>Raises the changes of a stage's channels and fields to its model.</summary>
    public interface IStageEventSupplier
    {
        event PortChangedHandler ChannelConnected;

        event PortChangedHandler ChannelDisconnected;

        event EventHandler<FieldChangedEventArgs> FieldChanged;

        void OnChannelConnected(bool isInput, int portIndex);

        void OnChannelDisconnected(bool isInput, int portIndex);

        void OnFieldChanged(FieldChangedEventArgs e);
    }

    /// <summary>A model that listens to the changes of its stage.</summary>
    public interface IStageEventResponder
    {
        void SubscribeEvents(IStageEventSupplier supplier);
    }

    /// <summary>A model of the older kind that is given its dataflow node.</summary>
    public interface IStageCompatibility
    {
        IDataflowNode DataflowNode { get; set; }
    }

    /// <summary>A model of the older kind that keeps the schema of its options.</summary>
    public interface IOptionsSchemaCompatibility
    {
        FieldDefinitionCollection OptionsSchema { get; set; }
    }
}
