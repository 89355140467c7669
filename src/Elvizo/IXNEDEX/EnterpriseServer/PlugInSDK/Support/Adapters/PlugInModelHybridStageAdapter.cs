/*
 * Extends the stage options adapter with read and write access to a settings string, for plug-in
 * models that carry both options and settings. The base constructor runs first, then the model
 * must also implement IStageSettings, otherwise construction fails with an ArgumentException
 * carrying a resource message. Settings has no storage of its own: every read and write goes
 * straight to the plug-in model.
 */
using System;

using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.ESDCommonUI;
using Elvizo.ESDMessageBox;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.BackwardCompatibility;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Util;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using Elvizo.IXNEDEX.Support.StatusMessages;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.System;
using Elvizo.IXNEDEX.BusinessLogicLayer.Managers.Binder;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Properties;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters
{
    /// <summary>
    /// This adapter class acts as a stage model for a service View
    /// to communicate with a service Model
    /// </summary>
    public class PlugInModelHybridStageAdapter : PlugInModelStageOptionsAdapter, IStageSettingsModel
    {
        /// <summary>
        /// The wrapped plug-in model seen through its IStageSettings interface.
        /// </summary>
        private IStageSettings settingsModel;

        public PlugInModelHybridStageAdapter(IPlugInModel plugInModel, CommonEditorDialogFactory dialogFactory, IEventMediator eventMediator) 
            : base(plugInModel, dialogFactory, eventMediator)
        {
            // A model without IStageSettings gives null here and is rejected just below.
            settingsModel = plugInModel as IStageSettings;

            if (settingsModel == null)
            {
                throw new ArgumentException(Resources.StageSettingErrMsg);
            }

            this.eventMediator = eventMediator;
        }

        #region IStageSettingsModel Members

        /// <summary>
        /// A value written here is held by the plug-in model, so the model sees it at once without
        /// any separate save step.
        /// </summary>
        public string Settings
        {
            get
            {
                return this.settingsModel.Settings;
            }
            set
            {
                this.settingsModel.Settings = value;
            }
        }

        #endregion
    }
}
