using System;

using Infragistics.Win.UltraWinDock;

using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
    /// <summary>
    /// The base editing context encapsulates all of the information related to a single flow
    /// including flow access, model-view associations, naming, event handling, as well
    /// as manager interactions for loading and saving flows.
    /// </summary>
    /// 
    public interface IFlowUIContainer
    {
        /// <summary>
        /// The edit context control on the screen
        /// </summary>
        IEditContextControl EditContextControl
        {
            get;
        }

        /// <summary>
        /// The canvas control in the edit context
        /// </summary>
        CanvasControl CanvasControl
        {
            get;
            set;
        }

      /// <summary>
      /// The flow id
      /// </summary>
        string FlowID
        {
            get;
            set;
        }

        /// <summary>
        /// The flow type
        /// </summary>
        string FlowType
        {
            get;
            set;
        }

        /// <summary>
        /// The version
        /// </summary>
        VersionHistory Version
        {
            get;
            set;
        }

        /// <summary>
        /// The dirty flag
        /// </summary>
        bool Dirty
        {
            get;
            set;
        }

        /// <summary>
        /// The new flag
        /// </summary>
        bool New
        {
           get;
           set;
        }

        /// <summary>
        /// Sets the title
        /// </summary>
        void SetTitle();
    }
}
