// Stand-in for the Google.GData calendar types (namespace Google.GData.Calendar): calendar and
// event entries, their feeds and queries. CalendarService.cs stores them in local files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Google.GData.Client;
using Google.GData.Extensions;

namespace Google.GData.Calendar
{
    public class CalendarQuery : FeedQuery
    {
    }

    public class EventQuery : FeedQuery
    {
    }

    public class CalendarFeed : AtomFeed
    {
        public CalendarFeed(Uri uri, CalendarService service) : base(uri, service)
        {
        }
    }

    public class EventFeed : AtomFeed
    {
        public EventFeed(Uri uri, CalendarService service) : base(uri, service)
        {
        }
    }

    /// <summary>
    /// One calendar of the signed-in user.
    /// </summary>
    public class CalendarEntry : AtomEntry
    {
        public string TimeZone;
        public Where Location;
        public bool Hidden;
        public bool Selected;
        public string Color;

        internal override void WriteTo(XmlElement element)
        {
            base.WriteTo(element);
            Write(element, "timezone", TimeZone);
            Write(element, "where", Location == null ? null : Location.ValueString);
            Write(element, "hidden", Hidden.ToString());
            Write(element, "selected", Selected.ToString());
            Write(element, "color", Color);
        }

        internal override void ReadFrom(XmlElement element)
        {
            base.ReadFrom(element);
            TimeZone = Read(element, "timezone");
            Location = new Where("", "", Read(element, "where"));
            Hidden = Read(element, "hidden") == bool.TrueString;
            Selected = Read(element, "selected") == bool.TrueString;
            Color = Read(element, "color");
        }
    }

    /// <summary>
    /// One event of a calendar.
    /// </summary>
    public class EventEntry : AtomEntry
    {
        public class EventStatus
        {
            public const string CONFIRMED = "http://schemas.google.com/g/2005#event.confirmed";
            public const string CANCELED = "http://schemas.google.com/g/2005#event.canceled";
            public string Value;

            public EventStatus(string value)
            {
                Value = value;
            }
        }

        public class Visibility
        {
            public string Value;

            public Visibility(string value)
            {
                Value = value;
            }
        }

        public class Transparency
        {
            public string Value;

            public Transparency(string value)
            {
                Value = value;
            }
        }

        public string EventId = string.Empty;
        public EventStatus Status = new EventStatus(EventStatus.CONFIRMED);
        public Visibility EventVisibility;
        public Transparency EventTransparency;
        public Recurrence Recurrence;
        public Reminder Reminder;
        public List<When> Times = new List<When>();
        public List<Where> Locations = new List<Where>();
        public List<Who> Participants = new List<Who>();

        /// <summary>
        /// Unlike the GData library, whose events keep their visibility and transparency, this stub
        /// writes neither EventVisibility nor EventTransparency, so both are null again after an
        /// event is stored and read back.
        /// </summary>
        internal override void WriteTo(XmlElement element)
        {
            base.WriteTo(element);
            Write(element, "eventId", EventId);
            Write(element, "status", Status.Value);
            if (Recurrence != null)
            {
                Write(element, "recurrence", Recurrence.Value);
            }
            if (Reminder != null)
            {
                // This stub stores a reminder as one total of minutes and reads it back into
                // Minutes alone, where the library keeps days, hours and minutes apart: Hours 1
                // with Minutes 15 is written as 75 and returns as Minutes 75.
                Write(element, "reminder", (Reminder.Minutes + Reminder.Hours * 60 + Reminder.Days * 1440).ToString());
            }
            foreach (When time in Times)
            {
                XmlElement child = Write(element, "when", null);
                child.SetAttribute("start", time.StartTime.ToString("o", CultureInfo.InvariantCulture));
                child.SetAttribute("end", time.EndTime.ToString("o", CultureInfo.InvariantCulture));
                child.SetAttribute("allDay", time.AllDay.ToString());
            }
            foreach (Where place in Locations)
            {
                Write(element, "where", place.ValueString);
            }
            foreach (Who person in Participants)
            {
                XmlElement child = Write(element, "who", person.ValueString);
                child.SetAttribute("email", person.Email);
                child.SetAttribute("rel", person.Rel);
                child.SetAttribute("status", person.Attendee_Status == null ? null : person.Attendee_Status.Value);
                child.SetAttribute("type", person.Attendee_Type == null ? null : person.Attendee_Type.Value);
            }
        }

        internal override void ReadFrom(XmlElement element)
        {
            base.ReadFrom(element);
            EventId = Read(element, "eventId");
            Status = new EventStatus(Read(element, "status"));
            if (element.SelectSingleNode("recurrence") != null)
            {
                Recurrence = new Recurrence();
                Recurrence.Value = Read(element, "recurrence");
            }
            if (element.SelectSingleNode("reminder") != null)
            {
                Reminder = new Reminder();
                Reminder.Minutes = Convert.ToInt32(Read(element, "reminder"), CultureInfo.InvariantCulture);
            }
            foreach (XmlElement child in element.SelectNodes("when"))
            {
                Times.Add(new When(DateTime.Parse(child.GetAttribute("start"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                    DateTime.Parse(child.GetAttribute("end"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                    child.GetAttribute("allDay") == bool.TrueString));
            }
            foreach (XmlElement child in element.SelectNodes("where"))
            {
                Locations.Add(new Where("", "", child.InnerText));
            }
            foreach (XmlElement child in element.SelectNodes("who"))
            {
                Who person = new Who();
                person.ValueString = child.InnerText;
                person.Email = child.GetAttribute("email");
                person.Rel = child.GetAttribute("rel");
                if (child.GetAttribute("status").Length > 0)
                {
                    person.Attendee_Status = new Who.AttendeeStatus();
                    person.Attendee_Status.Value = child.GetAttribute("status");
                }
                if (child.GetAttribute("type").Length > 0)
                {
                    person.Attendee_Type = new Who.AttendeeType();
                    person.Attendee_Type.Value = child.GetAttribute("type");
                }
                Participants.Add(person);
            }
        }
    }
}
