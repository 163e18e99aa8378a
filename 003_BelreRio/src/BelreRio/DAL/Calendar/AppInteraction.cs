using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using System.Xml.XPath;
using System.Globalization;
using System.Threading;
using BelreRio.Objects;
using BelreRio.DAL.Common;
using BelreRio.Classes;
using LorvoVan.Common;
using System.Windows.Media;
using System.IO;
using System.Security;

namespace BelreRio.DAL.Calendar
{
    /// <summary>
    /// This class is used for all the application calendar functions.
    /// </summary>
    public class AppInteraction
    {
        /// <summary>
        /// The constructor is private, so the instance created by the static field initialiser
        /// below is the only one, and every caller going through Instance shares its
        /// lstXMLEventIds, lstICSEventIds and ReminderList state.
        /// </summary>
        private AppInteraction()
        {
        }

        /// <summary>
        /// A static instance is created to ensure that we don't instantiate the class more than once. If there already exits an instance, that the same instance is used.
        /// </summary>
        private static AppInteraction appInteraction = new AppInteraction();

        /// <summary>
        /// This poperty returns a static instace of AppInteraction.
        /// </summary>
        public static AppInteraction Instance
        {
            get
            {
                return appInteraction;
            }
        }

        /// <summary>
        /// commonDataFunctions is instantiated from static class of CommonDataFunctions.
        /// </summary>
        CommonDataFunctions common = CommonDataFunctions.Instance;

        /// <summary>
        /// objFormatConversion is instantiated from static class of FormatConversion.
        /// </summary>
        FormatConversion objFormatConversion = FormatConversion.Instance;

        /// <summary>
        /// This variable holds a list of Event Ids that need to be deleted.
        /// </summary>
        public List<string> lstXMLEventIds = new List<string>();

        /// <summary>
        /// This variable holds a list of Event Ids that need to be deleted.
        /// </summary>
        public List<string> lstICSEventIds = new List<string>();

        /// <summary>
        /// ReminderList is an XML used in the process of reminding the events
        /// </summary>
        private XmlDocument ReminderList;

        /// <summary>
        /// This function converts an XMlNodeList to a list of EventObjects.
        /// </summary>
        /// <param name="node"> An xmlnode list. </param>
        /// <returns> Returns a list of EventObjects. </returns>
        public List<EventObject> ConvertXMLtoEventObject(XmlNodeList node)
        {
            // Nodes are converted in list order, so the returned list lines up index by index with
            // the node list; an empty node list gives an empty list, while any exception during
            // conversion throws away the partial list and returns null after logging, so callers
            // must handle null as well as empty.
            try
            {
                List<EventObject> eventList = new List<EventObject>();
                for (int k = 0; k < node.Count; k++)
                {
                    eventList.Add(objFormatConversion.ConvertToEventObject(node.Item(k)));
                }
                return eventList;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// This function gets an event by an Id.
        /// </summary>
        /// <param name="EventId"> A constraint according to which we retrive an event. </param>
        /// <returns> Returns an eventObject. </returns>
        public EventObject GetEventById(string EventId)
        {
            try
            {
                // The events file is loaded afresh on every lookup, so the result reflects what is
                // on disk at that moment, including writes made just before by the other methods
                // of this class.
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.EventsFile);
                if (doc != null)
                {
                    EventObject eventObject = new EventObject();
                    XmlElement el = doc.DocumentElement;
                    // The Id is matched against the Id attribute of an Event element directly
                    // under DataRoot, and the first match in document order is used; when no Event
                    // carries that Id the node is null and is passed to ConvertToEventObject
                    // unchanged.
                    XmlNode node = el.SelectSingleNode("/DataRoot/Event[@Id='" + EventId + "']");
                    eventObject = objFormatConversion.ConvertToEventObject(node);
                    return eventObject;
                }
                // Null here means the events file could not be loaded; an exception anywhere else
                // is logged in the catch below and also yields null, so callers cannot tell the
                // two apart.
                return null;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// This function gets a list of events according to the filter passed.
        /// </summary>
        /// <param name="StartDate"> The Start Date and Time of the event </param>
        /// <param name="EndDate"> The End Date and Time of the event </param>
        /// <param name="OrderBy"> How to order the events before they are returned </param>
        /// <param name="Count"> How many events are to be returned </param>
        /// <param name="RepeatFilter"> To filter the events before they are returned </param>
        /// <param name="StatusFilter"> To filter according to the event status </param>
        /// <param name="RecurringFilter"> To filter according to the event recurrence </param>
        /// <param name="AllDayFilter"> To filter event that are all day events </param>
        /// <param name="Author"> Who is the author of the events </param>
        /// <returns> returns a list of events after conversion from XML </returns>
        public List<EventObject> GetEvents(DateTime StartDate, DateTime EndDate, EventClass.OrderBy OrderBy, int Count, EventClass.RepeatFilter RepeatFilter, EventClass.StatusFilter StatusFilter, EventClass.RecurringFilter RecurringFilter, EventClass.AllDayFilter AllDayFilter, string Author)
        {
            // The list is created before the try so that a query with no matches returns an empty
            // list, while a failure returns null from the catch.
            List<EventObject> eventList = new List<EventObject>();

            try
            {
                // All the work is delegated to GetEventsXML; the selection there narrows by the
                // date range, AllDayFilter and RecurringFilter, and a repeating event comes back
                // as several Event elements, one per generated occurrence, next to the stored
                // element when the range query also picked it.
                XmlDocument tempDoc = GetEventsXML(StartDate, EndDate, OrderBy, Count, RepeatFilter, StatusFilter, RecurringFilter, AllDayFilter, Author);

                // If GetEventsXML failed it returns null, so reading DocumentElement throws here
                // and the catch below turns that into a null result after logging.
                XmlNodeList eventsList = tempDoc.DocumentElement.ChildNodes;

                for (int k = 0; k < eventsList.Count; k++)
                {
                    // Each Event element, including every generated copy of a repeating event,
                    // becomes its own EventObject, so one stored event can appear several times
                    // with the same Id but different dates.
                    EventObject newEvent = objFormatConversion.FetchEventFromNode(eventsList[k]);
                    eventList.Add(newEvent);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }

            return eventList;
        }

        /// <summary>
        /// This function returns a list of repeating events with the times updated to todays date.
        /// </summary>
        /// <param name="StartDate"> The Date after which we need to update an event </param>
        /// <param name="Count"> The total count of events that need to be returned </param>
        /// <returns> Returns a list of EventObjects. </returns>
        public List<EventObject> FetchEvents(DateTime StartDate, int Count)
        {
            // Returned empty when nothing qualifies and null only when an exception is caught,
            // including a null document from GEtEventByCount.
            List<EventObject> eventList = new List<EventObject>();

            try
            {
                // Counts how many events have been accepted so far; it is compared with Count both
                // to accept and to stop the scan.
                int intIteration = 0;

                // GEtEventByCount looks from StartDate up to DateTime.MaxValue, so every event
                // still running or upcoming is a candidate, sorted by start, with each repeating
                // event listed once: as stored when the range query already found it, otherwise
                // under its computed next occurrence.
                XmlDocument tempDoc = GEtEventByCount(StartDate, EventClass.OrderBy.None, Count, EventClass.RepeatFilter.None, EventClass.StatusFilter.None, EventClass.RecurringFilter.None, EventClass.AllDayFilter.None, string.Empty);

                XmlNodeList eventsList = tempDoc.DocumentElement.ChildNodes;

                for (int k = 0; k < eventsList.Count; k++)
                {
                    EventObject newEvent = objFormatConversion.FetchEventFromNode(eventsList[k]);

                    // An event is kept when its start day is on or after StartDate's day and its
                    // start time, compared as HH:mm text, is not before StartDate's time, or when
                    // it ends after StartDate. For example, with StartDate at 10:00, an event on a
                    // later day starting at 09:30 fails the first test because 09:30 sorts before
                    // 10:00, and is kept only if its end lies after StartDate.
                    if ((newEvent.Date_From.Date.CompareTo(StartDate.Date) != -1 && newEvent.Date_From.ToString("HH:mm").CompareTo(StartDate.ToString("HH:mm")) != -1) || (newEvent.Date_To.CompareTo(StartDate) == 1))
                    {
                        // The test uses <=, so up to Count + 1 events are added: with Count 5,
                        // additions happen while intIteration is 0 through 5, giving six events.
                        if (intIteration <= Count)
                        {
                            eventList.Add(newEvent);
                            intIteration++;
                        }
                    }
                    // Once the counter passes Count no further event can be added, so the scan
                    // stops instead of walking the rest of the sorted list.
                    if (intIteration > Count)
                        break;
                }
            }

            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }

            return eventList;
        }


        /// <summary>
        /// This function returns a list of events in XML.
        /// </summary>
        /// <param name="StartDate"> Starting Date of the events to be filtered. </param>
        /// <param name="EndDate"> The ending date of the filter. </param>
        /// <param name="OrderBy"> Order the events by. </param>
        /// <param name="Count"> How many events to return. </param>
        /// <param name="RepeatFilter"> Filter events by repetition. </param>
        /// <param name="StatusFilter"> Filter events by status. </param>
        /// <param name="RecurringFilter"> Filter events by recurrence. </param>
        /// <param name="AllDayFilter"> Filter events that are of an entire day. </param>
        /// <param name="Author"> Who is the author of the events. </param>
        /// <returns> Returns an XML. </returns>
        public XmlDocument GetEventsXML(DateTime StartDate, DateTime EndDate, EventClass.OrderBy OrderBy, int Count, EventClass.RepeatFilter RepeatFilter, EventClass.StatusFilter StatusFilter, EventClass.RecurringFilter RecurringFilter, EventClass.AllDayFilter AllDayFilter, string Author)
        {
            List<EventObject> eventList = new List<EventObject>();
            XmlDocument eventDoc = new XmlDocument();

            try
            {
                // The range query reads the events file through a read-only XPathDocument;
                // repeating events are taken later from a separate XmlDocument load of the same
                // file because their date elements are rewritten in memory.
                XPathDocument doc = new XPathDocument(CommonDataFunctions.EventsFile);
                XPathNavigator nav = doc.CreateNavigator();
                XPathExpression exp = null;

                //Generate selection criteria for events
                string searchString = "DataRoot/Event[(number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  >='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0000")
                    + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) <='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')"

                + " or (number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  <='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0000")
                    + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) >='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')"

                + " or (number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  <='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0000")
                    + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) >'" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0000")
                    + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) <='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')"

                + " or (number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  >='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0000")
                    + "' and number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':','')) <='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400")
                    + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) >='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')";

                // The range test above relies on translate removing '-', ' ' and ':' from a stored
                // yyyy-MM-dd HH:mm value, leaving a yyyyMMddHHmm number; the bounds are
                // StartDate's day followed by 0000 and EndDate's day followed by 2400, and since
                // XPath relational operators compare numerically, the quoted bounds are read as
                // numbers. An event passes if it lies inside the range, covers it, starts before
                // and ends inside it, or starts inside and ends after it; as no stored HH:mm
                // exceeds 2359, the 2400 bound takes in the whole end day.
                if (AllDayFilter == EventClass.AllDayFilter.AllDayEvents)
                {
                    // AllDayEvents requires the IsAllDay element to read exactly True, the
                    // capitalisation bool.ToString produces when InsertEvent and UpdateGoogleEvent
                    // write the flag.
                    searchString += " and (IsAllDay = 'True')";
                }
                // The recurring filters compare IsRecurring with the exact texts True and False,
                // again matching how bool.ToString writes it; RecurringFilter values other than
                // these two add nothing.
                if (RecurringFilter == EventClass.RecurringFilter.RecurringEvents)
                {
                    searchString += " and (IsRecurring = 'True')";
                }
                else if (RecurringFilter == EventClass.RecurringFilter.NonRecurringEvents)
                {
                    searchString += " and (IsRecurring = 'False')";
                }
                // The predicate is closed only after the optional filters, so they are appended
                // inside the same bracket as the date clauses.
                searchString += "]";

                //Retrieve the list of events using the above generated criteria
                exp = nav.Compile(searchString);
                // Selection returns the matching Event elements in document order; sorting happens
                // only at the very end, after the repeating copies have been added.
                XPathNodeIterator currentEvents = nav.Select(exp);

                XmlElement docElement;
                XmlNodeList nl;
                // The result document starts as an empty DataRoot so that later steps can append
                // Event markup to it, including the replacement of the closing tag used for
                // repeating copies.
                eventDoc.InnerXml = "<DataRoot></DataRoot>";
                docElement = eventDoc.DocumentElement;

                while (currentEvents.MoveNext())
                {
                    if (currentEvents != null && currentEvents.Current != null)
                    {
                        // The element's outer markup is copied, attributes included, so each
                        // result keeps its Id and its ACalSync, GCalSync and WCalSync flags.
                        docElement.InnerXml += currentEvents.Current.OuterXml;

                    }
                }

                // This second, editable load exists only to compute occurrences: the EventDateFrom
                // and EventDateTo texts of its elements are overwritten below and doc1 is never
                // saved, so the events file keeps its original dates.
                XmlDocument doc1 = common.LoadXMLFile(CommonDataFunctions.EventsFile);
                // Repeating events are those whose Repeat text is not NONE and whose end number is
                // below EndDate's day followed by 0001, that is, events ending no later than 00:00
                // on EndDate's day; an event ending at 00:01 that day is left out. A repeating
                // event can therefore appear both from the range query above and as generated
                // copies below.
                XmlNodeList recurringNodeList = doc1.SelectNodes("/DataRoot/Event[((Repeat != 'NONE') and (number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')  <'" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "0001") + "')))]");


                for (int i = 0; i < recurringNodeList.Count; i++)
                {
                    // val is the step count the copying loop works from; MONTHLY and YEARLY set it
                    // directly to their month or year offset, while DAILY and WEEKLY leave it at 0
                    // and keep their offset in decr, which is added to val before the loop.
                    int val = 0;
                    XmlElement el = (XmlElement)recurringNodeList.Item(i);
                    XmlElementEx elex = new XmlElementEx(el);
                    // update decides whether copies of this event are appended; each case sets it
                    // from how the computed occurrence relates to the requested range.
                    bool update = false;
                    string stat = elex.GetFirstElementByTagName("Repeat").InnerText;

                    // The EventObject is read from the element before any edit, so Date_From,
                    // Date_To and the time texts are the stored ones for every case below.
                    EventObject newEvent = objFormatConversion.FetchEventFromNode(recurringNodeList.Item(i));
                    DateTime eventDateFrom = newEvent.Date_From;
                    DateTime dateFrom = new DateTime();
                    DateTime dateTo = new DateTime();
                    // eventFrom and eventTo join the stored day with the separate Time_From and
                    // Time_To texts and are parsed in the current culture; every occurrence below
                    // is measured from these two values, so any time inside the date value itself
                    // is not used.
                    DateTime eventFrom = Convert.ToDateTime(eventDateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From);
                    DateTime eventTo = Convert.ToDateTime((newEvent.Date_To).ToString("yyyy-MM-dd") + " " + newEvent.Time_To);
                    // decr holds the day or week offset of the first copy for DAILY and WEEKLY
                    // events; it stays 0 for MONTHLY and YEARLY, whose offset lives in val.
                    int decr = 0;
                    // Until a case replaces them, the occurrence is the stored event itself, which
                    // also drives the loop condition when no case matches.
                    dateFrom = eventFrom;
                    dateTo = eventTo;

                    switch (newEvent.Repeat)
                    {
                        // For a daily event the first copy is placed on StartDate's day when the
                        // event began earlier, or on the day after the event otherwise; update is
                        // then forced true, and only the wide-range check below can clear it.
                        case
                        EventObject.Repetition.DAILY:
                            if (eventFrom <= StartDate)
                                update = true;
                            // decr is the number of whole days from the event's start day to
                            // StartDate's day. For an event on day 3 and StartDate on day 10 it is
                            // 7 and the first copy starts on StartDate; for an event on day 12 it
                            // is -2, so the copy is placed on day 13 instead and decr becomes 1.
                            decr = StartDate.Date.Subtract((eventFrom).Date).Days;
                            if (decr > 0)
                            {
                                // The copy takes StartDate itself, but only its day matters, since
                                // the text written below joins that day with Time_From and the
                                // loop compares days only.
                                dateFrom = StartDate;
                            }
                            else
                            {
                                dateFrom = eventFrom.AddDays(1);
                                decr = 1;
                            }
                            // The copy keeps the original span in days, so an event running from
                            // day 3 to day 4 placed on day 10 ends on day 11; the times come from
                            // Time_From and Time_To when the texts are written.
                            dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract(eventFrom.Date.Date)).Days);
                            // These edits change only the in-memory element from doc1, which is
                            // exactly what the copying loop appends to the result.
                            elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                            elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                            update = true;
                            // When the requested range is wider than eight days and the stored
                            // start lies inside it, no copies are made for this daily event.
                            if (EndDate.Subtract(StartDate).Days > 8)
                            {
                                if (eventFrom >= StartDate && eventFrom <= EndDate)
                                {
                                    update = false;
                                }
                            }
                            break;
                        // A weekly event that already spans the whole range, starting on or before
                        // StartDate and ending on or after EndDate by day, gets no copies.
                        case EventObject.Repetition.WEEKLY:
                            if (eventFrom.Date <= StartDate && eventTo.Date >= EndDate)
                            { update = false; }
                            else
                            {
                                // ts1 is the distance in days from the event's start day to
                                // StartDate's day and ts2 is the event's own length in days; the
                                // occurrence week is chosen from both.
                                TimeSpan ts1 = StartDate.Date.Subtract((eventFrom).Date);
                                TimeSpan ts2 = eventTo.Date.Subtract((eventFrom).Date);
                                // decr is the number of whole weeks in ts1, raised by one when the
                                // leftover days exceed the event's length, because the occurrence
                                // in that week would end before StartDate. With the event on day 1
                                // and StartDate on day 10, ts1 is 9, giving one week and 2 days
                                // over: a one-day event (length 0) moves to week 2, day 15, while
                                // a four-day event (length 3) stays in week 1, day 8 to day 11,
                                // which overlaps day 10.
                                decr = StartDate.Date.Subtract((eventFrom).Date).Days / 7; if (ts1.Days % 7 > 0 && ts1.Days % 7 > ts2.Days)
                                { decr++; }
                                // At least one week is always added, so an event lying after
                                // StartDate is first copied to the following week rather than to
                                // itself.
                                if (decr <= 0) decr = 1;
                                int weekdiff = ts2.Days;
                                // Calendar.AddWeeks of the current culture's calendar moves the
                                // start by whole weeks, keeping the weekday and the time of
                                // eventFrom.
                                dateFrom = DateTimeFormatInfo.CurrentInfo.Calendar.AddWeeks(eventFrom, decr);
                                dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract((eventFrom).Date)).Days);
                                // The end gets the event's own end time by writing the date and
                                // time as short strings and parsing them again in the current
                                // culture.
                                dateTo = Convert.ToDateTime(dateTo.ToShortDateString() + " " + eventTo.ToShortTimeString());

                                // If the chosen week still starts before StartDate and ends by
                                // StartDate's day, one more week is added; events whose start and
                                // end are identical skip this and the next adjustment.
                                if ((DateTimeFormatInfo.CurrentInfo.Calendar.AddWeeks(eventFrom, decr).Date < StartDate.Date && dateTo <= StartDate.Date && eventFrom != eventTo))
                                {
                                    decr++;
                                    dateFrom = DateTimeFormatInfo.CurrentInfo.Calendar.AddWeeks(eventFrom, decr);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract((eventFrom).Date)).Days);
                                }

                                // A second check of the same kind can add another week, so at most
                                // two weeks are added beyond the rounded value.
                                if (dateTo <= StartDate.Date && eventFrom != eventTo)
                                {
                                    decr++;
                                    dateFrom = DateTimeFormatInfo.CurrentInfo.Calendar.AddWeeks(eventFrom, decr);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract((eventFrom).Date)).Days);
                                }

                                // The written texts take only the day from dateFrom and dateTo and
                                // take their times from Time_From and Time_To, so the stored
                                // format yyyy-MM-dd HH:mm is kept.
                                elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                                elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                                // The event is copied when the occurrence starts or ends within
                                // the range by day, or covers the range completely.
                                if ((dateFrom.Date <= EndDate.Date && dateFrom.Date >= StartDate.Date) || (dateTo.Date <= EndDate.Date && dateTo.Date >= StartDate.Date))
                                {
                                    update = true;
                                }
                                if (dateFrom.Date <= StartDate.Date && dateTo.Date >= EndDate.Date)
                                {
                                    update = true;
                                }
                                // An occurrence that ends by the start of StartDate's day is
                                // dropped again, unless its start and end are identical.
                                if (dateTo <= StartDate.Date && eventFrom != eventTo)
                                {
                                    update = false;
                                }
                                // For ranges wider than eight days, an event whose stored start or
                                // end already falls inside the range is not copied; the exception
                                // is an all-day event ending on StartDate, where StartDate must
                                // have no time part for the equality to hold.
                                if (EndDate.Subtract(StartDate).Days > 8)
                                {
                                    if ((eventFrom.Date >= StartDate && eventFrom.Date <= EndDate) || (eventTo > StartDate && eventTo < EndDate))
                                    {
                                        update = false;
                                        if (newEvent.IsAllDay && eventTo.Date == StartDate && eventTo.Date <= EndDate)
                                        {
                                            update = true;
                                        }
                                    }
                                }
                            }
                            break;
                        // A monthly event that covers the whole range with its own start and end
                        // gets no copies.
                        case EventObject.Repetition.MONTHLY:
                            if (eventFrom <= StartDate && eventTo >= EndDate)
                            { update = false; }
                            else
                            {
                                int eventDifference = -1;

                                // ds is StartDate moved back by the event's length in days, so an
                                // occurrence that began before StartDate but still runs into it is
                                // counted in the earlier month.
                                DateTime ds = StartDate.AddDays(eventDifference * ((newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date)).Days);
                                DateTime df = StartDate.AddDays(-1 * ((newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date)).Days);
                                TimeSpan ts1 = StartDate.Subtract(eventFrom);
                                TimeSpan ts2 = eventTo.Date.Subtract((eventFrom.Date));

                                // val is the month distance between ds and the event's end month,
                                // taken as an absolute value, so it is the same whether StartDate
                                // lies before or after the event. For an event from day 5 to day 7
                                // of month M and StartDate on day 10 of month M+3, ds is day 8 of
                                // M+3 and val is 3.
                                val = Math.Abs((ds.Month - newEvent.Date_To.Month) + 12 * (ds.Year - (newEvent.Date_To).Year));

                                // For an all-day event running exactly one day into the next
                                // month, the distance is counted from the start month to
                                // StartDate's month instead.
                                if (newEvent.Date_To.Month > newEvent.Date_From.Month && newEvent.IsAllDay)
                                {
                                    if ((newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date).Days == 1)
                                    {
                                        val = Math.Abs((newEvent.Date_From.Month - StartDate.Month) + 12 * (newEvent.Date_From.Year - StartDate.Year));
                                    }
                                }

                                // If the occurrence val months on both starts and ends before
                                // StartDate's day, the next month is used; in the example the copy
                                // on day 5 to day 7 of M+3 ends before day 10, so val becomes 4
                                // and the copy falls on day 5 of M+4.
                                if (newEvent.Date_From.AddMonths(val).Date < StartDate.Date)
                                {
                                    if (newEvent.Date_From.AddMonths(val).AddDays((eventTo.Date.Subtract(eventFrom.Date)).Days).Date < StartDate.Date)
                                    {
                                        val++;
                                    }
                                }

                                // An event that crosses into a later month, ends at 00:00 and
                                // starts at another time uses the month distance from its start to
                                // StartDate minus one.
                                if (newEvent.Date_To.Month > newEvent.Date_From.Month)
                                {
                                    if (newEvent.Date_To.ToString("HHmm") == "0000")
                                    {
                                        if (newEvent.Date_From.ToString("HHmm") != "0000")
                                        {
                                            val = Math.Abs((newEvent.Date_From.Month - StartDate.Month) + 12 * (newEvent.Date_From.Year - StartDate.Year)) - 1;

                                        }
                                    }
                                }

                                // At least one month is always added, so the first copy is never
                                // the stored occurrence itself.
                                if (val <= 0) val = 1;

                                // DateTime.AddMonths keeps the day number but clamps it to the
                                // length of the target month, so a start on day 31 lands on day 30
                                // in a 30-day month.
                                dateFrom = newEvent.Date_From.AddMonths(val);
                                // The end keeps the stored span in days measured from the new
                                // start.
                                dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date).Days);

                                // When the copy stays within one month, is not all-day, and the
                                // stored end is at 00:00 with start and end different, val is
                                // recomputed from the start month to StartDate's month and the
                                // copy rebuilt from it.
                                if ((dateFrom.Month == dateTo.Month) && (!newEvent.IsAllDay))
                                {
                                    if ((newEvent.Date_To.ToString("HHmm") == "0000") && eventFrom != eventTo)
                                    {
                                        val = Math.Abs((newEvent.Date_From.Month - StartDate.Month) + 12 * (newEvent.Date_From.Year - StartDate.Year));

                                        if (val <= 0) val = 1;
                                        dateFrom = newEvent.Date_From.AddMonths(val);
                                        dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date).Days);
                                    }

                                }


                                // A timed event ending at 00:00 keeps midnight as its end;
                                // otherwise the end time comes from eventTo through a short date
                                // and time string round trip in the current culture.
                                if ((eventTo.ToString("HHmm") == "0000") && (!newEvent.IsAllDay))
                                {
                                    dateTo = dateTo.Date;
                                }
                                else
                                {
                                    dateTo = Convert.ToDateTime(dateTo.ToShortDateString() + " " + eventTo.ToShortTimeString());
                                }

                                // An occurrence still ending by StartDate's day moves one month
                                // further, this time counted from eventFrom, which carries the
                                // Time_From time.
                                if ((dateTo <= StartDate.Date && eventFrom != eventTo))
                                {
                                    val++;
                                    dateFrom = eventFrom.AddMonths(val);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date).Subtract((eventFrom.Date)).Days);

                                }

                                // As for weekly events, the copy is wanted if it starts or ends
                                // within the range by day, or covers it.
                                if ((dateFrom.Date <= EndDate.Date && dateFrom.Date >= StartDate.Date) || (dateTo.Date <= EndDate.Date && dateTo.Date >= StartDate.Date))
                                {
                                    update = true;
                                }
                                if (dateFrom.Date <= StartDate.Date && dateTo.Date >= EndDate.Date)
                                {
                                    update = true;
                                }

                                // A copy ending by the start of StartDate's day is dropped, except
                                // an all-day event whose end day equals StartDate, which only
                                // matches when StartDate has no time part.
                                if ((dateTo <= StartDate.Date && eventFrom != eventTo))
                                {
                                    update = false;

                                    if (newEvent.IsAllDay && dateTo.Date == StartDate)
                                    {
                                        update = true;
                                    }
                                }

                                // The element is rewritten even when update is false, but only
                                // elements with update true are appended to the result.
                                elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                                elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                            }
                            break;
                        case EventObject.Repetition.YEARLY:
                            // Unlike the other cases, the whole-range test here uses the stored
                            // Date_From and Date_To rather than eventFrom and eventTo.
                            if (newEvent.Date_From <= StartDate && newEvent.Date_To >= EndDate)
                            {
                                update = false;
                            }
                            else
                            {
                                int eventDifference = -1;

                                // As for monthly events, StartDate is first moved back by the
                                // event's length so that an occurrence running into StartDate
                                // counts in the earlier year.
                                DateTime ds = StartDate.AddDays(eventDifference * ((newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date)).Days);

                                // val is the year difference; for an event in year Y and StartDate
                                // in year Y+2 it is 2, and it is raised to 1 when zero or
                                // negative.
                                val = ds.Year - newEvent.Date_From.Year;

                                TimeSpan ts2 = eventTo.Date.Subtract((eventFrom.Date));

                                if (val <= 0)
                                    val = 1;
                                // DateTime.AddYears keeps month and day, except that a leap day
                                // becomes the last day of February in a common year.
                                dateFrom = newEvent.Date_From.AddYears(val);
                                dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date).Days);

                                // If the occurrence in that year still starts and ends before
                                // StartDate, the next year is used.
                                if ((eventFrom.AddYears(val).Date < StartDate.Date && dateTo <= StartDate.Date))
                                {
                                    val++;
                                    dateFrom = eventFrom.AddYears(val);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract((eventFrom).Date)).Days);
                                }

                                // End time handling matches the monthly case: midnight ends of
                                // timed events stay at midnight, otherwise eventTo's time is
                                // applied.
                                if ((eventTo.ToString("HHmm") == "0000") && (!newEvent.IsAllDay))
                                {
                                    dateTo = dateTo.Date;
                                }
                                else
                                {
                                    dateTo = Convert.ToDateTime(dateTo.ToShortDateString() + " " + eventTo.ToShortTimeString());
                                }

                                elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                                elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                                if ((dateFrom.Date <= EndDate.Date && dateFrom.Date >= StartDate.Date) || (dateTo.Date <= EndDate.Date && dateTo.Date >= StartDate.Date))
                                {
                                    update = true;
                                }
                                if (dateFrom.Date <= StartDate.Date && dateTo.Date >= EndDate.Date)
                                {
                                    update = true;
                                }
                                // A copy whose end equals midnight of StartDate's day is dropped
                                // unless its start and end are identical.
                                if (dateTo == StartDate.Date && eventFrom != eventTo)
                                {
                                    update = false;
                                }
                            }
                            break;
                    }

                    // Copying runs only for events marked above; events with update false
                    // contribute only their stored element, and only if the range query already
                    // picked it.
                    if (update)
                    {
                        DateTime startDateLoop = StartDate;
                        // Adding decr makes val the offset of the first copy for DAILY and WEEKLY;
                        // MONTHLY and YEARLY already hold their offset in val and decr is 0.
                        val += decr;

                        // The loop appends the current occurrence and computes the next until one
                        // would start after EndDate's day; the occurrence set in the switch above
                        // is the first appended. For a weekly event with decr 2, the first pass
                        // appends the week-2 copy and prepares week 3, and so on.
                        while (dateFrom.Date <= EndDate.Date)
                        {
                            XmlNode recNode = el;

                            // Appending is done by replacing the closing DataRoot tag in the
                            // serialised result; every copy keeps the event's Id attribute, so
                            // copies of one event share an Id and differ only in their date texts.
                            eventDoc.InnerXml = eventDoc.InnerXml.Replace("</DataRoot>", recNode.OuterXml + "</DataRoot>");

                            newEvent = objFormatConversion.FetchEventFromNode(el);
                            // val is advanced before the next occurrence is computed from
                            // eventFrom, so each step is an offset from the stored start rather
                            // than from the previous copy, and a day clamped by AddMonths is not
                            // carried into later months.
                            val++;

                            switch (newEvent.Repeat)
                            {
                                case EventObject.Repetition.DAILY:
                                    // Daily copies step one day per pass from eventFrom, keeping
                                    // the stored span for the end.
                                    dateFrom = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(eventFrom, val);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract(eventFrom.Date)).Days);
                                    elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                                    elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                                    // For ranges wider than eight days the start is pushed past
                                    // EndDate, so the loop ends after the first copy; a daily
                                    // event then contributes one generated element however long
                                    // the range.
                                    if (EndDate.Subtract(StartDate).Days > 8)
                                    {
                                        try
                                        {
                                            // AddDays(1) is only tried below DateTime.MaxValue,
                                            // because adding past the largest DateTime throws.
                                            if (EndDate < DateTime.MaxValue)
                                            {
                                                dateFrom = EndDate.AddDays(1);
                                            }
                                            else
                                            {
                                                dateFrom = EndDate;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    break;
                                case EventObject.Repetition.WEEKLY:
                                    // Weekly copies step one week per pass from eventFrom, and
                                    // wide ranges end the loop after the first copy in the same
                                    // way as daily ones.
                                    dateFrom = DateTimeFormatInfo.CurrentInfo.Calendar.AddWeeks(eventFrom, val);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract(eventFrom.Date)).Days);
                                    elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                                    elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                                    startDateLoop = startDateLoop.AddDays(7);
                                    if (EndDate.Subtract(StartDate).Days > 8)
                                    {
                                        if (EndDate < DateTime.MaxValue)
                                        {
                                            dateFrom = EndDate.AddDays(1);
                                        }
                                        else
                                        {
                                            dateFrom = EndDate;
                                        }
                                    }
                                    break;
                                case EventObject.Repetition.MONTHLY:
                                    // Monthly copies have no wide-range cut-off, so every month up
                                    // to EndDate's day gets a copy.
                                    dateFrom = eventFrom.AddMonths(val);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date).Days);

                                    elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                                    elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                                    startDateLoop = startDateLoop.AddMonths(1);
                                    break;

                                case EventObject.Repetition.YEARLY:
                                    // Yearly copies likewise continue until a start passes
                                    // EndDate's day.
                                    dateFrom = eventFrom.AddYears(val);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date).Days);
                                    elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                                    elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                                    startDateLoop = startDateLoop.AddYears(1);
                                    break;
                            }
                        }
                    }
                }

                XPathNavigator nav1 = eventDoc.CreateNavigator();
                XPathExpression exp1 = nav1.Compile("/DataRoot/Event");

                // The merged result is sorted by Id as a number and then by start number, so each
                // event's entries, stored and generated, sit together in date order.
                exp1.AddSort("@Id", XmlSortOrder.Ascending, XmlCaseOrder.None, "", XmlDataType.Number);
                exp1.AddSort("number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))", XmlSortOrder.Ascending, XmlCaseOrder.None, "", XmlDataType.Number);

                XPathNodeIterator currentEvents1 = nav1.Select(exp1);


                // The sorted nodes are copied into a fresh document because the sort affects only
                // the iterator, not the order inside eventDoc.
                XmlDocument eventDoc1 = new XmlDocument();
                eventDoc1.InnerXml = "<DataRoot></DataRoot>";
                XmlElement docElement1 = eventDoc1.DocumentElement;

                while (currentEvents1.MoveNext())
                {
                    if (currentEvents1 != null && currentEvents1.Current != null)
                    {
                        docElement1.InnerXml += currentEvents1.Current.OuterXml;
                    }
                }

                return eventDoc1;

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                // Null on any failure; GetEvents relies on this to produce its own null.
                return null;
            }
        }

        /// <summary>
        /// This function is used to get the list of events on a particular date by the order by count.
        /// </summary>
        /// <param name="StartDate"> The Start Date. </param>
        /// <param name="OrderBy"> Order by type. </param>
        /// <param name="Count"> Count to filter. </param>
        /// <param name="RepeatFilter"> Repeat filter. </param>
        /// <param name="StatusFilter"> Status filter. </param>
        /// <param name="RecurringFilter"> Recurring Filter. </param>
        /// <param name="AllDayFilter"> All day event filter. </param>
        /// <param name="Author"> Author of the events to be filtered. </param>
        /// <returns> Returns an xmlDocument. </returns>
        public XmlDocument GEtEventByCount(DateTime StartDate, EventClass.OrderBy OrderBy, int Count, EventClass.RepeatFilter RepeatFilter, EventClass.StatusFilter StatusFilter, EventClass.RecurringFilter RecurringFilter, EventClass.AllDayFilter AllDayFilter, string Author)
        {
            // With EndDate fixed at DateTime.MaxValue the upper bound becomes 999912312400, so the
            // range clauses in practice take events starting on or after the start of StartDate's
            // day plus events that began by then and end after it, and EndDate minus StartDate is
            // far above eight days for any realistic StartDate.
            DateTime EndDate = DateTime.MaxValue;

            List<EventObject> eventList = new List<EventObject>();
            XmlDocument eventDoc = new XmlDocument();

            try
            {
                // As in GetEventsXML, the range query reads a read-only XPathDocument and
                // repeating events come from a separate editable load.
                XPathDocument doc = new XPathDocument(CommonDataFunctions.EventsFile);
                XPathNavigator nav = doc.CreateNavigator();
                XPathExpression exp = null;

                //Generate selection criteria for events
                string searchString = "DataRoot/Event[(number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  >='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0000")
           + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) <='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')"

           + " or (number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  <='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0000")
               + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) >='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')"

           + " or (number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  <='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0000")
               + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) >'" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0000")
               + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) <='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')"

           + " or (number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  >='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0000")
               + "' and number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':','')) <='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400")
               + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) >='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')";

                // The all-day and recurring filters are appended exactly as in GetEventsXML.
                if (AllDayFilter == EventClass.AllDayFilter.AllDayEvents)
                {
                    searchString += " and (IsAllDay = 'True')";
                }
                if (RecurringFilter == EventClass.RecurringFilter.RecurringEvents)
                {
                    searchString += " and (IsRecurring = 'True')";
                }
                else if (RecurringFilter == EventClass.RecurringFilter.NonRecurringEvents)
                {
                    searchString += " and (IsRecurring = 'False')";
                }
                searchString += "]";

                //Retrieve the list of events using the above generated criteria
                exp = nav.Compile(searchString);
                XPathNodeIterator currentEvents = nav.Select(exp);
                XmlElement docElement;
                XmlNodeList nl;
                eventDoc.InnerXml = "<DataRoot></DataRoot>";
                docElement = eventDoc.DocumentElement;

                while (currentEvents.MoveNext())
                {
                    if (currentEvents != null && currentEvents.Current != null)
                    {
                        docElement.InnerXml += currentEvents.Current.OuterXml;
                    }
                }


                // doc1 is edited only in memory to hold the next occurrence of each repeating
                // event and is never saved.
                XmlDocument doc1 = common.LoadXMLFile(CommonDataFunctions.EventsFile);
                // With EndDate at MaxValue the bound is 999912310001, so in practice every event
                // whose Repeat is not NONE is taken.
                XmlNodeList recurringNodeList = doc1.SelectNodes("/DataRoot/Event[((Repeat != 'NONE') and (number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')  <'" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "0001") + "')))]");

                for (int i = 0; i < recurringNodeList.Count; i++)
                {
                    int val = 0;
                    XmlElement el = (XmlElement)recurringNodeList.Item(i);
                    XmlElementEx elex = new XmlElementEx(el);
                    bool update = false;
                    string stat = elex.GetFirstElementByTagName("Repeat").InnerText;

                    EventObject newEvent = objFormatConversion.FetchEventFromNode(recurringNodeList.Item(i));
                    DateTime eventDateFrom = newEvent.Date_From;
                    DateTime dateFrom = new DateTime();
                    DateTime dateTo = new DateTime();
                    DateTime eventFrom = Convert.ToDateTime(eventDateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From);
                    DateTime eventTo = Convert.ToDateTime((newEvent.Date_To).ToString("yyyy-MM-dd") + " " + newEvent.Time_To);
                    int decr = 0;
                    dateFrom = eventFrom;
                    dateTo = eventTo;
                    switch (newEvent.Repeat)
                    {
                        // Unlike GetEventsXML, the daily next occurrence keeps the event's own
                        // time: decr days are added to eventFrom, or one day when the event lies
                        // on or after StartDate's day.
                        case EventObject.Repetition.DAILY:
                            if (eventFrom <= StartDate)
                                update = true;
                            decr = StartDate.Date.Subtract((eventFrom).Date).Days;
                            if (decr > 0)
                            {
                                dateFrom = eventFrom.AddDays(decr);
                            }
                            else
                            {
                                dateFrom = eventFrom.AddDays(1);
                                decr = 1;
                            }

                            dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract(eventFrom.Date)).Days);

                            // If that occurrence has already ended by StartDate, the next day is
                            // used. For an event from 09:00 to 10:00 that began on day 3 and
                            // StartDate on day 10 at 11:00, the first pick is day 10, which ends
                            // before 11:00, so day 11 is used.
                            if (dateTo < StartDate)
                            {
                                dateFrom = dateFrom.AddDays(1);
                                decr++;
                                dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract(eventFrom.Date)).Days);
                            }

                            elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                            elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                            update = true;
                            // Because the span to MaxValue exceeds eight days for any realistic
                            // StartDate, a daily event whose stored start is at or after StartDate
                            // is not added from here and appears only if the range query found it.
                            if (EndDate.Subtract(StartDate).Days > 8)
                            {
                                if (eventFrom >= StartDate && eventFrom <= EndDate)
                                {
                                    update = false;
                                }
                            }
                            break;
                        case EventObject.Repetition.WEEKLY:

                            // eventTo.Date is at most midnight of the last representable day,
                            // which is below DateTime.MaxValue, so this branch is not taken here
                            // and weekly events always go on to the occurrence computation.
                            if (eventFrom.Date <= StartDate && eventTo.Date >= EndDate)
                            { update = false; }
                            else
                            {
                                TimeSpan ts1 = StartDate.Date.Subtract((eventFrom).Date);
                                TimeSpan ts2 = eventTo.Date.Subtract((eventFrom).Date);
                                // The week offset is rounded up exactly as in GetEventsXML; the
                                // worked example there applies.
                                decr = StartDate.Date.Subtract((eventFrom).Date).Days / 7; if (ts1.Days % 7 > 0 && ts1.Days % 7 > ts2.Days)
                                { decr++; }
                                if (decr <= 0) decr = 1;
                                int weekdiff = ts2.Days;
                                dateFrom = DateTimeFormatInfo.CurrentInfo.Calendar.AddWeeks(eventFrom, decr);
                                dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract((eventFrom).Date)).Days);
                                dateTo = Convert.ToDateTime(dateTo.ToShortDateString() + " " + eventTo.ToShortTimeString());

                                if ((DateTimeFormatInfo.CurrentInfo.Calendar.AddWeeks(eventFrom, decr).Date < StartDate.Date && dateTo <= StartDate.Date && eventFrom != eventTo))
                                {
                                    decr++;
                                    dateFrom = DateTimeFormatInfo.CurrentInfo.Calendar.AddWeeks(eventFrom, decr);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract((eventFrom).Date)).Days);
                                }

                                // This check compares with StartDate including its time, where
                                // GetEventsXML uses StartDate's day, so an occurrence ending
                                // earlier on StartDate's day also moves on a week here.
                                if (dateTo <= StartDate && eventFrom != eventTo)
                                {
                                    decr++;
                                    dateFrom = DateTimeFormatInfo.CurrentInfo.Calendar.AddWeeks(eventFrom, decr);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract((eventFrom).Date)).Days);
                                }

                                elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                                elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                                if ((dateFrom.Date <= EndDate.Date && dateFrom.Date >= StartDate.Date) || (dateTo.Date <= EndDate.Date && dateTo.Date >= StartDate.Date))
                                {
                                    update = true;
                                }
                                if (dateFrom.Date <= StartDate.Date && dateTo.Date >= EndDate.Date)
                                {
                                    update = true;
                                }
                                if (dateTo <= StartDate.Date && eventFrom != eventTo)
                                {
                                    update = false;
                                }
                                // With the span to MaxValue this test applies for any realistic
                                // StartDate, so a weekly event whose stored start or end lies
                                // after StartDate is left to the range query, except an all-day
                                // event ending at StartDate.
                                if (EndDate.Subtract(StartDate).Days > 8)
                                {
                                    if ((eventFrom.Date >= StartDate && eventFrom.Date <= EndDate) || (eventTo > StartDate && eventTo < EndDate))
                                    {
                                        update = false;
                                        if (newEvent.IsAllDay && eventTo.Date == StartDate && eventTo.Date <= EndDate)
                                        {
                                            update = true;
                                        }
                                    }
                                }
                            }
                            break;
                        case EventObject.Repetition.MONTHLY:

                            // eventTo carries only minutes and so stays below DateTime.MaxValue,
                            // which means monthly events always go on to the occurrence
                            // computation here.
                            if (eventFrom <= StartDate && eventTo >= EndDate)
                            { update = false; }
                            else
                            {

                                int eventDifference = -1;

                                DateTime ds = StartDate.AddDays(eventDifference * ((newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date)).Days);
                                DateTime df = StartDate.AddDays(-1 * ((newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date)).Days);
                                TimeSpan ts1 = StartDate.Subtract(eventFrom);
                                TimeSpan ts2 = eventTo.Date.Subtract((eventFrom.Date));

                                // The month offset is derived exactly as in GetEventsXML; the
                                // worked example there applies.
                                val = Math.Abs((ds.Month - newEvent.Date_To.Month) + 12 * (ds.Year - (newEvent.Date_To).Year));

                                if (newEvent.Date_To.Month > newEvent.Date_From.Month && newEvent.IsAllDay)
                                {
                                    if ((newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date).Days == 1)
                                    {
                                        val = Math.Abs((newEvent.Date_From.Month - StartDate.Month) + 12 * (newEvent.Date_From.Year - StartDate.Year));
                                    }
                                }
                                if (newEvent.Date_From.AddMonths(val).Date < StartDate.Date)
                                {
                                    if (newEvent.Date_From.AddMonths(val).AddDays((eventTo.Date.Subtract(eventFrom.Date)).Days).Date < StartDate.Date)
                                    {
                                        val++;
                                    }
                                }

                                if (newEvent.Date_To.Month > newEvent.Date_From.Month)
                                {
                                    if (newEvent.Date_To.ToString("HHmm") == "0000")
                                    {
                                        if (newEvent.Date_From.ToString("HHmm") != "0000")
                                        {
                                            val = Math.Abs((newEvent.Date_From.Month - StartDate.Month) + 12 * (newEvent.Date_From.Year - StartDate.Year)) - 1;

                                        }
                                    }
                                }
                                if (val <= 0) val = 1;

                                dateFrom = newEvent.Date_From.AddMonths(val);
                                dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date).Days);

                                if ((dateFrom.Month == dateTo.Month) && (!newEvent.IsAllDay))
                                {
                                    if ((newEvent.Date_To.ToString("HHmm") == "0000") && eventFrom != eventTo)
                                    {
                                        val = Math.Abs((newEvent.Date_From.Month - StartDate.Month) + 12 * (newEvent.Date_From.Year - StartDate.Year));

                                        if (val <= 0) val = 1;
                                        dateFrom = newEvent.Date_From.AddMonths(val);
                                        dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date).Days);

                                    }
                                }
                                if ((eventTo.ToString("HHmm") == "0000") && (!newEvent.IsAllDay))
                                {

                                    dateTo = dateTo.Date;
                                }
                                else
                                {
                                    dateTo = Convert.ToDateTime(dateTo.ToShortDateString() + " " + eventTo.ToShortTimeString());
                                }
                                // Here the check uses StartDate with its time, so a copy ending
                                // earlier on StartDate's day moves to the next month.
                                if ((dateTo <= StartDate && eventFrom != eventTo))
                                {
                                    val++;
                                    dateFrom = eventFrom.AddMonths(val);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date).Subtract((eventFrom.Date)).Days);

                                }
                                if ((dateFrom.Date <= EndDate.Date && dateFrom.Date >= StartDate.Date) || (dateTo.Date <= EndDate.Date && dateTo.Date >= StartDate.Date))
                                {
                                    update = true;
                                }
                                if (dateFrom.Date <= StartDate.Date && dateTo.Date >= EndDate.Date)
                                {
                                    update = true;
                                }

                                if ((dateTo <= StartDate.Date && eventFrom != eventTo))
                                {
                                    update = false;

                                    if (newEvent.IsAllDay && dateTo.Date == StartDate)
                                    {
                                        update = true;
                                    }
                                }

                                elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                                elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                            }
                            break;
                        case EventObject.Repetition.YEARLY:
                            if (newEvent.Date_From <= StartDate && newEvent.Date_To >= EndDate)
                            {
                                update = false;
                            }
                            else
                            {
                                int eventDifference = -1;

                                DateTime ds = StartDate.AddDays(eventDifference * ((newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date)).Days);

                                val = ds.Year - newEvent.Date_From.Year;

                                TimeSpan ts2 = eventTo.Date.Subtract((eventFrom.Date));

                                if (val <= 0)
                                    val = 1;
                                dateFrom = newEvent.Date_From.AddYears(val);
                                dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (newEvent.Date_To.Date).Subtract(newEvent.Date_From.Date).Days);
                                if ((eventFrom.AddYears(val).Date < StartDate.Date && dateTo <= StartDate.Date))
                                {
                                    val++;
                                    dateFrom = eventFrom.AddYears(val);
                                    dateTo = DateTimeFormatInfo.CurrentInfo.Calendar.AddDays(dateFrom, (eventTo.Date.Subtract((eventFrom).Date)).Days);
                                }

                                if ((eventTo.ToString("HHmm") == "0000") && (!newEvent.IsAllDay))
                                {
                                    dateTo = dateTo.Date;
                                }
                                else
                                {
                                    dateTo = Convert.ToDateTime(dateTo.ToShortDateString() + " " + eventTo.ToShortTimeString());
                                }

                                elex.GetFirstElementByTagName("EventDateFrom").InnerText = dateFrom.ToString("yyyy-MM-dd") + " " + newEvent.Time_From;
                                elex.GetFirstElementByTagName("EventDateTo").InnerText = dateTo.ToString("yyyy-MM-dd") + " " + newEvent.Time_To;
                                if ((dateFrom.Date <= EndDate.Date && dateFrom.Date >= StartDate.Date) || (dateTo.Date <= EndDate.Date && dateTo.Date >= StartDate.Date))
                                {
                                    update = true;
                                }
                                if (dateFrom.Date <= StartDate.Date && dateTo.Date >= EndDate.Date)
                                {
                                    update = true;
                                }
                                if (dateTo == StartDate.Date && eventFrom != eventTo)
                                {
                                    update = false;
                                }
                            }
                            break;
                    }

                    // Only one entry per Id is kept: if the result already holds an Event with
                    // this Id from the range query, the stored element wins and the computed next
                    // occurrence is discarded.
                    if (update)
                    {
                        bool add = true;

                        nl = eventDoc.SelectNodes("/DataRoot/Event");

                        for (int x = 0; x < nl.Count; x++)
                        {
                            XmlElement ele = nl.Item(x) as XmlElement;
                            if (ele.GetAttribute("Id").ToString() == el.GetAttribute("Id").ToString())
                            {
                                add = false;
                                break;
                            }
                        }
                        if (add)
                        {
                            XmlNode recNode = el;
                            // The copy carries the rewritten dates of the next occurrence and is
                            // appended by replacing the closing DataRoot tag.
                            eventDoc.InnerXml = eventDoc.InnerXml.Replace("</DataRoot>", recNode.OuterXml + "</DataRoot>");
                        }
                    }
                }

                XPathNavigator nav1 = eventDoc.CreateNavigator();
                XPathExpression exp1 = nav1.Compile("/DataRoot/Event");

                // Unlike GetEventsXML, the result is sorted only by start number, the order
                // FetchEvents relies on when it takes events from the front.
                exp1.AddSort("number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))", XmlSortOrder.Ascending, XmlCaseOrder.None, "", XmlDataType.Number);
                XPathNodeIterator currentEvents1 = nav1.Select(exp1);


                XmlDocument eventDoc1 = new XmlDocument();
                eventDoc1.InnerXml = "<DataRoot></DataRoot>";
                XmlElement docElement1 = eventDoc1.DocumentElement;

                while (currentEvents1.MoveNext())
                {
                    if (currentEvents1 != null && currentEvents1.Current != null)
                    {
                        docElement1.InnerXml += currentEvents1.Current.OuterXml;
                    }
                }

                return eventDoc1;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                // Null on failure; FetchEvents then fails on DocumentElement and returns null as
                // well.
                return null;
            }

        }

        /// <summary>
        /// This function gets a list of events that need to be reminded at a given point of time.
        /// </summary>
        /// <param name="StartDate"> Start Date of the search. </param>
        /// <param name="EndDate"> End Date of the search. </param>
        /// <returns> Returns an XML. </returns>
        public XmlDocument GetEventReminderXML(DateTime StartDate, DateTime EndDate)
        {
            try
            {
                XmlDocument retDoc = new XmlDocument();

                // Events are chosen if they have a reminder and fall in the range, using the same
                // four overlap clauses as GetEventsXML but with 0001 after StartDate's day and >=
                // in the third clause, or if they repeat and have a reminder whatever their dates.
                // Reminder and Repeat are compared case-sensitively with None and NONE.
                string searchString = "DataRoot/Event[((((number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  >='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0001")
                    + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) <='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')"
                + " or (number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  <='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0001")
                    + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) >='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')"
                + " or (number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  <='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0001")
                    + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) >='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0001")
                    + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) <='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')"
                + " or (number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  >='" + Convert.ToInt64(StartDate.ToString("yyyyMMdd") + "0001")
                    + "' and number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':','')) <='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400")
                    + "' and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) >='" + Convert.ToInt64(EndDate.ToString("yyyyMMdd") + "2400") + "')";
                // The four date clauses are grouped and combined with the reminder test first; the
                // repeating alternative is then joined with or, so repeating events bypass the
                // date test entirely.
                searchString += ") and (Reminder != 'None')) or (Reminder !='None' and Repeat != 'NONE'))";
                searchString += "]";

                // Loaded as an XmlDocument because the matched elements are handed to
                // AddtoReminderlist, which copies their child markup.
                XmlDocument eventDoc = common.LoadXMLFile(CommonDataFunctions.EventsFile);

                if (eventDoc != null)
                {
                    XmlNodeList nl = eventDoc.SelectNodes(searchString);
                    bool add = true;

                    // ReminderList is replaced on every call, so entries from an earlier call are
                    // gone; AddtoReminderlist and UpdateReminderTime work on this field and only
                    // log an error if it has never been built.
                    ReminderList = new XmlDocument();
                    ReminderList.InnerXml = "<DataRoot></DataRoot>";
                    // eventEndDate is the cut-off for repeating events: one whose reminder day
                    // falls after it is not reminded.
                    DateTime eventEndDate = EndDate;
                    for (int i = 0; i < nl.Count; i++)
                    {
                        add = true;
                        XmlElement el = (XmlElement)nl.Item(i);
                        EventObject newEvent = objFormatConversion.FetchEventFromNode(nl.Item(i));
                        // remindTime starts as the event start minus 15 minutes, built from the
                        // stored start day and Time_From; the switch below replaces it with the
                        // lead time named by the Reminder value.
                        DateTime remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddMinutes(-15);
                        // GetEventsReminder turns the stored Reminder text into the ReminderBefore
                        // value the cases test.
                        switch (FormatConversion.GetEventsReminder(newEvent.Reminder))
                        {
                            // Each case subtracts its lead time from the same start; for a start
                            // at 14:00, Hours_2 gives 12:00 the same day and Days_1 gives 14:00
                            // the day before.
                            case EventObject.ReminderBefore.Minutes_0:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From);
                                break;
                            case EventObject.ReminderBefore.Minutes_5:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddMinutes(-5);
                                break;
                            case EventObject.ReminderBefore.Minutes_10:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddMinutes(-10);
                                break;
                            case EventObject.ReminderBefore.Minutes_15:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddMinutes(-15);
                                break;
                            case EventObject.ReminderBefore.Minutes_20:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddMinutes(-20);
                                break;
                            case EventObject.ReminderBefore.Minutes_25:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddMinutes(-25);
                                break;
                            case EventObject.ReminderBefore.Minutes_30:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddMinutes(-30);
                                break;
                            case EventObject.ReminderBefore.Hours_1:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddHours(-1);
                                break;
                            case EventObject.ReminderBefore.Hours_2:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddHours(-2);
                                break;
                            case EventObject.ReminderBefore.Hours_3:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddHours(-3);
                                break;
                            case EventObject.ReminderBefore.Hours_4:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddHours(-4);
                                break;
                            case EventObject.ReminderBefore.Hours_12:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddHours(-12);
                                break;
                            case EventObject.ReminderBefore.Days_1:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddDays(-1);
                                break;
                            case EventObject.ReminderBefore.Days_2:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddDays(-2);
                                break;
                            case EventObject.ReminderBefore.Days_4:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddDays(-4);
                                break;
                            case EventObject.ReminderBefore.Weeks_1:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddDays(-7);
                                break;
                            case EventObject.ReminderBefore.Weeks_2:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddDays(-14);
                                break;
                            // OnDate reminds at the moment this method runs, independent of the
                            // event's time.
                            case EventObject.ReminderBefore.OnDate:
                                remindTime = DateTime.Now;
                                break;
                            // Any other value falls back to the 15-minute lead.
                            default:
                                remindTime = Convert.ToDateTime(newEvent.Date_From.ToShortDateString() + " " + newEvent.Time_From).AddMinutes(-15);
                                break;
                        }

                        // Non-repeating events are always reminded, because the query already
                        // limited them to the range.
                        if (newEvent.Repeat == EventObject.Repetition.NONE)
                        {
                            add = true;
                        }
                        else
                        {
                            // Repeating events start as not wanted; each repeat case below
                            // decides, and a Repeat value outside the four cases leaves them out.
                            add = false;
                            int val = 0;
                            switch (newEvent.Repeat)
                            {
                                case EventObject.Repetition.DAILY:
                                    // A daily reminder is kept while its day is not after
                                    // EndDate's day and is moved to today at the same time of day,
                                    // through the current culture's short date and time formats.
                                    if (remindTime.Date <= eventEndDate.Date)
                                    {
                                        add = true;
                                        remindTime = Convert.ToDateTime(DateTime.Now.ToShortDateString() + " " + remindTime.ToShortTimeString());
                                    }
                                    break;
                                case EventObject.Repetition.WEEKLY:
                                    if (remindTime.Date <= eventEndDate.Date)
                                    {
                                        add = true;
                                        // val is the number of whole weeks from the reminder's day
                                        // to StartDate's day, truncated toward zero. With the
                                        // reminder on day 1 and StartDate on day 10 it is 1,
                                        // moving the reminder to day 8; with the reminder on day 8
                                        // it is 0 with 2 days over, so it becomes 1 and the
                                        // reminder moves to day 15; a reminder on day 12 gives 0
                                        // and a negative remainder, so it stays.
                                        val = ((StartDate.Date).Subtract(remindTime.Date).Days) / 7;
                                        if (val == 0)
                                        {
                                            if ((StartDate.Date).Subtract(remindTime.Date).Days % 7 > 0)
                                            {
                                                val++;
                                            }
                                        }
                                        else if (val < 0)
                                        {
                                            // Reminders a week or more after StartDate are left
                                            // where they are.
                                            val = 0;
                                        }
                                        // AddWeeks keeps the reminder's weekday and time of day.
                                        remindTime = DateTimeFormatInfo.CurrentInfo.Calendar.AddWeeks(remindTime, val);
                                    }
                                    break;
                                case EventObject.Repetition.MONTHLY:
                                    if (remindTime.Date <= eventEndDate.Date)
                                    {
                                        int st = StartDate.Day;
                                        int nd = (EndDate.Subtract(StartDate).Days);
                                        nd += st;
                                        // val is the signed month difference from the reminder to
                                        // StartDate, so the reminder moves into StartDate's month,
                                        // keeping its day where AddMonths allows; it is kept only
                                        // if it then lies between StartDate and EndDate by day.
                                        val = (StartDate.Month - remindTime.Month + 12 * (StartDate.Year - remindTime.Year));
                                        remindTime = remindTime.AddMonths(val);

                                        if ((StartDate.Date <= remindTime.Date) && (EndDate.Date >= remindTime.Date))
                                        {
                                            add = true;
                                        }
                                    }
                                    break;
                                case EventObject.Repetition.YEARLY:
                                    if (remindTime.Date <= eventEndDate.Date)
                                    {
                                        // Yearly reminders move to StartDate's year and are kept
                                        // only if they land inside the range.
                                        val = (StartDate.Year - remindTime.Year);
                                        remindTime = remindTime.AddYears(val);
                                        if ((StartDate.Date <= remindTime.Date) && (EndDate.Date >= remindTime.Date))
                                        {
                                            add = true;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Each Id appears once in ReminderList: a later match for an Id already
                        // present only moves its AlarmTime.
                        if (add)
                        {
                            XmlElement elm = (XmlElement)ReminderList.SelectSingleNode("/DataRoot/Event[@Id='" + newEvent.Id + "']");
                            if (elm == null)
                            {
                                // The stored element, with its original dates, is copied; only the
                                // AlarmTime attribute carries the computed reminder time.
                                AddtoReminderlist(el, remindTime, newEvent.Published, newEvent.Updated);
                            }
                            else
                            {
                                UpdateReminderTime(newEvent.Id, remindTime);
                            }
                        }
                    }

                    // The field itself is returned, so the caller and later AddtoReminderlist or
                    // UpdateReminderTime calls share one document until the next call replaces it.
                    return ReminderList;
                }

                // Null when the events file cannot be loaded; a failure inside the loop is logged
                // and also gives null, while the field keeps whatever was built so far.
                return null;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// This function adds an event to the reminderlist xml to be reminded later.
        /// </summary>
        /// <param name="xmlElement"> The event that need to be added. </param>
        /// <param name="ReminderTime"> The time when the event has to be reminded. </param>
        /// <param name="PublishDate"> The publish date of the event. </param>
        /// <param name="UpdateDate"> The date when the event was updated last. </param>
        public void AddtoReminderlist(XmlElement xmlElement, DateTime ReminderTime, DateTime PublishDate, DateTime UpdateDate)
        {
            try
            {
                // The new element must be created by ReminderList to be appended to it, so the
                // source element's child markup is copied rather than the element being moved.
                XmlElement el = ReminderList.CreateElement("Event");
                // Only the children are copied; the source attributes are not, which is why the Id
                // is set again below.
                el.InnerXml = xmlElement.InnerXml;
                // AlarmTime uses the fixed MMddyyyyHHmm pattern with en-US formatting, so its
                // digits do not depend on the user's culture; a reminder at 09:05 ends in 0905.
                el.SetAttribute("AlarmTime", ReminderTime.ToString("MMddyyyyHHmm", new CultureInfo("en-US")));
                el.SetAttribute("Id", xmlElement.GetAttribute("Id"));
                // Publish and update dates use yyyyMMddHHmmss, the same form InsertEvent writes to
                // the events file.
                el.SetAttribute("PublishDate", PublishDate.ToString("yyyyMMddHHmmss"));
                el.SetAttribute("UpdateDate", UpdateDate.ToString("yyyyMMddHHmmss"));
                ReminderList.DocumentElement.AppendChild(el);
            }
            catch (Exception ex)
            {
                // On failure, including a ReminderList not yet built by GetEventReminderXML, the
                // error is logged and nothing is added.
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This function updates the reminder time to a new time.
        /// </summary>
        /// <param name="EventID"> The event whose time needs to be updated. </param>
        /// <param name="NewReminderTime"> The time to which the event needs to be updated. </param>
        public void UpdateReminderTime(string EventID, DateTime NewReminderTime)
        {
            try
            {
                // The entry is looked up by its Id attribute; when none exists the call does
                // nothing, and AlarmTime is written in the same en-US MMddyyyyHHmm form as in
                // AddtoReminderlist.
                XmlElement elm = (XmlElement)ReminderList.SelectSingleNode("/DataRoot/Event[@Id='" + EventID + "']");
                if (elm != null)
                {
                    elm.SetAttribute("AlarmTime", NewReminderTime.ToString("MMddyyyyHHmm", new CultureInfo("en-US")));
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This function gets a deleted events from our appXmls that are exported to winmail.
        /// </summary>
        /// <returns> Returns true is operation succeeds else false.  </returns>
        public bool GetWindowsCalendarDeletedEvents()
        {
            try
            {
                List<EventObject> eventList = new List<EventObject>();
                string searchString = "/DataRoot/Event";
                // Every event in the file is examined; a missing file returns false before the
                // lists are touched.
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.EventsFile);
                if (doc == null)
                    return false;
                XmlElement el = doc.DocumentElement;
                XmlNodeList nodeList = el.SelectNodes(searchString);
                if (nodeList != null)
                {
                    // If conversion fails this is null, the foreach below throws, and the catch
                    // returns false.
                    eventList = ConvertXMLtoEventObject(nodeList);
                    foreach (EventObject eventClass in eventList)
                    {
                        // An Id is added to lstXMLEventIds when it is in neither lstICSEventIds
                        // nor lstXMLEventIds and the event's VistaCalendarId is anything but none
                        // in any letter case; lstICSEventIds is only read in this class. The next
                        // UpdateEventAppId call removes the marked events from the events file.
                        if (!lstICSEventIds.Contains(eventClass.Id) && (!lstXMLEventIds.Contains(eventClass.Id)))
                            if (eventClass.VistaCalendarId.ToLower() != "none")
                                lstXMLEventIds.Add(eventClass.Id);
                    }
                    // True means the scan ran, not that any Id was marked.
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// This function gets a list of events that need to be synchronized on a particular date.
        /// To be used while synching to GCalendar.
        /// </summary>
        /// <param name="SynchCalendar"> The Calendar to search in. </param>
        /// <returns> Returns a list of EventObjects. </returns>
        public List<EventObject> GetAppFilteredEventsOnRange(string SynchCalendar)
        {
            try
            {
                List<EventObject> eventList = new List<EventObject>();
                string searchString = "/DataRoot/Event";

                // The argument, in any letter case, picks which sync flag must read True; an
                // unrecognised value leaves the path unfiltered, so every event is returned.
                switch (SynchCalendar.ToLower())
                {
                    case "application":
                        searchString += "[@ACalSync='True']";
                        break;
                    case "windows":
                        searchString += "[@WCalSync='True']";
                        break;
                    case "google":
                        searchString += "[@GCalSync='True']";
                        break;
                    default:
                        break;
                }
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.EventsFile);
                if (doc == null)
                    return null;
                XmlElement el = doc.DocumentElement;
                XmlNodeList nodeList = el.SelectNodes(searchString);
                if (nodeList != null)
                {
                    eventList = ConvertXMLtoEventObject(nodeList);
                    // Besides returning the list, this marks events in lstXMLEventIds exactly as
                    // GetWindowsCalendarDeletedEvents does, so calling it also queues those events
                    // for removal by UpdateEventAppId.
                    foreach (EventObject eventClass in eventList)
                    {
                        if (!lstICSEventIds.Contains(eventClass.Id) && !lstXMLEventIds.Contains(eventClass.Id))
                            if (eventClass.VistaCalendarId.ToLower() != "none")
                                lstXMLEventIds.Add(eventClass.Id);
                    }
                    // An empty list means no event has the chosen flag set; null comes from a
                    // missing file or a caught failure.
                    return eventList;
                }
                return null;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }


        /// <summary>
        /// This function updates the Event id, VistaCalendar Id tags of an Event.
        /// </summary>
        /// <param name="Events"> The events that need to be updated. </param>
        /// <param name="intRecordsNotUpdated"> Hold the number of records not updated. </param>
        /// <returns> Returns true is oeration succeeds else false. </returns>
        public bool UpdateEventAppId(List<EventObject> Events, out int intRecordsNotUpdated)
        {
            bool updateXML = false;
            // The count is set to 0 here and no step in this method raises it.
            intRecordsNotUpdated = 0;
            try
            {
                XmlDocument doc;
                try
                {
                    // A load failure is logged, noted in the sync log and turned into a
                    // FileNotFoundException, which the outer catch logs before returning false.
                    doc = common.LoadXMLFile(CommonDataFunctions.EventsFile);
                }
                catch (Exception ex)
                {
                    ExceptionLogger.AppendToLog(ex);

                    common.WriteToWinCalSynchLog("File Not Found @ UpdateEventAppId() - ");
                    Exception ex1 = new FileNotFoundException("File Not Found - Events.xml");
                    throw ex1;
                }

                if (doc != null)
                {
                    XmlElement el = doc.DocumentElement;

                    // First pass: each given event found by Id has its three sync flags copied
                    // from the EventObject.
                    if (Events != null && Events.Count > 0)
                    {
                        foreach (EventObject eventClass in Events)
                        {
                            XmlElement elm = (XmlElement)el.SelectSingleNode("/DataRoot/Event[@Id='" + eventClass.Id + "']");

                            // Events not present in the file are skipped after a note in the sync
                            // log.
                            if (elm == null)
                            {
                                common.WriteToWinCalSynchLog(":) Escaped Loop :)");
                                continue;
                            }

                            updateXML = true;

                            elm.SetAttribute("ACalSync", eventClass.SyncToAppCalNeeded.ToString());
                            elm.SetAttribute("WCalSync", eventClass.SyncToWinCalNeeded.ToString());
                            elm.SetAttribute("GCalSync", eventClass.SyncToGCalNeeded.ToString());
                            XmlElementEx tempExel = new XmlElementEx(elm);
                            // VistaCalendarId is filled in only while it reads exactly None, so an
                            // identifier already stored is not replaced.
                            if (tempExel.GetFirstElementByTagName("VistaCalendarId") != null && tempExel.GetFirstElementByTagName("VistaCalendarId").InnerText == "None")
                                tempExel.GetFirstElementByTagName("VistaCalendarId").InnerText = eventClass.VistaCalendarId;
                        }
                    }

                    // Second pass: every Id queued in lstXMLEventIds is removed from the events
                    // file.
                    if (lstXMLEventIds.Count > 0)
                    {
                        foreach (var sID in lstXMLEventIds)
                        {
                            XmlNode elm;
                            try
                            {
                                // A failed lookup for one Id is logged and that Id is skipped, so
                                // the remaining Ids are still processed.
                                elm = el.SelectSingleNode("/DataRoot/Event[@Id='" + sID + "']");
                            }
                            catch (Exception ex)
                            {
                                ExceptionLogger.AppendToLog(ex);

                                common.WriteToWinCalSynchLog("Failed to delete event - " + sID);
                                continue;
                            }
                            if (elm != null)
                            {
                                updateXML = true;
                                // The element is detached from the root first and then converted,
                                // so the EventObject describes the removed event.
                                el.RemoveChild(elm);
                                EventObject objEvent = objFormatConversion.ConvertToEventObject(elm);

                                // The removed event is written to the deleted-events file only
                                // when it has a GoogleId other than none.
                                if (objEvent.GoogleId != null && objEvent.GoogleId.ToLower() != "none")
                                    InsertDeletedEvent(objEvent);
                            }
                        }

                        // Email entries for all queued Ids are purged, then the queue is replaced
                        // by a new empty list, so a second call does not process them again.
                        DeleteEventFromEventEmailXml(lstXMLEventIds);
                        lstXMLEventIds = new List<string>();
                    }

                    // The events file is saved once, only if either pass changed it; a failed
                    // first save is retried after two seconds.
                    if (updateXML)
                    {
                        try
                        {
                            doc.Save(CommonDataFunctions.EventsFile);
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.AppendToLog(ex);

                            Thread.Sleep(2000);
                            doc.Save(CommonDataFunctions.EventsFile);
                            objFormatConversion.objComDataFunc.WriteToWinCalSynchLog("File Not Found @ UpdateEventAppId()");
                            Exception ex1 = new FileNotFoundException("File Not Found - Events.xml");
                            throw ex1;
                        }
                    }
                }
                // True also when nothing changed; false comes only through the outer catch.
                return true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// This function deletes an event and the mails relating to it from XMls if the Event is deleted from the XML file.
        /// </summary>
        /// <param name="lstStrEventId"> The Event list that needs to be deleted. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool DeleteEventFromEventEmailXml(List<string> lstStrEventId)
        {
            try
            {

                // Works on the email file, whose Event elements carry an Id attribute equal to the
                // event's Id.
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.EventsEmailFile);
                if (doc != null && lstStrEventId != null)
                {
                    bool update = false;
                    foreach (string EventId in lstStrEventId)
                    {
                        XmlElement el = (XmlElement)doc.DocumentElement.SelectSingleNode("/DataRoot/Event[@Id='" + EventId + "']");

                        if (el != null)
                        {
                            update = true;
                            // Each Id removes at most one entry, the first matching one.
                            doc.DocumentElement.RemoveChild(el);
                        }
                    }

                    // The file is written only when something was removed; only an IOException
                    // triggers the single retry after two seconds.
                    if (update)
                    {
                        try
                        {
                            doc.Save(CommonDataFunctions.EventsEmailFile);
                        }
                        catch (IOException ex)
                        {
                            ExceptionLogger.AppendToLog("Error Writing File" + ex.ToString());
                            System.Threading.Thread.Sleep(2000);
                            doc.Save(CommonDataFunctions.EventsEmailFile);
                        }
                    }

                    // True whenever the file and the list were present, whether or not any entry
                    // matched; false if either is missing.
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// This function writes the Events to the application events XML.
        /// </summary>
        /// <param name="Events"> The event list that is to be wriiten to xml. </param>
        /// <param name="intRecordsNotUpdated"> Keeps track of the records not updated. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool WriteToXML(List<EventObject> Events, out int intRecordsNotUpdated)
        {

            intRecordsNotUpdated = 0;
            try
            {
                // The file is loaded once and the same document is handed to InsertEvent and
                // UpdateGoogleEvent for every event, so their changes accumulate in it; both of
                // them also save the file themselves.
                XmlDocument xmlEvents = common.LoadXMLFile(CommonDataFunctions.EventsFile);
                CommonDataFunctions CommonDataFunctionsObj = CommonDataFunctions.Instance;
                if (xmlEvents != null)
                {
                    if (Events != null)
                    {
                        XmlElement docElement = xmlEvents.DocumentElement;
                        int recordCount = Events.Count;

                        if (recordCount > 0)
                        {
                            foreach (EventObject eventClass in Events)
                            {
                                bool bUpdate = false;
                                string status = string.Empty;
                                string title = string.Empty;
                                // Matching is by Id attribute first.
                                XmlElement el = (XmlElement)docElement.SelectSingleNode("/DataRoot/Event[@Id='" + eventClass.Id + "']");

                                // If the Id is unknown but the event has a GoogleId other than
                                // none, an event with the same GoogleId text is looked for. When
                                // found and its stored UpdateDate is older than the incoming
                                // Updated, the incoming event takes the stored Id and updates it;
                                // otherwise the incoming event is skipped, so an older or equally
                                // old version never overwrites the stored one.
                                if (el == null && eventClass.GoogleId.ToLower() != "none")
                                {
                                    XmlNode nd = docElement.SelectSingleNode("/DataRoot/Event[GoogleId ='" + eventClass.GoogleId + "']");
                                    if (nd != null)
                                    {
                                        el = (XmlElement)nd;
                                        if (CommonDataFunctionsObj.ConvertStringToDate(nd.Attributes["UpdateDate"].Value) < eventClass.Updated)
                                        {
                                            eventClass.Id = nd.Attributes["Id"].Value;
                                            bUpdate = true;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                }

                                // Neither Id nor GoogleId matched, so the event is inserted as
                                // new.
                                if (el == null && !bUpdate)
                                {
                                    bool result = InsertEvent(eventClass, xmlEvents);

                                    // Each failed insert or update raises the out count, while the
                                    // loop carries on with the next event.
                                    if (!result)
                                        intRecordsNotUpdated = intRecordsNotUpdated + 1;
                                }
                                else if (el != null)
                                {
                                    // A match by Id or by GoogleId is updated in place through the
                                    // shared document.
                                    bool result = UpdateGoogleEvent(eventClass, ref xmlEvents);

                                    if (!result)
                                        intRecordsNotUpdated = intRecordsNotUpdated + 1;
                                }
                            }

                            ExceptionLogger.AppendToLog("Updating Event.xml, Call from WriteToXML()");

                            try
                            {
                                // A final save of the shared document follows; on failure it waits
                                // two seconds and tries once more, and a second failure reaches
                                // the outer catch and is rethrown.
                                xmlEvents.Save(CommonDataFunctions.EventsFile);
                            }
                            catch (Exception ex)
                            {
                                ExceptionLogger.AppendToLog(ex);

                                Thread.Sleep(2000);
                                xmlEvents.Save(CommonDataFunctions.EventsFile);
                            }

                            // True once the loop ran, even when some records failed; the out count
                            // tells how many.
                            return true;
                        }
                        // False for an empty list, as for a null list or a missing file.
                        return false;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                // Unlike most methods here, failures are rethrown wrapped in a new Exception, so
                // callers must catch them.
                throw new Exception("@ ApplicationCalendarWriteToXML()", ex);
            }
        }

        /// <summary>
        /// This function inserts the eventObject into the events xml.
        /// </summary>
        /// <param name="objEvent"> The event that is to be added to xml. </param>
        /// <param name="xmlEvents">  The source xml to which event will be added. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool InsertEvent(EventObject objEvent, XmlDocument xmlEvents)
        {
            List<EmailObject> lstEmailObject = new List<EmailObject>();
            XmlDocument doc;
            try
            {
                // With no document given, the events file is loaded; when WriteToXML passes its
                // document, the new event is added there.
                if (xmlEvents == null)
                {
                    doc = common.LoadXMLFile(CommonDataFunctions.EventsFile);
                }
                else
                {
                    doc = xmlEvents;
                }

                if (doc != null && objEvent != null)
                {
                    XmlElement el = doc.DocumentElement;
                    XmlElement elm = doc.CreateElement("Event");

                    XmlAttribute rootAttribute1 = doc.CreateAttribute("Id");
                    // The caller's Id is kept if it passes ValidateEventObjectProperty; otherwise
                    // a new one comes from GetNewEventId. The chosen value is also the key for the
                    // event's email entry below.
                    if (common.ValidateEventObjectProperty(objEvent.Id))
                    {
                        rootAttribute1.Value = objEvent.Id;
                    }
                    else
                    {
                        rootAttribute1.Value = common.GetNewEventId();
                    }
                    elm.SetAttributeNode(rootAttribute1);
                    // New events start with IsRecurecneChangedtoNone set to False;
                    // UpdateGoogleEvent is where this attribute changes.
                    elm.SetAttribute("IsRecurecneChangedtoNone", "False");
                    XmlAttribute rootAttribute2 = doc.CreateAttribute("ACalSync");
                    rootAttribute2.Value = objEvent.SyncToAppCalNeeded.ToString();
                    elm.SetAttributeNode(rootAttribute2);

                    XmlAttribute rootAttribute3 = doc.CreateAttribute("GCalSync");
                    rootAttribute3.Value = objEvent.SyncToGCalNeeded.ToString();
                    elm.SetAttributeNode(rootAttribute3);

                    XmlAttribute rootAttribute4 = doc.CreateAttribute("WCalSync");
                    rootAttribute4.Value = objEvent.SyncToWinCalNeeded.ToString();
                    elm.SetAttributeNode(rootAttribute4);

                    XmlAttribute rootAttribute5 = doc.CreateAttribute("PublishDate");
                    // PublishDate and UpdateDate use yyyyMMddHHmmss; WriteToXML compares the
                    // stored UpdateDate with incoming updates through ConvertStringToDate.
                    rootAttribute5.Value = objEvent.Published.ToString("yyyyMMddHHmmss");
                    elm.SetAttributeNode(rootAttribute5);

                    XmlAttribute rootAttribute6 = doc.CreateAttribute("UpdateDate");
                    rootAttribute6.Value = objEvent.Updated.ToString("yyyyMMddHHmmss");
                    elm.SetAttributeNode(rootAttribute6);

                    // A description reading none in any letter case is stored as empty; the
                    // caller's object is changed too.
                    if (objEvent.Description.ToLower() == "none")
                        objEvent.Description = "";


                    // Title and description go through ModifyString and are inserted into the
                    // markup as returned, while the other text values pass through
                    // SecurityElement.Escape so that &, <, >, quotes and apostrophes become
                    // entities before InnerXml parses them.
                    string titleDesc = CommonDataFunctions.ModifyString(objEvent.Title);
                    string eventDesc = CommonDataFunctions.ModifyString(objEvent.Description);

                    // Dates are written as yyyy-MM-dd HH:mm; since ':' in a custom format stands
                    // for the culture's time separator, any other separator is replaced back with
                    // ':', so a culture writing 14.30 still stores 14:30 and the translate-based
                    // range queries get a clean yyyyMMddHHmm number. AssignTo must hold at least
                    // one entry, since its first Id is written.
                    elm.InnerXml = "<GoogleId>" + SecurityElement.Escape(objEvent.GoogleId) + "</GoogleId>"
                        + "<VistaCalendarId>" + SecurityElement.Escape(objEvent.VistaCalendarId) + "</VistaCalendarId>"
                        + "<EventDescription>" + (eventDesc) + "</EventDescription>"
                        + "<EventTitle>" + (titleDesc) + "</EventTitle>"
                        + "<EventDateTo>" + (objEvent.Date_To.ToString("yyyy-MM-dd HH:mm").Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, ":")) + "</EventDateTo>"
                        + "<EventTimeTo>" + SecurityElement.Escape(objEvent.Time_To.Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator.ToString(), ":")) + "</EventTimeTo>"
                        + "<EventDateFrom>" + (objEvent.Date_From.ToString("yyyy-MM-dd HH:mm").Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, ":")) + "</EventDateFrom>"
                        + "<EventTimeFrom>" + SecurityElement.Escape(objEvent.Time_From.Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator.ToString(), ":")) + "</EventTimeFrom>"
                        + "<EventCreatedByUser>" + SecurityElement.Escape(objEvent.Auther) + "</EventCreatedByUser>"
                        + "<AssignTo>" + SecurityElement.Escape(objEvent.AssignTo[0].Id) + "</AssignTo>"
                        + "<Shape>" + objEvent.EventUIShape.ToString() + "</Shape>"
                        + "<EventUITypes>" + objEvent.EventUIType.ToString() + "</EventUITypes>"
                        + "<Location>" + SecurityElement.Escape(objEvent.Where) + "</Location>"
                        + "<IsReadOnly>" + objEvent.IsReadOnly.ToString() + "</IsReadOnly>"
                        + "<IsRecurring>" + objEvent.IsRecurring.ToString() + "</IsRecurring>"
                        + "<Reminder>" + objEvent.Reminder.ToString() + "</Reminder>"
                        + "<IsAllDay>" + objEvent.IsAllDay.ToString() + "</IsAllDay>"
                        + "<Recurrence>" + SecurityElement.Escape(objEvent.Recurrence) + "</Recurrence>"
                        + "<URI>" + SecurityElement.Escape(objEvent.Uri) + "</URI>"
                        + "<TimeZone>" + SecurityElement.Escape(objEvent.TimeZone) + "</TimeZone>"
                        + "<TimeZoneOffset>" + SecurityElement.Escape(objEvent.ZoneOffset) + "</TimeZoneOffset>"
                        + "<Visibility>" + SecurityElement.Escape(objEvent.Visiblity) + "</Visibility>"
                        + "<Opacity>" + SecurityElement.Escape(objEvent.Opacity) + "</Opacity>"
                        + "<TimeZoneName>" + SecurityElement.Escape(objEvent.TimeZoneName) + "</TimeZoneName>"
                        + "<ByMonthDay>" + objEvent.ByMonthDay.ToString() + "</ByMonthDay>"
                        + "<StartDay>" + objEvent.ByWeekDay.ToString() + "</StartDay>"
                        + "<Repeat>" + objEvent.Repeat.ToString() + "</Repeat>"
                        + "<AlarmId>" + objEvent.AlarmId.ToString() + "</AlarmId>";

                    // EventType falls back to the application resource ET_DefaultEventType when
                    // the given type fails validation.
                    XmlNode eventType = doc.CreateElement("EventType");
                    if (common.ValidateEventObjectProperty(objEvent.EventType))
                    {
                        eventType.InnerXml = CommonDataFunctions.ModifyString(objEvent.EventType);
                    }
                    else
                    {
                        eventType.InnerXml = Application.Current.FindResource("ET_DefaultEventType").ToString();
                    }
                    elm.AppendChild(eventType);

                    XmlNode eventTypeId = doc.CreateElement("EventTypeId");
                    if (common.ValidateEventObjectProperty(objEvent.EventTypeId.ToString()))
                    {
                        eventTypeId.InnerXml = objEvent.EventTypeId.ToString();
                    }
                    else
                    {
                        // When the type id fails validation the literal 7 is written.
                        eventTypeId.InnerXml = "7";
                    }
                    elm.AppendChild(eventTypeId);

                    XmlNode colorNode = doc.CreateElement("Color");
                    // A fully transparent colour, whose string form is #00000000, is stored as
                    // White and the caller's EventColor changed to match; a colour that fails
                    // validation is stored as the word White.
                    if (common.ValidateEventObjectProperty(objEvent.EventColor.ToString()))
                    {
                        if (objEvent.EventColor.ToString() == "#00000000")
                            objEvent.EventColor = Colors.White;
                        colorNode.InnerXml = objEvent.EventColor.ToString();
                        if (colorNode.InnerXml == "#00000000")
                            colorNode.InnerXml = "White";
                    }
                    else
                    {
                        colorNode.InnerXml = "White";
                    }
                    elm.AppendChild(colorNode);

                    el.AppendChild(elm);

                    try
                    {
                        // The file is saved at once, even when WriteToXML passed its shared
                        // document, with one retry after two seconds; a second failure makes the
                        // method return false although the element stays in the document.
                        doc.Save(CommonDataFunctions.EventsFile);
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.AppendToLog(ex);

                        Thread.Sleep(2000);
                        doc.Save(CommonDataFunctions.EventsFile);
                    }

                    // Addresses are saved only when the list is non-empty and not None, under the
                    // Id chosen above, replacing any existing entry for that Id.
                    if ((!string.IsNullOrEmpty(objEvent.UserEmailList)) && (objEvent.UserEmailList != "None"))
                    {
                        lstEmailObject = GetEmailAddressList(objEvent);

                        SaveEmailaddress(lstEmailObject, rootAttribute1.Value);
                    }

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                // Any failure, including an empty AssignTo, is logged and reported as false.
                return false;
            }
        }

        /// <summary>
        /// This function gets a list of deleted event ids according to the search text passed.
        /// </summary>
        /// <param name="strSearchFor"> The Search String. </param>
        /// <returns> Returns a List of Ids. </returns>
        public List<string> GetDeletedEventIDs(string strSearchFor)
        {
            try
            {
                List<string> uriList = new List<string>();
                XmlDocument tempDoc = new XmlDocument();
                // Reads the deleted-events file, whose Event elements hold Id, GoogleUri and
                // VistaCalendarId as child elements rather than attributes.
                XPathDocument doc = new XPathDocument(CommonDataFunctions.DeletedEventsFile);
                XPathNavigator nav = doc.CreateNavigator();
                XPathExpression exp = null;
                string searchString = string.Empty;

                //Generate selection criteria for events
                if (strSearchFor.ToLower() == "google")
                {
                    // For google, records whose GoogleUri is still set, meaning neither empty nor
                    // None nor none, are taken.
                    searchString = "DataRoot/Event [(GoogleUri != '') and (GoogleUri != 'None') and (GoogleUri != 'none')]";
                }
                else if (strSearchFor.ToLower() == "windows")
                {
                    // For windows, the same test is made on VistaCalendarId.
                    searchString = "DataRoot/Event [(VistaCalendarId != '') and (VistaCalendarId != 'None') and (VistaCalendarId != 'none')]";
                }
                else
                {
                    // Any other argument is logged and returns null without running a query.
                    ExceptionLogger.AppendToLog("GetDeletedEventIDs() Unknown Calendar Synchonization.");
                    return null;
                }

                //Retrieve the list of events using the above generated criteria
                exp = nav.Compile(searchString);
                XPathNodeIterator currentEvents = nav.Select(exp);

                XmlElement docElement;
                XmlNodeList nl;
                tempDoc.InnerXml = "<DataRoot></DataRoot>";
                docElement = tempDoc.DocumentElement;

                while (currentEvents.MoveNext())
                {
                    if (currentEvents != null && currentEvents.Current != null)
                    {
                        // Matches are copied into a temporary document so they can be walked as
                        // XmlElements below.
                        docElement.InnerXml += currentEvents.Current.OuterXml;

                    }
                }

                // google returns the GoogleUri texts and windows returns the Id texts; empty
                // values are skipped, so the list can be shorter than the number of matches.
                foreach (XmlElement el in docElement)
                {
                    StringBuilder str = new StringBuilder();
                    if (strSearchFor.ToLower() == "google")
                    {
                        str.Append(el.GetElementsByTagName("GoogleUri").Item(0).InnerText);
                    }
                    else if (strSearchFor.ToLower() == "windows")
                    {
                        str.Append(el.GetElementsByTagName("Id").Item(0).InnerText);
                    }
                    if (!string.IsNullOrEmpty(str.ToString()))
                    {
                        uriList.Add(str.ToString());
                    }
                }
                return uriList;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                // Failures are rethrown wrapped rather than turned into null.
                throw new Exception("@ GetDeletedEventIDs()", ex);
            }
        }

        /// <summary>
        /// This function gets all the Google Ids from the Events Xml.
        /// </summary>
        /// <returns> Returns a List of GIDs. </returns>
        public List<string> GetGoogleIdsFromEventsXml()
        {
            try
            {
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.EventsFile);
                if (doc != null)
                {
                    XmlElement docElement = doc.DocumentElement;
                    XmlElement el = null;
                    List<string> lstGID = new List<string>();
                    string strGID = string.Empty;

                    // Every GoogleId element of every Event is read, including values such as
                    // None, and duplicates are kept; InnerXml returns the content as markup, so
                    // characters such as & come back in escaped form.
                    XmlNodeList nodeList = docElement.SelectNodes("/DataRoot/Event/GoogleId");
                    foreach (XmlNode node in nodeList)
                    {
                        el = (XmlElement)node;
                        strGID = el.InnerXml;
                        lstGID.Add(strGID);
                    }
                    return lstGID;
                }
                // Null when the events file cannot be loaded, as opposed to an empty list when no
                // GoogleId exists.
                return null; ;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// This function inserts a deleted event to our app events xml.
        /// </summary>
        /// <param name="objEvent"> The event that needs to be added. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool InsertDeletedEvent(EventObject objEvent)
        {
            try
            {
                // A deleted-events record is keyed by its Id child element and holds GoogleUri and
                // VistaCalendarId, one field per sync thread; a record is dropped once both
                // threads have set their field to None.
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.DeletedEventsFile);


                if (doc != null && objEvent != null)
                {
                    XmlElement el = doc.DocumentElement;
                    XmlNode nd = el.SelectSingleNode("/DataRoot/Event[Id='" + objEvent.Id + "']");

                    if (nd == null)
                    {
                        XmlElement elm = doc.CreateElement("Event");

                        // When the gcalsync thread records a deletion its own field, GoogleUri, is
                        // stored as None, and the wcalsync thread does the same for
                        // VistaCalendarId; these assignments change the caller's EventObject as
                        // well.
                        if ((Thread.CurrentThread.Name != null) && (Thread.CurrentThread.Name.ToLower() == "gcalsync"))
                        {
                            objEvent.Uri = "None";
                        }
                        else if ((Thread.CurrentThread.Name != null) && (Thread.CurrentThread.Name.ToLower() == "wcalsync"))
                        {
                            objEvent.VistaCalendarId = "None";
                        }

                        elm.InnerXml = "<Id>" + SecurityElement.Escape(objEvent.Id) + "</Id>"
                            + "<GoogleUri>" + SecurityElement.Escape(objEvent.Uri) + "</GoogleUri>"
                            + "<VistaCalendarId>" + SecurityElement.Escape(objEvent.VistaCalendarId) + "</VistaCalendarId>";

                        el.AppendChild(elm);
                    }
                    else
                    {
                        // For an existing record, the calling thread's field is set to None, or
                        // the whole record is removed when the other field already reads none,
                        // since both fields would then read none.
                        XmlElement tempEl = (XmlElement)nd;

                        if ((Thread.CurrentThread.Name != null) && (Thread.CurrentThread.Name.ToLower() == "gcalsync"))
                        {
                            if ((tempEl.GetElementsByTagName("VistaCalendarId").Item(0) != null) && (tempEl.GetElementsByTagName("VistaCalendarId").Item(0).InnerText.ToLower() == "none"))
                                el.RemoveChild(nd);
                            else
                                tempEl.GetElementsByTagName("GoogleUri").Item(0).InnerText = "None";
                        }
                        else if ((Thread.CurrentThread.Name != null) && (Thread.CurrentThread.Name.ToLower() == "wcalsync"))
                        {
                            if ((tempEl.GetElementsByTagName("GoogleUri").Item(0) != null) && (tempEl.GetElementsByTagName("GoogleUri").Item(0).InnerText.ToLower() == "none"))
                                el.RemoveChild(nd);
                            else
                                tempEl.GetElementsByTagName("VistaCalendarId").Item(0).InnerText = "None";
                        }
                        else
                        {
                            // Any other thread name leaves the record unchanged, yet the file is
                            // still saved and true returned.
                            ExceptionLogger.AppendToLog("Error in InsertDeleteEvent() Invalid option.");
                        }

                    }

                    // Saved without a retry; a failure is logged and gives false.
                    doc.Save(CommonDataFunctions.DeletedEventsFile);

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// This function updates an existing event in the events xml with the details of the given event.
        /// </summary>
        /// <param name="objEvent"> The event with the new details. </param>
        /// <param name="xdocEvent"> The events xml; loaded from file when null. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool UpdateGoogleEvent(EventObject objEvent, ref XmlDocument xdocEvent)
        {
            try
            {
                List<EmailObject> lstEmailObject = new List<EmailObject>();
                bool update = false;
                // With no document given, the events file is loaded; a load failure becomes a
                // FileNotFoundException that the outer catch turns into false.
                if (xdocEvent == null)
                {
                    try
                    {
                        xdocEvent = common.LoadXMLFile(CommonDataFunctions.EventsFile);
                        update = true;
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.AppendToLog(ex);

                        Exception ex1 = new FileNotFoundException("File Not Found - Events.xml");
                        throw ex1;
                    }
                }

                if (xdocEvent != null && objEvent != null)
                {
                    XmlElement docElement = xdocEvent.DocumentElement;
                    XmlElement objGEvent;
                    // Only the Id attribute is matched; an unknown Id returns false without any
                    // change.
                    XmlNode nd = docElement.SelectSingleNode("/DataRoot/Event[@Id='" + objEvent.Id + "']");

                    if (nd == null)
                    {
                        return false;
                    }

                    objGEvent = (XmlElement)nd;

                    // objAEvent is the version currently stored, used to decide whether the
                    // incoming values may replace it.
                    EventObject objAEvent = objFormatConversion.ConvertToEventObject(nd);

                    // Unless common.boolOverwriteEvent is set, the thread name decides: on
                    // gcalsync, if the stored event has SyncToGCalNeeded, the stored values are
                    // kept apart from the incoming Uri; on wcalsync, if it has SyncToAppCalNeeded,
                    // the stored values are kept entirely. Unnamed threads always write the
                    // incoming values.
                    if ((!common.boolOverwriteEvent) && (Thread.CurrentThread.Name != null))
                    {
                        if (Thread.CurrentThread.Name.ToLower() == "GCAlSync".ToLower())
                        {
                            if (objAEvent.SyncToGCalNeeded) //We cannot overwrite Google Event.
                            {
                                objAEvent.Uri = objEvent.Uri;
                                objEvent = objAEvent;
                            }
                        }
                        else if (Thread.CurrentThread.Name.ToLower() == "WCAlSync".ToLower()) //We cannot overwrite Vista calendar events.
                        {
                            if (objAEvent.SyncToAppCalNeeded)
                                objEvent = objAEvent;
                        }
                    }

                    if (objGEvent != null)
                    {
                        // update is set for every found event, so the file is saved at the end
                        // whenever the event exists.
                        update = true;

                        XmlElementEx tempXel = new XmlElementEx(objGEvent);
                        // The update date and the three sync flags are always overwritten from
                        // objEvent.
                        objGEvent.SetAttribute("UpdateDate", objEvent.Updated.ToString("yyyyMMddHHmmss"));
                        objGEvent.SetAttribute("ACalSync", objEvent.SyncToAppCalNeeded.ToString());
                        objGEvent.SetAttribute("GCalSync", objEvent.SyncToGCalNeeded.ToString());
                        objGEvent.SetAttribute("WCalSync", objEvent.SyncToWinCalNeeded.ToString());

                        // Each field below follows one pattern: a value that passes
                        // ValidateEventObjectProperty replaces the element's content, or is added
                        // as a new element when the element is missing, and a value that fails
                        // leaves the stored one as it is. Description differs: a failing value
                        // clears the stored description.
                        string eventDescription = CommonDataFunctions.ModifyString(objEvent.Description);

                        if (common.ValidateEventObjectProperty(eventDescription))
                        {
                            if (common.CheckTagExists("EventDescription", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("EventDescription").InnerXml = eventDescription;
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("EventDescription");
                                tempNode.InnerXml = eventDescription;
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        else
                        {
                            tempXel.GetFirstElementByTagName("EventDescription").InnerXml = "";
                        }

                        // A title that fails validation keeps the stored title.
                        string titleDesc = CommonDataFunctions.ModifyString(objEvent.Title);

                        if (common.ValidateEventObjectProperty(titleDesc))
                        {
                            if (common.CheckTagExists("EventTitle", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("EventTitle").InnerXml = titleDesc;
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("EventTitle");
                                tempNode.InnerXml = titleDesc;
                                objGEvent.AppendChild(tempNode);
                            }
                        }



                        // A date equal to the calendar's MinSupportedDateTime is treated as not
                        // given and the stored date kept; otherwise the existing element gets
                        // yyyy-MM-dd HH:mm with ':' as separator, the form the range queries
                        // parse.
                        if (objEvent.Date_To != CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                        {
                            if (common.CheckTagExists("EventDateTo", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("EventDateTo").InnerXml = (objEvent.Date_To.ToString("yyyy-MM-dd HH:mm").Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, ":"));
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("EventDateTo");
                                tempNode.InnerXml = (objEvent.Date_To.ToString());
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (objEvent.Date_From != CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                        {
                            if (common.CheckTagExists("EventDateFrom", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("EventDateFrom").InnerXml = (objEvent.Date_From.ToString("yyyy-MM-dd HH:mm").Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, ":"));
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("EventDateFrom");
                                tempNode.InnerXml = (objEvent.Date_From.ToString());
                                objGEvent.AppendChild(tempNode);
                            }
                        }

                        // Times are written only when not empty, again with the culture's time
                        // separator replaced by ':'.
                        if (objEvent.Time_To != string.Empty)
                        {
                            if (common.CheckTagExists("EventTimeTo", tempXel))
                            {
                                objGEvent.GetElementsByTagName("EventTimeTo").Item(0).InnerText = objEvent.Time_To.Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator.ToString(), ":");
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("EventTimeTo");
                                tempNode.InnerText = objEvent.Time_To.Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator.ToString(), ":");
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (objEvent.Time_From != string.Empty)
                        {
                            if (common.CheckTagExists("EventTimeFrom", tempXel))
                            {
                                objGEvent.GetElementsByTagName("EventTimeFrom").Item(0).InnerText = objEvent.Time_From.Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator.ToString(), ":");
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("EventTimeFrom");
                                tempNode.InnerText = objEvent.Time_From.Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator.ToString(), ":");
                                objGEvent.AppendChild(tempNode);
                            }
                        }

                        if (common.ValidateEventObjectProperty(objEvent.EventUIShape.ToString()))
                        {
                            if (common.CheckTagExists("Shape", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("Shape").InnerXml = objEvent.EventUIShape.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("Shape");
                                tempNode.InnerXml = objEvent.EventUIShape.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }

                        // CornflowerBlue is never written, so an incoming event with that colour
                        // keeps the stored colour.
                        if (common.ValidateEventObjectProperty(objEvent.EventColor.ToString()) && (objEvent.EventColor != Colors.CornflowerBlue))
                        {
                            if (common.CheckTagExists("Color", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("Color").InnerXml = objEvent.EventColor.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("Color");
                                tempNode.InnerXml = objEvent.EventColor.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }

                        // The event type text passes through ModifyString as in InsertEvent.
                        if (common.ValidateEventObjectProperty(objEvent.EventType))
                        {
                            if (common.CheckTagExists("EventType", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("EventType").InnerXml = CommonDataFunctions.ModifyString(objEvent.EventType);
                            }
                            else
                            {
                                XmlNode eventType = xdocEvent.CreateElement("EventType");
                                eventType.InnerXml = CommonDataFunctions.ModifyString(objEvent.EventType);
                                objGEvent.AppendChild(eventType);
                            }
                        }
                        if (common.ValidateEventObjectProperty(objEvent.EventTypeId.ToString()))
                        {
                            if (common.CheckTagExists("EventTypeId", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("EventTypeId").InnerXml = objEvent.EventTypeId.ToString();
                            }
                            else
                            {
                                XmlNode eventTypeId = xdocEvent.CreateElement("EventTypeId");
                                eventTypeId.InnerXml = objEvent.EventTypeId.ToString();
                                objGEvent.AppendChild(eventTypeId);
                            }
                        }

                        if (common.ValidateEventObjectProperty(objEvent.Auther))
                        {
                            if (common.CheckTagExists("EventCreatedByUser", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("EventCreatedByUser").InnerText = objEvent.Auther;
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("EventCreatedByUser");
                                tempNode.InnerText = objEvent.Auther;
                                objGEvent.AppendChild(tempNode);
                            }
                        }

                        // The first AssignTo entry is read, so the list must not be empty.
                        if (common.ValidateEventObjectProperty(objEvent.AssignTo[0].Id))
                        {
                            if (common.CheckTagExists("AssignTo", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("AssignTo").InnerText = objEvent.AssignTo[0].Id;
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("AssignTo");
                                tempNode.InnerText = objEvent.AssignTo[0].Id;
                                objGEvent.AppendChild(tempNode);
                            }
                        }

                        if (common.ValidateEventObjectProperty(objEvent.Where))
                        {
                            if (common.CheckTagExists("Location", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("Location").InnerText = objEvent.Where;
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("Location");
                                tempNode.InnerText = objEvent.Where;
                                objGEvent.AppendChild(tempNode);
                            }
                        }


                        if (common.ValidateEventObjectProperty(objEvent.IsRecurring.ToString()))
                        {
                            if (common.CheckTagExists("IsRecurring", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("IsRecurring").InnerXml = objEvent.IsRecurring.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("IsRecurring");
                                tempNode.InnerXml = objEvent.IsRecurring.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (common.ValidateEventObjectProperty(objEvent.IsReadOnly.ToString()))
                        {
                            if (common.CheckTagExists("IsReadOnly", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("IsReadOnly").InnerXml = objEvent.IsReadOnly.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("IsReadOnly");
                                tempNode.InnerXml = objEvent.IsReadOnly.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (objEvent.Reminder.ToString() != string.Empty && objEvent.Reminder.ToString() != null && objEvent.Reminder.ToString() != "")
                        {
                            if (common.CheckTagExists("Reminder", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("Reminder").InnerXml = objEvent.Reminder.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("Reminder");
                                tempNode.InnerXml = objEvent.Reminder.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (common.ValidateEventObjectProperty(objEvent.IsAllDay.ToString()))
                        {
                            if (common.CheckTagExists("IsAllDay", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("IsAllDay").InnerXml = objEvent.IsAllDay.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("IsAllDay");
                                tempNode.InnerXml = objEvent.IsAllDay.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        // When the stored Recurrence text differs from the incoming one, ignoring
                        // case, and the event has a GoogleId other than none,
                        // IsRecurecneChangedtoNone is set to True, otherwise to False; the
                        // attribute is only touched when a Recurrence element already exists.
                        if (objEvent.Recurrence.ToString() != string.Empty && objEvent.Recurrence.ToString() != null && objEvent.Recurrence.ToString() != "")
                        {
                            if (common.CheckTagExists("Recurrence", tempXel))
                            {
                                objEvent.IsRecurecneChangedtoNone = false;
                                if ((tempXel.GetFirstElementByTagName("Recurrence").InnerText.ToLower() != objEvent.Recurrence.ToLower()) && (objEvent.GoogleId != string.Empty && objEvent.GoogleId.ToLower() != "none"))
                                {
                                    objEvent.IsRecurecneChangedtoNone = true;
                                }
                                objGEvent.SetAttribute("IsRecurecneChangedtoNone", objEvent.IsRecurecneChangedtoNone.ToString());
                                tempXel.GetFirstElementByTagName("Recurrence").InnerText = objEvent.Recurrence.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("Recurrence");
                                tempNode.InnerText = objEvent.Recurrence.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (common.ValidateEventObjectProperty(objEvent.Uri))
                        {
                            if (common.CheckTagExists("URI", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("URI").InnerText = objEvent.Uri;
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("URI");
                                tempNode.InnerText = objEvent.Uri;
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (common.ValidateEventObjectProperty(objEvent.TimeZone))
                        {
                            if (common.CheckTagExists("TimeZone", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("TimeZone").InnerText = objEvent.TimeZone;
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("TimeZone");
                                tempNode.InnerText = objEvent.TimeZone;
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (common.ValidateEventObjectProperty(objEvent.ZoneOffset))
                        {
                            if (common.CheckTagExists("TimeZoneOffset", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("TimeZoneOffset").InnerText = objEvent.ZoneOffset;
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("TimeZoneOffset");
                                tempNode.InnerText = objEvent.ZoneOffset;
                                objGEvent.AppendChild(tempNode);
                            }
                        }

                        // An email list of None removes the event's email entry through
                        // SaveEmailaddress with null; any other non-empty list replaces it; an
                        // empty or null list leaves it unchanged.
                        if (!string.IsNullOrEmpty(objEvent.UserEmailList))
                        {
                            if (objEvent.UserEmailList != "None")
                            {
                                lstEmailObject = GetEmailAddressList(objEvent);

                                SaveEmailaddress(lstEmailObject, objEvent.Id);
                            }
                            else
                            {
                                SaveEmailaddress(null, objEvent.Id);
                            }
                        }

                        if (common.ValidateEventObjectProperty(objEvent.Visiblity))
                        {
                            if (common.CheckTagExists("Visibility", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("Visibility").InnerText = objEvent.Visiblity;
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("Visibility");
                                tempNode.InnerText = objEvent.Visiblity;
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (common.ValidateEventObjectProperty(objEvent.Opacity))
                        {
                            if (common.CheckTagExists("Opacity", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("Opacity").InnerText = objEvent.Opacity;
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("Opacity");
                                tempNode.InnerText = objEvent.Opacity;
                                objGEvent.AppendChild(tempNode);
                            }
                        }

                        if (common.ValidateEventObjectProperty(objEvent.ByMonthDay.ToString()))
                        {
                            if (common.CheckTagExists("ByMonthDay", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("ByMonthDay").InnerXml = objEvent.ByMonthDay.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("ByMonthDay");
                                tempNode.InnerXml = objEvent.ByMonthDay.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (common.ValidateEventObjectProperty(objEvent.TimeZoneName))
                        {
                            if (common.CheckTagExists("TimeZoneName", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("TimeZoneName").InnerText = objEvent.TimeZoneName;
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("TimeZoneName");
                                tempNode.InnerText = objEvent.TimeZoneName;
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (common.ValidateEventObjectProperty(objEvent.ByWeekDay.ToString()))
                        {
                            if (common.CheckTagExists("StartDay", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("StartDay").InnerXml = objEvent.ByWeekDay.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("StartDay");
                                tempNode.InnerXml = objEvent.ByWeekDay.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (objEvent.Repeat.ToString() != string.Empty && objEvent.Repeat.ToString() != null && objEvent.Repeat.ToString() != "")
                        {
                            if (common.CheckTagExists("Repeat", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("Repeat").InnerXml = objEvent.Repeat.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("Repeat");
                                tempNode.InnerXml = objEvent.Repeat.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }
                        if (objEvent.AlarmId.ToString() != string.Empty && objEvent.AlarmId.ToString() != null && objEvent.AlarmId.ToString() != "")
                        {
                            if (common.CheckTagExists("AlarmId", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("AlarmId").InnerXml = objEvent.AlarmId.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("AlarmId");
                                tempNode.InnerXml = objEvent.AlarmId.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }

                        if (common.ValidateEventObjectProperty(objEvent.EventUIType.ToString()))
                        {
                            if (common.CheckTagExists("EventUITypes", tempXel))
                            {
                                tempXel.GetFirstElementByTagName("EventUITypes").InnerXml = objEvent.EventUIType.ToString();
                            }
                            else
                            {
                                XmlNode tempNode = xdocEvent.CreateElement("EventUITypes");
                                tempNode.InnerXml = objEvent.EventUIType.ToString();
                                objGEvent.AppendChild(tempNode);
                            }
                        }

                        // The save below happens per event, so when called from WriteToXML the
                        // shared document is written after every update as well as once at the
                        // end.
                        ExceptionLogger.AppendToLog("Updating Event.xml with Google Event details");

                        if (update)
                        {
                            try
                            {
                                // A save failure is retried once after two seconds; a second
                                // failure reaches the outer catch and gives false.
                                xdocEvent.Save(CommonDataFunctions.EventsFile);
                            }
                            catch (Exception ex)
                            {
                                ExceptionLogger.AppendToLog("Error Updating Event.xml File " + ex.Message);

                                Thread.Sleep(2000);
                                xdocEvent.Save(CommonDataFunctions.EventsFile);
                            }
                        }
                        return true;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// This function gets the list of emails that need to be sent for a given event.
        /// </summary>
        /// <param name="objEvent"> The event for which the mails need to be fetched. </param>
        /// <returns> Returns a list of EmailObjects. </returns>
        private List<EmailObject> GetEmailAddressList(EventObject objEvent)
        {
            List<EmailObject> lstEmailObject = new List<EmailObject>();
            try
            {
                // The address list is split on ';', so a trailing separator yields an empty entry
                // that is still turned into an EmailObject.
                string[] tempEmailList = objEvent.UserEmailList.Split(';');
                string[] selectedEmailList = new string[0];

                // Addresses also listed in UserEmailListWithAttachment are marked selected.
                if (!string.IsNullOrEmpty(objEvent.UserEmailListWithAttachment))
                {
                    selectedEmailList = objEvent.UserEmailListWithAttachment.Split(';');
                }
                for (int i = 0; i < tempEmailList.Length; i++)
                {
                    EmailObject eObject = new EmailObject();
                    eObject.Content = tempEmailList[i].ToString();
                    if (selectedEmailList.Length > 0)
                    {
                        for (int j = 0; j < selectedEmailList.Length; j++)
                        {
                            // Matching is exact and case-sensitive: with addresses a;b and
                            // attachment list b, a is unselected and b selected.
                            if (tempEmailList[i].ToString() == selectedEmailList[j].ToString())
                            {
                                eObject.IsSelected = true;
                                break;
                            }
                            else
                            {
                                eObject.IsSelected = false;
                            }
                        }
                    }
                    else
                    {
                        eObject.IsSelected = false;
                    }

                    lstEmailObject.Add(eObject);
                }
            }
            catch (Exception ex)
            {
                // On failure the entries built so far are returned rather than null.
                ExceptionLogger.AppendToLog(ex);
            }
            return lstEmailObject;
        }

        /// <summary>
        /// This function updates the last upated date of the calendar.
        /// </summary>
        /// <param name="dateLastUpdatedDate"> The date that the calendar is to be updated w.r.t. </param>
        /// <param name="strProvider"> Provider of the calendar. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool UpdateAppLastUpdatedDate(DateTime dateLastUpdatedDate, string strProvider)
        {
            try
            {
                bool bSaved = false;
                // Works on the calendars file; if it cannot be loaded, reading DocumentElement
                // throws and false is returned.
                XmlDocument xDoc = common.LoadXMLFile(CommonDataFunctions.CalendarsFile);
                XmlElement docElement = xDoc.DocumentElement;

                // The date is written in the en-US general format, month first with AM or PM,
                // independent of the user's culture.
                string tempDate = dateLastUpdatedDate.ToString(new CultureInfo("en-US"));

                foreach (XmlNode node in docElement)
                {
                    XmlElement elm = node as XmlElement;
                    XmlElementEx elx = new XmlElementEx(elm);
                    // The first calendar whose Provider attribute equals strProvider, ignoring
                    // case, gets its LastAppUpdated value set or added; the file is saved at once
                    // and the search stops.
                    if (elm.GetAttribute("Provider").ToLower().CompareTo(strProvider.ToLower()) == 0)
                    {
                        if (common.CheckTagExists("LastAppUpdated", elx))
                        {
                            elx.GetFirstElementByTagName("LastAppUpdated").InnerXml = tempDate;
                        }
                        else
                        {
                            XmlNode tempNode = xDoc.CreateElement("LastAppUpdated");
                            tempNode.InnerXml = tempDate;
                            elm.AppendChild(tempNode);
                        }
                        xDoc.Save(CommonDataFunctions.CalendarsFile);
                        bSaved = true;
                        break;
                    }
                }
                // False when no calendar has that provider.
                return bSaved;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// This function updates the event synch flags for a event fetched from different calendars. When we update an event frm winCal, this function ensures that the event is updated only to winCal and not to the other Calendars.
        /// </summary>
        /// <param name="objEvent"> The event that is to be updated. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool UpdateEventSyncFlags(EventObject objEvent)
        {
            try
            {
                XmlDocument xDoc = common.LoadXMLFile(CommonDataFunctions.EventsFile);

                if (xDoc != null && objEvent != null)
                {
                    XmlElement el = xDoc.DocumentElement;
                    // Only the three sync flag attributes of the event with this Id change; its
                    // other content is untouched.
                    XmlElement elm = (XmlElement)el.SelectSingleNode("/DataRoot/Event[@Id='" + objEvent.Id + "']");
                    if (elm != null)
                    {
                        elm.SetAttribute("ACalSync", objEvent.SyncToAppCalNeeded.ToString());
                        elm.SetAttribute("GCalSync", objEvent.SyncToGCalNeeded.ToString());
                        elm.SetAttribute("WCalSync", objEvent.SyncToWinCalNeeded.ToString());

                        try
                        {
                            // Only an IOException triggers the single retry after two seconds;
                            // other failures reach the outer catch and give false.
                            xDoc.Save(CommonDataFunctions.EventsFile);
                        }
                        catch (IOException ex)
                        {
                            ExceptionLogger.AppendToLog("Error Writing File" + ex.ToString());
                            Thread.Sleep(2000);
                            xDoc.Save(CommonDataFunctions.EventsFile);
                        }
                        return true;
                    }
                    // False when the Id is not in the file.
                    return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// This function updates the event Id in our events xml when the even has been successfully updated in other Calendars.
        /// </summary>
        /// <param name="lstAppGoogleIds"> The Events that need to be updated. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool UpdateEventForGoogleId(List<string> lstAppGoogleIds)
        {
            try
            {
                XmlDocument xDoc = common.LoadXMLFile(CommonDataFunctions.EventsFile);
                bool update = false;
                if (xDoc != null && lstAppGoogleIds != null)
                {
                    foreach (string strAppGoogleIds in lstAppGoogleIds)
                    {
                        // Each entry packs the event Id, GoogleId and URI separated by |~|, so
                        // 12|~|abc|~|u gives the pieces 12, abc and u. Empty pieces are dropped,
                        // so an entry with a blank field has fewer than three pieces and throws at
                        // the missing index, ending the whole call with false before anything is
                        // saved.
                        string[] arrIds = strAppGoogleIds.Split(new string[] { "|~|" }, StringSplitOptions.RemoveEmptyEntries);
                        XmlElement el = xDoc.DocumentElement;
                        XmlElement elm = (XmlElement)el.SelectSingleNode("/DataRoot/Event[@Id='" + arrIds[0] + "']");

                        if (elm != null)
                        {
                            update = true;
                            // GCalSync is cleared for every found event, even when the GoogleId or
                            // URI pieces fail validation.
                            elm.SetAttribute("GCalSync", "False");
                            XmlElementEx elx = new XmlElementEx(elm);

                            if (common.ValidateEventObjectProperty(arrIds[1]))
                            {
                                if (common.CheckTagExists("GoogleId", elx))
                                {
                                    elx.GetFirstElementByTagName("GoogleId").InnerText = arrIds[1];
                                }
                                else
                                {
                                    XmlNode tempNode = xDoc.CreateElement("GoogleId");
                                    tempNode.InnerText = arrIds[1];
                                    elm.AppendChild(tempNode);
                                }
                            }
                            if (common.ValidateEventObjectProperty(arrIds[2]))
                            {
                                if (common.CheckTagExists("URI", elx))
                                {
                                    elx.GetFirstElementByTagName("URI").InnerText = arrIds[2];
                                }
                                else
                                {
                                    XmlNode tempNode = xDoc.CreateElement("URI");
                                    tempNode.InnerText = arrIds[2];
                                    elm.AppendChild(tempNode);
                                }
                            }
                        }
                    }

                    if (update)
                    {
                        try
                        {
                            xDoc.Save(CommonDataFunctions.EventsFile);
                        }
                        catch (IOException ex)
                        {
                            ExceptionLogger.AppendToLog("Error Writing File" + ex.ToString());
                            Thread.Sleep(2000);
                            xDoc.Save(CommonDataFunctions.EventsFile);
                        }
                    }
                    // True whenever the file and list were present, even if no Id matched.
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// This function deletes an event from our events xml.
        /// </summary>
        /// <param name="objEvent"> The event that has to be deleted. </param>
        /// <returns>  Returns true is operation succeeds else false. </returns>
        public bool DeleteEvent(EventObject objEvent)
        {
            try
            {

                string sqlString = string.Empty;
                string searchString = string.Empty;
                XmlDocument xDoc = common.LoadXMLFile(CommonDataFunctions.EventsFile);

                if (xDoc != null && objEvent != null)
                {
                    XmlElement docElement = xDoc.DocumentElement;
                    docElement = xDoc.DocumentElement;
                    // The event is looked up by Id and, failing that, by GoogleId text when the
                    // GoogleId is not none; a GoogleId match adopts the stored Id into objEvent.
                    XmlElement elm = (XmlElement)docElement.SelectSingleNode("/DataRoot/Event[@Id='" + objEvent.Id + "']");

                    if (elm == null && objEvent.GoogleId.ToLower() != "none")
                    {
                        elm = (XmlElement)docElement.SelectSingleNode("/DataRoot/Event[GoogleId ='" + objEvent.GoogleId + "']");

                        if (elm != null)
                            objEvent.Id = elm.Attributes["Id"].Value;
                    }

                    if (elm != null)
                    {
                        // objEvt is the stored version; its sync flags decide whether a sync
                        // thread may delete it.
                        EventObject objEvt = objFormatConversion.ConvertToEventObject(elm);

                        bool bDelete = true;
                        // An unnamed thread always deletes. On the gcalsync thread an event with
                        // SyncToGCalNeeded set is kept, and on wcalsync one with
                        // SyncToWinCalNeeded set; any other thread name deletes.
                        if (Thread.CurrentThread.Name == null)
                        {
                            bDelete = true;
                        }
                        else if (Thread.CurrentThread.Name.ToLower() == "gcalsync")
                        {
                            if ((objEvt != null) && (objEvt.SyncToGCalNeeded))
                            {
                                bDelete = false;
                            }
                        }
                        else if ((Thread.CurrentThread.Name.ToLower() == "wcalsync") && (objEvt != null) && (objEvt.SyncToWinCalNeeded))
                        {
                            bDelete = false;
                        }

                        if (bDelete)
                        {
                            // The event's email entry is removed and saved first, before the event
                            // itself, with one retry on an IOException.
                            XmlDocument docEmail = common.LoadXMLFile(CommonDataFunctions.EventsEmailFile);
                            if (docEmail != null)
                            {
                                XmlElement objEmail = (XmlElement)docEmail.DocumentElement.SelectSingleNode("/DataRoot/Event[@Id='" + objEvent.Id + "']");
                                if (objEmail != null)
                                {
                                    docEmail.DocumentElement.RemoveChild(objEmail);
                                    try
                                    {
                                        docEmail.Save(CommonDataFunctions.EventsEmailFile);
                                    }
                                    catch (IOException ex)
                                    {
                                        ExceptionLogger.AppendToLog("Error Writing File" + ex.ToString());
                                        Thread.Sleep(2000);
                                        docEmail.Save(CommonDataFunctions.EventsEmailFile);
                                    }
                                }
                            }

                            if (objEvt != null)
                            {
                                objEvent.Id = objEvt.Id;
                            }

                            if (elm != null)
                            {
                                XmlElementEx xex = new XmlElementEx(elm);
                                // The event element is removed and the file saved, retrying once
                                // after two seconds on any failure.
                                docElement.RemoveChild(elm);

                                try
                                {
                                    xDoc.Save(CommonDataFunctions.EventsFile);
                                }
                                catch (Exception ex)
                                {
                                    ExceptionLogger.AppendToLog(ex.Message);
                                    Thread.Sleep(2000);
                                    xDoc.Save(CommonDataFunctions.EventsFile);
                                }

                                // Sync threads then record the deletion: gcalsync calls
                                // InsertDeletedEvent when the Id or VistaCalendarId is not None,
                                // and wcalsync when the GoogleId is not None; unnamed threads
                                // record nothing. InsertDeletedEvent sets the calling thread's
                                // field to None on objEvent.
                                if (Thread.CurrentThread.Name != null)
                                {
                                    if (Thread.CurrentThread.Name.ToLower() == "gcalsync")
                                    {
                                        if ((objEvent.Id != "None") || (objEvent.VistaCalendarId != "None"))
                                        {
                                            InsertDeletedEvent(objEvent);
                                        }
                                    }
                                    else if ((Thread.CurrentThread.Name.ToLower() == "wcalsync") && (objEvent.GoogleId != "None"))
                                    {
                                        InsertDeletedEvent(objEvent);
                                    }
                                }

                                return true;
                            }
                        }
                        else
                        {
                            // False when a sync thread is not allowed to delete the event.
                            return false;
                        }
                    }
                    else
                    {
                        // False when neither Id nor GoogleId matched.
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }

        }

        /// <summary>
        /// This function deletes an event from our deleted events xml.
        /// </summary>
        /// <param name="strEventId"> The Id of the event that needs to be deleted. </param>
        /// <param name="requestType"> The type of the request in context. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool DeleteEventFromDeletedEventXML(string strEventId, string requestType)
        {
            try
            {
                XmlDocument xDoc = common.LoadXMLFile(CommonDataFunctions.DeletedEventsFile);
                if (xDoc != null && strEventId != null)
                {
                    XmlElement docElement = xDoc.DocumentElement;
                    docElement = xDoc.DocumentElement;

                    // For google the record is found by its GoogleUri text; if its VistaCalendarId
                    // already reads none the record is removed, otherwise only GoogleUri is set to
                    // None, and the file is saved at once either way.
                    if (requestType.ToLower() == "google")
                    {
                        XmlElement elm = (XmlElement)docElement.SelectSingleNode("/DataRoot/Event[GoogleUri='" + strEventId + "']");
                        if (elm != null)
                        {
                            XmlElementEx tempExel = new XmlElementEx(elm);

                            if (tempExel != null)
                            {
                                if (tempExel.GetFirstElementByTagName("VistaCalendarId").InnerText.ToLower() == "none")
                                {
                                    docElement.RemoveChild(elm);
                                    xDoc.Save(CommonDataFunctions.DeletedEventsFile);
                                    return true;
                                }
                                tempExel.GetFirstElementByTagName("GoogleUri").InnerXml = "None";
                                xDoc.Save(CommonDataFunctions.DeletedEventsFile);
                                return true;
                            }
                            return false;
                        }
                        return false;
                    }
                    else if (requestType.ToLower() == "windows")
                    {
                        // For windows the record is found by its Id child element and the roles of
                        // the two fields swap.
                        XmlElement elm = (XmlElement)docElement.SelectSingleNode("/DataRoot/Event[Id='" + strEventId + "']");
                        if (elm != null)
                        {
                            XmlElementEx tempExel = new XmlElementEx(elm);

                            if (tempExel != null)
                            {
                                if (tempExel.GetFirstElementByTagName("GoogleUri").InnerText.ToLower() == "none")
                                {
                                    docElement.RemoveChild(elm);
                                    xDoc.Save(CommonDataFunctions.DeletedEventsFile);
                                    return true;
                                }
                                tempExel.GetFirstElementByTagName("VistaCalendarId").InnerXml = "None";
                                xDoc.Save(CommonDataFunctions.DeletedEventsFile);
                                return true;
                            }
                            return false;
                        }
                        return false;
                    }
                    else
                    {
                        // An unknown request type changes nothing and returns false.
                        return false;
                    }

                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                // Failures are rethrown wrapped.
                throw new Exception("@ DeleteEventFromDeletedEventXML()", ex);
            }
        }

        /// <summary>
        /// This function gets a list of emails that have to be sent for a particular event.
        /// </summary>
        /// <param name="EventId"> The event context. </param>
        /// <returns> Returns a lsit of EmailObjects. </returns>
        public List<EmailObject> GetEmailAddresses(string EventId)
        {
            try
            {
                XmlDocument xDoc = common.LoadXMLFile(CommonDataFunctions.EventsEmailFile);
                if (xDoc == null)
                    return null;
                XmlElement docElement = xDoc.DocumentElement;
                // docElement is reused to point at the event's entry in the email file.
                docElement = (XmlElement)docElement.SelectSingleNode("/DataRoot/Event[@Id='" + EventId + "']");
                List<EmailObject> lstEmailObject = new List<EmailObject>();

                if (docElement != null)
                {
                    XmlNodeList nl = docElement.GetElementsByTagName("Email");
                    if (nl.Count > 0)
                    {
                        for (int i = 0; i < nl.Count; i++)
                        {
                            EmailObject eObject = new EmailObject();
                            eObject.Content = nl.Item(i).InnerText;
                            eObject.IsSelected = false;

                            // An address counts as selected when its first attribute's value is
                            // anything but false in any letter case; SaveEmailaddress writes
                            // IsSelected as the only attribute, so that is the one tested.
                            if ((nl.Item(i).Attributes.Count > 0) && (nl.Item(i).Attributes[0].Value.ToLower() != "false"))
                            {
                                eObject.IsSelected = true;
                            }
                            lstEmailObject.Add(eObject);
                        }
                        return lstEmailObject;
                    }
                    // Null rather than an empty list when the entry exists but holds no Email
                    // elements, just as when there is no entry or no file.
                    return null;
                }
                return null;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }

        }

        /// <summary>
        /// This function deletes an emailaddress from our eventsEmail xml.
        /// </summary>
        /// <param name="strEmailAddress"> The email address that needs to be deleted. </param>
        /// <param name="EventId"> Context. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool DeleteEmailAddress(string strEmailAddress, string EventId)
        {
            try
            {
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.EventsEmailFile);
                XmlElement docElement = doc.DocumentElement;
                bool result = false;
                string strTempEmail = string.Empty;
                string strEmail = string.Empty;

                XmlElement elm = (XmlElement)docElement.SelectSingleNode("/DataRoot/Event[@Id='" + EventId + "']");
                if (elm != null)
                {
                    XmlNodeList nl = elm.GetElementsByTagName("Email");
                    if (nl.Count > 0)
                    {
                        // When only one address is left, or no address is given, the event's whole
                        // entry is removed; otherwise the first address whose CompareTo result
                        // against strEmailAddress is 0 is removed.
                        if (nl.Count == 1 || (strEmailAddress == string.Empty))
                        {
                            docElement.RemoveChild(elm);
                            result = true;
                        }
                        else
                        {
                            for (int i = 0; i < nl.Count; i++)
                            {
                                XmlElement eml = (XmlElement)nl.Item(i);
                                strTempEmail = eml.InnerText;
                                if (strEmailAddress.CompareTo(strTempEmail) == 0)
                                {
                                    elm.RemoveChild(eml);
                                    result = true;
                                    break;
                                }
                            }
                        }
                        // The file is saved even when no address matched, in which case false is
                        // returned.
                        doc.Save(CommonDataFunctions.EventsEmailFile);
                        return result;
                    }
                    return false;
                }
                return false;
            }
            catch
            {
                // Every failure, including a missing file, returns false without logging.
                return false;
            }
        }

        /// <summary>
        /// This function saves the email address to our application xml.
        /// </summary>
        /// <param name="LstEmail"> The emails  that needs to be updated. </param>
        /// <param name="EventId"> The context. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool SaveEmailaddress(List<EmailObject> LstEmail, string EventId)
        {
            try
            {
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.EventsEmailFile);
                bool result = true;
                if (doc != null)
                {
                    XmlElement docElement = doc.DocumentElement;
                    // The method replaces rather than merges: any existing entry for the Id is
                    // removed before the new one is built.
                    XmlElement el = (XmlElement)docElement.SelectSingleNode("/DataRoot/Event[@Id='" + EventId + "']");

                    if (el != null)
                    {
                        XmlNodeList nl = el.GetElementsByTagName("Email");
                        for (int i = 0; i < nl.Count; i++)
                        {
                            el.RemoveChild(nl[i]);
                        }

                        docElement.RemoveChild(el);
                    }

                    // A null list or empty Id only logs; the old entry stays removed, so passing
                    // null clears the event's addresses. An empty list does the same without the
                    // log line.
                    if ((LstEmail != null) && (!(string.IsNullOrEmpty(EventId))))
                    {
                        if (LstEmail.Count > 0)
                        {
                            // The caller's list is sorted in place by address text with
                            // string.Compare, which follows the current culture, and entries are
                            // stored in that order.
                            LstEmail.Sort(delegate(EmailObject emailObject1, EmailObject emailObject2)
                            {
                                return string.Compare(emailObject1.Content.ToString(), emailObject2.Content.ToString());
                            });

                            el = doc.DocumentElement;

                            // A new Event element with an Id attribute is appended and then found
                            // again by that Id, the old one having been removed, so the Email
                            // children go under it.
                            XmlNode nd = doc.CreateElement("Event");
                            XmlAttribute xa = doc.CreateAttribute("Id");
                            xa.Value = EventId.ToString();
                            nd.Attributes.Append(xa);

                            doc.DocumentElement.AppendChild(nd);

                            el = (XmlElement)el.SelectSingleNode("/DataRoot/Event[@Id='" + EventId + "']");

                            for (int i = 0; i < LstEmail.Count; i++)
                            {
                                XmlNode elx = doc.CreateElement("Email");
                                elx.InnerText = LstEmail[i].Content.ToString();
                                XmlAttribute xaSelected = doc.CreateAttribute("IsSelected");
                                // IsSelected is written as True or False, the value
                                // GetEmailAddresses reads back.
                                xaSelected.Value = LstEmail[i].IsSelected.ToString();
                                elx.Attributes.Append(xaSelected);
                                el.AppendChild(elx);
                            }
                        }
                    }
                    else
                    {
                        ExceptionLogger.AppendToLog("Encountered \"none\" event id @ SaveEmail()");
                    }

                    try
                    {
                        // The file is saved in every loaded case, with one retry after two seconds
                        // on an IOException.
                        doc.Save(CommonDataFunctions.EventsEmailFile);
                    }
                    catch (IOException ex)
                    {
                        ExceptionLogger.AppendToLog("Error Writing File" + ex.ToString());
                        Thread.Sleep(2000);
                        doc.Save(CommonDataFunctions.EventsEmailFile);
                    }
                }
                else
                {
                    result = false;
                }
                // False only when the file could not be loaded or an exception was caught.
                return result;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// This function gets all the event types that are defined in the application.
        /// </summary>
        /// <returns> Returns a list of EventTypeObjects. </returns>
        public List<EventTypeObject> GetEventType()
        {
            #region "Events Type from Res"

            try
            {
                #region "Writing Event Types Present In Res Into Events XML"
                // The list is assembled in a new in-memory document, which is sorted and read back
                // but never saved.
                XmlDocument doc = new XmlDocument();
                XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(docNode);
                XmlNode rootNode = doc.CreateElement("DataRoot");
                doc.AppendChild(rootNode);

                // The resource EK_EventType holds ';'-separated entries of the form id,color,name,
                // and each becomes a default type; an entry with fewer than three fields throws
                // and the method returns null.
                string strCls = Application.Current.FindResource("EK_EventType").ToString();
                if (strCls.Trim() != string.Empty)
                {
                    string[] arrCls = strCls.Split(';');
                    for (int i = 0; i < arrCls.Length; i++)
                    {
                        string[] arrTemp = arrCls[i].Split(',');
                        XmlNode nd = doc.CreateElement("EventType");

                        XmlAttribute xa = doc.CreateAttribute("Id");
                        xa.Value = arrTemp[0].ToString();
                        nd.Attributes.Append(xa);

                        XmlAttribute xa1 = doc.CreateAttribute("Name");
                        xa1.Value = arrTemp[2].ToString();
                        nd.Attributes.Append(xa1);

                        XmlAttribute xa2 = doc.CreateAttribute("Color");
                        xa2.Value = arrTemp[1].ToString();
                        nd.Attributes.Append(xa2);

                        XmlAttribute xa3 = doc.CreateAttribute("IsDefault");
                        xa3.Value = "true";
                        nd.Attributes.Append(xa3);

                        rootNode.AppendChild(nd);
                    }
                    // intMinEventTypeId is set to one more than the number of resource entries,
                    // for example 4 when the resource holds three; this happens only when the
                    // resource is not blank.
                    CommonDataFunctions.intMinEventTypeId = arrCls.Length + 1;
                }

                // Types from the event-type file are then added with their stored attributes,
                // including TextColor, which resource types do not have and read back as empty.
                XmlDocument xDoc = common.LoadXMLFile(CommonDataFunctions.EventTypeFile);
                if (xDoc != null)
                {
                    XmlElement eventTypeRoot = xDoc.DocumentElement;
                    if (eventTypeRoot != null)
                    {
                        XmlNodeList eventTypeList = eventTypeRoot.SelectNodes("/DataRoot/EventType");
                        if (eventTypeList != null)
                        {
                            int eventTypeCount = eventTypeList.Count;
                            if (eventTypeCount > 0)
                            {
                                for (int i = 0; i < eventTypeCount; i++)
                                {
                                    eventTypeRoot = (XmlElement)eventTypeList.Item(i);
                                    XmlNode eventTypeElem = doc.CreateElement("EventType");

                                    XmlAttribute xa = doc.CreateAttribute("Id");
                                    xa.Value = eventTypeRoot.GetAttribute("Id");
                                    eventTypeElem.Attributes.Append(xa);

                                    XmlAttribute xa1 = doc.CreateAttribute("Name");
                                    xa1.Value = eventTypeRoot.GetAttribute("Name");
                                    eventTypeElem.Attributes.Append(xa1);

                                    XmlAttribute xa2 = doc.CreateAttribute("Color");
                                    xa2.Value = eventTypeRoot.GetAttribute("Color");
                                    eventTypeElem.Attributes.Append(xa2);

                                    XmlAttribute xa4 = doc.CreateAttribute("TextColor");
                                    xa4.Value = eventTypeRoot.GetAttribute("TextColor");
                                    eventTypeElem.Attributes.Append(xa4);


                                    XmlAttribute xa3 = doc.CreateAttribute("IsDefault");
                                    xa3.Value = eventTypeRoot.GetAttribute("IsDefault");
                                    eventTypeElem.Attributes.Append(xa3);

                                    rootNode.AppendChild(eventTypeElem);
                                }
                            }
                        }
                    }
                }
                #endregion "Writing Event Types Present In Res Into Events XML"

                XPathNavigator navigator = doc.CreateNavigator();
                XPathExpression expression = null;
                expression = navigator.Compile("DataRoot/EventType");
                // All types are sorted by Name as text, so resource and file types are interleaved
                // alphabetically.
                expression.AddSort("@Name", XmlSortOrder.Ascending, XmlCaseOrder.None, "", XmlDataType.Text);
                XPathNodeIterator iterator = navigator.Select(expression);
                List<EventTypeObject> eventTypeObjects = new List<EventTypeObject>();
                while (iterator.MoveNext())
                {
                    EventTypeObject eventTypeObject = new EventTypeObject();
                    eventTypeObject.Id = iterator.Current.GetAttribute("Id", "");
                    eventTypeObject.Title = iterator.Current.GetAttribute("Name", "");
                    eventTypeObject.EventColor = iterator.Current.GetAttribute("Color", "");
                    eventTypeObject.EventTextColor = iterator.Current.GetAttribute("TextColor", "");
                    // IsDefault must parse as a Boolean in any letter case; an entry with an empty
                    // or other value throws and the whole call returns null.
                    eventTypeObject.IsDefault = Convert.ToBoolean(iterator.Current.GetAttribute("IsDefault", ""));
                    eventTypeObject.Status = EventTypeObject.EventTypeStatus.Saved;
                    eventTypeObjects.Add(eventTypeObject);
                }
                if (eventTypeObjects.Count > 0)
                {
                    return eventTypeObjects;
                }
                // Null, not an empty list, when no type exists.
                return null;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
            #endregion "Events Type from Res"
        } 

        /// <summary>
        /// This function gets a new Id for an event type.
        /// </summary>
        /// <returns> Returns a long id. </returns>
        public long GetNewEventTypeID()
        {
            try
            {
                // The id is the current local time as a yyyyMMddHHmmss number, so at 14:30:05 it
                // ends in 143005; two calls within the same second give the same id.
                string strNewId = DateTime.Now.ToString("yyyyMMddHHmmss");
                return Convert.ToInt64(strNewId);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return -1;
            }
        }

        /// <summary>
        /// This function inserts new evenr type in our EventTyper xml.
        /// </summary>
        /// <param name="newEventType"> The event type that has to be added. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool InsertEventType(EventTypeObject newEventType)
        {
            try
            {
                // The new type is appended as an EventType element with Id, Name, Color, TextColor
                // and IsDefault attributes and the file is saved immediately; GetEventType reads
                // these attributes back.
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.EventTypeFile);

                if (doc != null && newEventType != null)
                {
                    XmlElement el = doc.DocumentElement;

                    XmlElement elm = doc.CreateElement("EventType");

                    XmlAttribute rootAttribute1 = doc.CreateAttribute("Id");
                    rootAttribute1.Value = newEventType.Id;
                    elm.SetAttributeNode(rootAttribute1);

                    XmlAttribute rootAttribute2 = doc.CreateAttribute("Name");
                    rootAttribute2.Value = newEventType.Title;
                    elm.SetAttributeNode(rootAttribute2);

                    XmlAttribute rootAttribute5 = doc.CreateAttribute("Color");
                    rootAttribute5.Value = newEventType.EventColor;
                    elm.SetAttributeNode(rootAttribute5);

                    XmlAttribute rootAttribute6 = doc.CreateAttribute("TextColor");
                    rootAttribute6.Value = newEventType.EventTextColor;
                    elm.SetAttributeNode(rootAttribute6);

                    XmlAttribute rootAttribute4 = doc.CreateAttribute("IsDefault");
                    // IsDefault is lowercased to true or false, the same form GetEventType gives
                    // resource types.
                    rootAttribute4.Value = newEventType.IsDefault.ToString().ToLower();
                    elm.SetAttributeNode(rootAttribute4);

                    el.AppendChild(elm);

                    doc.Save(CommonDataFunctions.EventTypeFile);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }



        /// <summary>
        /// This function deletes an event type from our eventType xml.
        /// </summary>
        /// <param name="EventTypeItem"> The event to be deleted. </param>
        /// <returns> Returns true is operation succeeds else false. </returns>
        public bool DeleteEventType(EventTypeObject EventTypeItem)
        {
            try
            {
                // If the file cannot be loaded, reading DocumentElement throws and false is
                // returned.
                XmlDocument doc = common.LoadXMLFile(CommonDataFunctions.EventTypeFile);
                XmlElement el = doc.DocumentElement;
                XmlNodeList nl = el.SelectNodes("/DataRoot/EventType");

                if (nl != null)
                {
                    if (nl.Count > 0)
                    {
                        bool result = false;
                        for (int i = 0; i < nl.Count; i++)
                        {
                            XmlElement elm = (XmlElement)nl.Item(i);
                            string title = elm.GetAttribute("Name");
                            string cls = elm.GetAttribute("Color");
                            // Every entry visited is parsed; a non-numeric Id or non-Boolean
                            // IsDefault in an entry before the match throws and ends the call with
                            // false.
                            bool temp = Convert.ToBoolean(elm.GetAttribute("IsDefault"));
                            long tempId = Convert.ToInt64(elm.GetAttribute("Id"));

                            // An entry is removed only when its Id matches numerically, it is not
                            // a default type, and its Name and Color equal the given ones exactly;
                            // only the first such entry goes.
                            if (tempId == Convert.ToInt64(EventTypeItem.Id) && !temp && title == EventTypeItem.Title && cls == EventTypeItem.EventColor)
                            {
                                el.RemoveChild(elm);
                                result = true;
                                break;
                            }

                        }
                        // The file is saved even when nothing was removed; result then reports
                        // false.
                        doc.Save(CommonDataFunctions.EventTypeFile);
                        return result;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }
    }
}
