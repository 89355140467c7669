/*
 * Keeps string settings as key and value attributes of setting elements in settings.xml, under the
 * user's application data folder. Every public call reads the whole file. Saves change the loaded
 * document and write it all back. Bool and int overloads convert to and from strings, using
 * invariant culture for numbers. All file access runs under one lock.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>
    /// The user's settings, kept by key in a file of the user's application data, so that they
    /// survive a restart. Every call reads or writes the file.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// One lock for the whole class, so a save's read, change and write is not mixed with
        /// another thread's call in this process.
        /// </summary>
        private static readonly object fileLock = new object();

        private static string FilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elvizo", "IXNEDEX", "settings.xml");
            }
        }

        private static XDocument Load()
        {
            // A missing file reads as an empty settings element. Nothing is written until
            // something is saved.
            return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("settings"));
        }

        private static XElement Find(XDocument document, string key)
        {
            // Only the first element with the key is used, so later duplicates are ignored.
            return document.Root.Elements("setting").FirstOrDefault(e => (string)e.Attribute("key") == key);
        }

        public static bool ContainsSetting(string key)
        {
            lock (fileLock)
            {
                return Find(Load(), key) != null;
            }
        }

        /// <summary>Whether any setting's key starts with the prefix.</summary>
        internal static bool ContainsSettings(string prefix)
        {
            lock (fileLock)
            {
                return Load().Root.Elements("setting").Any(e => ((string)e.Attribute("key")).StartsWith(prefix, StringComparison.Ordinal));
            }
        }

        /// <summary>Deletes every setting whose key starts with the prefix.</summary>
        internal static void DeleteSettings(string prefix)
        {
            lock (fileLock)
            {
                XDocument document = Load();
                // Remove detaches every matching element at once, and then the whole document is
                // saved.
                document.Root.Elements("setting").Where(e => ((string)e.Attribute("key")).StartsWith(prefix, StringComparison.Ordinal)).Remove();
                Save(document);
            }
        }

        public static string LoadSetting(string key)
        {
            return LoadSetting(key, null);
        }

        public static string LoadSetting(string key, string defaultValue)
        {
            lock (fileLock)
            {
                XElement setting = Find(Load(), key);
                // A setting that exists but has no value attribute returns null, not the default
                // value.
                return setting == null ? defaultValue : (string)setting.Attribute("value");
            }
        }

        public static bool LoadBoolSetting(string key)
        {
            return LoadBoolSetting(key, false);
        }

        public static bool LoadBoolSetting(string key, bool defaultValue)
        {
            bool value;
            // A missing or unparsable value gives the default. For example, "True" or "false"
            // parse regardless of case, and "yes" gives defaultValue.
            return bool.TryParse(LoadSetting(key), out value) ? value : defaultValue;
        }

        public static int LoadIntSetting(string key, int defaultValue)
        {
            int value;
            // Parsing uses invariant culture, so "42" gives 42, while "4.2" or "1,000" give the
            // default.
            return int.TryParse(LoadSetting(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SaveSetting(string key, string value)
        {
            lock (fileLock)
            {
                XDocument document = Load();
                XElement setting = Find(document, key);
                if (setting == null)
                {
                    // A new key is added as the last element. Otherwise the existing element's
                    // value is replaced in place.
                    document.Root.Add(setting = new XElement("setting", new XAttribute("key", key)));
                }
                setting.SetAttributeValue("value", value);
                Save(document);
            }
        }

        private static void Save(XDocument document)
        {
            // Creates the Elvizo\IXNEDEX folder on the first save, because Save would fail if the
            // folder did not exist.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            document.Save(FilePath);
        }

        public static void SaveSetting(string key, bool value)
        {
            // bool.ToString writes "True" or "False", which LoadBoolSetting reads back.
            SaveSetting(key, value.ToString());
        }

        public static void SaveSetting(string key, int value)
        {
            // Invariant formatting matches the parsing in LoadIntSetting, so the value reads back
            // the same in any culture.
            SaveSetting(key, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
