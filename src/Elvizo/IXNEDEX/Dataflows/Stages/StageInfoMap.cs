using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elvizo.IXNEDEX.Common.Applications.Console;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using log4net;

namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>
    /// Map from stage name to StageInfo, filled by Load from the server's stage descriptors matched
    /// by type name against the view archives' console items (reports left to ReportInfoMap).
    /// </summary>
    public class StageInfoMap : DictionaryBase
    {
        /// <summary>The console item of a stage whose type has none of its own.</summary>
        public const string DEFAULT_CONSOLE_ITEM_NAME = "default";

        private static readonly ILog log = LogManager.GetLogger(typeof(StageInfoMap));

        public StageInfoMap(IStageItemRetriever itemRetriever, IViewArchiveRetriever viewArchiveRetriever)
        {
            if (itemRetriever == null)
            {
                throw new ArgumentNullException("itemRetriever");
            }
            if (viewArchiveRetriever == null)
            {
                throw new ArgumentNullException("viewArchiveRetriever");
            }
            StageItemRetriever = itemRetriever;
            ViewArchiveRetriever = viewArchiveRetriever;
        }

        public IStageItemRetriever StageItemRetriever { get; private set; }

        public IViewArchiveRetriever ViewArchiveRetriever { get; private set; }

        /// <summary>The stage with the name; null when there is none.</summary>
        public StageInfo this[string name]
        {
            get { return name != null ? InnerHashtable[name] as StageInfo : null; }
        }

        public ICollection<StageInfo> Values
        {
            get { return InnerHashtable.Values.OfType<StageInfo>().ToList(); }
        }

        /// <summary>
        /// Rebuilds the map. A descriptor whose type has no console item takes the "default" item;
        /// without either it is left out. The first descriptor of a name wins.
        /// </summary>
        public void Load()
        {
            Clear();
            ViewArchiveRetriever.Refresh();
            StageConsoleItemCollection items = StageItemRetriever.GetStageItems();
            List<StageDescriptor> descriptors = ServiceFacade.Instance.DataFlowService.GetStageDescriptors();
            foreach (StageDescriptor descriptor in descriptors)
            {
                ConsoleItem item = items.FindByName(descriptor.typeName) ?? items.FindByName(DEFAULT_CONSOLE_ITEM_NAME);
                if (item != null && item.IsReport)
                {
                    continue;
                }
                if (item == null || descriptor.name == null || InnerHashtable.ContainsKey(descriptor.name))
                {
                    log.WarnFormat("Stage {0} left out", descriptor.name);
                    continue;
                }
                item.HasErrors = string.IsNullOrEmpty(item.ModelDefinition) || string.IsNullOrEmpty(item.ViewDefinition) || string.IsNullOrEmpty(item.PainterDefinition);
                InnerHashtable.Add(descriptor.name, new StageInfo { Name = descriptor.name, Descriptor = descriptor, ConsoleItem = item });
            }
        }

        /// <summary>The stages of the type, in no particular order; empty when there are none.</summary>
        public List<StageInfo> GetByTypeName(string typeName)
        {
            return Values.Where(info => info.Descriptor.typeName == typeName).ToList();
        }
    }
}
