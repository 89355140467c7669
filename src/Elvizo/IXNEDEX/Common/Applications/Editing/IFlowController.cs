using System;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

using Elvizo.IXNEDEX.Controls.Canvas;

using Elvizo.IXNEDEX.Flows.FlowAccess;

using Elvizo.IXNEDEX.Managers.Naming;

using Elvizo.IXNEDEX.Flows;


namespace  Elvizo.IXNEDEX.Common.Applications.Editing
{
    /// <summary>
    /// The editing context encapsulates all of the information related to a single flow
    /// including flow access, model-view associations, naming, event handling, as well
    /// as manager interactions for loading and saving flows.
    /// </summary>
    public interface IFlowController : IDisposable
    {
        /// <summary>
        /// A canvas associated with the editing context.
        /// </summary>
        CanvasControl Canvas
        {
            // Read-only; the canvas is set when the controller is built.
            get;
        }

        /// <summary>
        /// The event mediator for publishing events to all client components.
        /// </summary>
        IEventMediator EventMediator
        {
            get;
            set;
        }

        /// <summary>
        /// The model-view association.
        /// </summary>
        IModelViewAssociation ModelViewAssociation
        {
            get;
        }

        /// <summary>
        /// The access mode of the context. Typically get modifiable access
        /// whenever a user opens a flow for editing or optimizes a plan or forecast.
        /// Readonly is useful if you need to keep the context up-to-date, but don't
        /// want the user to modify it.
        /// </summary>
        IFlowAccessMode AccessMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a NamingManager used to verify that a node's name is unique and contains
        /// valid characters.
        /// </summary>
        NamingManager NamingManager
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the flow ID for a flow created through one of the flow managers.
        /// </summary>
        string FlowID
        {
            get;
        }

        /// <summary>
        /// Gets the flow type for a flow created through one of the flow managers.
        /// </summary>
        FlowTypes.Flow FlowType
        {
            get;
        }

        /// <summary>
        /// Provides access to the dataflow wrapper
        /// </summary>
        IFlow Flow
        {
            get;
        }

        /// <summary>
        /// Determines if the flow or embedded flow has already been checked out
        /// </summary>
        bool IsCheckOut
        {
            // Settable, so callers can record a checkout the controller itself did not make.
            get;
            set;
        }

        /// <summary>
        /// Verifies if the current user has the given access for a target object in the model (dataflow, or data object).
        /// </summary>
        /// <param name="id">The Unique object identification in the IDMS Server</param>
        /// <param name="type">The ID of a model object type (data type, or data object type) stored in IDMS, or a class implementing the model object type interface as last string element</param>
        /// <param name="permission">The access right to check</param>
        /// <returns>True, if user permissions allow the desried access right</returns>
        bool HasPermission(string id, string type, int permission);

        /// <summary>
        /// Verifies if the current user has write access to the input dataflow object
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool HasWritePermission(string id);

        /// <summary>
        /// Verifies if the current user has write access to the flows current edit mode
        /// </summary>
        /// <returns></returns>
        bool HasWritePermission();

        /// <summary>
        /// Verifies if the current user has write access for creating new nodes
        /// </summary>
        /// <returns></returns>
        bool HasCreatePermission();

        /// <summary>
        /// Verifies if the current user has delete permissions for deleting nodes
        /// </summary>
        /// <returns></returns>
        bool HasDeletePermission();

        /// <summary>
        /// Verifies if the current user has permissions to expose or unexpose outputs
        /// </summary>
        /// <returns></returns>
        bool HasExposePermission();

        /// <summary>
        /// Verifies if the current user has expose permissions
        /// </summary>
        /// <returns></returns>
        bool HasExposePermission(string id);
    }
}
