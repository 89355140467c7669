/*
 * Extends the stage adapter for plug-ins that implement IStageOptions and exposes their options as
 * a Hashtable. The options table is refilled from the plug-in's Options on every read. Each change
 * to the table rebuilds a NameValueCollection and writes it back to the plug-in. The updateOptions
 * flag stops the refill from writing back into the plug-in while the table is being rebuilt.
 */
using log4net;
using System;
using System.Collections;
using System.Collections.Specialized;
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.System;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Models;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Properties;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Util;
using Elvizo.IXNEDEX.Managers.Core;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Options.OptionsView;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.ESDCommonUI;
using Spring.Context;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters
{
   /// <summary>
   /// Stage options adapter having all functionality required
   /// by the <see cref="IStageOptionsModel"/> interface.
   /// </summary>
   public class PlugInModelStageOptionsAdapter : PlugInModelStageAdapter, IStageOptionsModel, IOptionModel
   {
      #region Private Members
      /// <summary>
      /// True except during the OptionValues getter, where it stops OnOptionValuesChanged from
      /// writing the half-rebuilt table back to the plug-in.
      /// </summary>
      private bool updateOptions = true;
      /// <summary>
      /// The plug-in model viewed as IStageOptions; the constructor ensures it is never null.
      /// </summary>
      private IStageOptions stageOptions = null;
      private Schema inputSchema = null;
      /// <summary>
      /// One shared table; every read of OptionValues clears and refills this same instance, so
      /// callers holding it see it change.
      /// </summary>
      private EventHashtable optionValues = null;
      #endregion

      #region Public Properties
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageOptionsModel"/>
      /// </summary>
      public Hashtable InitialOptionValues
      {
         get;
         set;
      }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageOptionsModel"/>
      /// </summary>
      public bool IsGlobalOptionsOverriden
      {
         get;
         set;
      }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageOptionsModel"/>
      /// </summary>
      public int NumberOfRuntimeInstances { get; set; }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageOptionsModel"/>
      /// </summary>
      public bool IsDistributable { get; set; }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageOptionsModel"/>
      /// </summary>
      public bool Distributed { get; set; }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageOptionsModel"/>
      /// </summary>
      public int BatchSize { get; set; }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageOptionsModel"/>
      /// </summary>
      public string GroupFieldName { get; set; }
      #endregion
      #region Options
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageOptionsModel"/>
      /// </summary>
      public Hashtable OptionValues
      {
         get
         {
            // Any DictionaryChanged raised by the Clear and Add calls below is ignored while the
            // flag is false, so the plug-in's Options are not overwritten mid-refresh.
            updateOptions = false;
            optionValues.Clear();

            if (stageOptions.Options != null)
            {
               foreach (string s in stageOptions.Options)
               {
                  optionValues.Add(s, stageOptions.Options[s]);
               }
            }
            updateOptions = true;
            return optionValues;
         }
         // The flag stays true here, so each change to the table can push the current contents
         // back to the plug-in.
         set
         {
            optionValues.Clear();
            foreach (DictionaryEntry objValue in value)
            {
               optionValues.Add(objValue.Key, objValue.Value);
            }
         }
      }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageOptionsModel"/>
      /// </summary>
      public FieldDefinitionCollection OptionMetadata
      {
         get
         {
            FieldDefinitionCollection fieldCollection = null;

            // Metadata is read only when the options object supports an options schema; otherwise
            // null is returned.
            if (stageOptions is IOptionsSchemaCompatibility)
            {
               IOptionsSchemaCompatibility osc = model as IOptionsSchemaCompatibility;

               if (osc != null)
               {
                  fieldCollection = osc.OptionsSchema;
               }
            }
            return fieldCollection;
         }
         set
         {
            // For options without schema support the value is ignored.
            if (stageOptions is IOptionsSchemaCompatibility)
            {
               ((IOptionsSchemaCompatibility)stageOptions).OptionsSchema = value;
            }
         }
      }
      /// <summary>
      /// <see cref="Elvizo.ESD.Dataflows.Stages.Models.IStageOptionsModel"/>
      /// </summary>
      public Schema InputSchema
      {
         get
         {
            return inputSchema;
         }
      }
      #endregion
      #region Constructors
      /// <summary>
      /// Constructor.  Takes a PlugIn model, dialog factory, and event mediator.
      /// </summary>
      /// <param name="plugInModel">PlugIn model</param>
      /// <param name="dialogFactory">editor dialog factory</param>
      /// <param name="eventMediator">event mediator</param>
      public PlugInModelStageOptionsAdapter(IPlugInModel plugInModel, CommonEditorDialogFactory dialogFactory, IEventMediator eventMediator) : base(plugInModel, dialogFactory, eventMediator)
      {
         this.IsGlobalOptionsOverriden = false;
         this.InitialOptionValues = null;
         this.NumberOfRuntimeInstances = 1;
         this.Distributed = false;
         this.IsDistributable = false;
         // Defaults shared with the settings adapter: one runtime instance, not distributed, batch
         // size 10000, no group field.
         this.BatchSize = 10000;
         this.GroupFieldName = null;

         this.stageOptions = plugInModel as IStageOptions;

         // Check for IStageOptions support.
         if (stageOptions == null)
         {
            // Rejects plug-ins without option support before the change handler is attached.
            throw new ArgumentException(Support.Properties.Resources.StageOptionErrMsg);
         }

         this.InitialOptionValues = new Hashtable();
         this.optionValues = new EventHashtable();
         optionValues.DictionaryChanged += new EventHandler(OnOptionValuesChanged);
      }
      #endregion

      #region IOptionModel Event Handlers
      /// <summary>
      /// Replaces the plug-in's Options with string pairs from the table; for {a:"1", b:2, c:null}
      /// only a=1 is sent, because non-string keys or values and null values are skipped.
      /// </summary>
      private void OnOptionValuesChanged(object sender, EventArgs e)
      {
         if (updateOptions)
         {
            NameValueCollection opts = new NameValueCollection();
            foreach (DictionaryEntry pair in optionValues)
            {
               string key = pair.Key as string;
               if (pair.Value != null)
               {
                  string val = pair.Value as string;

                  if (key != null && val != null)
                  {
                     opts.Add(key, val);
                  }
               }
            }
            stageOptions.Options = opts;
         }
      }
      #endregion
   }
}
