/*
 * Supplies the icon, label and tooltip for the database connections entry by overriding the base
 * localizer's properties, loading the image by file name and reading both texts from localized
 * resources.
 */
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using System.Windows.Forms;
using System.Drawing;
using Elvizo.IXNEDEX.Common.Applications.Management.Properties;
using Elvizo.IXNEDEX.Utilities;

namespace Elvizo.IXNEDEX.Common.Applications.Management.DBConnectionManager
{
    public class DBConnectionManagerLocalizer : BaseLocalizer
    {
        public override Image Image
        {
            // Fetched from the image manager on each read of this property; nothing is cached in
            // this class.
            get { return ImageManager.GetImage("data_connection.png"); }
        }

        public override string Label
        {
            get { return Properties.Resources.ConnectionsLabel; }
        }

        public override string Tooltip
        {
            get { return Properties.Resources.TooltipLabel; }
        }
    }
}
