/*
 * Names the XML elements that hold each field of an event in the events file, so code that writes
 * an event and code that reads it back use the same spelling. A changed value no longer matches
 * elements already stored under the old name, so those fields would read as absent.
 */
namespace BelreRio.DAL.Calendar
{
    /// <summary>
    /// Element names of an event in Events.xml, as AppInteraction.InsertEvent writes them.
    /// </summary>
    public static class GCalEventNodeTags
    {
        public const string strGoogleId = "GoogleId";
        public const string strVistaCalendarId = "VistaCalendarId";
        /// <summary>
        /// Some constant names differ from the element they name: strDescription is
        /// EventDescription, strAuther is EventCreatedByUser and strWhere is Location.
        /// </summary>
        public const string strDescription = "EventDescription";
        public const string strTitle = "EventTitle";
        public const string strDateTo = "EventDateTo";
        public const string strDateFrom = "EventDateFrom";
        public const string strAuther = "EventCreatedByUser";
        public const string strShape = "Shape";
        public const string strEventUITypes = "EventUITypes";
        public const string strWhere = "Location";
        public const string strIsReadOnly = "IsReadOnly";
        public const string strIsRecurring = "IsRecurring";
        public const string strReminder = "Reminder";
        public const string strIsAllDay = "IsAllDay";
        public const string strRecurrence = "Recurrence";
        public const string strUri = "URI";
        /// <summary>
        /// TimeZone, TimeZoneOffset and TimeZoneName are three separate elements.
        /// </summary>
        public const string strTimeZone = "TimeZone";
        public const string strZoneOffset = "TimeZoneOffset";
        public const string strVisibility = "Visibility";
        public const string strOpacity = "Opacity";
        public const string strTimeZoneName = "TimeZoneName";
        public const string strByMonthDay = "ByMonthDay";
        public const string strStartDay = "StartDay";
        public const string strRepeat = "Repeat";
        public const string strAlarmId = "AlarmId";
        public const string strEventType = "EventType";
        public const string strEventTypeId = "EventTypeId";
        public const string strColor = "Color";
    }
}
