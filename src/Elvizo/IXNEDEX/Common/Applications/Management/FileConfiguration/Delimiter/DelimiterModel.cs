/*
 * Field-separator variant of the separator model. The default constructor loads the server's field
 * separators through DataService, and saves and deletes go to the matching field-separator server
 * calls. Clone builds a copy from the current sorted entries without contacting the server.
 */
using log4net;

using Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Separator;
using Elvizo.IXNEDEX.SAL;


namespace Elvizo.IXNEDEX.Common.Applications.Management.FileConfiguration.Delimiter
{
    public class DelimiterModel : AbstractSeparatorModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DelimiterModel));

        #region Constructors
        public DelimiterModel()
        {
            manager = ServiceFacade.Instance.DataService;
            InitializeFromServer(manager.GetFieldSeparators());
        }

        /// <summary>
        /// Copies the given references into the list; manager is not assigned here and no server
        /// call is made.
        /// </summary>
        public DelimiterModel(Separator.Separator[] separators)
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
            log.DebugFormat("Saving field separator to the server: {0}", separator);
            manager.SaveFieldSeparator(ToSALSeparator(separator));
            // Reports success every time; the base class does not read this value.
            return true;
        }

        public override bool DeleteSeparator(Separator.Separator separator)
        {
            log.DebugFormat("Deleting field separator on server: {0}", separator);
            manager.DeleteFieldSeparator(ToSALSeparator(separator));
            return true;
        }
        #endregion AbstractSeparatorModel Overrides

        #region IPlugIn Members
        public override object Clone()
        {
            return new DelimiterModel(GetAllSeparators());
        }
        #endregion IPlugIn Members
    }
}
