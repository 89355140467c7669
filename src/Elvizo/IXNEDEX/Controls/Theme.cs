using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using log4net;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The look of the themed controls: values by control and property, read from a theme's
    /// XML data. The native theme ships with the program; another is loaded from a resource.
    /// </summary>
    public class Theme
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Theme));

        private static Theme current;

        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        private Theme(Stream data)
        {
            foreach (XElement control in XDocument.Load(data).Root.Elements("control"))
            {
                foreach (XElement property in control.Elements("property"))
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(Type.GetType((string)property.Attribute("type"), true));
                    properties[(string)control.Attribute("name") + "." + (string)property.Attribute("name")] = converter.ConvertFromInvariantString((string)property.Attribute("value"));
                }
            }
        }

        /// <summary>The theme in use; the native one until another is loaded.</summary>
        public static Theme GetTheme()
        {
            if (current == null)
            {
                using (Stream data = typeof(Theme).Assembly.GetManifestResourceStream("Elvizo.IXNEDEX.Controls.Themes.NativeTheme.xml"))
                {
                    current = new Theme(data);
                }
            }
            return current;
        }

        /// <summary>Loads the theme held as a resource in the given assembly; keeps the current one if it can't be had.</summary>
        public static void LoadTheme(string themeName, string assemblyName, string resourceName)
        {
            try
            {
                using (Stream data = Assembly.Load(assemblyName).GetManifestResourceStream(resourceName))
                {
                    current = new Theme(data);
                }
            }
            catch (Exception e)
            {
                log.WarnFormat("Theme {0} can't be loaded from {1}, the current theme stays: {2}", themeName, assemblyName, e.Message);
            }
        }

        /// <summary>The value of a property of a control, or null where the theme has none.</summary>
        public object ControlProperty(string control, string property)
        {
            object value;
            return properties.TryGetValue(control + "." + property, out value) ? value : null;
        }
    }
}
