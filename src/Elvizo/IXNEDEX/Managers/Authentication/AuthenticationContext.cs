namespace Elvizo.IXNEDEX.Managers.Authentication
{
    /// <summary>
    /// What the start was given to sign in with: the server's address, the user's credentials
    /// and the session's cookie and token.
    /// </summary>
    public class AuthenticationContext
    {
        private static readonly AuthenticationContext instance = new AuthenticationContext();

        private AuthenticationContext()
        {
        }

        public static AuthenticationContext GetInstance()
        {
            return instance;
        }

        public string Host { get; set; }

        public string Port { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool SecureConnection { get; set; }

        public string Cookie { get; set; }

        public string Token { get; set; }
    }
}
