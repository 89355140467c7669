using System.Collections.Generic;

namespace Elvizo.IXNEDEX.Dataflows.Stages.Models
{
    /// <summary>
    /// The stage models whose output gets no status fields, by type name.
    /// </summary>
    public class StatusFieldManager
    {
        public StatusFieldManager()
        {
            Items = new List<string>();
        }

        public List<string> Items { get; set; }

        public bool ContainsItem(string item)
        {
            return Items.Contains(item);
        }
    }
}
