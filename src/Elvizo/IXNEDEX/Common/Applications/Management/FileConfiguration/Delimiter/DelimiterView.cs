using System;
using System.Windows.Forms;

using Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;


namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Delimiter
{
    /// <summary>
    /// View that hosts a SeparatorsListControl for whichever ISeparatorProvider model it is given,
    /// so the same view serves every separator kind.
    /// </summary>
    public class DelimiterView : BaseView
    {
        private SeparatorsListControl separatorListControl;

        #region Constructors
        public DelimiterView()
        {
            separatorListControl = new SeparatorsListControl();
            // Forwarding ContentChanged lets the base view learn that the control changed the
            // model.
            separatorListControl.ContentChanged += new EventHandler(OnContentChanged);
        }
        #endregion Constructors

        #region  BaseView Instance Properties
        public override Control Control
        {
            get
            {
                return separatorListControl;
            }
        }

        public override string HelpTopic => "Delimiter_Information.html";
        #endregion BaseView Instance Properties

        #region BaseView Overrides
        /// <summary>
        /// OnLoadFromModel() is where the view should update its visual state to reflect the data in the model.
        /// </summary>
        protected override void OnLoadFromModel()
        {
            // The order matters: Model must be set before PopulateSeparatorList reads it.
            // Initialize then creates the dialogs; if Context is null, it builds a local context.
            separatorListControl.Model = Model as ISeparatorProvider;
            separatorListControl.PopulateSeparatorList();
            separatorListControl.Initialize(Context);
        }

        /// <summary>
        /// OnStoreToModel() is where the view should read any changed data from its controls and save these changes to the model.
        /// </summary>
        protected override void OnStoreToModel()
        {
            ISeparatorProvider model = Model as ISeparatorProvider;
        }

        /// <summary>
        /// OnReadOnlyChanged() is called when the read only state of this view's model has changed. The view should update its visual state to reflect the change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnReadOnlyChanged(Object sender, EventArgs e)
        {
            IViewState viewState = sender as IViewState;
            if (viewState != null)
            {
                // Disabling the whole control blocks add, modify and remove at once while the
                // model is read-only.
                separatorListControl.Enabled = !viewState.IsReadOnly;
            }
        }

        /// <summary>
        /// OnActiveChanged() is called when the active state of this view's model has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnActiveChanged(Object sender, EventArgs e)
        { }

        /// <summary>
        /// OnDispose() is where the view should release its resource.
        /// </summary>
        protected override void OnDispose()
        {
            // A fresh delegate still removes the handler, because delegates for the same method
            // and target compare equal.
            separatorListControl.ContentChanged -= new EventHandler(OnContentChanged);
            separatorListControl = null;
        }

        #endregion BaseView Overrides
    }
}
