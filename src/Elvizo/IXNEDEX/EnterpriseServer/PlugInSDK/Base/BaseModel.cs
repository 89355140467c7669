using System;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.Security;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>
    /// Base of a plug-in's model: keeps the context it is initialised with and answers the
    /// permission checks from its Permission; a model without one isn't restricted.
    /// </summary>
    public abstract class BaseModel : IPlugInModel, ICloneable, IContextProvider
    {
        /// <summary>Asks the host to mark the stage's painter with a warning or an error.</summary>
        public delegate void ChangePainterHandler(bool isWarning, bool isError);

        public event ChangePainterHandler ChangePainterEventHander;

        public IPlugInContext Context { get; set; }

        public Permission Permission { get; set; }

        public void Initialize(IPlugInContext context)
        {
            Context = context;
            OnInitialize();
        }

        public void Terminate()
        {
            OnTerminate();
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnTerminate()
        {
        }

        public abstract object Clone();

        public bool HasCreatePermission()
        {
            return Permission == null || Permission.Create;
        }

        public bool HasReadPermission(string name)
        {
            return Permission == null || Permission.Read;
        }

        public bool HasWritePermission(string name)
        {
            return Permission == null || Permission.Write;
        }

        public bool HasDeletePermission(string name)
        {
            return Permission == null || Permission.Delete;
        }
    }
}
