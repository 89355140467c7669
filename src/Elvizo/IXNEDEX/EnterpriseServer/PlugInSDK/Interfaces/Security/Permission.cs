namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.Security
{
    /// <summary>
    /// What a plug-in's objects may be: which rights can be held and which are held.
    /// </summary>
    public class Permission
    {
        public string Group { get; set; }

        public string DisplayName { get; set; }

        public bool CanCreate { get; set; }

        public bool CanRead { get; set; }

        public bool CanWrite { get; set; }

        public bool CanDelete { get; set; }

        public bool CanExecute { get; set; }

        public bool Create { get; set; }

        public bool Read { get; set; }

        public bool Write { get; set; }

        public bool Delete { get; set; }

        public bool Execute { get; set; }
    }
}
