/*
 * Hands out names that no registered name already uses, ignoring case, and registers each one it
 * hands out so that later calls skip it. GetName builds candidates from a base name and a counter,
 * using the format chosen by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvizo.IXNEDEX.Managers.Naming.Format;

namespace Elvizo.IXNEDEX.Managers.Naming
{
    /// <summary>Names in use, compared without case, and the formats that make new ones.</summary>
    public class NamingManager : INamingManager
    {
        private readonly HashSet<string> existingNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public INamingFormat[] NamingFormats { get; set; }

        public void AddExistingName(string name)
        {
            existingNames.Add(name);
        }

        public void RemoveExistingName(string name)
        {
            existingNames.Remove(name);
        }

        public string GetName(string formatName, string baseName)
        {
            // Formats are matched by exact, case-sensitive Name; a null NamingFormats behaves as
            // empty, so the lookup leads to ArgumentException.
            INamingFormat format = (NamingFormats ?? new INamingFormat[0]).FirstOrDefault(f => f.Name == formatName);
            if (format == null)
            {
                throw new ArgumentException("Unknown naming format: " + formatName, "formatName");
            }
            // Counting starts at 1 and stops at the first free candidate: if the names for 1 and 2
            // are taken, in any case, 3 is returned.
            int index = 1;
            while (existingNames.Contains(format.FormatName(baseName, index)))
            {
                index++;
            }
            string name = format.FormatName(baseName, index);
            existingNames.Add(name);
            return name;
        }
    }
}
