/*
 * Wraps a Hashtable so subscribers hear about every mutating call made through the indexer setter,
 * Add, Remove or Clear, while reads raise nothing. Each such call raises DictionaryChanged once
 * with empty event data, even when nothing changed, such as removing an absent key or clearing an
 * empty table.
 */
using System;
using System.Collections;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Util
{
    /// <summary>
    /// A hashtable that raises DictionaryChanged when an entry is set, added or removed.
    /// </summary>
    public class EventHashtable : Hashtable
    {
        public event EventHandler DictionaryChanged;

        public override object this[object key]
        {
            get { return base[key]; }
            set
            {
                base[key] = value;
                OnDictionaryChanged();
            }
        }

        public override void Add(object key, object value)
        {
            // base.Add throws on a duplicate or null key, so the event follows only a completed
            // add.
            base.Add(key, value);
            OnDictionaryChanged();
        }

        public override void Remove(object key)
        {
            base.Remove(key);
            OnDictionaryChanged();
        }

        public override void Clear()
        {
            base.Clear();
            OnDictionaryChanged();
        }

        private void OnDictionaryChanged()
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            EventHandler handler = DictionaryChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
