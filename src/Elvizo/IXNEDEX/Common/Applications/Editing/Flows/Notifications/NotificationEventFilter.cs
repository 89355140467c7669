/*
 * A name and display label pair used to narrow a notification event; the name doubles as the
 * filter expression.
 */
namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Notifications
{
    public class NotificationEventFilter
    {
        public NotificationEventFilter(string name, string label)
        {
            this.name = name;
            this.label = label;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        /// <summary>
        /// List controls that call ToString show the label, not the name.
        /// </summary>
        public override string ToString()
        {
            return this.label;
        }

        /// <summary>
        /// Returns the name unchanged. In ProcessFlowNotificationUIListProvider these names are
        /// status comparisons such as status == "failed".
        /// </summary>
        public string GetExpression()
        {
            return name;
        }

        private string name = string.Empty;
        private string label = string.Empty;
    }

}
