using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows.Reports
{
    /// <summary>
    /// Map from report descriptor name to ReportInfo, filled by Load from the server's stage
    /// descriptors whose type's console item is a report.
    /// </summary>
    public class ReportInfoMap : DictionaryBase
    {
        public ReportInfoMap(IStageItemRetriever itemRetriever)
        {
            if (itemRetriever == null)
            {
                throw new ArgumentNullException("itemRetriever");
            }
            StageItemRetriever = itemRetriever;
        }

        public IStageItemRetriever StageItemRetriever { get; private set; }

        /// <summary>The report with the descriptor name; null when there is none.</summary>
        public ReportInfo this[string name]
        {
            get { return name != null ? InnerHashtable[name] as ReportInfo : null; }
        }

        public ICollection<string> Keys
        {
            get { return InnerHashtable.Keys.OfType<string>().ToList(); }
        }

        /// <summary>Rebuilds the map; the first descriptor of a name wins.</summary>
        public void Load()
        {
            Clear();
            StageConsoleItemCollection items = StageItemRetriever.GetStageItems();
            foreach (StageDescriptor descriptor in ServiceFacade.Instance.DataFlowService.GetStageDescriptors())
            {
                ConsoleItem item = items.FindByName(descriptor.typeName);
                if (item != null && item.IsReport && descriptor.name != null && !InnerHashtable.ContainsKey(descriptor.name))
                {
                    InnerHashtable.Add(descriptor.name, new ReportInfo { Name = descriptor.name, Descriptor = descriptor, ConsoleItem = item });
                }
            }
        }
    }
}
