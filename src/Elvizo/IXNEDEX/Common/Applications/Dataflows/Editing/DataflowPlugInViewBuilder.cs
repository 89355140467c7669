using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Builders;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing
{
    /// <summary>
    /// The editors' view builder. A console item's definition names no stage option view, so no
    /// name counts as one; a plug-in option view is wrapped like any other plug-in view.
    /// </summary>
    public class DataflowPlugInViewBuilder : PlugInViewBuilder
    {
        public DataflowPlugInViewBuilder(CommonEditorDialogFactory commonEditorDialogFactory)
            : base(commonEditorDialogFactory)
        {
        }

        protected override bool IsStageOptionView(string name)
        {
            return false;
        }

        protected override object WrapPlugInServiceOptionsControl(object instance, string name)
        {
            return new PlugInViewAdapter((IPlugInView)instance, CommonEditorDialogFactory)
            {
                EventMediator = EventMediator
            };
        }
    }
}
