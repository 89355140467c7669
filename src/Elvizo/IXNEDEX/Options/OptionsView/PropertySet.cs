using System.Collections;

namespace Elvizo.IXNEDEX.Options.OptionsView
{
    /// <summary>
    /// Option values by option name.
    /// </summary>
    public class PropertySet : Hashtable
    {
        public PropertySet()
        {
        }

        /// <summary>
        /// A copy of the given table; empty for null.
        /// </summary>
        public PropertySet(Hashtable values) : base(values ?? new Hashtable())
        {
        }
    }
}
