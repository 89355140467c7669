/*
 * Adapts an SDK plug-in model to the designer's stage model so it can sit on a dataflow node. The
 * node handed to DataflowNode supplies the stage configuration, port list and painter. Port
 * metadata requests go to the plug-in when it implements IDynamicMetadata, and output ports may
 * get three string status fields appended. Initialize passes configuration, node and event
 * subscriptions to the plug-in before calling its own Initialize. The OnChannel and OnFieldChanged
 * methods relay stage events to whichever plug-in subscribed through SubscribeEvents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using log4net;
using Spring.Context;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.Dataflows.Events;
using Elvizo.IXNEDEX.Managers.Core;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.System;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Util;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Models;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Properties;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.ESDCommonUI;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters
{
   /// <summary>
   /// Abstract Stage Adapter that implements most functionality required of
   /// the <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageModel"/> interface.
   /// </summary>
   public abstract class PlugInModelStageAdapter : PlugInModelAdapter, IStageModel, IStringConfigurable, IStageEventSupplier
   {
      #region Private Members
      private static readonly ILog log = LogManager.GetLogger(typeof(PlugInModelStageAdapter));
      /// <summary>
      /// Names of the string fields AddStatusFields appends to output metadata; a field already on
      /// the port with one of these names is left as it is.
      /// </summary>
      private static readonly string STATUS = "Status";
      private static readonly string STATUS_CODE = "Status.Code";
      private static readonly string STATUS_DESCRIPTION = "Status.Description";

      /// <summary>
      /// Lists model type names that must not get status fields; while it is null, CanAddStatus
      /// returns false and no status fields are ever added.
      /// </summary>
      private StatusFieldManager statusFieldManager = null;
      /// <summary>
      /// Starts empty and takes the stage's configuration when a Stage node is assigned, or
      /// whatever is set through Configuration; Initialize hands it to IConfigurable plug-ins.
      /// </summary>
      private string configuration = string.Empty;
      /// <summary>
      /// Must be set before Initialize or any metadata request, because GetInputMetadata and
      /// GetOutputMetadata read its port arrays without a null check; Shutdown clears it.
      /// </summary>
      private IDataflowNode dataflowNode = null;
      #endregion

      #region Public Properties
      public StatusFieldManager StatusFieldManager
      {
         set { statusFieldManager = value; }
         get { return statusFieldManager; }
      }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageModel"/>
      /// </summary>
      public IDataflowNode DataflowNode
      {
         set
         {
            dataflowNode = value;

            // Only a Stage carries a configuration string; for any other node the previous
            // configuration is kept unchanged.
            if (dataflowNode is Stage)
            {
               Stage stage = (Stage)dataflowNode;
               this.configuration = stage.Configuration;
            }
         }
         get { return dataflowNode; }
      }

      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStringConfigurable"/>
      /// </summary>
      public string Configuration { get { return configuration; } set { configuration = value; } }
      #endregion

      #region Events
      /// <summary>
      /// <see cref="Elvizo.ESD.EnterpriseServer.PlugInSDK.Interfaces.System.IStageEventSupplier"/>
      /// </summary>
      public event PortChangedHandler ChannelConnected;
      /// <summary>
      /// <see cref="Elvizo.ESD.EnterpriseServer.PlugInSDK.Interfaces.System.IStageEventSupplier"/>
      /// </summary>
      public event PortChangedHandler ChannelDisconnected;
      /// <summary>
      /// <see cref="Elvizo.ESD.EnterpriseServer.PlugInSDK.Interfaces.System.IStageEventSupplier"/>
      /// </summary>
      public event EventHandler<FieldChangedEventArgs> FieldChanged;
      #endregion
      
      #region Constructors
      /// <summary>
      /// Constructor.  Takes a PlugIn model, dialog factory, and event mediator.
      /// </summary>
      /// <param name="plugInModel">PlugIn model</param>
      /// <param name="dialogFactory">editor dialog factory</param>
      /// <param name="eventMediator">event mediator</param>
      public PlugInModelStageAdapter(IPlugInModel plugInModel, CommonEditorDialogFactory dialogFactory, IEventMediator eventMediator) : base(plugInModel, dialogFactory, eventMediator)
      {
         // The logging handler is attached only if debug logging is on when the adapter is built,
         // so turning debug on later does not add it.
         if (log.IsDebugEnabled)
         {
            this.FieldChanged += new EventHandler<FieldChangedEventArgs>(LogDebugMsgOnFieldChanged);
         }
         // Only plug-ins derived from BaseModel can raise painter changes; other plug-ins never
         // reach PlugInModelStageAdapter_ChangePainter.
         BaseModel baseModel = plugInModel as BaseModel;
         if (baseModel != null)
         {
            baseModel.ChangePainterEventHander += new BaseModel.ChangePainterHandler(PlugInModelStageAdapter_ChangePainter);
         }
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// Marks the stage's status painter with the warning and error flags and announces the change
      /// through the event mediator; nothing is done unless the node is a Stage whose painter is a
      /// StatusPainter.
      /// </summary>
      public void PlugInModelStageAdapter_ChangePainter(bool isWarning, bool isError)
      {
         if (this.dataflowNode != null)
         {
            Stage stage = this.dataflowNode as Stage;
            if (stage != null)
            {
               StatusPainter statusPainter = stage.StagePainter as StatusPainter;
               if (statusPainter != null)
               {
                  statusPainter.Error = isError;
                  statusPainter.Warning = isWarning;

                  this.eventMediator.FireEvent(new StagePainterChangedEvent(this.dataflowNode));
               }
            }
         }
      
      }
      /// <summary>
      /// Debug message gets logged whenever FieldChanged event occurs.
      /// </summary>
      /// <param name="sender">The object where the event was fired.</param>
      /// <param name="e">An event argument containing pertinent data.</param>
      private void LogDebugMsgOnFieldChanged(object sender, FieldChangedEventArgs e)
      {
         // Logs only for nodes that carry a name; for other nodes the notification is dropped
         // silently.
         AbstractDataflowNode stage = this.dataflowNode as AbstractDataflowNode;
         if (stage != null)
         {
            log.DebugFormat("FieldChanged notification received by '{0}':\n{1}", stage.Name, e);
         }
      }

      /// <summary>
      /// Turns a port ID into its position in the port array, asks the plug-in for that port's
      /// metadata by position, and copies field types the user set on the port onto matching fields
      /// by name; returns null if the ID is not found or the plug-in returns null.
      /// </summary>
      private IList GetMetadata(IDynamicMetadata dynamicMetadata, string portID, IDataflowPort[] ports, bool isInput)
      {   
         IList metadata = null;
         int portNum = -1;

         // The loop does not stop at the first hit, so with duplicate IDs the last matching index
         // is used; for ports [A, B, A] and ID A, portNum is 2.
         for (int i = 0; i < ports.Length; i++)
         {
            if (ports[i].ID == portID)
            {
               portNum = i;
            }
         }
         if (portNum != -1)
         {
            IList retrievedPortMetadata = null;
            if (isInput)
            {
               retrievedPortMetadata = dynamicMetadata.GetInputMetadata(portNum);
            }
            else
            {
               retrievedPortMetadata = dynamicMetadata.GetOutputMetadata(portNum);
            }

            if (retrievedPortMetadata != null)
            {
               // Only a concrete Port exposes PortFields; for other port types no user types are
               // applied.
               Port port = ports[portNum] as Port;
               List<IField> userSpecifiedFieldsTypes = null;
               if (port != null)
               {
                  userSpecifiedFieldsTypes = port.PortFields.Cast<IField>().ToList();
               }

               List<IField> metadataWithUserTypes = new List<IField>();

               foreach (object retrievedField in retrievedPortMetadata) {
                  // Only SDK Field objects get the user type; other items pass through unchanged.
                  if (retrievedField is PlugInSDK.Base.Field) {
                     Field retrievedFieldFromRetrievedPortMetadata = retrievedField as Field;

                     if (userSpecifiedFieldsTypes != null && userSpecifiedFieldsTypes.Count > 0)
                     {
                        IField userSpecifiedField = userSpecifiedFieldsTypes.Find(delegate(IField aField)
                        {
                           return aField.Name == retrievedFieldFromRetrievedPortMetadata.Name;
                        }
                        );

                        if (userSpecifiedField != null)
                        {
                           // Changes the type on the field object the plug-in returned, so the
                           // plug-in's own field sees the user type too.
                           retrievedFieldFromRetrievedPortMetadata.FieldType = userSpecifiedField.FieldType;
                        }
                     }
                  }
               }

               if (metadataWithUserTypes.Count > 0)
               {
                  metadata = new FieldCollection(metadataWithUserTypes);
               }
               else
               {
                  // Wraps the plug-in's list, whose Field items now carry any user-set types.
                  metadata = new FieldCollection(retrievedPortMetadata);
               }

            }
         }

         return metadata;
      }

      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageModel"/>
      /// </summary>
      /// <param name="portID">ID of the input port.</param>
      /// <param name="currentFields">Fields currently on the port.</param>
      public IList GetInputMetadata(string portID, IList currentFields)
      {
         log.Debug("GetInputMetadata");
         // Falls back to the caller's current fields when the plug-in gives no dynamic metadata or
         // returns null for this port.
         IList result = currentFields;
         IDynamicMetadata dynamicMetadata = model as IDynamicMetadata;
         if (dynamicMetadata != null)
         {
            // Throws NullReferenceException if DataflowNode is unset and the plug-in implements
            // IDynamicMetadata.
            IList metadata = GetMetadata(dynamicMetadata, portID, dataflowNode.InputPorts, true);
            if (metadata != null)
            {
               result = metadata;
            }
         }
         return result;
      }

      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageModel"/>
      /// </summary>
      /// <param name="portID">ID of the output port.</param>
      /// <param name="currentFields">Fields currently on the port.</param>
      public IList GetOutputMetadata(string portID, IList currentFields)
      {
         log.Debug("GetOutputMetadata");
         // Status fields are added whether the result came from the plug-in or from currentFields,
         // but only for IDynamicMetadata plug-ins.
         IList result = currentFields;
         IDynamicMetadata dynamicMetadata = model as IDynamicMetadata;
         if (dynamicMetadata != null)
         {
            IList metadata = GetMetadata(dynamicMetadata, portID, dataflowNode.OutputPorts, false);
            if (metadata != null)
            {
               result = metadata;
            }
            // The check uses the plug-in's runtime type name; if that name is in the
            // StatusFieldManager, the port keeps only its own fields.
            if (CanAddStatus(model.GetType().Name))
            {
               AddStatusFields(ref result);
            }
         }
         return result;
      }

      #endregion

      #region IStageEventSupplier Implementation

      /// <summary>
      /// <see cref="Elvizo.ESD.EnterpriseServer.PlugInSDK.Interfaces.System.IStageEventSupplier"/>
      /// </summary>
      /// <param name="isInput">If port is input, true, otherwise false</param>
      /// <param name="portIndex">Relative port index.</param>
      public void OnChannelConnected(bool isInput, int portIndex)
      {
         // Copying the delegate first means a handler removed between the null check and the call
         // cannot cause a null call.
         PortChangedHandler handler = ChannelConnected;
         if (handler != null)
         {
            handler(isInput, portIndex);
         }
      }

      /// <summary>
      /// <see cref="Elvizo.ESD.EnterpriseServer.PlugInSDK.Interfaces.System.IStageEventSupplier"/>
      /// </summary>
      /// <param name="isInput">If port is input, true, otherwise false</param>
      /// <param name="portIndex">Relative port index.</param>
      public void OnChannelDisconnected(bool isInput, int portIndex)
      {
         PortChangedHandler handler = ChannelDisconnected;
         if (handler != null)
         {
            handler(isInput, portIndex);
         }
      }

      /// <summary>
      /// <see cref="Elvizo.ESD.EnterpriseServer.PlugInSDK.Interfaces.System.IStageEventSupplier"/>
      /// </summary>
      /// <param name="e"></param>
      public void OnFieldChanged(FieldChangedEventArgs e)
      {
         EventHandler<FieldChangedEventArgs> handler = FieldChanged;
         if (handler != null)
         {
            handler(this, e);
         }
      }
      #endregion

      #region IModel Methods

      /// <summary>
      /// <see cref="Elvizo.ESD.Managers.Models.IModel"/>
      /// </summary>
      public override void Initialize()
      {

         // View state shared with the plug-in context the plug-in receives.
         ViewStateImpl viewState = new ViewStateImpl(false, true);

         // Configuration, node and subscriptions below are set before model.Initialize, so the
         // plug-in already sees them when it initializes.
         IPlugInContext plugInContext = PlugInContextFactory.Create(this, viewState, editorFactory, eventMediator);

         // Initialize any configurables.
         IConfigurable configModel = model as IConfigurable;
         if (configModel != null)
         {
            configModel.Configuration = this.configuration;
         }

         // Initialize any stage compatibilities.
         IStageCompatibility stageCompatibilityModel = model as IStageCompatibility;
         if (stageCompatibilityModel != null)
         {
            stageCompatibilityModel.DataflowNode = dataflowNode;
         }

         // Initialize any stage event responders.
         IStageEventResponder responderModel = model as IStageEventResponder;
         if (responderModel != null)
         {
            // Lets the plug-in attach to ChannelConnected, ChannelDisconnected and FieldChanged on
            // this adapter.
            responderModel.SubscribeEvents(this);
         }

         // Get the stage.
         if (plugInContext != null)
         {
            Stage stage = dataflowNode as Stage;
            if (stage != null)
            {
               // Get the stage interface from the plugin context.
               IStage stageInterface = plugInContext.GetInterface<IStage>();
               if (stageInterface != null)
               {
                  // Gives the plug-in the stage's descriptor name; skipped if the node is not a
                  // Stage or the context has no IStage.
                  stageInterface.StageName = stage.DescriptorName;
               }
            }
         }

         // Initialize the PlugIn.
         model.Initialize(plugInContext);

         log.Debug("Initialized");
      }
      #endregion
      /// <summary>
      /// Takes the list by reference because a fixed-size or read-only list is swapped for a
      /// writable copy; a null list is left null.
      /// </summary>
      private void AddStatusFields(ref IList result)
      {
         if (result != null)
         {
            // For example, a three-field array becomes an ArrayList, which is not a
            // FieldCollection, so it takes the ContainField path below and ends with six fields.
            if (result.IsFixedSize || result.IsReadOnly)
            {
               log.Debug("Fields are fixed or read-only!");

               ArrayList list = new ArrayList();
               foreach (object item in result)
               {
                  list.Add(item);
               }

               result = list;
            }

            // A FieldCollection is searched by its own name lookup; any other list is scanned item
            // by item.
            FieldCollection fields = result as FieldCollection;
            if (fields != null)
            {
               if (fields.FindByName(STATUS) == null)
               {
                  fields.Add(CreateStringField(STATUS));
               }
               if (fields.FindByName(STATUS_CODE) == null)
               {
                  fields.Add(CreateStringField(STATUS_CODE));
               }
               if (fields.FindByName(STATUS_DESCRIPTION) == null)
               {
                  fields.Add(CreateStringField(STATUS_DESCRIPTION));
               }
            }
            else
            {
               if (!ContainField(result, STATUS))
               {
                  result.Add(CreateStringField(STATUS));
               }
               if (!ContainField(result, STATUS_CODE))
               {
                  result.Add(CreateStringField(STATUS_CODE));
               }
               if (!ContainField(result, STATUS_DESCRIPTION))
               {
                  result.Add(CreateStringField(STATUS_DESCRIPTION));
               }
            }
         }
      }
      /// <summary>
      /// Exact, case-sensitive name match; every item must be an IField or the foreach throws
      /// InvalidCastException.
      /// </summary>
      private bool ContainField(IList fieldList, string fieldName)
      {
         bool containField = false;
         foreach (IField field in fieldList)
         {
            if (fieldName.Equals(field.Name))
            {
               containField = true;
               break;
            }
         }
         return containField;
      }
      /// <summary>
      /// Builds a field named as given whose simple type is named "string".
      /// </summary>
      private IField CreateStringField(string name)
      {
         IField status = new Field(name);
         PlugInSDK.Base.SimpleFieldType statusType = new PlugInSDK.Base.SimpleFieldType();
         statusType.Name = "string";
         status.FieldType = statusType;
         return status;
      }
      private bool CanAddStatus(string item)
      {
         bool retVal = false;
         log.DebugFormat("Checking exclusions for: {0}", item);
         // With no manager set, the result stays false, so no model gets status fields.
         if (statusFieldManager != null)
         {
            retVal = !statusFieldManager.ContainsItem(item);
         }
         return retVal;
      }



      /// <summary>
      /// <see cref="Elvizo.ESD.Managers.Models.IModel"/>
      /// </summary>
      public override void Shutdown()
      {
         // Clears the manager and node after the base shutdown; after this the metadata methods
         // must not be called.
         base.Shutdown();
         statusFieldManager = null;
         dataflowNode = null;
      }
   }
}
