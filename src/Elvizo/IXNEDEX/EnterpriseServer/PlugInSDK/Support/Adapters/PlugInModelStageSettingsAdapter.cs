/*
 * Extends the stage adapter for plug-ins that implement IStageSettings. The Settings string goes
 * straight through to the plug-in. The constructor sets the same runtime defaults as the options
 * adapter: one runtime instance, not distributed, a batch size of 10000 and no group field. It
 * rejects any model that has no settings support.
 */
using System;
using log4net;
using Spring.Context;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Models;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Properties;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Util;
using Elvizo.IXNEDEX.Managers.Core;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.ESDCommonUI;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters
{
   /// <summary>
   /// Stage settings adapter having all functionality required
   /// by the <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageSettingsModel"/> interface.
   /// </summary>
   public class PlugInModelStageSettingsAdapter : PlugInModelStageAdapter, IStageSettingsModel
   {
      #region Protected Members
      /// <summary>
      /// The plug-in model viewed as IStageSettings; never null after construction and set to null
      /// by Shutdown.
      /// </summary>
      protected IStageSettings settingsModel = null;
      #endregion

      #region Public Properties
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageSettingsModel"/>
      /// </summary>
      public string Settings
      {
         // Reads the plug-in's settings directly, with no copy kept here; after Shutdown this
         // throws NullReferenceException.
         get
         {
            return settingsModel.Settings;
         }
         set
         {
            settingsModel.Settings = value;
         }
      }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageSettingsModel"/>
      /// </summary>
      public int NumberOfRuntimeInstances { get; set; }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageSettingsModel"/>
      /// </summary>
      public bool IsDistributable { get; set; }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageSettingsModel"/>
      /// </summary>
      public bool Distributed { get; set; }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageSettingsModel"/>
      /// </summary>
      public int BatchSize { get; set; }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageSettingsModel"/>
      /// </summary>
      public string GroupFieldName { get; set; }
      #endregion

      #region Constructors
      /// <summary>
      /// Constructor.  Takes a PlugIn model, dialog factory, and event mediator.
      /// </summary>
      /// <param name="plugInModel">PlugIn model</param>
      /// <param name="dialogFactory">editor dialog factory</param>
      /// <param name="eventMediator">event mediator</param>
      public PlugInModelStageSettingsAdapter(IPlugInModel plugInModel, CommonEditorDialogFactory dialogFactory, IEventMediator eventMediator) : base(plugInModel, dialogFactory, eventMediator)
      {
         this.NumberOfRuntimeInstances = 1;
         this.IsDistributable = false;
         this.Distributed = false;
         this.BatchSize = 10000;
         this.GroupFieldName = null;

         this.settingsModel = plugInModel as IStageSettings;

         // Throws ArgumentException, so a settings adapter can only exist for a plug-in that
         // supports settings.
         if (settingsModel == null)
         {
            throw new ArgumentException(Support.Properties.Resources.StageSettingErrMsg);
         }
      }
      #endregion

      public override void Shutdown()
      {
         // Runs the base shutdown first, which releases the node and status manager, then drops
         // the settings reference.
         base.Shutdown();
         this.settingsModel = null;
      }

   }
}
