using System;
using System.Collections;
using System.Windows.Forms;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.BusinessLogicLayer.Managers.Binder;

using Elvizo.IXNEDEX.Support.StatusMessages;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.System;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.BackwardCompatibility;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Util;
using Elvizo.ESDMessageBox;
using Elvizo.IXNEDEX.Options.OptionsView;
namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters
{
    /// <summary>
    /// This adapter class acts as an Options model for a service View
    /// to communicate with a service Options Model
    /// </summary>
    public class PlugInModelOptionsAdapter : PlugInModelAdapter, IOptionModel
    {
        private Schema inputSchema;

        /// <summary>
        /// The base constructor checks for null first. The model must also implement IStageOptions,
        /// or ArgumentException is thrown.
        /// </summary>
        public PlugInModelOptionsAdapter(IPlugInModel plugInModel, CommonEditorDialogFactory dialogFactory, IEventMediator eventMediator)
            : base(plugInModel, dialogFactory, eventMediator)
        {
            if (!(plugInModel is IStageOptions))
            {
                throw new ArgumentException(Properties.Resources.StageOptionErrMsg);
            }

            // The adapter keeps this one table for its whole life. Edits made to it are pushed
            // back to the model by OnOptionValuesChanged.
            this.optionValues = new EventHashtable();
            this.optionValues.DictionaryChanged += new EventHandler(OnOptionValuesChanged);
        }
        protected EventHashtable optionValues;

        #region IOptionModel Members
        /// <summary>
        /// Gets/sets the values for a (service/stage/database) endpoint options. The key is the mfield name
        /// passed to plugin and the value is the value entered/selected by the user.
        /// </summary>
        public Hashtable OptionValues
        {
            // Every read rebuilds the table from the model's current options. While the flag is
            // false, change events raised during the refill do not write a partial copy back. If
            // reading the options throws, the flag stays false and later edits are not pushed.
            get
            {
                // to avoid recursion when reading options
                this.updateOptions = false;
                
                // store the option value                
                this.optionValues.Clear();

                IStageOptions optModel = this.model as IStageOptions;
                if (optModel != null)
                {
                    if (optModel.Options != null)
                    {
                        // A key with several values reads as one comma-joined string. For example,
                        // "a" with "1" and "2" becomes "1,2".
                        foreach (string key in optModel.Options)
                        {
                            optionValues.Add(key, optModel.Options[key]);
                        }
                    }
                }

                this.updateOptions = true;

                // Returns the adapter's own table rather than a copy.
                return optionValues;
            }
            // value must not be null. Entries are copied in with updates enabled, so changes
            // raised here reach the model.
            set
            {
                this.optionValues.Clear();
                foreach (DictionaryEntry entry in value)
                {
                    this.optionValues.Add(entry.Key, entry.Value);
                }
            }
        }

        private bool updateOptions = true;
        /// <summary>
        /// Gets/sets the fields for a (service/stage/database) endpoint
        /// </summary>
        public FieldDefinitionCollection OptionMetadata
        {
            // Null when the model does not implement IOptionsSchemaCompatibility. In that case the
            // setter does nothing.
            get
            {
                FieldDefinitionCollection fields = null;

                if (this.model is IOptionsSchemaCompatibility)
                {
                    fields = (this.model as IOptionsSchemaCompatibility).OptionsSchema;
                }

                return fields;
            }
            set
            {
                if (this.model is IOptionsSchemaCompatibility)
                {
                    (this.model as IOptionsSchemaCompatibility).OptionsSchema = value;
                }
            }
        }

        /// <summary>
        /// Gets the Input Schema for an endpoint
        /// </summary>
        public Schema InputSchema
        {
            get
            {
                return inputSchema;
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Updates the stage's options when changes are made in the param view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOptionValuesChanged(object sender, EventArgs e)
        {
            // Builds a new collection and replaces the model's Options rather than editing it in
            // place. Keys or values that are not strings become null, so an int value 5 is stored
            // as null.
            IStageOptions stageOptions = this.model as IStageOptions;
            if (updateOptions && stageOptions != null)
            {

                System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();
                foreach(DictionaryEntry entry in this.optionValues)
                {
                    nvc.Add(entry.Key as string, entry.Value as string);
                } 
                
                stageOptions.Options = nvc;
            }
        }

        #endregion Private Members
    }
}
