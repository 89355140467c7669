/*
 * Wraps a plug-in localizer so that only its label is replaced by the DynamicLabelBuilder result.
 * Image, tooltip, folder, folder image, Initialize and Terminate all pass straight to the wrapped
 * localizer. The factory uses this wrapper when it builds a node's painter.
 */
using System;
using System.Drawing;
using log4net;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    public class DynamicLabelLocalizer : IPlugInLocalizer
    {
        private readonly IPlugInLocalizer localizer;
        private readonly ActivityInfo activityInfo;
        private readonly IDynamicLabelBuilder labelBuilder;

        public DynamicLabelLocalizer(IPlugInLocalizer localizer, ActivityInfo activityInfo)
            : this(localizer, activityInfo, new DynamicLabelBuilder(activityInfo))
        {
        }

        public DynamicLabelLocalizer(IPlugInLocalizer localizer, ActivityInfo activityInfo, IDynamicLabelBuilder labelBuilder)
        {
            // All three parts are required, and the two-argument constructor builds the label
            // builder from the same activity info.
            if (localizer == null || activityInfo == null || labelBuilder == null)
            {
                throw new ArgumentNullException();
            }

            this.localizer = localizer;
            this.activityInfo = activityInfo;
            this.labelBuilder = labelBuilder;
        }

        public Image Image
        {
            get { return localizer.Image; }
        }

        public string Label
        {
            // Computed on every read from the wrapped localizer's current label, so nothing is
            // cached.
            get { return labelBuilder.Create(localizer.Label); }
        }

        public string Tooltip
        {
            get { return localizer.Tooltip; }
        }

        public string Folder
        {
            get { return localizer.Folder; }
        }

        public Image FolderImage
        {
            get { return localizer.FolderImage; }
        }
        
        public void Initialize(IPlugInModel model, IPlugInContext context)
        {
            localizer.Initialize(model, context);
        }

        public void Terminate()
        {
            localizer.Terminate();
        }
    }
}
