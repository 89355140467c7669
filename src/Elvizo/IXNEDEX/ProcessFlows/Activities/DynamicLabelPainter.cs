/*
 * Decorates an IPainter the same way the localizer wrapper does. Label is rebuilt by
 * DynamicLabelBuilder from the inner painter's label on each read, while ID, image, tooltip,
 * folders, Initialize and Shutdown pass through unchanged.
 */
using System;
using System.Drawing;
using log4net;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Models;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    public class DynamicLabelPainter : IPainter
    {
        private readonly IPainter painter;
        private readonly ActivityInfo activityInfo;
        private readonly IDynamicLabelBuilder labelBuilder;

        public DynamicLabelPainter(IPainter painter, ActivityInfo activityInfo)
            : this(painter, activityInfo, new DynamicLabelBuilder(activityInfo))
        {
        }

        public DynamicLabelPainter(IPainter painter, ActivityInfo activityInfo, IDynamicLabelBuilder labelBuilder)
        {
            // Any null argument throws ArgumentNullException without naming the parameter.
            if (painter == null || activityInfo == null || labelBuilder == null)
            {
                throw new ArgumentNullException();
            }

            this.painter = painter;
            this.activityInfo = activityInfo;
            this.labelBuilder = labelBuilder;
        }

        public string ID
        {
            get { return painter.ID; }
        }

        public Image Image
        {
            get { return painter.Image; }
        }

        public string Tooltip
        {
            get { return painter.Tooltip; }
        }

        public string Label
        {
            // Example: with the default console item and Type "x.Filter", the inner label is
            // ignored and "Filter" is returned; for other items the inner label comes back
            // unchanged.
            get { return labelBuilder.Create(painter.Label); }
        }

        public string Folder
        {
            get { return painter.Folder; }
        }

        public Image FolderImage
        {
            get { return painter.FolderImage; }
        }

        public void Initialize(IModel model)
        {
            painter.Initialize(model);
        }

        public void Shutdown()
        {
            painter.Shutdown();
        }
    }
}
