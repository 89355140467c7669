using System.Drawing;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>
    /// Base of a plug-in's localizer: its image and texts, in no folder of its own.
    /// </summary>
    public abstract class BaseLocalizer : IPlugInLocalizer
    {
        public abstract Image Image { get; }

        public abstract string Label { get; }

        public abstract string Tooltip { get; }

        public virtual string Folder
        {
            get { return null; }
        }

        public virtual Image FolderImage
        {
            get { return null; }
        }

        public void Initialize(IPlugInModel model, IPlugInContext context)
        {
        }

        public void Terminate()
        {
        }
    }
}
