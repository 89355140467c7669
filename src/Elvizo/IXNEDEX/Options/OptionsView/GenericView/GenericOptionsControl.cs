using System.Drawing;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Options.OptionsView.GenericView
{
    /// <summary>
    /// An options editor that is only a property grid; the grid's selected object is what it edits.
    /// </summary>
    public class GenericOptionsControl : UserControl
    {
        private readonly PropertyGrid genericGrid;

        public GenericOptionsControl()
        {
            genericGrid = new PropertyGrid();
            genericGrid.Dock = DockStyle.Fill;
            genericGrid.ToolbarVisible = false;
            genericGrid.PropertySort = PropertySort.NoSort;
            Controls.Add(genericGrid);
            Size = new Size(400, 300);
        }

        public PropertyGrid GenericGrid
        {
            get { return genericGrid; }
        }
    }
}
