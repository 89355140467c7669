/*
 * Hosts several option pages in one tabbed control and passes load and save calls on to each of
 * them. Every option object that is also a Control gets its own tab, titled by its Text, and the
 * tab area is sized to fit the largest page. Options that are not controls get no tab but are
 * still loaded and saved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Options
{
    public partial class ApplicationOptionsControl : UserControl, IToolOptions
    {
        private readonly IToolOptions[] toolOptions;

        public ApplicationOptionsControl(params IToolOptions[] options)
        {
            InitializeComponent();

            // An empty array is accepted and produces no tabs; only a null array is rejected.
            if(options == null)
            {
                throw new ArgumentNullException("options");
            }

            toolOptions = options;
            InitTabs();
        }

        #region Implementation of IToolOptions

        public string Title { get { return string.Empty; }}

        public void SaveOptions()
        {
            foreach (var option in toolOptions)
            {
                // Null entries are skipped here, and also in InitTabs, where a null entry cast
                // with as Control is null.
                if(option != null) option.SaveOptions();
            }
        }

        public void LoadOptions()
        {
            foreach (var option in toolOptions)
            {
                if (option != null) option.LoadOptions();
            }
        }

        #endregion
        
        private void InitTabs()
        {
            var tabSize = new Size(0, 0);
            ultraTabControl.BeginUpdate();
            // Docking is turned off so that the explicit Size set below takes effect before the
            // control is docked back to Fill.
            ultraTabControl.Dock = DockStyle.None;

            foreach (var options in toolOptions)
            {
                var control = options as Control;

                if (control != null)
                {
                    var tab = ultraTabControl.Tabs.Add(control.Text, control.Text);

                    if (tabSize.Width < control.Width) tabSize.Width = control.Width;
                    if (tabSize.Height < control.Height) tabSize.Height = control.Height;

                    tab.TabPage.Controls.Add(control);
                    control.Dock = DockStyle.Fill;
                }
            }

            ultraTabControl.Size = tabSize;
            // Width and height are maximised separately, so pages of 412x113 and 300x150 give
            // 412x150, which becomes 462x180 with this margin and replaces the designer's minimum
            // size.
            ultraTabControl.Size += new Size(50, 30);
            MinimumSize = ultraTabControl.Size;
            ultraTabControl.Dock = DockStyle.Fill;
            ultraTabControl.EndUpdate();
        }

    }
}
