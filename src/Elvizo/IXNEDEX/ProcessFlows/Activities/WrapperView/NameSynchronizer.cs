/*
 * Keeps a set of variable names, stored as a dictionary whose keys and values are the same string,
 * and enforces that each name appears only once. Registering a duplicate, or renaming onto a name
 * already present, throws InvalidOperationException. Every method that takes a name rejects null
 * or empty with ArgumentNullException. WarnUserNotUnique only shows a message and does not change
 * the set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView
{
    using Log = log4net;

    /// <summary>
    /// A simple class to maintain a synchronized set of names
    /// </summary>
    public class NameSynchronizer : INameSynchronizer
    {
        #region Member variables

        private static readonly Log.ILog log = Log.LogManager.GetLogger(typeof(NameSynchronizer));

        /// <summary>
        /// Format string whose {0} receives the clashing name in WarnUserNotUnique.
        /// </summary>
        public const string NAME_MUST_BE_UNIQUE = "The name \"{0}\" must be unique for all variables. Please select a different name.";
        public const string NAME_MUST_BE_UNIQUE_CAPTION = "Name Not Unique";

        #endregion

        #region Member variables

        private Dictionary<string, string> nameMap;

        #endregion
        #region Constructor

        public NameSynchronizer()
        {
            nameMap = new Dictionary<string, string>();
        }

        #endregion

        #region INameSynchronizer Members

        public void RegisterName(string name)
        {
            CheckNull(name);
            if (nameMap.ContainsKey(name))
            {
                throw new InvalidOperationException(String.Format("'{0}' is a duplicate name!", name));
            }
            nameMap.Add(name, name);
            log.DebugFormat("Name registered: {0}", name);
        }

        /// <summary>
        /// Unregistering an absent name is not an error; Dictionary.Remove simply returns false.
        /// </summary>
        public void UnregisterName(string name)
        {
            CheckNull(name);
            nameMap.Remove(name);
            log.DebugFormat("Name unregistered: {0}", name);
        }

        public bool Contains(string name)
        {
            CheckNull(name);
            return nameMap.ContainsKey(name);
        }

        /// <summary>
        /// Empty strings are rejected as well as null, both with ArgumentNullException.
        /// </summary>
        private static void CheckNull(string name)
        {
            if (name == null || name == String.Empty)
            {
                throw new ArgumentNullException("name");
            }
        }
        /// <summary>
        /// Both checks run before anything changes, so a failed rename leaves the set as it was.
        /// For example, renaming Input to Output while Output is registered throws and keeps Input.
        /// </summary>
        public void Rename(string name1, string name2)
        {
            CheckNull(name1);
            CheckNull(name2);
            if (!Contains(name1))
            {
                throw new InvalidOperationException(String.Format("'{0}' is not in synchronizer", name1));
            }
            if (Contains(name2))
            {
                throw new InvalidOperationException(String.Format("'{0}' already exists in synchronizer", name2));
            }
            nameMap.Remove(name1);
            nameMap.Add(name2, name2);
            log.DebugFormat("Renamed {0} to {1}", name1, name2);
        }
        public void WarnUserNotUnique(string name)
        {
            MessageBox.Show(string.Format(NAME_MUST_BE_UNIQUE, name), NAME_MUST_BE_UNIQUE_CAPTION);
        }


        public void Clear()
        {
            nameMap.Clear();
        }

        #endregion
    }
}
