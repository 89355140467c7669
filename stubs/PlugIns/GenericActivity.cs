// Stand-in for the activity plug-ins that the server installs: the activity without settings, for the "default" and "error" items.
using System.Drawing;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.Utilities;

namespace Elvizo.IXNEDEX.PlugIns.Activities
{
    /// <summary>The model of an activity that has no settings.</summary>
    public class GenericActivityModel : BaseModel
    {
        public override object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>Tells that the activity has no settings.</summary>
    public class GenericActivityView : BaseView
    {
        private Label label;

        public override Control Control
        {
            get
            {
                if (label == null)
                {
                    label = new Label { Text = "This activity has no settings.", AutoSize = true };
                }
                return label;
            }
        }

        protected override void OnLoadFromModel()
        {
        }

        protected override void OnStoreToModel()
        {
        }

        protected override void OnDispose()
        {
            if (label != null)
            {
                label.Dispose();
                label = null;
            }
        }
    }

    /// <summary>A gear with the label "Activity"; the host labels default items by their type.</summary>
    public class GenericActivityLocalizer : BaseLocalizer
    {
        public override Image Image
        {
            get { return ImageManager.GetImage("gear.png"); }
        }

        public override string Label
        {
            get { return "Activity"; }
        }

        public override string Tooltip
        {
            get { return "An activity of the server"; }
        }
    }
}
