// Stand-in for the activity plug-ins that the server installs: the activity that runs a job, with the job's options.
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Utilities;

namespace Elvizo.IXNEDEX.PlugIns.Activities
{
    /// <summary>
    /// The job's options as the host gives them; the settings text holds them, so that a saved
    /// flow gives them back.
    /// </summary>
    public class JobActivityModel : BaseModel, IActivityOptions, IActivitySettings, IActivityVariableAware
    {
        public Hashtable Options { get; set; }

        /// <summary>The names of the activity's variables, which the job's options may name.</summary>
        public GetVariables Variables { get; set; }

        /// <summary>The options as &lt;options&gt;&lt;option name value /&gt;&lt;/options&gt;; null without options.</summary>
        public string Settings
        {
            get
            {
                if (Options == null)
                {
                    return null;
                }
                return new XElement("options",
                    from DictionaryEntry entry in Options
                    where entry.Value != null
                    select new XElement("option",
                        new XAttribute("name", entry.Key.ToString()),
                        new XAttribute("value", System.Convert.ToString(entry.Value, CultureInfo.InvariantCulture)))).ToString(SaveOptions.DisableFormatting);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Options = null;
                    return;
                }
                Hashtable options = new Hashtable();
                foreach (XElement option in XElement.Parse(value).Elements("option"))
                {
                    options[(string)option.Attribute("name")] = (string)option.Attribute("value");
                }
                Options = options;
            }
        }

        public override object Clone()
        {
            JobActivityModel clone = (JobActivityModel)MemberwiseClone();
            clone.Options = Options == null ? null : (Hashtable)Options.Clone();
            return clone;
        }
    }

    /// <summary>
    /// Gives no control of its own: the host then shows its options grid, which loads and stores
    /// the job's options (ActivityWrapperControl.LoadOptions and SaveOptions).
    /// </summary>
    public class JobActivityView : BaseView
    {
        public override Control Control
        {
            get { return null; }
        }

        protected override void OnLoadFromModel()
        {
        }

        protected override void OnStoreToModel()
        {
        }
    }

    /// <summary>A gear with the label "Run Job"; the host labels job items by their activity's name.</summary>
    public class JobActivityLocalizer : BaseLocalizer
    {
        public override Image Image
        {
            get { return ImageManager.GetImage("gear.png"); }
        }

        public override string Label
        {
            get { return "Run Job"; }
        }

        public override string Tooltip
        {
            get { return "Runs a job of the server"; }
        }
    }
}
