// Stand-in for the Google.GData extension elements (namespace Google.GData.Extensions) that the
// calendar sync puts on an event: its times, place, attendees, reminder, recurrence and
// extended properties. CalendarService stores them with the entry in a local file.
using System;

namespace Google.GData.Extensions
{
    /// <summary>
    /// Start and end of an event.
    /// </summary>
    public class When
    {
        public DateTime StartTime;
        public DateTime EndTime;
        public bool AllDay;

        public When()
        {
        }

        public When(DateTime start, DateTime end, bool allDay)
        {
            StartTime = start;
            EndTime = end;
            AllDay = allDay;
        }
    }

    /// <summary>
    /// The place of an event or calendar.
    /// </summary>
    public class Where
    {
        public string Rel = string.Empty;
        public string Label = string.Empty;
        public string ValueString = string.Empty;

        public Where()
        {
        }

        public Where(string rel, string label, string value)
        {
            Rel = rel;
            Label = label;
            ValueString = value;
        }
    }

    /// <summary>
    /// One attendee of an event.
    /// </summary>
    public class Who
    {
        public class AttendeeStatus
        {
            public string Value;
        }

        public class AttendeeType
        {
            public string Value;
        }

        public static class RelType
        {
            public const string EVENT_ATTENDEE = "http://schemas.google.com/g/2005#event.attendee";
        }

        public string ValueString;
        public string Email;
        public string Rel;
        public AttendeeStatus Attendee_Status;
        public AttendeeType Attendee_Type;
    }

    /// <summary>
    /// A reminder before an event; the store keeps it in minutes.
    /// </summary>
    public class Reminder
    {
        public enum ReminderMethod
        {
            alert
        }

        public ReminderMethod Method;
        public int Minutes;
        public int Hours;
        public int Days;
    }

    /// <summary>
    /// The recurrence rule of an event, as iCalendar text.
    /// </summary>
    public class Recurrence
    {
        public string Value;
    }

    /// <summary>
    /// A named value that the application keeps on an event.
    /// </summary>
    public class ExtendedProperty
    {
        public string Name;
        public string Value;
    }
}
