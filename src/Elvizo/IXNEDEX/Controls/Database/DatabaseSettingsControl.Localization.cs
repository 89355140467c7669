/*
 * Supplies the column keys and two handlers for the dataflow options grid. Captions for its Name
 * and Value columns come from resources when the layout is built, and any committed cell edit
 * raises the control's content-changed notification.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.Controls.Database
{
    /// <summary>
    /// UserControl for various database settings.
    /// </summary>      
    public partial class DatabaseSettingsControl
    {        
        private void dataflowOptionsUltraGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            OnContentChanged();
        }

        private void dataflowOptionsUltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {            
            e.Layout.Bands[0].Columns[nameLabel].Header.Caption = Properties.Resources.StageOptionsNameLabel;                        
            e.Layout.Bands[0].Columns[valueLabel].Header.Caption = Properties.Resources.StageOptionsValueLabel;            
        }

        /// <summary>
        /// Used as keys both when the designer builds the grid band and data-source columns and
        /// when captions are set in the layout handler, so a rename must keep all of them in step.
        /// </summary>
        private const String nameLabel = "Name";
        private const String valueLabel = "Value";
    }
}
