using System.Globalization;
using System.Resources;

namespace Elvizo.IXNEDEX.ProcessFlows.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.IXNEDEX.ProcessFlows.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string ActivityAddErrMsg
        {
            get { return ResourceManager.GetString("ActivityAddErrMsg", Culture); }
        }

        internal static string ActivityConverterModelErrMsg
        {
            get { return ResourceManager.GetString("ActivityConverterModelErrMsg", Culture); }
        }

        internal static string ActivityLocationConverterErrMsg
        {
            get { return ResourceManager.GetString("ActivityLocationConverterErrMsg", Culture); }
        }

        internal static string ActivityLocationConverterMapErrMsg
        {
            get { return ResourceManager.GetString("ActivityLocationConverterMapErrMsg", Culture); }
        }

        internal static string ActivityModelErrMsg
        {
            get { return ResourceManager.GetString("ActivityModelErrMsg", Culture); }
        }

        internal static string ActivityViewSettingErrMsg
        {
            get { return ResourceManager.GetString("ActivityViewSettingErrMsg", Culture); }
        }

        internal static string AddControlFileCaption
        {
            get { return ResourceManager.GetString("AddControlFileCaption", Culture); }
        }

        internal static string AddVariableCaption
        {
            get { return ResourceManager.GetString("AddVariableCaption", Culture); }
        }

        internal static string BrowserFileOnServer
        {
            get { return ResourceManager.GetString("BrowserFileOnServer", Culture); }
        }

        internal static string ChooseLocationCaption
        {
            get { return ResourceManager.GetString("ChooseLocationCaption", Culture); }
        }

        internal static string ChoseVariableLocationMsg
        {
            get { return ResourceManager.GetString("ChoseVariableLocationMsg", Culture); }
        }

        internal static string ChosenToRemoveCaption
        {
            get { return ResourceManager.GetString("ChosenToRemoveCaption", Culture); }
        }

        internal static string ChosenToRemoveMsg
        {
            get { return ResourceManager.GetString("ChosenToRemoveMsg", Culture); }
        }

        internal static string ConfirmRemoveCaption
        {
            get { return ResourceManager.GetString("ConfirmRemoveCaption", Culture); }
        }

        internal static string ConfirmRemoveFileMsg
        {
            get { return ResourceManager.GetString("ConfirmRemoveFileMsg", Culture); }
        }

        internal static string ConfirmRemoveFilesMsg
        {
            get { return ResourceManager.GetString("ConfirmRemoveFilesMsg", Culture); }
        }

        internal static string ConfirmRemoveTextMany
        {
            get { return ResourceManager.GetString("ConfirmRemoveTextMany", Culture); }
        }

        internal static string ConfirmRemoveTextSingle
        {
            get { return ResourceManager.GetString("ConfirmRemoveTextSingle", Culture); }
        }

        internal static string ControlFileNameMsg
        {
            get { return ResourceManager.GetString("ControlFileNameMsg", Culture); }
        }

        internal static string CreateMissingActivityErrMsg
        {
            get { return ResourceManager.GetString("CreateMissingActivityErrMsg", Culture); }
        }

        internal static string EmptyText
        {
            get { return ResourceManager.GetString("EmptyText", Culture); }
        }

        internal static string LinkingConverterNoEndPointErrMsg
        {
            get { return ResourceManager.GetString("LinkingConverterNoEndPointErrMsg", Culture); }
        }

        internal static string LinkingConverterTransitionIdErrMsg
        {
            get { return ResourceManager.GetString("LinkingConverterTransitionIdErrMsg", Culture); }
        }

        internal static string ModifyControlFileCaption
        {
            get { return ResourceManager.GetString("ModifyControlFileCaption", Culture); }
        }

        internal static string ModifyVariableCaption
        {
            get { return ResourceManager.GetString("ModifyVariableCaption", Culture); }
        }

        internal static string NoControllerErrMsg
        {
            get { return ResourceManager.GetString("NoControllerErrMsg", Culture); }
        }

        internal static string NoControllerMsg
        {
            get { return ResourceManager.GetString("NoControllerMsg", Culture); }
        }

        internal static string NoDefinedTarget
        {
            get { return ResourceManager.GetString("NoDefinedTarget", Culture); }
        }

        internal static string NoFileServerPermission
        {
            get { return ResourceManager.GetString("NoFileServerPermission", Culture); }
        }

        internal static string ProcessFlowHelpTopic
        {
            get { return ResourceManager.GetString("ProcessFlowHelpTopic", Culture); }
        }

        internal static string ProcessFlowMetadataToString
        {
            get { return ResourceManager.GetString("ProcessFlowMetadataToString", Culture); }
        }

        internal static string ReferenceUpstreamFile
        {
            get { return ResourceManager.GetString("ReferenceUpstreamFile", Culture); }
        }

        internal static string RemoveControlFilesCaption
        {
            get { return ResourceManager.GetString("RemoveControlFilesCaption", Culture); }
        }

        internal static string ServerManageFile
        {
            get { return ResourceManager.GetString("ServerManageFile", Culture); }
        }

        internal static string TransitionConditionNullErrMsg
        {
            get { return ResourceManager.GetString("TransitionConditionNullErrMsg", Culture); }
        }

        internal static string TransitionConverterConditionWarnMsg
        {
            get { return ResourceManager.GetString("TransitionConverterConditionWarnMsg", Culture); }
        }

        internal static string TransitionLabel
        {
            get { return ResourceManager.GetString("TransitionLabel", Culture); }
        }

        internal static string TransitionRemoveErrMsg
        {
            get { return ResourceManager.GetString("TransitionRemoveErrMsg", Culture); }
        }

        internal static string UseJobSpecifiedFile
        {
            get { return ResourceManager.GetString("UseJobSpecifiedFile", Culture); }
        }

        internal static string ValidationErrorCaption
        {
            get { return ResourceManager.GetString("ValidationErrorCaption", Culture); }
        }

        internal static string WarningCaption
        {
            get { return ResourceManager.GetString("WarningCaption", Culture); }
        }
    }
}
