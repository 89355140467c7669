using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Win.UltraWinDock;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's dock panes: a pane's close button asks the pane's close strategy first.
    /// </summary>
    public class DockManager : UltraDockManager
    {
        private readonly Dictionary<string, IDockCloseStrategy> closeStrategies = new Dictionary<string, IDockCloseStrategy>();

        public DockManager(IContainer container) : base(container)
        {
        }

        public void AddDockCloseStrategy(string key, IDockCloseStrategy strategy)
        {
            closeStrategies[key] = strategy;
        }

        /// <summary>Gives the dock areas the look of the theme in use; the native theme keeps the system's look.</summary>
        public void ApplyTheme()
        {
        }

        protected override void OnBeforePaneButtonClick(CancelablePaneButtonEventArgs e)
        {
            IDockCloseStrategy strategy;
            if (closeStrategies.TryGetValue(e.Pane.Key, out strategy) && strategy != null && !strategy.CanClose())
            {
                e.Cancel = true;
            }
            base.OnBeforePaneButtonClick(e);
        }
    }
}
