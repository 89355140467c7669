/*
 * Default plug-in model that keeps stage settings, option values and an options schema in plain
 * fields. It implements both IStageSettings and IStageOptions, so PlugInModelStageBuilder wraps it
 * in the hybrid stage adapter. Initialize records the context and fetches a plug-in log, and
 * DebugLog writes only when that log is present, so messages sent before Initialize are dropped.
 * Clone copies only settings and options. Port metadata is read from the dataflow node, and only
 * when that node is a subflow Stage.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.System;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.Options.OptionsView;
using System.Xml.Schema;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Core.ExtensionMethods;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.BackwardCompatibility
{
    /// <summary>
    /// A default implementation of IPlugInModel
    /// </summary>
    public class DefaultStageModel : IPlugInModel, ICloneable, IStageCompatibility, IOptionsSchemaCompatibility, IDynamicMetadata, IStageOptions, IStageSettings
    {
        private string settings = string.Empty;
        private NameValueCollection options = new NameValueCollection();
        private FieldDefinitionCollection optionsSchema = new FieldDefinitionCollection();
        private IDataflowNode dataflowNode;
        private IPlugInLog log;

        #region IPlugInModel Members

        public IPlugInContext Context { get; set; }

        public void Initialize(IPlugInContext context)
        {
            Context = context;
            // DebugLog checks this field for null, so Terminate or any call made before Initialize
            // logs nothing.
            log = context.GetInterface<IPlugInLog>();

            DebugLog("Initialized");
        }
        public void Terminate()
        {
            DebugLog("Terminate");
        }

        #endregion IPlugInModel Members

        #region ICloneable Members

        public object Clone()
        {
            // The clone starts with an empty options schema and a null dataflow node, context and
            // log; only the next two fields are copied.
            DefaultStageModel clone = new DefaultStageModel();
            clone.settings = this.settings;
            // Options are copied into a new collection, so changing the clone's values leaves the
            // original untouched; a null collection stays null.
            clone.options = this.options == null ? null : new NameValueCollection(this.options);
            return clone;
        }

        #endregion ICloneable Members

        #region IStageCompatibility Members

        public IDataflowNode DataflowNode
        {
            get { return dataflowNode; }
            set { dataflowNode = value; }
        }

        #endregion IStageCompatibility Members

        #region IDynamicMetadata Members

        /// <summary>
        /// portIndex picks one port of the dataflow node; the result is null unless the node is a
        /// subflow Stage.
        /// </summary>
        public System.Collections.IList GetInputMetadata(int portIndex)
        {
            return GetMetadata(portIndex, true);
        }

        public System.Collections.IList GetOutputMetadata(int portIndex)
        {
            return GetMetadata(portIndex, false);
        }

        private System.Collections.IList GetMetadata(int portIndex, bool isInput)
        {
            System.Collections.IList metadata = null;
            var stage = this.dataflowNode as Stage;
            // Any other node, a Stage that is not a subflow, or no node at all leaves metadata
            // null.
            if (stage != null && stage.StageMetadata.IsSubflow)
            {
                AbstractDataflowNode node = stage;
                if (isInput)
                {
                    // ArrayList copies the port's field list, so a caller changing the result does
                    // not change the port.
                    metadata = new System.Collections.ArrayList((node.InputPorts[portIndex] as Port).PortFields);
                }
                else
                {
                    metadata = new System.Collections.ArrayList((node.OutputPorts[portIndex] as Port).PortFields);
                }
            }
            return metadata;
        }

        #endregion IDynamicMetadata Members

        #region Private Members

        private void DebugLog(string s)
        {
            if (log != null)
            {
                log.Debug(s);
            }
        }

        #endregion Private Members

        #region IStageOptions Members

        /// <summary>
        /// Accepts null; Clone copes with that case.
        /// </summary>
        public NameValueCollection Options
        {
            get { return this.options;  }
            set { this.options = value; }
        }

        #endregion

        #region IStageSettings Members

        public string Settings
        {
            get { return this.settings; }
            set { this.settings = value; }
        }

        #endregion

        #region IOptionsSchemaCompatibility Members

        public FieldDefinitionCollection OptionsSchema
        {
            get { return this.optionsSchema; }
            set { this.optionsSchema = value; }
        }
        #endregion
    }
}
