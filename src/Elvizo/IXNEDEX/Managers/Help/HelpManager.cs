/*
 * Opens help pages through Process.Start for controls that implement IHelpTopic with a non-empty
 * topic. The topic, with an optional prefix from ShowHelp, is joined to the help folder under the
 * application base directory, and failures are logged through log4net instead of thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using log4net;

namespace Elvizo.IXNEDEX.Managers.Help
{
    /// <summary>
    /// Opens the help page of a control that names one (IHelpTopic), from the help folder
    /// beside the program.
    /// </summary>
    public class HelpManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(HelpManager));

        public bool HasHelp(Control control)
        {
            return TopicOf(control) != null;
        }

        public void ShowHelp(Control control, string prefix)
        {
            // A control without a topic gives null, and prefix plus null is just the prefix, so
            // the page named by the prefix opens.
            Show(prefix + TopicOf(control));
        }

        public static void StaticShowHelp(Control control)
        {
            Show(TopicOf(control));
        }

        public static void StaticShowHelp(IHelpTopic topic)
        {
            Show(topic.Topic);
        }

        private static string TopicOf(Control control)
        {
            IHelpTopic topic = control as IHelpTopic;
            return topic == null || string.IsNullOrEmpty(topic.Topic) ? null : topic.Topic;
        }

        private static void Show(string topic)
        {
            string page = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help", topic ?? string.Empty);
            log.DebugFormat("Help page {0}", page);
            try
            {
                Process.Start(page);
            }
            catch (Exception e)
            {
                // Any failure of Process.Start, such as a missing file, ends here as a warning, so
                // callers never see it.
                log.WarnFormat("Help page {0} can't be opened: {1}", page, e.Message);
            }
        }
    }
}
