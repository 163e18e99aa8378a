/*
 * Checks the XML jobs on the events, deleted-events and calendars files: the reminder list, the
 * per-calendar lists of deleted events, the Google ids stored for uploaded events, and the
 * last-updated dates kept per calendar. Being in the DataLayer collection, it writes its files
 * into DataFolderFixture's folder and reads them back through Map.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BelreRio.DAL.Calendar;
using BelreRio.DAL.Common;
using LorvoVan.BLL;
using Xunit;

namespace EvlaRix.Tests
{
    /// <summary>
    /// The jobs on Events.xml, DeletedEvents.xml and Calendars.xml that reach no EventObject.
    /// </summary>
    [Collection("DataLayer")]
    public class EventsFileTests
    {
        /// <summary>
        /// Reads the file back from disk through Map, so each check sees what was saved rather than
        /// anything kept in memory.
        /// </summary>
        private static XmlDocument Load(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(DataFolderFixture.Map(file));
            return doc;
        }

        [Fact]
        public void ReminderListLeavesOutAnEventThatDoesNotRepeatOutsideTheDatesAndMovesAnAlarmByItsLongId()
        {
            // The only event falls on 2030-01-01 with Repeat NONE, outside the 2030-05-10 range
            // asked for below.
            DataFolderFixture.Write(CommonDataFunctions.EventsFile, "<DataRoot><Event Id=\"1\"><Id>1</Id>"
                + "<EventDateFrom>2030-01-01 10:00</EventDateFrom><EventDateTo>2030-01-01 11:00</EventDateTo>"
                + "<Reminder>Minutes_15</Reminder><Repeat>NONE</Repeat></Event></DataRoot>");

            CalendarDesign design = new CalendarDesign();
            // Mono fails to compile GetEventReminderXML (it names EventObject) at its first call;
            // later calls run, and any event the query matches makes it give null.
            design.GetReminderEventXmlDocument(new DateTime(2030, 5, 10), new DateTime(2030, 5, 10), 0);
            // The document from this second call is the one checked and then changed below.
            XmlDocument reminders = design.GetReminderEventXmlDocument(new DateTime(2030, 5, 10), new DateTime(2030, 5, 10), 0);

            Assert.NotNull(reminders);
            // The result is a document, not null, with no Event element, so the non-repeating
            // event was left out.
            Assert.Null(reminders.SelectSingleNode("/DataRoot/Event"));

            // A repeating event already listed has its alarm moved by its id (some 35 digits).
            XmlElement repeating = new XmlDocument().CreateElement("Event");
            repeating.SetAttribute("Id", "20300510101500123638512345678901234");
            // The alarm is read back from reminders, so AddtoReminderlist writes into the same
            // document that GetReminderEventXmlDocument returned. UpdateReminderTime then finds
            // the element by its full id string.
            AppInteraction.Instance.AddtoReminderlist(repeating, new DateTime(2030, 5, 10, 9, 45, 0), DateTime.Today, DateTime.Today);
            AppInteraction.Instance.UpdateReminderTime(repeating.GetAttribute("Id"), new DateTime(2030, 5, 17, 9, 45, 0));
            // AlarmTime is month, day, year, hour and minute with no separators: 2030-05-17 09:45
            // becomes "051720300945".
            Assert.Equal("051720300945", ((XmlElement)reminders.SelectSingleNode("/DataRoot/Event")).GetAttribute("AlarmTime"));
        }

        [Fact]
        public void DeletedEventsAreListedPerCalendarAndClearedOneCalendarAtATime()
        {
            // Event 1 has a GoogleUri and event 2 has "None"; both have a VistaCalendarId.
            DataFolderFixture.Write(CommonDataFunctions.DeletedEventsFile, "<DataRoot>"
                + "<Event><Id>1</Id><GoogleUri>g1</GoogleUri><VistaCalendarId>v1</VistaCalendarId></Event>"
                + "<Event><Id>2</Id><GoogleUri>None</GoogleUri><VistaCalendarId>v2</VistaCalendarId></Event></DataRoot>");
            AppInteraction events = AppInteraction.Instance;

            // Google lists the GoogleUri values other than "None", Windows lists every Id, and an
            // unknown calendar name gives null.
            Assert.Equal(new List<string> { "g1" }, events.GetDeletedEventIDs("Google"));
            Assert.Equal(new List<string> { "1", "2" }, events.GetDeletedEventIDs("Windows"));
            Assert.Null(events.GetDeletedEventIDs("Yahoo"));

            // Clearing g1 for Google only sets its GoogleUri back to "None"; the event stays in
            // the file for Windows.
            Assert.True(events.DeleteEventFromDeletedEventXML("g1", "Google"));
            Assert.Equal("None", Load(CommonDataFunctions.DeletedEventsFile).SelectSingleNode("/DataRoot/Event[Id='1']/GoogleUri").InnerText);
            Assert.True(events.DeleteEventFromDeletedEventXML("1", "Windows"));
            Assert.True(events.DeleteEventFromDeletedEventXML("2", "Windows"));
            // An id that is not in the file returns false.
            Assert.False(events.DeleteEventFromDeletedEventXML("3", "Windows"));
            // Both events are gone after their Windows deletes, event 1 included, whose GoogleUri
            // was set to "None" above.
            Assert.Null(Load(CommonDataFunctions.DeletedEventsFile).SelectSingleNode("/DataRoot/Event"));
        }

        [Fact]
        public void GoogleIdsOfUploadedEventsAreStoredAndListed()
        {
            // Event 7 is marked GCalSync True and has no Google id yet.
            DataFolderFixture.Write(CommonDataFunctions.EventsFile, "<DataRoot><Event Id=\"7\" GCalSync=\"True\"><Id>7</Id><GoogleId>None</GoogleId></Event></DataRoot>");
            AppInteraction events = AppInteraction.Instance;

            // Each entry is the local id, Google id and URI joined by "|~|". Entry 8 has no event
            // in the file, and the call still returns true.
            Assert.True(events.UpdateEventForGoogleId(new List<string> { "7|~|gid7|~|http://calendar/7", "8|~|gid8|~|http://calendar/8" }));

            XmlElement stored = (XmlElement)Load(CommonDataFunctions.EventsFile).SelectSingleNode("/DataRoot/Event[@Id='7']");
            // Storing the ids sets GCalSync to "False" and writes the URI into a URI child
            // element.
            Assert.Equal("False", stored.GetAttribute("GCalSync"));
            Assert.Equal("http://calendar/7", stored.SelectSingleNode("URI").InnerText);
            Assert.Equal(new List<string> { "gid7" }, events.GetGoogleIdsFromEventsXml());
        }

        [Fact]
        public void LastUpdatedDatesAreStoredPerCalendarAndAnEmptyFileGetsBothCalendars()
        {
            // Starting from an empty calendars file, the updates below are expected to create the
            // entries for both calendars.
            DataFolderFixture.Write(CommonDataFunctions.CalendarsFile, string.Empty);
            CommonDataFunctions common = CommonDataFunctions.Instance;
            DateTime updated = new DateTime(2030, 5, 10, 14, 30, 0);

            // Windows is set through AppInteraction's application date and Google through the
            // calendar date; Yahoo is refused with false.
            Assert.True(AppInteraction.Instance.UpdateAppLastUpdatedDate(updated, "Windows"));
            Assert.True(common.UpdateCalendarLastUpdatedDate(updated, "Google"));
            Assert.False(common.UpdateCalendarLastUpdatedDate(updated, "Yahoo"));

            // The two kinds of date are kept apart: each calendar has only the date set for it,
            // and the other date reads back as DateTime.MinValue.
            Assert.Equal(updated, common.GetApplicationLastUpdatedDate("Windows"));
            Assert.Equal(DateTime.MinValue, common.GetApplicationLastUpdatedDate("Google"));
            Assert.Equal(updated, common.GetCalendarLastUpdatedDate("Google"));
            Assert.Equal(DateTime.MinValue, common.GetCalendarLastUpdatedDate("Windows"));
        }
    }
}
