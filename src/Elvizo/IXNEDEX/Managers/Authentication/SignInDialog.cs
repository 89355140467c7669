/*
 * Modal sign-in form that is prefilled from an AuthenticationContext and read back through its
 * properties after it closes; when the server refuses, it is shown again with Error set. The
 * constructor lays out the four labelled text boxes in rows and puts the error label below them.
 * It wires OK and Cancel as the Enter and Esc buttons, and their DialogResult closes a modal form
 * with that result.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Managers.Authentication
{
    /// <summary>
    /// The sign-in dialog: user, password, server host and port, and the last refusal.
    /// </summary>
    public class SignInDialog : Form
    {
        private readonly TextBox username = new TextBox { Name = "username" };
        private readonly TextBox password = new TextBox { Name = "password", UseSystemPasswordChar = true };
        private readonly TextBox host = new TextBox { Name = "host" };
        private readonly TextBox port = new TextBox { Name = "port" };
        private readonly Label error = new Label { Name = "error", ForeColor = Color.Firebrick, AutoSize = true };

        public SignInDialog(AuthenticationContext context)
        {
            Text = "Sign in";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(320, 200);
            // The password box is never prefilled, and a missing host or port falls back to
            // localhost and 8080.
            username.Text = context.Username;
            host.Text = context.Host ?? "localhost";
            port.Text = context.Port ?? "8080";
            int top = 12;
            // Each row sits 28 pixels below the last, at 12, 40, 68 and 96, which leaves top at
            // 124 for the error label.
            foreach (var field in new[] { new { Caption = "User:", Box = username }, new { Caption = "Password:", Box = password }, new { Caption = "Host:", Box = host }, new { Caption = "Port:", Box = port } })
            {
                // The caption sits 3 pixels lower than its box so that their text lines up.
                Controls.Add(new Label { Text = field.Caption, Location = new Point(12, top + 3), AutoSize = true });
                field.Box.SetBounds(90, top, 215, 20);
                Controls.Add(field.Box);
                top += 28;
            }
            error.Location = new Point(12, top);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(149, 165) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(230, 165) };
            Controls.AddRange(new Control[] { error, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Username
        {
            get { return username.Text; }
        }

        public string Password
        {
            get { return password.Text; }
        }

        public string Host
        {
            get { return host.Text; }
        }

        public string Port
        {
            get { return port.Text; }
        }

        /// <summary>The server's refusal of the last try, shown in the dialog, with the password selected for another try.</summary>
        public string Error
        {
            // An empty label reads as null, so a caller can test for no error without checking the
            // length.
            get { return error.Text.Length == 0 ? null : error.Text; }
            set
            {
                // Setting null clears the label; the password is selected and focused so that
                // typing replaces it at once.
                error.Text = value ?? string.Empty;
                password.SelectAll();
                ActiveControl = password;
            }
        }
    }
}
