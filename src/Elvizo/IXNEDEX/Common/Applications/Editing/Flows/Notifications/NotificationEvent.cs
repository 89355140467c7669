/*
 * Describes one selectable notification event by internal name, display label and a set of
 * filters. ToString returns the label, so list controls show it directly.
 */
namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Notifications
{
    public class NotificationEvent
    {
        /// <summary>
        /// Arguments are stored as given, so passing null for filters replaces the empty-array
        /// default with null.
        /// </summary>
        public NotificationEvent(string name, string label, NotificationEventFilter[] filters)
        {
            this.name = name;
            this.label = label;
            this.filters = filters;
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
        /// Optional, can be null
        /// </summary>
        public NotificationEventFilter [] Filters
        {
            get { return filters; }
            set { filters = value; }
        }

        public override string ToString()
        {
            return this.label;
        }

        private string name = string.Empty;
        private string label = string.Empty;
        /// <summary>
        /// Starts as an empty array rather than null, but the only constructor always overwrites
        /// it.
        /// </summary>
        private NotificationEventFilter[] filters = new NotificationEventFilter[0];
    }
}
