/*
 * Supplies the delimiter plug-in's display image, label and tooltip: a blank image plus the
 * file-configuration label and tooltip text from resources.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using Elvizo.IXNEDEX.Common.Applications.Management.Properties;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.Utilities;


namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Delimiter
{
    [ExcludeFromCodeCoverage]
    public class DelimiterLocalizer : BaseLocalizer
    {
        #region  Public Instance Properties
        public override Image Image
        {
            get
            {
                // Looked up through ImageManager by file name on each read.
                return ImageManager.GetImage("blank.png");
            }
        }

        public override string Label
        {
            get
            {
                return Resources.FileConfigLabel;
            }
        }

        public override string Tooltip
        {
            get
            {
                return Resources.FileConfigTooltip;
            }
        }
        #endregion
    }
}
