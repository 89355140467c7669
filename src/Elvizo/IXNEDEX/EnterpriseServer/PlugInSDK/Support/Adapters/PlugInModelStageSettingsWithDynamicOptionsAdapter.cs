/*
 * Adds dynamic options to the stage settings adapter, for models that also implement
 * IDynamicOptions. Each get copies the model's current dynamic options into a new collection, so
 * callers edit a copy rather than the model's own one. The setter only stores locally and sends
 * nothing to the model.
 */
using System.Windows.Forms;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.ESDCommonUI;
using Elvizo.ESDMessageBox;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.BackwardCompatibility;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.System;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters
{
    class PlugInModelStageSettingsWithDynamicOptionsAdapter : PlugInModelStageSettingsAdapter, IDynamicOptions
    {
        private IDynamicOptions dynamicOptions;
        public PlugInModelStageSettingsWithDynamicOptionsAdapter(IPlugInModel plugInModel, CommonEditorDialogFactory dialogFactory, IEventMediator eventMediator)
            : base(plugInModel, dialogFactory, eventMediator)
        {
            // PlugInModelStageBuilder only picks this adapter when the plug-in object implements
            // IDynamicOptions.
            dynamicOptions = this.settingsModel as IDynamicOptions;
        }

        System.Collections.Specialized.NameValueCollection options;
        #region IDynamicOptions Members

        public System.Collections.Specialized.NameValueCollection DynamicOptions
        {
            get
            {
                // When the model returns null, the last collection held in options is returned
                // unchanged.
                if (dynamicOptions.DynamicOptions != null)
                {
                    options = new System.Collections.Specialized.NameValueCollection(dynamicOptions.DynamicOptions);
                }
                return options;
            }
            set
            {
                // The stored value lasts only until the next get that finds non-null model options
                // and replaces it.
                options = value;
            }
        }

        #endregion
    }
}
