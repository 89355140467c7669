/*
 * Builds the fixed choices a notification UI offers for process flows, all in the constructor.
 * There are two events and eight placeholder fields, each paired with a localized label from
 * Resources. The started event has no filters. The completed event has three status filters whose
 * names are comparison expressions rather than keys. Both properties hand out the same live
 * collections, so a caller that edits them changes what every later reader sees.
 */
using System.Collections.Generic;
using Elvizo.IXNEDEX.Common.Applications.Editing.Properties;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Notifications
{
    public class ProcessFlowNotificationUIListProvider : INotificationUIListProvider
    {
        #region Members
        
        /// <summary>
        /// Keys are the literal placeholder tokens, braces included, and values are display labels.
        /// Dictionary.Add throws on a duplicate key, so each token must stay distinct.
        /// </summary>
        Dictionary<string, string> notificationFields = new Dictionary<string,string> ();
        /// <summary>
        /// List order follows insertion: started first, then completed.
        /// </summary>
        List<NotificationEvent> notificationEvents = new List<NotificationEvent>();

        private const string EVENT_KEY_PROCESS_FLOW_STARTED = "ProcessFlowStarted";
        private const string EVENT_KEY_PROCESS_FLOW_COMPLETED = "ProcessFlowCompleted";
        
        /// <summary>
        /// These are status conditions, not lookup keys; NotificationEventFilter.GetExpression
        /// returns them verbatim.
        /// </summary>
        private const string EVENT_KEY_SUCCESSFUL = "status == \"succeeded\"";
        private const string EVENT_KEY_FAILED = "status == \"failed\"";
        private const string EVENT_KEY_CANCELED = "status == \"cancelled\"";

        /// <summary>
        /// Each token is both the dictionary key and the text inserted into a notification.
        /// </summary>
        private const string FIELD_KEY_PROCESS_FLOW_ID = "${processFlowId}";
        private const string FIELD_KEY_PROCESS_FLOW_NAME = "${processFlowName}";
        private const string FIELD_KEY_USER_NAME = "${username}";
        private const string FIELD_KEY_START_TIME = "${startTime}";
        private const string FIELD_KEY_END_TIME = "${endTime}";
        private const string FIELD_KEY_STATUS = "${status}";
        private const string FIELD_KEY_COMMENTS = "${comments}";
        private const string FIELD_KEY_ACTIVITIES = "${activities}";

        #endregion

        #region Constructors 
        
        public ProcessFlowNotificationUIListProvider()
        {
            // An empty filter array rather than null, so Filters is non-null even though this
            // event has no filter choices.
            notificationEvents.Add(new NotificationEvent(EVENT_KEY_PROCESS_FLOW_STARTED,
                                                         Resources.EventLabelProcessFlowStarted,
                                                         new NotificationEventFilter[0] ));

            // Filter order here is successful, cancelled, failed, which differs from the order the
            // constants are declared in.
            NotificationEventFilter[] filters = new NotificationEventFilter[] {
                new NotificationEventFilter(EVENT_KEY_SUCCESSFUL, Resources.EventLabelSuccessful),
                new NotificationEventFilter(EVENT_KEY_CANCELED, Resources.EventLabelCancelled),
                new NotificationEventFilter(EVENT_KEY_FAILED, Resources.EventLabelFailed)
            };

            notificationEvents.Add(new NotificationEvent(  EVENT_KEY_PROCESS_FLOW_COMPLETED,
                                                           Resources.EventLabelProcessFlowCompleted,
                                                           filters ));

            /*Notification fields*/
            notificationFields.Add( FIELD_KEY_PROCESS_FLOW_ID, Resources.FieldLabelProcessFlowID );
            notificationFields.Add( FIELD_KEY_PROCESS_FLOW_NAME, Resources.FieldLabelProcessFlowName );
            notificationFields.Add( FIELD_KEY_USER_NAME, Resources.FieldLabelUserName );
            notificationFields.Add( FIELD_KEY_START_TIME, Resources.FieldLabelStartTime );
            notificationFields.Add( FIELD_KEY_END_TIME, Resources.FieldLabelEndTime );
            notificationFields.Add( FIELD_KEY_STATUS, Resources.FieldLabelStatus );
            notificationFields.Add( FIELD_KEY_COMMENTS, Resources.FieldLabelComments );
            notificationFields.Add( FIELD_KEY_ACTIVITIES, Resources.FieldLabelActivities );
        }

        #endregion

        #region Properties 
        /// <summary>
        /// Properties for the fields that can be used in notifications
        /// </summary>
        public Dictionary<string, string> NotificationFields
        {
            // Returns the internal dictionary itself, not a copy.
            get { return notificationFields; }
        }
       
        /// <summary>
        /// Gets the lists of known notification events that can be used
        /// to trigger a notification.
        /// </summary>
        public List<NotificationEvent> NotificationEvents
        {
            // Returns the internal list itself, not a copy.
            get { return notificationEvents; }
        }

        #endregion
    }
}
