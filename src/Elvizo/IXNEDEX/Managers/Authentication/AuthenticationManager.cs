using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Managers.Authentication
{
    /// <summary>
    /// Asks the user for the server and the credentials in the sign-in dialog, and signs in
    /// with what is entered, until the server accepts it or the user cancels.
    /// </summary>
    public class AuthenticationManager : IAuthenticationManager
    {
        public bool Authenticated
        {
            get
            {
                return ShowSignIn();
            }
        }

        private static bool ShowSignIn()
        {
            AuthenticationContext context = AuthenticationContext.GetInstance();
            using (var dialog = new SignInDialog(context))
            {
                while (dialog.ShowDialog() == DialogResult.OK)
                {
                    dialog.Error = BootstrapAuthenticationManager.SignIn(dialog.Host, dialog.Port, dialog.Username, dialog.Password, context.SecureConnection);
                    if (dialog.Error == null)
                    {
                        context.Host = dialog.Host;
                        context.Port = dialog.Port;
                        context.Username = dialog.Username;
                        context.Password = dialog.Password;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
