using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
    /// <summary>
    /// The flow window that was activated last, of either kind: the MDI parent loses its active
    /// child while a dialog is shown under Mono, and the File commands act on this window then.
    /// </summary>
    public static class FlowWindows
    {
        private static Form lastActive;

        public static Form Active(Form parent)
        {
            Form active = parent == null ? null : parent.ActiveMdiChild;
            return active ?? (lastActive != null && !lastActive.IsDisposed ? lastActive : null);
        }

        /// <summary>Keeps the window as the last active one while it is open.</summary>
        public static void Track(Form window)
        {
            lastActive = window;
            window.Activated += (sender, e) => lastActive = window;
            window.FormClosed += (sender, e) =>
            {
                if (lastActive == window)
                {
                    lastActive = null;
                }
            };
        }
    }
}
