/*
 * Holds a plug-in view's state: IsNew and Valid are fixed by the constructor, while IsReadOnly and
 * IsActive can change and raise an event on every change.
 */
namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    using System;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

    /// <summary>
    /// The state of a plug-in's view; a change of read-only or active is raised to the view.
    /// </summary>
    public class ViewStateImpl : IViewState
    {
        private bool isReadOnly;
        private bool isActive;

        public ViewStateImpl(bool isNew, bool valid)
        {
            IsNew = isNew;
            Valid = valid;
        }

        public event EventHandler ReadOnlyChanged;

        public event EventHandler ActiveChanged;

        /// <summary>
        /// Set only in the constructor, so IsNew and Valid never change afterwards.
        /// </summary>
        public bool IsNew { get; private set; }

        public bool Valid { get; private set; }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;
                // Raised on every set, even when the value stays the same, so listeners may run
                // again with an unchanged state.
                ReadOnlyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                ActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
