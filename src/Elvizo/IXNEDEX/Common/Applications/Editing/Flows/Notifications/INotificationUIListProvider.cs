using System.Collections.Generic;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Notifications
{
    /// <summary>
    /// The events and fields a notification editor offers. Callers get the provider's own
    /// collections, so changes to them are seen by every user.
    /// </summary>
    public interface INotificationUIListProvider
    {
        /// <summary>
        /// Returns a dictionary of NotificationFields that the BaseNotificationUI control will 
        /// put into the "Notification Field" drop down list.
        /// </summary>
        Dictionary<string, string> NotificationFields
        {
            get;
        }

        /// <summary>
        /// Returns a dictionary of NotificationEvents that the BaseNotificationUI control will 
        /// put into the "Event" drop down list.
        /// </summary>
        List<NotificationEvent> NotificationEvents
        {
            get;
        }
    }
}
