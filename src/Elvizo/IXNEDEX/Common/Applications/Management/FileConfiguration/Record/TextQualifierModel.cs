/*
 * Text-qualifier variant of the separator model. The default constructor loads the server's text
 * qualifiers through DataService, and saves and deletes go to the matching text-qualifier server
 * calls. Clone builds a copy from the current sorted entries without contacting the server. In
 * other respects it behaves the same as the field and record separator models.
 */
using log4net;

using Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Delimiter;
using Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator;
using Elvizo.IXNEDEX.SAL;


namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Record
{
    public class TextQualifierModel : AbstractSeparatorModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(TextQualifierModel));

        #region Constructors
        public TextQualifierModel()
        {
            manager = ServiceFacade.Instance.DataService;
            InitializeFromServer(manager.GetTextQualifiers());
        }

        /// <summary>
        /// Copies the given references into the list; manager is not assigned here and no server
        /// call is made.
        /// </summary>
        public TextQualifierModel(Separator.Separator[] separators)
        {
            foreach (Separator.Separator separator in separators)
            {
                this.separators.Add(separator);
            }
        }
        #endregion Constructors

        #region AbstractSeparatorModel Overrides
        public override bool SaveSeparator(Separator.Separator separator)
        {
            log.DebugFormat("Saving text qualifier to the server: {0}", separator);
            manager.SaveTextQualifier(ToSALSeparator(separator));
            // Reports success every time; the base class does not read this value.
            return true;
        }

        public override bool DeleteSeparator(Separator.Separator separator)
        {
            log.DebugFormat("Deleting text qualfier on server: {0}", separator);
            manager.DeleteTextQualifier(ToSALSeparator(separator));
            return true;
        }
        #endregion AbstractSeparatorModel Overrides

        #region IPlugIn Members
        public override object Clone()
        {
            return new TextQualifierModel(GetAllSeparators());
        }
        #endregion IPlugIn Members
    }
}
