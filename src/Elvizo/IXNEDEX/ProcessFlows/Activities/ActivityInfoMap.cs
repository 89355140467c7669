/*
 * Keeps a catalogue of activities keyed by name, built by pairing each activity descriptor with a
 * stage console item. Load must run before any lookup. It clears the table, refreshes the view
 * archive, fetches console items and descriptors, fills the table and only then marks the map
 * initialized, so Get and the indexer throw InvalidOperationException until the first Load
 * finishes. Empty results from either retriever are logged as warnings, not treated as errors. The
 * three retrievers given to the constructor are kept and exposed so callers can reach the same
 * sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elvizo.IXNEDEX.Common.Applications.Console;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.SAL.DataTypes;
using log4net;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    public class ActivityInfoMap : DictionaryBase, IActivityInfoMap
    {
        /// <summary>
        /// Name of the console item used for any descriptor whose Type has no console item of its
        /// own; DynamicLabelBuilder also checks for it when choosing a label.
        /// </summary>
        public const string DEFAULT_CONSOLE_ITEM_NAME = "default";
        public const string JOB_CONSOLE_ITEM_NAME = "com.g1.dcg.server.processflow.activities.job.JobActivity";
        public static readonly string SUCCESS_ACTIVITY_NAME = "success";
        /// <summary>
        /// Console item name looked up when a saved activity has no entry in this map and must be
        /// shown as missing.
        /// </summary>
        public const string ErrorConsoleItemName = "error";
        private static readonly ILog log = LogManager.GetLogger(typeof(ActivityInfoMap));

        private bool initialized;

        public IActivityDescriptorRetriever ActivityDescriptorRetriever { get; private set; }

        public IStageItemRetriever StageItemRetriever { get; private set; }

        public IViewArchiveRetriever ViewArchiveRetriever { get; private set; }


        public ActivityInfo this[string name]
        {
            get { return Get(name); }
        }

        public ActivityInfoMap(IStageItemRetriever itemRetriever,
                                   IActivityDescriptorRetriever activityDescriptorRetriever, IViewArchiveRetriever viewArchiveRetriever)
        {
            if (itemRetriever == null)
            {
                throw new ArgumentNullException("itemRetriever");
            }
            if (activityDescriptorRetriever == null)
            {
                throw new ArgumentNullException("activityDescriptorRetriever");
            }
            if (viewArchiveRetriever == null)
            {
                throw new ArgumentNullException("viewArchiveRetriever");
            }

            this.StageItemRetriever = itemRetriever;
            this.ActivityDescriptorRetriever = activityDescriptorRetriever;
            this.ViewArchiveRetriever = viewArchiveRetriever;
        }

        public void Load()
        {
            // Clearing first means a repeated Load rebuilds from scratch, so entries added to the
            // map after an earlier Load are dropped.
            Clear();

            ViewArchiveRetriever.Refresh();

            StageConsoleItemCollection stageConsoleItems = StageItemRetriever.GetStageItems();
            if (stageConsoleItems == null || stageConsoleItems.Count == 0)
            {
                log.Warn("No stage console items found");
            }

            var activityDescriptors = ActivityDescriptorRetriever.GetActivityDescriptors();
            if (activityDescriptors == null || activityDescriptors.Count == 0)
            {
                log.Warn("No stage descriptors found");
            }

            log.Debug("Building from console items...");
            BuildFromActivityDescriptors(stageConsoleItems, activityDescriptors);
            
            initialized = true;
            log.Debug("Loaded");
        }

        /// <summary>
        /// Each descriptor is matched by its Type to a console item, falling back to the "default"
        /// item. Descriptors with neither are skipped, and the first descriptor wins for a given
        /// descriptor name.
        /// </summary>
        private void BuildFromActivityDescriptors(StageConsoleItemCollection stageConsoleItems, IEnumerable<ActivityDescriptor> activityDescriptors)
        {
            // The LINQ query is deferred, so the ContainsKey filter for each descriptor runs only
            // after earlier descriptors were added in this same loop; with descriptors named A, A
            // and B, the first A and B are stored and the second A is dropped.
            foreach (ActivityInfo info in from activityDescriptor in activityDescriptors
                                            select new { activityDescriptor, item = stageConsoleItems.FindByName(activityDescriptor.Type) ??
                                                                                    stageConsoleItems.FindByName(DEFAULT_CONSOLE_ITEM_NAME) } into e
                                            where e.item != null && !InnerHashtable.ContainsKey(e.activityDescriptor.Name)
                                            select new ActivityInfo(e.activityDescriptor, e.item))
            {
                InnerHashtable.Add(info.Name, info);
            }
        }

        public ActivityInfo Get(string name)
        {
            if (!initialized)
            {
                throw new InvalidOperationException("ActivityInfoMap not initialized");
            }

            // Once the map is loaded, an unknown name yields null rather than an exception.
            ActivityInfo info = null;
            if (InnerHashtable.ContainsKey(name))
            {
                info = InnerHashtable[name] as ActivityInfo;
            }
            return info;
        }

        public ICollection<ActivityInfo> Values
        {
            // Builds a fresh list on each read, so callers may change it without touching the map.
            get { return InnerHashtable.Values.OfType<ActivityInfo>().ToList(); }
        }
    }
}
