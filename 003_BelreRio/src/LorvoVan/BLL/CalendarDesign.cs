/*
 * Builds calendar views for a month, a week, three days, one day or any date range by pairing a
 * list of dates with the events that the AppInteraction singleton returns for them, and also
 * returns those events or their reminders as XML. GetStartDate finds where a week or month view
 * begins; the week and month methods work out both ends of their range and pass them to
 * GetRangeView. GetRangeViewRepeatingEvents stands apart: it reads the stored events file, picks
 * the repeating events and expands each one into occurrences inside the range. Most public methods
 * catch exceptions and return null, the input date or a partial list instead of throwing, and most
 * of those also log the error through ExceptionLogger.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelreRio.DAL.Common;
using BelreRio.DAL.Calendar;
using BelreRio.Objects;
using System.Collections.ObjectModel;
using BelreRio.Classes;
using System.Xml;
using LorvoVan.Common;
using EvlaRix.Objects;

namespace LorvoVan.BLL
{
    /// <summary>
    /// An instance holds only the two shared singletons and a calendar, and no method changes them,
    /// so calls can be made in any order.
    /// </summary>
    public class CalendarDesign
    {
        /// <summary>
        /// Shared data-access singleton; only GetRangeViewRepeatingEvents uses it, to load the
        /// stored events file.
        /// </summary>
        private CommonDataFunctions objCommonDataFunctions = CommonDataFunctions.Instance;
        /// <summary>
        /// Gregorian calendar, the one DateTime counts in; GetMonthView uses it to count the
        /// days in a month.
        /// </summary>
        private Calendar cal = CultureInfo.InvariantCulture.Calendar;
        /// <summary>
        /// Shared singleton through which every event, event XML and reminder read in this class
        /// goes, except the two cache-backed methods at the end.
        /// </summary>
        private AppInteraction objAppInteraction = AppInteraction.Instance;

        /// <summary>
        /// Selects the branch in the static GetStartDate; the instance overload takes the same
        /// choice as the text "week" or "month".
        /// </summary>
        public enum CalendarViews
        {
            MonthView,
            WeekView,
        };

        /// <summary>
        /// Returns the first day of the week or month that contains date. For the week view, the
        /// time of day is kept; for the month view, it is dropped. Any other view value, or an
        /// exception, gives date back unchanged.
        /// </summary>
        public static DateTime GetStartDate(DateTime date, CalendarViews view)
        {
            try
            {
                if (view == CalendarViews.WeekView)
                {
                    // DayOfWeek counts Sunday as 0 through Saturday as 6, and FirstDayOfWeek uses
                    // the same numbering, so the two can be subtracted.
                    int dayOfWeek = Convert.ToInt32(date.DayOfWeek);

                    int currentDayOfWeek = Convert.ToInt32(DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek);

                    // When the culture's week starts later in the numbering than the given day,
                    // the start lies in the previous calendar week. For example, with Monday (1)
                    // first and a Sunday (0) date, it steps back 7 - 1 + 0 = 6 days to the Monday
                    // before. For a Wednesday (3) date it steps back 3 - 1 = 2 days.
                    if (currentDayOfWeek > dayOfWeek)
                        return date.AddDays(-(7 - currentDayOfWeek + dayOfWeek));
                    else
                        return date.AddDays(-dayOfWeek + currentDayOfWeek);

                }
                else if (view == CalendarViews.MonthView)
                {

                    int dayOfMonth = date.Day;

                    // The new DateTime has no time part, so a month start is always midnight of
                    // the 1st.
                    DateTime startDate = new DateTime(date.Year, date.Month, 1);


                    return startDate;
                }
                else
                {
                    // Neither WeekView nor MonthView: the date passes through unchanged.
                    return date;
                }
            }
            catch (Exception ex)
            {
                // Errors such as AddDays running below DateTime.MinValue are logged, and the
                // caller gets the original date rather than an exception.
                ExceptionLogger.AppendToLog(ex);
                return date;
            }
        }

        /// <summary>
        /// Same calculation as the static overload, with the view given as text and matched
        /// case-insensitively; GetWeekView calls it with "week". A null view throws on ToLower, and
        /// the catch then logs the error and returns date.
        /// </summary>
        public DateTime GetStartDate(DateTime date, string view)
        {
            try
            {
                if (view.ToLower().CompareTo("week") == 0)
                {
                    int dayOfWeek = Convert.ToInt32(date.DayOfWeek);

                    int currentDayOfWeek = Convert.ToInt32(DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek);

                    if (currentDayOfWeek > dayOfWeek)
                        return date.AddDays(-(7 - currentDayOfWeek + dayOfWeek));

                    return date.AddDays(-dayOfWeek + currentDayOfWeek);

                }
                else if (view.ToLower().CompareTo("month") == 0)
                {

                    int dayOfMonth = date.Day;

                    DateTime startDate = new DateTime(date.Year, date.Month, 1);


                    return startDate;
                }
                else
                {
                    return date;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return date;
            }
        }

        /// <summary>
        /// Wraps GetRangeView for the caller's two dates. Because GetRangeView catches its own
        /// errors, a null here usually comes from its own null results, such as a DateFrom equal to
        /// the calendar's minimum.
        /// </summary>
        public DateEventsObject GetDayView(DateTime DateFrom, DateTime DateTo, int count)
        {
            try
            {
                DateEventsObject DateGroup = new DateEventsObject();

                // The DateEventsObject created above is replaced by whatever GetRangeView returns,
                // null included.
                DateGroup = GetRangeView(DateFrom, DateTo, count);

                return DateGroup;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Uses Date as both ends of the range, so the XML covers one day. Errors yield null
        /// without logging.
        /// </summary>
        public XmlDocument GetDayViewXmlDocument(DateTime Date, int count)
        {
            try
            {
                XmlDocument xmlDoc = GetRangeViewXmlDocument(Date, Date, count);

                return xmlDoc;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Passes straight through to GetReminderXmlDocument. That method already logs and returns
        /// null on its own errors, so this catch only sees failures outside it.
        /// </summary>
        public XmlDocument GetReminderEventXmlDocument(DateTime StartDate, DateTime EndDate, int count)
        {
            try
            {
                XmlDocument xmlDoc = GetReminderXmlDocument(StartDate, EndDate, count);

                return xmlDoc;
            }
            catch
            {
                ExceptionLogger.AppendToLog("Problem in getting Reminder Event XML");
                return null;
            }
        }

        /// <summary>
        /// The range runs from the day before Date to the day after, both at Date's time of day, so
        /// GetRangeView lists three dates.
        /// </summary>
        public DateEventsObject GetThreeDayView(DateTime Date, int count)
        {
            try
            {
                DateEventsObject DateGroup = new DateEventsObject();

                DateGroup = GetRangeView(Date.AddDays(-1), Date.AddDays(1), count);

                return DateGroup;
            }
            catch
            {
                ExceptionLogger.AppendToLog("Problem in returning three day view");
                return null;
            }
        }

        /// <summary>
        /// Covers the week that contains Date, starting on the culture's first day of the week.
        /// </summary>
        public DateEventsObject GetWeekView(DateTime Date, int count)
        {
            try
            {
                DateEventsObject DateGroup = new DateEventsObject();

                DateTime FromDate = GetStartDate(Date, "week");

                // Six days on from the start gives seven dates, because GetRangeView includes both
                // ends.
                DateTime ToDate = FromDate.AddDays(6);

                DateGroup = GetRangeView(FromDate, ToDate, count);

                return DateGroup;
            }
            catch
            {
                ExceptionLogger.AppendToLog("Problem in getting week view");
                return null;
            }
        }


        /// <summary>
        /// Covers the whole calendar month that contains Date, from the 1st to the last day, both
        /// at midnight.
        /// </summary>
        public DateEventsObject GetMonthView(DateTime Date, int count)
        {
            try
            {
                DateEventsObject DateGroup = new DateEventsObject();

                DateTime DateFrom = new DateTime(Date.Year, Date.Month, 1);

                // The last day is the month's day count, e.g. 29 for February 2024 and 28 for
                // February 2023.
                DateTime DateTo = new DateTime(Date.Year, Date.Month, cal.GetDaysInMonth(Date.Year, Date.Month));

                DateGroup = GetRangeView(DateFrom, DateTo, count);

                return DateGroup;
            }
            catch
            {
                ExceptionLogger.AppendToLog("Problem in getting Month View");

                return null;
            }
        }

        /// <summary>
        /// Delegates the conversion to AppInteraction. Errors are logged, and the caller gets null
        /// rather than an empty list.
        /// </summary>
        public List<EventObject> ConvertXMLToEvent(XmlNodeList NodeList)
        {
            try
            {
                List<EventObject> evtList = objAppInteraction.ConvertXMLtoEventObject(NodeList);

                return evtList;

            }
            catch
            {
                ExceptionLogger.AppendToLog("Problem in converting XML to event");

                return null;
            }
        }

        /// <summary>
        /// Returns Collection of Date and Events from a specified start date and end date
        /// </summary>
        public DateEventsObject GetRangeView(DateTime DateFrom, DateTime DateTo, int count)
        {
            // Filled with CalDates, the list of days in the range, and Events, the events
            // AppInteraction returns for it.
            DateEventsObject DateGroup = new DateEventsObject();
            try
            {
                // A DateFrom equal to the current culture calendar's earliest supported date is
                // treated as "no date", and the result is null.
                if (DateFrom != CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                {
                    List<DateTime> Date = new List<DateTime>();

                    List<EventObject> vEvents = new List<EventObject>();

                    if (DateTo != CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                    {
                        TimeSpan DateDiff = DateTo.Subtract(DateFrom);

                        // TotalDays is rounded to the nearest whole day, not truncated. For
                        // example, 1 Jan 10:00 to 2 Jan 09:00 is about 0.96 days, which rounds to
                        // 1 and gives two dates. A DateTo before DateFrom gives a negative count
                        // and an empty date list, but events are still fetched.
                        int TotalDays = Convert.ToInt32(DateDiff.TotalDays);

                        DateTime temp = DateFrom;

                        // The loop includes both ends, and each date keeps DateFrom's time of day,
                        // not midnight.
                        for (int i = 0; i <= TotalDays; i++)
                        {
                            DateTime dt = temp.AddDays(i);

                            Date.Add(dt);
                        }

                        // Fetches the events with no ordering and no repeat, status, recurring or
                        // all-day filter. count goes through unchanged as the limit on how many
                        // are asked for.
                        vEvents = objAppInteraction.GetEvents(DateFrom, DateTo, EventClass.OrderBy.None, count, EventClass.RepeatFilter.None, EventClass.StatusFilter.None, EventClass.RecurringFilter.None, EventClass.AllDayFilter.None, string.Empty);

                        DateGroup.Events = vEvents;
                        DateGroup.CalDates = Date;
                    }
                    else
                    {
                        // When DateTo is the "no date" marker, the view holds only DateFrom, and
                        // the same marker is passed on to GetEvents as the end of the range.
                        Date.Add(DateFrom);

                        vEvents = objAppInteraction.GetEvents(DateFrom, CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime, EventClass.OrderBy.None, count, EventClass.RepeatFilter.None, EventClass.StatusFilter.None, EventClass.RecurringFilter.None, EventClass.AllDayFilter.None, string.Empty);

                        DateGroup.Events = vEvents;
                        DateGroup.CalDates = Date;
                    }
                    DateGroup.Events = vEvents;

                    return DateGroup;
                }
                else
                {
                    // A null return means DateFrom was the "no date" marker. Exceptions also give
                    // null, after logging.
                    return null;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns full list of events and its instances for medium view
        /// </summary>
        public List<EventObject> GetEventforMediumView(DateTime StartDate, int Count)
        {
            // Delegates to AppInteraction.FetchEvents with the start date and count. Errors are
            // logged and give null.
            try
            {
                List<EventObject> vEvents = objAppInteraction.FetchEvents(StartDate, Count);

                return vEvents;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns collection of repeating events and its recurring instances between the seleted dates 
        /// </summary>
        public List<EventObject> GetRangeViewRepeatingEvents(DateTime DateFrom, DateTime DateTo, int count)
        {
            // Collects every generated occurrence. It is returned even after an exception, so a
            // failure partway through gives the occurrences built so far.
            List<EventObject> list = new List<EventObject>();

            try
            {
                // Reads the events file directly instead of going through AppInteraction, so only
                // events stored in that file are expanded.
                XmlDocument xDoc = objCommonDataFunctions.LoadXMLFile(CommonDataFunctions.EventsFile);

                // Keeps Event elements whose Repeat child has text other than NONE. Under XPath
                // rules an Event with no Repeat child fails the test and is skipped, and the match
                // is case-sensitive.
                XmlNodeList recurringNodeList = xDoc.SelectNodes("/DataRoot/Event[Repeat != 'NONE']");

                for (int i = 0; i < recurringNodeList.Count; i++)
                {
                    XmlElement eventElement = recurringNodeList.Item(i) as XmlElement;

                    string id = eventElement.GetAttribute("Id").ToString();

                    EventObject obj = new EventObject();

                    // The element only provides the Id; all dates, times, colour, title and repeat
                    // settings come from the event that GetEventById returns.
                    obj = objAppInteraction.GetEventById(id);

                    string strRepeat = obj.Repeat.ToString();
                    string strWeekDay = obj.ByWeekDay.ToString();

                    DateTime MaxDate = System.DateTime.Now;
                    DateTime MaxDateEnd = System.DateTime.Now;

                    // Formatting to minutes and parsing back drops seconds and fractions. Doing it
                    // again on each pass of the loop gives the same result each time.
                    DateFrom = Convert.ToDateTime(DateFrom.ToString("yyyy-MM-dd HH:mm"));
                    DateTo = Convert.ToDateTime(DateTo.ToString("yyyy-MM-dd HH:mm"));

                    DateTime vActualDateFrom = Convert.ToDateTime(obj.Date_From.ToString("yyyy-MM-dd HH:mm"));
                    DateTime vActualDateTo = Convert.ToDateTime(obj.Date_To.ToString("yyyy-MM-dd HH:mm"));

                    // Only daily, weekly, monthly and yearly, compared without regard to case,
                    // produce occurrences; any other repeat value adds nothing for that event.
                    switch (strRepeat.ToLower())
                    {
                        case "daily":
                            {
                                Calendar cal = CultureInfo.InvariantCulture.Calendar;

                                DateTime CurrentDate = DateFrom;
                                // Starting MaxDate one day past DateTo means the output loop below
                                // adds nothing unless one of the following branches moves MaxDate
                                // into the range.
                                MaxDate = DateTo.AddDays(1);
                                // Steps forward from the range start to the first day whose
                                // day-of-month matches the day the event starts on.
                                while (cal.GetDayOfMonth(CurrentDate) != cal.GetDayOfMonth(vActualDateFrom))
                                    CurrentDate = CurrentDate.AddDays(1);
                                if (vActualDateFrom.Date == CurrentDate.Date)
                                {
                                    MaxDate = vActualDateFrom;
                                    MaxDateEnd = vActualDateTo;
                                }
                                if (vActualDateFrom.Date < DateFrom.Date)
                                {
                                    MaxDate = DateFrom;
                                    // The length counts calendar days, e.g. 10:00 to 09:00 the
                                    // next day gives 1, so the occurrence ends on the next day.
                                    MaxDateEnd = DateFrom.AddDays(vActualDateTo.Date.Subtract(vActualDateFrom.Date).Days);
                                }
                                // Applies when the event starts after the range start and in the
                                // same month as the range end. MaxDate is only moved here when the
                                // backward walk from DateTo leaves the event's month.
                                if (vActualDateFrom.Date > DateFrom.Date && vActualDateFrom.Month == DateTo.Month)
                                {
                                    CurrentDate = DateTo;
                                    while (cal.GetDayOfMonth(CurrentDate) != 1)
                                    {
                                        CurrentDate = CurrentDate.AddDays(-1);
                                        if (CurrentDate.Month == vActualDateFrom.Month)
                                            break;
                                    }
                                    if (CurrentDate.Date <= DateTo.Date && CurrentDate.Month != vActualDateFrom.Month)
                                    {
                                        MaxDate = CurrentDate;
                                        MaxDateEnd = MaxDate.AddDays(vActualDateTo.Subtract(vActualDateFrom).Days);
                                    }
                                }
                                // Emits one occurrence a day from MaxDate through DateTo. Each end
                                // moves by one day, so every occurrence keeps the original event's
                                // length.
                                while (MaxDate <= DateTo)
                                {
                                    EventObject vEvt = new EventObject();
                                    // Each occurrence takes its date from MaxDate and its clock
                                    // time from the event's start; the end is built the same way
                                    // from MaxDateEnd and the event's end time.
                                    vEvt.Date_From = Convert.ToDateTime(MaxDate.ToString("yyyy-MM-dd") + " " + vActualDateFrom.ToString("H:mm"));
                                    vEvt.Date_From = Convert.ToDateTime(vEvt.Date_From, new CultureInfo("en-US"));
                                    // Time_From and Time_To are written on the fetched event obj.
                                    // Each occurrence carries its own times inside Date_From and
                                    // Date_To.
                                    obj.Time_From = vActualDateFrom.ToString("H:mm");
                                    vEvt.Date_To = Convert.ToDateTime(MaxDateEnd.ToString("yyyy-MM-dd") + " " + vActualDateTo.ToString("HH:mm"));
                                    vEvt.Date_To = Convert.ToDateTime(vEvt.Date_To, new CultureInfo("en-US"));
                                    obj.Time_To = vActualDateTo.ToString("H:mm");
                                    vEvt.EventColor = obj.EventColor;
                                    vEvt.IsAllDay = obj.IsAllDay;
                                    vEvt.Title = obj.Title;
                                    vEvt.Repeat = obj.Repeat;
                                    MaxDate = MaxDate.AddDays(1);
                                    MaxDateEnd = MaxDateEnd.AddDays(1);
                                    list.Add(vEvt);
                                }
                            }
                            break;
                        // Weekly events repeat on the weekday held in obj.ByWeekDay, using the
                        // current culture's calendar.
                        case "weekly":
                            {
                                Calendar cal = CultureInfo.CurrentCulture.Calendar;
                                DateTime CurrentDate = DateFrom;
                                MaxDate = DateTo.AddDays(1);
                                // Compares full date-times. An event that began at or before the
                                // range start is placed on the first ByWeekDay on or after
                                // DateFrom. For example, a Wednesday event with a range from
                                // Monday 1 Jan 2024 lands on 3 Jan, then 10, 17, 24 and 31 Jan if
                                // DateTo is 31 Jan.
                                if (vActualDateFrom <= CurrentDate)
                                {
                                    // WeekDays and DayOfWeek both count from Sunday = 0.
                                    while ((int)cal.GetDayOfWeek(CurrentDate) != (int)obj.ByWeekDay)
                                        CurrentDate = CurrentDate.AddDays(1);
                                    MaxDate = CurrentDate;
                                    MaxDateEnd = CurrentDate.AddDays(vActualDateTo.Date.Subtract(vActualDateFrom.Date).Days);
                                }
                                else
                                {
                                    // An event that begins inside the range or after it gets its
                                    // first occurrence one week after its own start. The original
                                    // start itself is not added to the list.
                                    MaxDate = vActualDateFrom.AddDays(7);
                                    MaxDateEnd = vActualDateTo.AddDays(7);
                                }
                                // Adds one occurrence every 7 days until MaxDate passes DateTo;
                                // MaxDate keeps its time of day in this comparison.
                                while (MaxDate <= DateTo)
                                {
                                    EventObject vEvt = new EventObject();
                                    vEvt.Date_From = Convert.ToDateTime(MaxDate.ToString("yyyy-MM-dd") + " " + vActualDateFrom.ToString("H:mm"));
                                    vEvt.Date_From = Convert.ToDateTime(vEvt.Date_From, new CultureInfo("en-US"));
                                    obj.Time_From = vActualDateFrom.ToString("H:mm");
                                    vEvt.Date_To = Convert.ToDateTime(MaxDateEnd.ToString("yyyy-MM-dd") + " " + vActualDateTo.ToString("HH:mm"));
                                    vEvt.Date_To = Convert.ToDateTime(vEvt.Date_To, new CultureInfo("en-US"));
                                    obj.Time_To = vActualDateTo.ToString("H:mm");
                                    vEvt.EventColor = obj.EventColor;
                                    vEvt.IsAllDay = obj.IsAllDay;
                                    vEvt.Title = obj.Title;
                                    vEvt.Repeat = obj.Repeat;
                                    MaxDate = MaxDate.AddDays(7);
                                    MaxDateEnd = MaxDateEnd.AddDays(7);
                                    list.Add(vEvt);
                                }
                            }
                            break;
                        case "monthly":
                            {
                                Calendar cal = CultureInfo.InvariantCulture.Calendar;
                                DateTime CurrentDate = DateFrom;
                                int DateCount = 0;
                                // An event that starts after the range ends has no occurrences.
                                // continue moves on to the next event in the for loop, not out of
                                // the switch.
                                if (vActualDateFrom.Date > DateTo.Date)
                                    continue;
                                // Moves CurrentDate forward to the first 1st-of-month on or after
                                // the range start.
                                while (cal.GetDayOfMonth(CurrentDate) != 1)
                                    CurrentDate = CurrentDate.AddDays(1);
                                if (vActualDateFrom.Date == CurrentDate.Date)
                                {
                                    MaxDate = vActualDateFrom;
                                    MaxDateEnd = vActualDateTo;
                                }
                                if (vActualDateFrom.Date < DateFrom.Date)
                                {
                                    // DateCount is the number of days in the range whose
                                    // day-of-month equals the event's start day. Here the event
                                    // began before the range start, so counting starts there.
                                    CurrentDate = DateFrom;
                                    while (CurrentDate.Date <= DateTo.Date)
                                    {
                                        if (cal.GetDayOfMonth(CurrentDate) == obj.Date_From.Day)
                                            DateCount++;
                                        CurrentDate = CurrentDate.AddDays(1);
                                    }
                                    CurrentDate = DateFrom;
                                    while (cal.GetDayOfMonth(CurrentDate) != obj.Date_From.Day)
                                        CurrentDate = CurrentDate.AddDays(1);
                                    MaxDate = CurrentDate;
                                    MaxDateEnd = CurrentDate.AddDays(vActualDateTo.Date.Subtract(vActualDateFrom.Date).Days);
                                }
                                if (vActualDateFrom.Date >= DateFrom.Date)
                                {
                                    // An event that starts inside the range is repeated on the
                                    // matching days after its own start.
                                    CurrentDate = vActualDateFrom.Date.AddDays(1);
                                    while (CurrentDate.Date <= DateTo.Date)
                                    {
                                        if (cal.GetDayOfMonth(CurrentDate) == obj.Date_From.Day)
                                            DateCount++;
                                        CurrentDate = CurrentDate.AddDays(1);
                                    }
                                    for (CurrentDate = vActualDateFrom.Date.AddDays(1); cal.GetDayOfMonth(CurrentDate) != obj.Date_From.Day; CurrentDate = CurrentDate.AddDays(1)) ;
                                    MaxDate = CurrentDate;
                                    MaxDateEnd = MaxDate.AddDays(vActualDateTo.Date.Subtract(vActualDateFrom.Date).Days);
                                }
                                // Emits exactly DateCount occurrences, one for each counted
                                // matching day. For example, an event on the 31st with a range
                                // from 1 Jan to 31 Mar matches only 31 Jan and 31 Mar, so
                                // DateCount is 2 and February is skipped.
                                for (int TMP = 0; TMP < DateCount; TMP++)
                                {
                                    EventObject vEvt = new EventObject();
                                    vEvt.Date_From = Convert.ToDateTime(MaxDate.ToString("yyyy-MM-dd") + " " + vActualDateFrom.ToString("H:mm"));
                                    vEvt.Date_From = Convert.ToDateTime(vEvt.Date_From, new CultureInfo("en-US"));
                                    obj.Time_From = vActualDateFrom.ToString("H:mm");
                                    vEvt.Date_To = Convert.ToDateTime(MaxDateEnd.ToString("yyyy-MM-dd") + " " + vActualDateTo.ToString("HH:mm"));
                                    vEvt.Date_To = Convert.ToDateTime(vEvt.Date_To, new CultureInfo("en-US"));
                                    obj.Time_To = vActualDateTo.ToString("H:mm");
                                    vEvt.EventColor = obj.EventColor;
                                    vEvt.IsAllDay = obj.IsAllDay;
                                    vEvt.Title = obj.Title;
                                    vEvt.Repeat = obj.Repeat;
                                    // After each occurrence, MaxDate moves to the next matching
                                    // day after it.
                                    for (CurrentDate = MaxDate.Date.AddDays(1); cal.GetDayOfMonth(CurrentDate) != obj.Date_From.Day; CurrentDate = CurrentDate.AddDays(1)) ;
                                    MaxDate = CurrentDate;
                                    MaxDateEnd = CurrentDate.AddDays(vActualDateTo.Date.Subtract(vActualDateFrom.Date).Days);
                                    list.Add(vEvt);
                                }
                            }
                            break;
                        // Yearly events give at most one occurrence per call. A range that begins
                        // before the 1st of the event's month does match: an event on 10 Mar 2020
                        // with a range from 1 Mar 2024 to 31 Mar 2024 gives 10 Mar 2024.
                        case "yearly":
                            {
                                Calendar cal = CultureInfo.InvariantCulture.Calendar;
                                DateTime CurrentDate = DateFrom;
                                // Finds the first 1st-of-month on or after DateFrom; the month
                                // test below is made on that month.
                                while (cal.GetDayOfMonth(CurrentDate) != 1)
                                    CurrentDate = CurrentDate.AddDays(1);
                                // The event's month must match that first 1st-of-month, its start
                                // year must not be later, and the event's month must not be later
                                // than DateTo's month.
                                if (CurrentDate.Year >= vActualDateFrom.Year && CurrentDate.Month == vActualDateFrom.Month && vActualDateFrom.Month >= CurrentDate.Month && vActualDateFrom.Month <= DateTo.Month)
                                {
                                    CurrentDate = DateFrom;
                                    // In a matching range the one occurrence falls on the first
                                    // day from the range start in the event's month whose
                                    // day-of-month is the event's start day, if not past the end.
                                    while (cal.GetDayOfMonth(CurrentDate) != obj.Date_From.Day || CurrentDate.Month != vActualDateFrom.Month)
                                        CurrentDate = CurrentDate.AddDays(1);
                                    MaxDate = CurrentDate;
                                    MaxDateEnd = CurrentDate.AddDays(vActualDateTo.Date.Subtract(vActualDateFrom.Date).Days);
                                    // The occurrence is added only if the matching day falls on or
                                    // before the range end.
                                    if (CurrentDate.Date <= DateTo.Date)
                                    {
                                        EventObject vEvt = new EventObject();
                                        vEvt.Date_From = Convert.ToDateTime(MaxDate.ToString("yyyy-MM-dd") + " " + vActualDateFrom.ToString("H:mm"));
                                        vEvt.Date_From = Convert.ToDateTime(vEvt.Date_From, new CultureInfo("en-US"));
                                        obj.Time_From = vActualDateFrom.ToString("H:mm");
                                        vEvt.Date_To = Convert.ToDateTime(MaxDateEnd.ToString("yyyy-MM-dd") + " " + vActualDateTo.ToString("HH:mm"));
                                        vEvt.Date_To = Convert.ToDateTime(vEvt.Date_To, new CultureInfo("en-US"));
                                        obj.Time_To = vActualDateTo.ToString("H:mm");
                                        vEvt.EventColor = obj.EventColor;
                                        vEvt.IsAllDay = obj.IsAllDay;
                                        vEvt.Title = obj.Title;
                                        vEvt.Repeat = obj.Repeat;
                                        list.Add(vEvt);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and execution continues to return the occurrences
                // collected so far.
                ExceptionLogger.AppendToLog(ex);
            }
            return list;
        }

        /// <summary>
        /// Returns Collection of Date and Events from a specified start date and end date as XML
        /// </summary>
        public XmlDocument GetRangeViewXmlDocument(DateTime DateFrom, DateTime DateTo, int count)
        {
            // Returns the XML form of the range's events from AppInteraction.GetEventsXML, with no
            // ordering and no filters. Unlike GetRangeView, a DateFrom equal to the "no date"
            // marker is not rejected here. Errors are logged and give null.
            try
            {
                XmlDocument outDoc = null;
                if (DateTo != CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                {
                    outDoc = objAppInteraction.GetEventsXML(DateFrom, DateTo, EventClass.OrderBy.None, count, EventClass.RepeatFilter.None, EventClass.StatusFilter.None, EventClass.RecurringFilter.None, EventClass.AllDayFilter.None, string.Empty);
                }
                else
                {
                    outDoc = objAppInteraction.GetEventsXML(DateFrom, CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime, EventClass.OrderBy.None, count, EventClass.RepeatFilter.None, EventClass.StatusFilter.None, EventClass.RecurringFilter.None, EventClass.AllDayFilter.None, string.Empty);
                }
                return outDoc;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }

        }

        /// <summary>
        /// Returns the event reminders from a specified start date and end date as XML
        /// </summary>
        public XmlDocument GetReminderXmlDocument(DateTime DateFrom, DateTime DateTo, int count)
        {
            // Returns the reminders for the range from AppInteraction.GetEventReminderXML; count
            // is accepted but not passed on. Errors are logged and give null.
            try
            {
                XmlDocument outDoc = null;

                if (DateTo != CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                {
                    outDoc = objAppInteraction.GetEventReminderXML(DateFrom, DateTo);
                }
                else
                {
                    outDoc = objAppInteraction.GetEventReminderXML(DateFrom, CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime);
                }

                return outDoc;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        public List<DateEventsObject> GetYearView(string strDate)
        {
            return null;
        }

        /// <summary>
        /// Events of each date from DateFrom to DateTo, one EventPerDates a date, read through the
        /// events cache. Null when the cache can't be read.
        /// </summary>
        public List<EventPerDates> GetEventsCurrentDayView(DateTime DateFrom, DateTime DateTo, BelreRio.CommonControl.EventsCache.CalendarView View)
        {
            try
            {
                // The cache decides how the range is read according to View.
                return BelreRio.CommonControl.EventsCache.Instance.GetEvents(DateFrom, DateTo, View);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Events of each date from DateFrom to DateTo for the interactive layout's events list, one
        /// EventPerDates a date, read through the events cache as the month view beside it reads
        /// them. Null when the cache can't be read.
        /// </summary>
        public List<EventPerDates> GetEventsInteractiveMonthView(DateTime DateFrom, DateTime DateTo)
        {
            return GetEventsCurrentDayView(DateFrom, DateTo, BelreRio.CommonControl.EventsCache.CalendarView.MonthView);
        }
    }
}
