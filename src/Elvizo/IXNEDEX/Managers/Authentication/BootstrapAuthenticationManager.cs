using System;
using Elvizo.IXNEDEX.SAL;
using log4net;

namespace Elvizo.IXNEDEX.Managers.Authentication
{
    /// <summary>
    /// Signs in with what the authentication context holds, without asking the user.
    /// </summary>
    public class BootstrapAuthenticationManager : IAuthenticationManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BootstrapAuthenticationManager));

        public bool Authenticated
        {
            get
            {
                AuthenticationContext context = AuthenticationContext.GetInstance();
                return SignIn(context.Host, context.Port, context.Username, context.Password, context.SecureConnection) == null;
            }
        }

        /// <summary>Signs in at the server; gives null when signed in, else the server's refusal.</summary>
        internal static string SignIn(string host, string port, string username, string password, bool secureConnection)
        {
            try
            {
                ServiceFacade.Instance.SignIn(host, port, username, password, secureConnection);
                log.InfoFormat("Signed in as {0} at {1}:{2}", username, host, port);
                return null;
            }
            catch (Exception e)
            {
                log.ErrorFormat("Sign-in of {0} at {1}:{2} refused: {3}", username, host, port, e.Message);
                return e.Message;
            }
        }
    }
}
