using System.Collections.Generic;

namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>The console items of the view archives.</summary>
    public class StageConsoleItemCollection : List<ConsoleItem>
    {
        /// <summary>The item with the name; null when there is none.</summary>
        public ConsoleItem FindByName(string name)
        {
            return Find(item => item.Name == name);
        }
    }
}
