// Stand-in for the server's file server runtime web service: reads the first records of a file of a file server (or one the client sent) as delimited, fixed-width, line-sequential or XML records, and detects the data types of their fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;
using Elvizo.IXNEDEX.WebServiceProxies.FileServerRuntime;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class FileServerRuntimeService
    {
        /// <summary>The records a preview reads when the configuration gives no maximum.</summary>
        private const int PreviewRows = 50;

        /// <summary>
        /// The records of the file that the configuration's url names ("esfile://server/path" for a
        /// file of a file server, the default one when no server is named; "esclient:id" for a
        /// file the client sent), from its first record, at most maxRows (else 50); each record's
        /// values in field order.
        /// </summary>
        public PreviewResponse ParseRecords(StreamDataSourceReaderConfiguration configuration)
        {
            return new PreviewResponse { records = Read(configuration).Select(v => new PreviewRecord { values = v }).ToArray() };
        }

        /// <summary>
        /// The data type of each field of the records that ParseRecords reads: "integer", "double",
        /// "boolean" or "date" when every value that isn't empty is one, else "string".
        /// </summary>
        public FieldsDataTypeResponse GetDataType(StreamDataSourceReaderConfiguration configuration)
        {
            List<string[]> records = Read(configuration);
            int count = records.Count == 0 ? 0 : records.Max(r => r.Length);
            var types = new string[count];
            for (int i = 0; i < count; i++)
            {
                types[i] = DetectType(records.Where(r => i < r.Length).Select(r => r[i]).Where(v => !string.IsNullOrWhiteSpace(v)).ToList());
            }
            return new FieldsDataTypeResponse { fieldsType = types };
        }

        private static string DetectType(List<string> values)
        {
            if (values.Count == 0)
            {
                return "string";
            }
            int integer;
            double number;
            bool boolean;
            DateTime date;
            if (values.All(v => int.TryParse(v.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out integer)))
            {
                return "integer";
            }
            if (values.All(v => double.TryParse(v.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number)))
            {
                return "double";
            }
            if (values.All(v => bool.TryParse(v.Trim(), out boolean)))
            {
                return "boolean";
            }
            string[] dateFormats = { "yyyy-MM-dd", "yyyy/MM/dd", "MM/dd/yyyy", "dd.MM.yyyy", "yyyyMMdd" };
            if (values.All(v => DateTime.TryParseExact(v.Trim(), dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)))
            {
                return "date";
            }
            return "string";
        }

        /// <summary>The records of the file, split by the kind of the configuration.</summary>
        private static List<string[]> Read(StreamDataSourceReaderConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentException("The file preview got no reader configuration.");
            }
            string path = LocalPath(configuration.url);
            Encoding encoding = GetEncoding(configuration.encoding);
            int skip = Math.Max(configuration.firstRecord - 1, 0);
            int take = configuration.maxRows > 0 ? configuration.maxRows : PreviewRows;
            object[] fields = configuration.fields == null ? null : configuration.fields.Items;

            var xml = configuration as XMLDataSourceReaderConfiguration;
            if (xml != null)
            {
                return ReadXml(path, xml.previewFieldXPath, fields).Skip(skip).Take(take).ToList();
            }
            using (var reader = new StreamReader(path, encoding))
            {
                IEnumerable<string[]> records;
                bool skipFirstRow;
                var csv = configuration as CSVStreamDataSourceReaderConfiguration;
                var ls = configuration as LSStreamDataSourceReaderConfiguration;
                var fw = configuration as FWStreamDataSourceReaderConfiguration;
                if (csv != null)
                {
                    string delimiter = FromHex(csv.delimiterAsHex);
                    records = new RecordReader(reader, FromHex(csv.lineSeparatorAsHex)).Delimited(string.IsNullOrEmpty(delimiter) ? "," : delimiter, FromHex(csv.textQualifierAsHex));
                    skipFirstRow = csv.skipFirstRow;
                }
                else if (ls != null)
                {
                    records = new RecordReader(reader, FromHex(ls.lineSeparatorAsHex)).Lines().Select(line => SplitFixed(line, fields));
                    skipFirstRow = ls.skipFirstRow;
                }
                else if (fw != null)
                {
                    if (fw.recordLength <= 0)
                    {
                        throw new ArgumentException("A fixed-width file needs a record length.");
                    }
                    records = FixedWidth(reader, fw.recordLength).Select(record => SplitFixed(record, fields));
                    skipFirstRow = fw.skipFirstRow;
                }
                else
                {
                    throw new ArgumentException("The file server can't preview records of " + configuration.GetType().Name + ".");
                }
                return records.Skip((skipFirstRow ? 1 : 0) + skip).Take(take).ToList();
            }
        }

        /// <summary>The local file that a file URL names: "esfile://server/path" or "esclient:id".</summary>
        private static string LocalPath(string url)
        {
            const string esfile = "esfile://";
            const string esclient = "esclient:";
            if (url != null && url.StartsWith(esfile, StringComparison.OrdinalIgnoreCase))
            {
                string rest = url.Substring(esfile.Length);
                int slash = rest.IndexOf('/');
                string server = slash < 0 ? rest : rest.Substring(0, slash);
                string path = slash < 0 ? string.Empty : Uri.UnescapeDataString(rest.Substring(slash + 1));
                FileServerService service = FileServerServiceFactory.Instance.FileServerService;
                if (string.IsNullOrEmpty(server) || !service.GetFileServers().Any(s => s.Name == server))
                {
                    FileServerConnection defaultServer = service.GetDefaultFileServerConnection();
                    if (defaultServer == null)
                    {
                        throw new ArgumentException("The server has no default file server.");
                    }
                    server = defaultServer.Name;
                }
                string file = FileServerService.LocalPath(server, path);
                if (!File.Exists(file))
                {
                    throw new FileNotFoundException("The file server '" + server + "' has no file '" + path + "'.");
                }
                return file;
            }
            if (url != null && url.StartsWith(esclient, StringComparison.OrdinalIgnoreCase))
            {
                return ClientFileEndpoint.LocalPath(url.Substring(esclient.Length));
            }
            throw new ArgumentException("'" + url + "' names no file of the server.");
        }

        private static Encoding GetEncoding(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return new UTF8Encoding(false);
            }
            string dotnet;
            return Encoding.GetEncoding(ServiceFacade.ClientCodingDictionary.TryGetValue(name, out dotnet) ? dotnet : name);
        }

        /// <summary>The text of hex character codes, two digits a character ("2C" is ","); empty for none.</summary>
        private static string FromHex(string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return string.Empty;
            }
            hex = hex.Replace(" ", string.Empty);
            if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                hex = hex.Substring(2);
            }
            var text = new StringBuilder();
            for (int i = 0; i + 1 < hex.Length; i += 2)
            {
                text.Append((char)int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            }
            return text.ToString();
        }

        /// <summary>Records of the record length, one after another, whatever characters they hold.</summary>
        private static IEnumerable<string> FixedWidth(TextReader reader, int recordLength)
        {
            var buffer = new char[recordLength];
            int read;
            while ((read = reader.ReadBlock(buffer, 0, recordLength)) > 0)
            {
                yield return new string(buffer, 0, read);
            }
        }

        /// <summary>The values of a fixed-width record by its fields' start (from 1) and length; without fields, the record itself.</summary>
        private static string[] SplitFixed(string record, object[] fields)
        {
            FWField[] fwFields = fields == null ? new FWField[0] : fields.OfType<FWField>().ToArray();
            if (fwFields.Length == 0)
            {
                return new[] { record };
            }
            return fwFields.Select(f =>
            {
                int start = Math.Max(f.startPosition - 1, 0);
                return start >= record.Length ? string.Empty : record.Substring(start, Math.Min(Math.Max(f.length, 0), record.Length - start));
            }).ToArray();
        }

        /// <summary>
        /// The elements at the path (the root's children when there is none), a value per field:
        /// an attribute for a field that is one, else the child element of the field's source name;
        /// without fields, the values of the element's children.
        /// </summary>
        private static IEnumerable<string[]> ReadXml(string path, string xpath, object[] fields)
        {
            XDocument document = XDocument.Load(path);
            IEnumerable<XElement> elements = string.IsNullOrEmpty(xpath) ? document.Root.Elements() : document.XPathSelectElements(xpath);
            xmlField[] xmlFields = fields == null ? new xmlField[0] : fields.OfType<xmlField>().ToArray();
            foreach (XElement element in elements)
            {
                if (xmlFields.Length == 0)
                {
                    yield return element.Elements().Select(e => e.Value).ToArray();
                    continue;
                }
                yield return xmlFields.Select(f =>
                {
                    string name = (string.IsNullOrEmpty(f.sourceName) ? f.name : f.sourceName).TrimStart('@');
                    if (f.isAttribute)
                    {
                        XAttribute attribute = element.Attributes().FirstOrDefault(a => a.Name.LocalName == name);
                        return attribute == null ? string.Empty : attribute.Value;
                    }
                    XElement child = element.Elements().FirstOrDefault(e => e.Name.LocalName == name);
                    return child == null ? string.Empty : child.Value;
                }).ToArray();
            }
        }

        /// <summary>Reads records separated by a line separator (any of CR LF, LF or CR when none is given).</summary>
        private class RecordReader
        {
            private readonly TextReader reader;
            private readonly string lineSeparator;
            private readonly List<char> lookahead = new List<char>();

            public RecordReader(TextReader reader, string lineSeparator)
            {
                this.reader = reader;
                this.lineSeparator = lineSeparator;
            }

            /// <summary>The lines of the text; a last empty line is no record.</summary>
            public IEnumerable<string> Lines()
            {
                var line = new StringBuilder();
                while (Peek(0) >= 0)
                {
                    if (AtLineEnd(true))
                    {
                        yield return line.ToString();
                        line.Clear();
                        continue;
                    }
                    line.Append((char)Next());
                }
                if (line.Length > 0)
                {
                    yield return line.ToString();
                }
            }

            /// <summary>
            /// The records of delimited text: values separated by the delimiter; a value that
            /// starts with the text qualifier runs to the next qualifier that isn't doubled, and
            /// may hold delimiters and line ends. Empty lines are no records.
            /// </summary>
            public IEnumerable<string[]> Delimited(string delimiter, string qualifier)
            {
                var values = new List<string>();
                var value = new StringBuilder();
                bool atValueStart = true;
                bool quoted = false;
                while (Peek(0) >= 0)
                {
                    if (quoted)
                    {
                        if (Matches(qualifier))
                        {
                            Skip(qualifier.Length);
                            if (Matches(qualifier))
                            {
                                Skip(qualifier.Length);
                                value.Append(qualifier);
                            }
                            else
                            {
                                quoted = false;
                            }
                        }
                        else
                        {
                            value.Append((char)Next());
                        }
                        continue;
                    }
                    if (atValueStart && qualifier.Length > 0 && Matches(qualifier))
                    {
                        Skip(qualifier.Length);
                        quoted = true;
                        atValueStart = false;
                        continue;
                    }
                    if (Matches(delimiter))
                    {
                        Skip(delimiter.Length);
                        values.Add(value.ToString());
                        value.Clear();
                        atValueStart = true;
                        continue;
                    }
                    if (AtLineEnd(true))
                    {
                        values.Add(value.ToString());
                        value.Clear();
                        atValueStart = true;
                        if (values.Count > 1 || values[0].Length > 0)
                        {
                            yield return values.ToArray();
                        }
                        values.Clear();
                        continue;
                    }
                    value.Append((char)Next());
                    atValueStart = false;
                }
                if (values.Count > 0 || value.Length > 0)
                {
                    values.Add(value.ToString());
                    yield return values.ToArray();
                }
            }

            /// <summary>Whether a line end comes next; when it does and consume is set, it is read.</summary>
            private bool AtLineEnd(bool consume)
            {
                if (!string.IsNullOrEmpty(lineSeparator))
                {
                    if (!Matches(lineSeparator))
                    {
                        return false;
                    }
                    if (consume)
                    {
                        Skip(lineSeparator.Length);
                    }
                    return true;
                }
                int c = Peek(0);
                if (c != '\r' && c != '\n')
                {
                    return false;
                }
                if (consume)
                {
                    Next();
                    if (c == '\r' && Peek(0) == '\n')
                    {
                        Next();
                    }
                }
                return true;
            }

            private bool Matches(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return false;
                }
                for (int i = 0; i < text.Length; i++)
                {
                    if (Peek(i) != text[i])
                    {
                        return false;
                    }
                }
                return true;
            }

            private int Peek(int offset)
            {
                while (lookahead.Count <= offset)
                {
                    int c = reader.Read();
                    if (c < 0)
                    {
                        return -1;
                    }
                    lookahead.Add((char)c);
                }
                return lookahead[offset];
            }

            private int Next()
            {
                int c = Peek(0);
                if (c >= 0)
                {
                    lookahead.RemoveAt(0);
                }
                return c;
            }

            private void Skip(int count)
            {
                for (int i = 0; i < count; i++)
                {
                    Next();
                }
            }
        }
    }
}
