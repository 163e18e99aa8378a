using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BelreRio.DAL.Common;
using EvlaRix.Objects;
using LorvoVan.BLL;
using LorvoVan.Common;

namespace BelreRio.CommonControl
{
    /// <summary>
    /// Per-date cache of the events the calendar views draw. Each date holds what
    /// CalendarDesign.GetRangeView gives for that date alone: the events on it, the days of
    /// longer events that cover it and the occurrences of repeating events. A background thread
    /// fills the dates around the navigation date at start and after each sync; other dates are
    /// read when first asked for. When the events file has been written since, the cached dates
    /// are dropped and read again. Callers copy the events before changing them.
    /// </summary>
    public class EventsCache
    {
        /// <summary>
        /// The view that asks for events.
        /// </summary>
        public enum CalendarView { DayView, WeekView, MonthView }

        private static readonly EventsCache _instance = new EventsCache();
        private static volatile bool _isCacheRunning = false;
        /// <summary>
        /// Dates filled by the background build, before and after the navigation date.
        /// </summary>
        private const int DaysBefore = 7;
        private const int DaysAfter = 35;
        private readonly object _lock = new object();
        private Dictionary<DateTime, EventPerDates> _eventsPerDate = new Dictionary<DateTime, EventPerDates>();
        private DateTime _eventsFileTime;

        private EventsCache()
        {
        }

        public static EventsCache Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// True while the background build runs.
        /// </summary>
        public static bool IsCacheRunning
        {
            get { return _isCacheRunning; }
        }

        /// <summary>
        /// Drops the cached dates and fills them again on a background thread. IsCacheRunning is
        /// set before the thread starts, so a caller that waits on it right after never misses
        /// the build.
        /// </summary>
        public void InitializeEventsCache()
        {
            try
            {
                _isCacheRunning = true;
                Thread thBuild = new Thread(new ThreadStart(BuildCache));
                thBuild.IsBackground = true;
                thBuild.Start();
            }
            catch (Exception ex)
            {
                _isCacheRunning = false;
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// One EventPerDates a date from DateFrom to DateTo, both included.
        /// </summary>
        public List<EventPerDates> GetEvents(DateTime DateFrom, DateTime DateTo, CalendarView View)
        {
            List<EventPerDates> lstEventPerDates = new List<EventPerDates>();
            for (DateTime date = DateFrom.Date; date <= DateTo.Date; date = date.AddDays(1))
            {
                lstEventPerDates.Add(GetEventsOfDate(date));
            }
            return lstEventPerDates;
        }

        private void BuildCache()
        {
            try
            {
                lock (_lock)
                {
                    _eventsPerDate.Clear();
                    _eventsFileTime = GetEventsFileTime();
                }
                DateTime dateStart = BelreRio.CommonControls.Common.CurrentNavDate.Date.AddDays(-DaysBefore);
                for (int i = 0; i <= DaysBefore + DaysAfter; i++)
                {
                    GetEventsOfDate(dateStart.AddDays(i));
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            finally
            {
                _isCacheRunning = false;
            }
        }

        private EventPerDates GetEventsOfDate(DateTime date)
        {
            lock (_lock)
            {
                DateTime dateFileTime = GetEventsFileTime();
                if (dateFileTime != _eventsFileTime)
                {
                    _eventsPerDate.Clear();
                    _eventsFileTime = dateFileTime;
                }
                EventPerDates objEventPerDates;
                if (!_eventsPerDate.TryGetValue(date, out objEventPerDates))
                {
                    objEventPerDates = new EventPerDates();
                    objEventPerDates.EventDate = date;
                    DateEventsObject objDateEvents = new CalendarDesign().GetRangeView(date, date, -1);
                    // A failed read is handed on empty but not kept, so it is tried again.
                    if (objDateEvents != null && objDateEvents.Events != null)
                    {
                        objEventPerDates.lstEvents = objDateEvents.Events;
                        _eventsPerDate[date] = objEventPerDates;
                    }
                }
                return objEventPerDates;
            }
        }

        private static DateTime GetEventsFileTime()
        {
            try
            {
                return File.GetLastWriteTimeUtc(CommonDataFunctions.EventsFile);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                return DateTime.MinValue;
            }
        }
    }
}
