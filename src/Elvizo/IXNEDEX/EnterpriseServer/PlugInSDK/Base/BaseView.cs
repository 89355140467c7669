/*
 * Base class for a plug-in view. It keeps the context and model and relays view-state and content
 * changes to the subclass. Initialize must run before LoadFromModel, because LoadFromModel replays
 * the current read-only state through OnReadOnlyChanged after the subclass has filled its
 * controls. Dispose, which Terminate also calls, removes the view-state handlers and then calls
 * OnDispose.
 */
using System;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>
    /// Base of a plug-in's view: keeps its context and model, and hands the changes of its view
    /// state and of its content on to the subclass.
    /// </summary>
    public abstract class BaseView : IPlugInView, IDisposable
    {
        /// <summary>
        /// Obtained from the context in Initialize. It is kept so the handlers can be removed again
        /// in Dispose.
        /// </summary>
        private IViewState viewState;

        public event EventHandler ContentChanged;

        public IPlugInContext Context { get; private set; }

        public IPlugInModel Model { get; private set; }

        public abstract Control Control { get; }

        public virtual string HelpTopic
        {
            get { return null; }
        }

        public void Initialize(IPlugInContext context)
        {
            Context = context;
            // With a null context, or a context that has no IViewState, the read-only and active
            // hooks are never called.
            viewState = context == null ? null : context.GetInterface<IViewState>();
            if (viewState != null)
            {
                viewState.ReadOnlyChanged += OnReadOnlyChanged;
                viewState.ActiveChanged += OnActiveChanged;
            }
        }

        public void LoadFromModel(IPlugInModel model)
        {
            Model = model;
            OnLoadFromModel();
            if (viewState != null)
            {
                // The read-only state is applied after the model is loaded, so freshly filled
                // controls take on the current state.
                OnReadOnlyChanged(viewState, EventArgs.Empty);
            }
        }

        public void StoreToModel()
        {
            OnStoreToModel();
        }

        public void Terminate()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (viewState != null)
            {
                viewState.ReadOnlyChanged -= OnReadOnlyChanged;
                viewState.ActiveChanged -= OnActiveChanged;
                // Clearing the field makes a second Dispose skip removing the handlers, but
                // OnDispose still runs each time.
                viewState = null;
            }
            OnDispose();
        }

        protected abstract void OnLoadFromModel();

        protected abstract void OnStoreToModel();

        protected virtual void OnReadOnlyChanged(object sender, EventArgs e)
        {
        }

        protected virtual void OnActiveChanged(object sender, EventArgs e)
        {
        }

        protected virtual void OnDispose()
        {
        }

        /// <summary>Raises ContentChanged; the subclass hands its control's changes on with it.</summary>
        protected void OnContentChanged(object sender, EventArgs e)
        {
            // The view itself is always the sender, whatever control sent the change.
            if (ContentChanged != null)
            {
                ContentChanged(this, e);
            }
        }
    }
}
