/*
 * Shared base for editable separator lists. It holds the in-memory list and enforces the add,
 * update and remove rules, and it leaves saving and deleting of single entries to subclasses
 * through SaveSeparator and DeleteSeparator. Subclasses fill the list either from server records
 * via InitializeFromServer or from an existing array, and ToSALSeparator maps an entry back to the
 * server type. The list is changed first and the subclass hook is called afterwards, with its
 * return value ignored. A separate pair of methods reads and writes the whole list as XML in a
 * local file.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Serialization;

using log4net;

using Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.Services;


namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Delimiter
{
    [ExcludeFromCodeCoverage]
    public abstract class AbstractSeparatorModel : BaseModel, ISeparatorProvider
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AbstractSeparatorModel));

        protected DataService manager;
        /// <summary>
        /// A relative name, so DataExists, LoadData and SaveData resolve it against the process's
        /// current directory.
        /// </summary>
        protected string XML_PERSISTENCE_FILENAME = "separators.xml";
        /// <summary>
        /// Matching in this class goes through Separator.Equals, so that method decides what counts
        /// as the same entry or a duplicate.
        /// </summary>
        protected List<Separator.Separator> separators = new List<Separator.Separator>();

        #region Constructors
        protected AbstractSeparatorModel()
        { }
        #endregion Constructors

        #region Abstract Methods
        public abstract bool SaveSeparator(Separator.Separator separator);

        public abstract bool DeleteSeparator(Separator.Separator separator);
        #endregion Abstract Methods

        #region ISeparatorProvider Members
        /// <summary>
        /// Sorts the stored list in place with SeparatorComparer before copying it, so later reads
        /// see the sorted order too. The returned array is new but holds the same Separator
        /// objects.
        /// </summary>
        public Separator.Separator[] GetAllSeparators()
        {
            SortSeparators();
            return separators.ToArray();
        }

        public bool AddSeparator(Separator.Separator separator)
        {
            log.DebugFormat("AddSeparator() : {0}", separator);

            bool succeeded = false;

            // A duplicate returns false and nothing is added or saved.
            if (!separators.Exists(separator.Equals))
            {
                separators.Add(separator);
                SaveSeparator(separator);
                succeeded = true;
            }

            return succeeded;
        }

        public bool UpdateSeparator(Separator.Separator separator)
        {
            log.DebugFormat("UpdateSeparator() : {0}", separator);

            bool succeeded = false;

            // Only Description changes. The update needs an existing match, a non-empty new
            // description and a custom stored entry; otherwise false is returned and nothing is
            // saved.
            if (separators.Exists(separator.Equals))
            {
                Separator.Separator separatorToUpdate = separators.Find(separator.Equals);
                if ((separator.Description != null) && (separator.Description.Length > 0))
                {
                    if (separatorToUpdate.IsCustom)
                    {
                        separatorToUpdate.Description = separator.Description;
                        SaveSeparator(separatorToUpdate);
                        succeeded = true;
                    }
                }
            }

            return succeeded;
        }

        public bool RemoveSeparator(Separator.Separator separator)
        {
            log.DebugFormat("RemoveSeparator() : {0}", separator);

            bool succeeded = false;

            // Needs a match in the list and the argument itself marked custom. The result reflects
            // only the list removal, and the subclass delete runs after it.
            Separator.Separator separatorToRemove = separators.Find(separator.Equals);
            if ((separatorToRemove != null) && separator.IsCustom)
            {
                succeeded = separators.Remove(separatorToRemove);
                DeleteSeparator(separatorToRemove);
            }

            return succeeded;
        }

        private void SortSeparators()
        {
            separators.Sort(new SeparatorComparer());
        }
        #endregion

        #region Protected Methods
        protected bool DataExists()
        {
            return File.Exists(XML_PERSISTENCE_FILENAME);
        }

        /// <summary>
        /// Replaces the whole list with the file's contents.
        /// </summary>
        protected void LoadData()
        {
            TextReader textReader = new StreamReader(XML_PERSISTENCE_FILENAME);
            XmlSerializer deserializer = new XmlSerializer(typeof(List<Separator.Separator>));
            separators = (List<Separator.Separator>)deserializer.Deserialize(textReader);
            textReader.Close();
        }

        protected void SaveData()
        {
            TextWriter textWriter = new StreamWriter(XML_PERSISTENCE_FILENAME);
            XmlSerializer serializer = new XmlSerializer(typeof(List<Separator.Separator>));
            serializer.Serialize(textWriter, separators);
            textWriter.Close();
        }

        /// <summary>
        /// Appends to the current list without clearing it, and a null array is only logged. Server
        /// readOnly becomes the inverse IsCustom, so read-only entries cannot be updated or removed
        /// through this class.
        /// </summary>
        protected void InitializeFromServer(Elvizo.IXNEDEX.SAL.DataTypes.Separator[] salSeparators)
        {
            if (salSeparators != null)
            {
                log.DebugFormat("Found {0} record separators", salSeparators.Length);

                foreach (Elvizo.IXNEDEX.SAL.DataTypes.Separator salSeparator in salSeparators)
                {
                    log.DebugFormat("SALSeparator: {0}, {1}, {2}, {3}",
                        salSeparator.name, salSeparator.readOnly, salSeparator.type, salSeparator.value);

                    Separator.Separator separator = new Separator.Separator();
                    separator.Description = salSeparator.name;
                    separator.UnicodeValuesHex = salSeparator.value;
                    separator.IsCustom = !salSeparator.readOnly;
                    separators.Add(separator);
                }
            }
            else
            {
                log.DebugFormat("salSeparators is null");
            }
        }

        /// <summary>
        /// Reverses the mapping in InitializeFromServer; only name, readOnly and value are set, and
        /// the server type field is left unset.
        /// </summary>
        protected Elvizo.IXNEDEX.SAL.DataTypes.Separator ToSALSeparator(Separator.Separator separator)
        {
            return new Elvizo.IXNEDEX.SAL.DataTypes.Separator()
            {
                name = separator.Description,
                readOnly = !separator.IsCustom,
                value = separator.UnicodeValuesHex
            };
        }

        protected Elvizo.IXNEDEX.SAL.DataTypes.Separator[] ToSALSeparators()
        {
            List<Elvizo.IXNEDEX.SAL.DataTypes.Separator> salList = new List<Elvizo.IXNEDEX.SAL.DataTypes.Separator>();
            foreach (Separator.Separator jSeparator in separators)
            {
                Elvizo.IXNEDEX.SAL.DataTypes.Separator salSeparator = ToSALSeparator(jSeparator);
                salList.Add(salSeparator);
            }

            return salList.ToArray();
        }
        #endregion Protected Methods
    }
}
