/*
 * Chooses an activity's display label from its console item; the plug-in's own label is kept
 * unless the item is the default or the job item.
 */
using System;
using System.Linq;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    public class DynamicLabelBuilder : IDynamicLabelBuilder
    {
        private readonly ActivityInfo activityInfo;

        public DynamicLabelBuilder(ActivityInfo activityInfo)
        {
            if (activityInfo == null)
            {
                throw new ArgumentNullException();
            }

            this.activityInfo = activityInfo;
        }

        public string Create(string defaultLabel)
        {
            string label = defaultLabel;

            switch (activityInfo.ConsoleItem.Name)
            {
                case ActivityInfoMap.DEFAULT_CONSOLE_ITEM_NAME:
                    string type = activityInfo.Descriptor.Type;
                    // Example: Type "a.b.Sort" gives "Sort"; a type with no dot is used whole.
                    label = type.Contains('.') ? type.Substring(type.LastIndexOf('.') + 1) : type;
                    break;
                case ActivityInfoMap.JOB_CONSOLE_ITEM_NAME:
                    // Job items show the activity's name instead.
                    label = activityInfo.Name;
                    break;
            }

            return label;
        }
    }
}
