/*
 * Starts the desktop application by storing the given login details in the shared
 * AuthenticationContext, setting the thread's UI culture and optionally a flat control theme. It
 * then reads the Spring context from the "spring/context" config section and fetches an
 * authentication manager from it. Only if that manager reports Authenticated does it set MainForm
 * and clear Exit, so callers should check Exit before running this context.
 */
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.Managers.Authentication;
using log4net;
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Applications.ApplicationCommon
{
    public class MainImpl : ApplicationContext
    {
        /// <summary>
        /// Starts true so that every early return, missing object or failed login leaves the
        /// application marked to exit.
        /// </summary>
        private bool exit = true;

        public bool Exit
        {
            get { return exit; }
            set { exit = value; }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(MainImpl));

        /// <summary>
        /// Main implementation used to launch the application.
        /// </summary>
        public MainImpl(string username, string password, string host, string port,
            bool secureConnection, string bootstrapProcId, string culture,
            string cookie, string token)
        {
            try
            {
                log.DebugFormat("Start with login creds - username {0} password {1} host {2} port {3} bootstrapProcId {4}", "******", "******",
                    host, port, bootstrapProcId);

                // These are set before the Spring context is queried, so they are in place when
                // the authentication manager is obtained.
                AuthenticationContext.GetInstance().Host = host;
                AuthenticationContext.GetInstance().Username = username;
                AuthenticationContext.GetInstance().Password = password;
                AuthenticationContext.GetInstance().Port = port;
                AuthenticationContext.GetInstance().SecureConnection = secureConnection;
                AuthenticationContext.GetInstance().Cookie = cookie;
                AuthenticationContext.GetInstance().Token = token;

                SetCurrentUICulture(culture);

                // load the control theme
                if (Settings.LoadSetting("Theme", "native") == "flat")
                {
                    Theme.LoadTheme("FlatTheme", "Elvizo.ESD.Controls", "FlatTheme");
                }

                // The as cast gives null when the section is absent or of another type; then
                // nothing further happens and Exit stays true.
                Spring.Context.IApplicationContext ctx = System.Configuration.ConfigurationManager.GetSection("spring/context") as Spring.Context.IApplicationContext;

                if (ctx != null)
                {
                    IAuthenticationManager m_authenticationManager = null;

                    // Any non-null username, even an empty one, selects the bootstrap manager;
                    // only null selects the regular one.
                    if (username != null)
                    {
                        m_authenticationManager = ctx.GetObject("BootstrapAuthenticationManager") as IAuthenticationManager;
                    }
                    else
                    {
                        log.DebugFormat("getting regular auth manager because username was {0}", username);
                        m_authenticationManager = ctx.GetObject("AuthenticationManager") as IAuthenticationManager;
                    }
                    // A missing manager or a failed login leaves MainForm unset and Exit true.
                    if ((m_authenticationManager != null) && (m_authenticationManager.Authenticated == true))
                    {
                        exit = false;
                        Form mainForm = ctx.GetObject("MainForm") as Form;
                        this.MainForm = mainForm;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed; if it happens while fetching MainForm, Exit is
                // already false but MainForm is unset.
                log.Error(ex);
            }
        }

        private void SetCurrentUICulture(string bootstrapOverrideCulture)
        {
            // Setting the background worker thread culture to match main ui to make date time format match GUI
            var uiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture.Name; // Gets culture from OS
            // The bootstrap value wins; otherwise the saved CultureInfo setting, falling back to
            // the OS name, e.g. "de-DE".
            var defaultCulture = bootstrapOverrideCulture ?? Settings.LoadSetting("CultureInfo", uiCulture);
            log.Debug($"CurrentUICulture: {uiCulture}");
            // An unknown culture name throws here, which skips the theme and login steps and
            // leaves Exit true.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(defaultCulture);// Setting Culture for the GUI
             
            log.Debug($"CurrentUICulture after overriding: {System.Threading.Thread.CurrentThread.CurrentUICulture}");
        }
    }
}
