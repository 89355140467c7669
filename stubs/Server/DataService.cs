// Stand-in for the server's data service: field separators, record separators and text qualifiers, kept in separators.xml of its data folder.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class DataService
    {
        private const string File = "separators.xml";
        private const string Field = "fieldSeparator";
        private const string Record = "recordSeparator";
        private const string Qualifier = "textQualifier";

        public Separator[] GetFieldSeparators() => Get(Field);

        public Separator[] GetRecordSeparators() => Get(Record);

        public Separator[] GetTextQualifiers() => Get(Qualifier);

        /// <summary>Adds a custom field separator, or changes the name of the custom one with the same characters.</summary>
        public void SaveFieldSeparator(Separator separator) => Save(Field, separator);

        public void SaveRecordSeparator(Separator separator) => Save(Record, separator);

        public void SaveTextQualifier(Separator separator) => Save(Qualifier, separator);

        /// <summary>Removes the custom field separator with the same characters.</summary>
        public void DeleteFieldSeparator(Separator separator) => Delete(Field, separator);

        public void DeleteRecordSeparator(Separator separator) => Delete(Record, separator);

        public void DeleteTextQualifier(Separator separator) => Delete(Qualifier, separator);

        private static Separator[] Get(string kind)
        {
            return ServerData.Load(File, "separators").Root.Elements(kind).Select(e => new Separator
            {
                name = (string)e.Attribute("name"),
                readOnly = (bool)e.Attribute("readOnly"),
                type = kind,
                value = (string)e.Attribute("value"),
            }).ToArray();
        }

        private static void Save(string kind, Separator separator)
        {
            XDocument document = ServerData.Load(File, "separators");
            XElement stored = Find(document, kind, separator);
            if (separator.readOnly || (stored != null && (bool)stored.Attribute("readOnly")))
            {
                throw new InvalidOperationException("The built-in separator " + separator.value + " can't be changed.");
            }
            if (stored == null)
            {
                stored = new XElement(kind, new XAttribute("value", separator.value.ToUpperInvariant()), new XAttribute("readOnly", false));
                document.Root.Add(stored);
            }
            stored.SetAttributeValue("name", separator.name ?? string.Empty);
            ServerData.Save(document, File);
        }

        private static void Delete(string kind, Separator separator)
        {
            XDocument document = ServerData.Load(File, "separators");
            XElement stored = Find(document, kind, separator);
            if (stored == null)
            {
                throw new ArgumentException("There is no separator " + separator.value + ".");
            }
            if ((bool)stored.Attribute("readOnly"))
            {
                throw new InvalidOperationException("The built-in separator " + separator.value + " can't be removed.");
            }
            stored.Remove();
            ServerData.Save(document, File);
        }

        /// <summary>The stored separator of the kind with the same characters; null if none. Checks the value: whole
        /// UTF-16 code units in hex, one for field separators and text qualifiers, one or more for record separators.</summary>
        private static XElement Find(XDocument document, string kind, Separator separator)
        {
            string units = kind == Record ? "+" : "";
            if (separator.value == null || !Regex.IsMatch(separator.value, "^([0-9A-Fa-f]{4})" + units + "$"))
            {
                throw new ArgumentException("Not a separator value: '" + separator.value + "'.");
            }
            return document.Root.Elements(kind)
                .FirstOrDefault(e => string.Equals((string)e.Attribute("value"), separator.value, StringComparison.OrdinalIgnoreCase));
        }
    }
}
