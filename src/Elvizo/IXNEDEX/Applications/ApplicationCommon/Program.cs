using System;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Applications.ApplicationCommon
{
    /// <summary>
    /// The program's start.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Arguments, all optional and in this order: user name, password, host, port, secure
        /// connection (true/false), bootstrap process id, culture, cookie, token. With a user
        /// name the program signs in without a dialog; without one it shows the sign-in dialog.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            log4net.Config.XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Func<int, string> arg = i => i < args.Length ? args[i] : null;
            bool secureConnection;
            bool.TryParse(arg(4), out secureConnection);
            var mainImpl = new MainImpl(arg(0), arg(1), arg(2), arg(3), secureConnection, arg(5), arg(6), arg(7), arg(8));
            if (!mainImpl.Exit)
            {
                Application.Run(mainImpl);
            }
        }
    }
}
