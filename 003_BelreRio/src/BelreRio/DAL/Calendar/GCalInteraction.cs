/*
 * Synchronizes the application's events with a Google Calendar through the GData client. It signs
 * in and loads the owned-calendar feed, finds or creates a calendar titled with the application
 * name, and then moves events in both directions. FetchGoogleEvents sorts changed Google entries
 * into new, updated and deleted event lists. FetchApplicationEvents turns pending local changes
 * into insert, update and delete batch feeds, and on a first run it skips events already in the
 * new-events list. Authenticate must run before DoesCalendarExist or GetCalendarUri, because the
 * owned-calendar feed is loaded only there. The calendar id those methods store is used to build
 * the feed address for the query and insert methods, while InsertEvents and UpdateEvents clear
 * each event's sync flag once Google accepts it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Google.GData.Calendar;
using Google.GData.Client;
using Google.GData.Extensions;

using BelreRio.Objects;
using BelreRio.DAL.Common;
using BelreRio.CommonControls;
using System.Windows;
using System.Globalization; 

namespace BelreRio.DAL.Calendar
{
    public class GCalInteraction
    {
        /// <summary>
        /// Owned-calendar feed loaded by Authenticate. DoesCalendarExist walks its entries, so it
        /// stays null until a sign-in succeeds.
        /// </summary>
        CalendarFeed feedOwnedCalendars;

        /// <summary>
        /// Batch feeds built by FetchApplicationEvents for inserts, updates and deletes. When a
        /// later run has nothing for one of them, its existing entries are cleared rather than the
        /// field being set to null, so Entries.Count tells whether there is work.
        /// </summary>
        public AtomFeed atomInsertedEntries;
        public AtomFeed atomUpdatedEntries;
        public AtomFeed atomDeletedEntries;

        /// <summary>
        /// Set by FetchGoogleEvents to the Updated time of the queried Google feed. It keeps
        /// DateTime's default value until such a query succeeds.
        /// </summary>
        public DateTime LastSyncDate = new DateTime();
        /// <summary>
        /// When true, DoesCalendarExist deletes the application calendar it finds and resets this
        /// flag to false, so the calendar is recreated once for each change.
        /// </summary>
        public bool HasAccountSettingsChanged = false;

        string strCalId = string.Empty;
        string strCalUri = string.Empty;


        /// <summary>
        /// Shared singleton helpers: conversion between EventObject and GData entries, the
        /// authenticated calendar service with its file helpers, and access to the application's
        /// own event store.
        /// </summary>
        FormatConversion objFormatConversion = FormatConversion.Instance;
        CommonDataFunctions objCommonDataFunction = CommonDataFunctions.Instance;
        AppInteraction objAppInteraction = AppInteraction.Instance;

        /// <summary>
        /// Filled by FetchGoogleEvents, and each call replaces the lists with new conversion
        /// results. On a first run FetchApplicationEvents reads the new-events list so that events
        /// just read from Google are not sent back.
        /// </summary>
        public List<EventObject> lstNewEvents = new List<EventObject>();
        public List<EventObject> lstUpdatedEvents = new List<EventObject>();
        public List<EventObject> lstDeletedEvents = new List<EventObject>();

        public GCalInteraction()
        {
        }
         
        #region Public Method(s)

        /// <summary>
        ///  To authenticate the valid user with google username and password.
        /// </summary>
        /// <param name="Username">Google Username</param>
        /// <param name="Password">Google Password</param>
        /// <returns>True or False</returns>
        public bool Authenticate(string Username, string Password)
        {
            try
            {
                // Credentials are set on the shared service, so every later query and insert in
                // this class runs as this user.
                this.objCommonDataFunction.calservToken.setUserCredentials(Username, Password);

                CalendarQuery query = new CalendarQuery();

                query.Uri = new Uri(CommonDataFunctions.strGCalGetCalFeedUri);

                // Success is judged only by this query not throwing. The resulting feed is kept
                // for DoesCalendarExist.
                feedOwnedCalendars = objCommonDataFunction.calservToken.Query(query);

                return true;

            }
            catch (Exception ex)
            {
                // Any failure, such as wrong credentials or no connection, is logged and reported
                // as false, and the previously loaded owned-calendar feed is left in place.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        ///  Create a Calendar named after the application.
        ///  
        /// Calendar contains:
        ///     - Summary
        ///     - TimeZone
        ///     - Where
        /// </summary>
        /// <returns></returns>
        public bool CreateCalendar()
        {
            try
            {
                TimeZoneDetails objTimeZoneDetails = new TimeZoneDetails();

                CalendarEntry calendarEntry = new CalendarEntry();
                calendarEntry.Title.Text = CommonDataFunctions.strAppName;
                calendarEntry.Summary.Text = CommonDataFunctions.strAppName;

                /*----------------------------TIMEZONE--------------------------------*/
                System.TimeZoneInfo.ClearCachedData();

                // The zone cache was cleared just above, so TimeZoneInfo.Local reflects the
                // current system setting. The standard name is the first key used to look up the
                // zone name.
                string strStandardName = TimeZoneInfo.Local.StandardName;

                // BaseUtcOffset ignores daylight saving, so this offset key stays the same all
                // year.
                TimeSpan timeSpanStandard = TimeZoneInfo.Local.BaseUtcOffset;
                string strDifferenceNoDayLightSavings = string.Empty;

                // TimeSpan.ToString puts a minus sign on negative spans but no sign on positive or
                // zero ones, so a plus is added here. For example, five and a half hours gives
                // "05:30:00", which becomes "+05:30:00", while minus eight hours stays
                // "-08:00:00".
                if(!timeSpanStandard.ToString().StartsWith("-") && !timeSpanStandard.ToString().StartsWith("+"))
                {
                    strDifferenceNoDayLightSavings = "+" + timeSpanStandard.ToString();
                }
                else
                {
                    strDifferenceNoDayLightSavings = timeSpanStandard.ToString();
                }

                // Colons are removed so the key takes a compact form: "+05:30:00" becomes
                // "+053000" and "-08:00:00" becomes "-080000".
                strDifferenceNoDayLightSavings = strDifferenceNoDayLightSavings.Replace(":", null);

                string strTimeZone = string.Empty;

                // The zone name is looked up by standard name first. The offset key is tried only
                // when that lookup gives null or empty, since several zones can share one offset.
                strTimeZone = objCommonDataFunction.LoadTimeZoneName(System.TimeZoneInfo.Local.StandardName, CommonDataFunctions.TimeZoneType.Local);
                
                if(string.IsNullOrEmpty(strTimeZone))
                {
                    strTimeZone = objCommonDataFunction.LoadTimeZoneName(strDifferenceNoDayLightSavings, CommonDataFunctions.TimeZoneType.LocalOffset);
                }
                
                if (!string.IsNullOrEmpty(strTimeZone))
                {
                    calendarEntry.TimeZone = strTimeZone;

                    /*----------------------------WHERE--------------------------------*/
                    string strWhere = strTimeZone.Contains("/")?strTimeZone.Substring(strTimeZone.IndexOf("/") + 1):strTimeZone;

                    calendarEntry.Location = new Where("", "", strWhere);
                }
                else
                {
                    // When neither lookup finds a name, a fixed zone and a fixed location are
                    // used, so the calendar is still created with both set.
                    calendarEntry.TimeZone = "America/Los_Angeles";

                   
                    calendarEntry.Location = new Where("", "", "Oakland");
                }
                
                // The new calendar is made visible and selected, with a fixed colour.
                calendarEntry.Hidden = false;
                calendarEntry.Color = "#2952A3";

                calendarEntry.Selected = true;

                Uri postUri = new Uri(CommonDataFunctions.strGCalGetCalFeedUri);

                // Insert posts to the owned-calendar feed. The cast yields null if the service
                // returns another entry type, and in that case no id is stored.
                CalendarEntry createdCalendar = this.objCommonDataFunction.calservToken.Insert(postUri, calendarEntry) as CalendarEntry;

                if (createdCalendar != null)
                {
                    // The calendar id is the last path segment of the entry's Id URI, and the full
                    // URI is kept as well. The event feed addresses built elsewhere in this class
                    // use this id.
                    CommonDataFunctions.strAppCalId = createdCalendar.Id.AbsoluteUri.ToString().Substring((createdCalendar.Id.AbsoluteUri.ToString().LastIndexOf('/') + 1));

                    CommonDataFunctions.strAppCalUri = createdCalendar.Id.AbsoluteUri.ToString();
                }

                // Records the creation time under the Google provider in the calendars file and
                // marks the next sync as the first one. Both steps run whether or not an id was
                // stored above.
                UpdateGoogleLastUpdatedDate(DateTime.Now, "Google");

                CommonControls.Common.isFirstSync = true;
            }
            catch (Exception exc)
            {
                // Only the message is logged here. Any failure makes the method return false.
                LorvoVan.Common.ExceptionLogger.AppendToLog(exc.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether the application's Calendar exists or not.
        /// </summary>
        /// <returns>True or False</returns>
        public bool DoesCalendarExist()
        {
            try
            {
                // The first owned calendar whose title equals the application name (compared
                // case-sensitively) is taken as the application's calendar. Its id and Uri are
                // stored even when it is about to be deleted.
                foreach (CalendarEntry calendarEntry in this.feedOwnedCalendars.Entries)
                {
                    if (calendarEntry.Title.Text == CommonDataFunctions.strAppName)
                    {
                        CommonDataFunctions.strAppCalId = calendarEntry.Id.AbsoluteUri.ToString().Substring((calendarEntry.Id.AbsoluteUri.ToString().LastIndexOf('/') + 1));

                        CommonDataFunctions.strAppCalUri = calendarEntry.Id.AbsoluteUri.ToString();

                        // After an account settings change, the old calendar is deleted on Google
                        // and false is returned, so GetCalendarUri goes on to create a fresh one.
                        if (HasAccountSettingsChanged)
                        {
                            this.objCommonDataFunction.calservToken.Delete(new Uri(calendarEntry.Id.AbsoluteUri));
                           
                            HasAccountSettingsChanged = false;

                            return false;
                        }
                        else
                        {
                            return true;
                        }

                    }
                }
            }
            catch (Exception exc)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(exc);
                // Errors are logged and then rethrown wrapped, so a caller such as GetCalendarUri
                // sees the failure rather than a false result.
                throw new Exception("@ DoesCalendarExist()", exc.InnerException);
            }
            // An empty feed, or a feed with no title match, returns false.
            return false;
        }

        /// <summary>
        /// Get the Calendar Uri values of the application's Calendar, creating the Calendar when it is missing.
        /// </summary>
        public void GetCalendarUri(object Calendar)
        {
            // An existing calendar leaves the stored id and Uri in place. Otherwise a new calendar
            // is created, and CreateCalendar stores its id and Uri.
            if (DoesCalendarExist())
                return;

            CreateCalendar();
        }

        /// <summary>
        /// Gets the list of Filtered Events created or modified on a particular date.
        /// </summary>
        /// <returns>List of events obtained</returns>
        public List<EventObject> GetDaysFilteredEvents(DateTime dateTimePublishedOn, DateTime dateTimeUpdatedOn)
        {
            try
            {
                // A published date of DateTime.MinValue means no filter was given, and the result
                // is null.
                if (dateTimePublishedOn.CompareTo(DateTime.MinValue) != 0)
                {
                    bool blnPublishedOn = false;
                    bool blnUpdatedOn = false;
                    List<EventObject> lstFilterPublished;
                    
                        lstFilterPublished = new List<EventObject>();
                        if (lstFilterPublished.Count > 0)
                        {
                            List<EventObject> lstFilterResultPublished = new List<EventObject>();

                            // Keeps events whose Published value equals the given one exactly.
                            // CompareTo compares ticks, so an event from the same day at another
                            // time is not kept.
                            foreach (EventObject objEvent in lstFilterPublished)
                            {
                                DateTime dt = objEvent.Published;

                                if (dt.CompareTo(dateTimePublishedOn) == 0)
                                {
                                    lstFilterResultPublished.Add(objEvent);

                                    blnPublishedOn = true;
                                }
                            }

                            if (blnPublishedOn)
                            {
                                // With no Updated filter (MinValue), the published matches are
                                // returned. Otherwise they are narrowed to events whose Updated
                                // value also matches exactly.
                                if (dateTimeUpdatedOn.CompareTo(DateTime.MinValue) != 0)
                                {
                                    List<EventObject> lstFilterUpdated = new List<EventObject>();

                                    foreach (EventObject objEvent in lstFilterResultPublished)
                                    {
                                        if (objEvent.Updated.CompareTo(dateTimeUpdatedOn) == 0)
                                        {
                                            lstFilterUpdated.Add(objEvent);
                                            blnUpdatedOn = true;
                                        }
                                    }

                                    // When either stage finds no match, the result is null rather
                                    // than an empty list, so callers must test for null.
                                    if (blnUpdatedOn)
                                    {
                                        return lstFilterUpdated;
                                    }

                                    return null;
                                }
                                else
                                {
                                    return lstFilterResultPublished;
                                }
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                            return null;
                }
                else
                    return null;
            }
            catch
            {
                // Any exception also gives null.
                return null;
            }
        }

        /// <summary>
        /// Gets the list of Filtered Events created or modified on a range.
        /// </summary>
        /// <param name="datetimeDateFrom">Start Date</param>
        /// <param name="datetimeDateTill">End Date</param>
        /// <param name="StatusFilter">Filter to decide whether new or modified events are required</param>
        /// <returns></returns>
        public List<EventObject> GetCalFilteredEventsOnRange(DateTime datetimeDateFrom, DateTime datetimeDateTill, BelreRio.Classes.EventClass.StatusFilter StatusFilter)
        {
            try
            {
                // A start date of MinValue means no range and gives null. An end date of MinValue
                // is replaced by the current time, so the range then runs up to now.
                if (datetimeDateFrom.CompareTo(DateTime.MinValue) != 0)
                {
                    List<EventObject> lstEvents = new List<EventObject>();
                    List<EventObject> lstFilter = null;

                    if (datetimeDateTill.CompareTo(DateTime.MinValue) == 0)
                        datetimeDateTill = DateTime.Now;

                    if (lstEvents.Count > 0)
                    {
                        lstFilter = new List<EventObject>();
                        foreach (EventObject ev in lstEvents)
                        {
                            // The filter enum is matched by its name. NewEvents tests Published,
                            // UpdatedEvents tests Updated, and NewUpdated keeps an event when
                            // either falls in range; bounds are inclusive at both ends and any
                            // other value keeps nothing. Example: for a range from 09:00 to 17:00,
                            // an event published at 08:00 and updated at 12:00 is kept by
                            // UpdatedEvents and NewUpdated but not by NewEvents.
                            switch (StatusFilter.ToString())
                            {
                                case "NewEvents":
                                    {
                                        if (ev.Published >= datetimeDateFrom && ev.Published <= datetimeDateTill)
                                        {
                                            lstFilter.Add(ev);
                                        }
                                        break;
                                    }
                                case "UpdatedEvents":
                                    {
                                        if (ev.Updated >= datetimeDateFrom && ev.Updated <= datetimeDateTill)
                                        {
                                            lstFilter.Add(ev);
                                        }
                                        break;
                                    }
                                case "NewUpdated":
                                    {
                                        if ((ev.Published >= datetimeDateFrom && ev.Published <= datetimeDateTill) || (ev.Updated >= datetimeDateFrom && ev.Updated <= datetimeDateTill))
                                        {
                                            lstFilter.Add(ev);
                                        }
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                        // An empty source list yields null, while a non-empty one yields a list
                        // that may itself be empty.
                        return lstFilter;
                    }
                    return null;
                }
                else
                    return null;
            }
            catch
            {
                return null;
            }
        }

        private EventObject GetEventByAppEventID(string strAppEventId)
        {
            try
            {
                return new EventObject();
            }
            catch
            {
                return null;
            }
        }

        public EventObject GetEvent(EventObject objEvent)
        {
            try
            {
                bool blnEventFound = false;
                EventObject objResultEvent = new EventObject();
                List<EventObject> lstEvents = new List<EventObject>();

                // The candidates are the events whose Published and Updated values equal those of
                // the given event, as found by GetDaysFilteredEvents.
                lstEvents = GetDaysFilteredEvents(objEvent.Published, objEvent.Updated);

                if (lstEvents.Count > 0)
                {
                    foreach (EventObject ev in lstEvents)
                    {
                        // The first candidate with the same Id is returned. No match, or any
                        // exception, gives null.
                        if (ev.Id.CompareTo(objEvent.Id) == 0)
                        {
                            blnEventFound = true;

                            objResultEvent = ev;
                            break;
                        }
                    }

                    if (blnEventFound)
                    {
                        return objResultEvent;
                    }
                    return null;
                }
                else
                    return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns an Event Feed containing List of Events available between two dates.
        /// </summary>
        /// <param name="DateFrom">Start Date</param>
        /// <param name="DateTo">End Date</param>
        /// <returns>EventFeed contianing list of events.</returns>
        public EventFeed GetGoogleDeletedEvents(DateTime DateFrom, DateTime DateTo)
        {
            try
            {
                string strFrom = string.Empty;

                string strTo = string.Empty;

                // The query targets the calendar's private full event feed, using the calendar id
                // stored by DoesCalendarExist or CreateCalendar.
                string strUri = "http://www.google.com/calendar/feeds/" + CommonDataFunctions.strAppCalId + "/private/full";
                
                EventQuery query = new EventQuery();

                EventFeed feed;

                // The four branches cover each pairing of set and unset (MinValue) bounds. Only
                // the date part of each bound is sent, as updated-min and updated-max.
                if (DateFrom.CompareTo(DateTime.MinValue) != 0 && DateTo.CompareTo(DateTime.MinValue) == 0)
                {
                    strUri = strUri + "?updated-min=" + DateFrom.ToString("yyyy-MM-dd");
                    query.Uri = new Uri(strUri);
                    feed = objCommonDataFunction.calservToken.Query(query);
                }
                else if (DateFrom.CompareTo(DateTime.MinValue) == 0 && DateTo.CompareTo(DateTime.MinValue) != 0)
                {
                    strUri = strUri + "?updated-max=" + DateTo.ToString("yyyy-MM-dd");
                    query.Uri = new Uri(strUri);
                    feed = objCommonDataFunction.calservToken.Query(query);
                }
                else if (DateFrom.CompareTo(DateTime.MinValue) == 0 && DateTo.CompareTo(DateTime.MinValue) == 0)
                {
                    // With neither bound given, the window covers the last 14 days up to today.
                    strUri = strUri + "?updated-min=" + DateTime.Now.AddDays(-14).ToString("yyyy-MM-dd") +"&updated-max="+DateTime.Now.ToString("yyyy-MM-dd");
                    query.Uri = new Uri(strUri);
                    feed = objCommonDataFunction.calservToken.Query(query);
                }
                else if (DateFrom.CompareTo(DateTime.MinValue) != 0 && DateTo.CompareTo(DateTime.MinValue) != 0)
                {
                    strUri = strUri + "?updated-min=" + DateFrom.ToString("yyyy-MM-dd") + "&updated-max=" + DateTo.ToString("yyyy-MM-dd");
                    query.Uri = new Uri(strUri);
                    feed = objCommonDataFunction.calservToken.Query(query);
                }
                else
                {
                    return null;
                }

                
                // Entries that are not deleted are removed in place. After each removal both the
                // count and the index step back, so the entry that shifted into this slot is
                // checked next. Example with entries A (deleted), B and C (deleted): at y=1 B is
                // removed, i becomes 2 and y returns to 1, so C is checked at index 1 and kept.
                for (int i = feed.Entries.Count, y = 0; y < i; y++)
                {
                    var entry = feed.Entries[y] as EventEntry;

                    // An entry counts as deleted when its status value equals the deleted-status
                    // constant in CommonDataFunctions.
                    if (entry.Status.Value != CommonDataFunctions.strDeletedEventStatus)
                    {
                        feed.Entries.Remove(entry);
                        i--;
                        y--;
                    }
                }
                return feed;

            }
            catch(Exception e)
            {
                // A failed query is logged and gives null.
                LorvoVan.Common.ExceptionLogger.AppendToLog(e);
                return null;
            }
        }

        /// <summary>
        /// Updates the Google account with the events in application XML
        /// </summary>
        public void FetchApplicationEvents(DateTime DateFrom, DateTime DateTo)
        {
            List<EventObject> lstEventTemp = new List<EventObject>();
            List<EventObject> lstNewEventTemp = new List<EventObject>();
            List<EventObject> lstUpdatedEventTemp = new List<EventObject>();
            List<EventEntry> lstEntries = new List<EventEntry>();
            List<EventEntry> lstUpdatedEntries = new List<EventEntry>();
            List<EventEntry> lstDeletedEntries = new List<EventEntry>();
            // Holds the URIs of deleted events that could not be fetched from Google. They are
            // removed from the deleted-events store below, so they are not tried again.
            List<string> lstFailedDeletes = new List<string>();

            bool IsFirstRun = false;
            
            LorvoVan.Common.ExceptionLogger.AppendToLog("Entered FetchApplicationEvents()");

            try
            {
                // Starts from the Google entries in the application's deleted-events store. This
                // list also receives the old entry of any event whose recurrence was changed to
                // none.
                List<string> DeletedEvents = this.objAppInteraction.GetDeletedEventIDs("Google");

                // When both dates are MinValue, this is a first run: all application events are
                // read, with an empty provider, instead of only those filtered for Google.
                if (DateFrom == DateTime.MinValue && DateTo == DateTime.MinValue)
                {
                    lstEventTemp = this.objAppInteraction.GetAppFilteredEventsOnRange(string.Empty);
                    IsFirstRun = true;
                }
                else
                {
                    lstEventTemp = this.objAppInteraction.GetAppFilteredEventsOnRange("Google");
                }

                LorvoVan.Common.ExceptionLogger.AppendToLog("Fetched list of events");

                if (IsFirstRun)
                {
                    // On a first run every event is a candidate for insertion. However, when
                    // lstNewEvents is not empty, an event that matches one of its entries by Id or
                    // by GoogleId is skipped. Because FetchGoogleEvents fills that list, calling
                    // it first keeps events just read from Google from being posted back.
                    foreach (EventObject objEvent in lstEventTemp)
                    {
                        if (lstNewEvents != null && lstNewEvents.Count > 0)
                        {
                            bool FoundLocalNewEvent = false;
                            for (int k = 0; k < lstNewEvents.Count; k++)
                            {
                                if (lstNewEvents[k].Id == objEvent.Id || lstNewEvents[k].GoogleId == objEvent.GoogleId)
                                {
                                    FoundLocalNewEvent = true;
                                    break;
                                }
                            }

                            if (!FoundLocalNewEvent)
                            {
                                lstNewEventTemp.Add(objEvent);

                            }
                        }
                        else
                        {
                            lstNewEventTemp.Add(objEvent);

                            LorvoVan.Common.ExceptionLogger.AppendToLog("Appending " + objEvent.Title + " to lstNewEventTemp due to \"First Run\" constraint");
                        }
                    }
                }
                else
                {
                    foreach (EventObject objEvent in lstEventTemp)
                    {
                        // Later runs consider only events flagged SyncToGCalNeeded. A GoogleId of
                        // "none" (in any case) means the event was never sent to Google, so it is
                        // inserted.
                        if (objEvent.SyncToGCalNeeded)
                        {
                            if (objEvent.GoogleId.ToLower() == "none")
                            {
                                lstNewEventTemp.Add(objEvent);

                                LorvoVan.Common.ExceptionLogger.AppendToLog("Appending " + objEvent.Title + " to lstNewEventTemp since \"Google Id\" is null");
                            }
                            else if (objEvent.GoogleId.ToLower() != "none")
                            {
                                if (objEvent.SyncToGCalNeeded || objEvent.Updated > DateFrom)
                                {
                                    // An event whose recurrence was changed to none is inserted as
                                    // a new entry, and its existing Google entry, found at the
                                    // event's Uri, is queued for deletion. Other flagged events
                                    // become updates.
                                    if (objEvent.IsRecurecneChangedtoNone)
                                    {
                                        lstNewEventTemp.Add(objEvent);
                                        DeletedEvents.Add(objEvent.Uri);

                                        LorvoVan.Common.ExceptionLogger.AppendToLog("Appending " + objEvent.Title + " to lstNewEventTemp since \"SyncToGCalNeeded\" is true and \" IsRecurecneChangedtoNone\" is true");
                                    }
                                    else
                                    {
                                        lstUpdatedEventTemp.Add(objEvent);

                                        LorvoVan.Common.ExceptionLogger.AppendToLog("Appending " + objEvent.Title + " to lstUpdatedEventTemp since \"SyncToGCalNeeded\" is true and \" IsRecurecneChangedtoNone\" is false");
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (string strInvidualUri in DeletedEvents)
                {
                    EventQuery objQuery = new EventQuery();

                    // Empty URIs and "none" are skipped. Each remaining URI is queried on its own,
                    // and the first entry of the returned feed is queued for the delete batch.
                    if (!string.IsNullOrEmpty(strInvidualUri) && strInvidualUri.ToLower() != "none")
                    {
                        objQuery.Uri = new Uri(strInvidualUri);                                
                        try
                        {
                            EventFeed objFeed = this.objCommonDataFunction.calservToken.Query(objQuery);

                            if (objFeed != null)
                            {
                                lstDeletedEntries.Add(objFeed.Entries[0] as EventEntry);
                            }
                        }
                        catch(Exception)
                        {
                            // A failed query, such as one for an entry already gone from Google,
                            // only records the URI, and the loop goes on with the rest.
                            lstFailedDeletes.Add(strInvidualUri);
                        }
                    }
                }

                if (lstNewEventTemp != null && lstNewEventTemp.Count > 0)
                {
                    // Events are converted to GData entries, tagged with the operation name each
                    // batch needs.
                    lstEntries = objFormatConversion.ConvertToEventEntryList(lstNewEventTemp, "Insert");

                    LorvoVan.Common.ExceptionLogger.AppendToLog("New Events to be posted" + lstEntries.Count.ToString());
                }

                if (lstUpdatedEventTemp != null && lstUpdatedEventTemp.Count > 0)
                {
                    lstUpdatedEntries = objFormatConversion.ConvertToEventEntryList(lstUpdatedEventTemp, "Update");

                    LorvoVan.Common.ExceptionLogger.AppendToLog("Updated Events to be posted" + lstUpdatedEntries.Count.ToString());
                }
              
                // URIs that could not be fetched are dropped from the Google deleted-events store
                // before the batches are built.
                DeleteEventsFromDeletedEventsXML(lstFailedDeletes);

                // Each batch field is rebuilt when there is work for it; otherwise the feed left
                // from an earlier call is emptied so its entries are not submitted again. This
                // method only builds the batches and does not send them.
                if (lstEntries != null && lstEntries.Count > 0)
                {
                    atomInsertedEntries = objFormatConversion.CreateFeedBatch(lstEntries,"Insert");
                }
                else if (atomInsertedEntries != null && atomInsertedEntries.Entries.Count > 0)
                {
                    atomInsertedEntries.Entries.Clear();
                }

                if (lstUpdatedEntries != null && lstUpdatedEntries.Count > 0)
                {
                    atomUpdatedEntries = objFormatConversion.CreateFeedBatch(lstUpdatedEntries,"Update");
                }
                else if (atomUpdatedEntries != null && atomUpdatedEntries.Entries.Count > 0)
                {
                    atomUpdatedEntries.Entries.Clear();
                }

                if (lstDeletedEntries != null && lstDeletedEntries.Count > 0)
                {
                    atomDeletedEntries = objFormatConversion.CreateFeedBatch(lstDeletedEntries,"Delete");
                }
                else if (atomDeletedEntries != null && atomDeletedEntries.Entries.Count > 0)
                {
                    atomDeletedEntries.Entries.Clear();
                }
            }
            catch (Exception exc)
            {
                // Any failure is only logged. Batch fields built before the failure keep their new
                // value, and the later ones keep their old value.
                LorvoVan.Common.ExceptionLogger.AppendToLog(exc);
            }
        }

        /// <summary>
        /// Converts the given Vista EventEntry Object into an AtomFeed Batch Entry Object for updation/insertion/deletion.
        /// </summary>
        /// <param name="eventEntry">Vista EventEntry Object</param>
        /// <param name="Operation">Insert/Update/Delete</param>
        /// <returns>Update/Insert/Patch</returns>
        public AtomFeed CreateFeedBatch(EventEntry eventEntry, string Operation)
        {
            try
            {
                // Passes the call straight to FormatConversion. Any exception is logged and
                // returns null.
                return objFormatConversion.CreateFeedBatch(eventEntry, Operation);
            }
            catch (Exception EMessage)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog("Error in UpdateEvent() :" + EMessage.Message);
                return null;
            }
        }

        /// <summary>
        /// To update Vista event Ids in Google
        /// </summary>
        public void FetchGoogleEvents(DateTime DateFrom, DateTime DateTo)
        {
            try
            {
                string strFrom = string.Empty;

                string strTo = string.Empty;

                // The feed address and bound handling match GetGoogleDeletedEvents, except that
                // with neither bound the window starts two years back and has no upper limit.
                string strUri = "http://www.google.com/calendar/feeds/" + CommonDataFunctions.strAppCalId + "/private/full";
                
                EventQuery query = new EventQuery();

                EventFeed feed;

                if (DateFrom.CompareTo(DateTime.MinValue) != 0 && DateTo.CompareTo(DateTime.MinValue) == 0)
                {
                    strUri = strUri + "?updated-min=" + DateFrom.ToString("yyyy-MM-dd");
                    query.Uri = new Uri(strUri);
                    feed = objCommonDataFunction.calservToken.Query(query);
                }
                else if (DateFrom.CompareTo(DateTime.MinValue) == 0 && DateTo.CompareTo(DateTime.MinValue) != 0)
                {
                    strUri = strUri + "?updated-max=" + DateTo.ToString("yyyy-MM-dd");
                    query.Uri = new Uri(strUri);
                    feed = objCommonDataFunction.calservToken.Query(query);
                }
                else if (DateFrom.CompareTo(DateTime.MinValue) == 0 && DateTo.CompareTo(DateTime.MinValue) == 0)
                {
                    strUri = strUri + "?updated-min=" + DateTime.Now.AddYears(-2).ToString("yyyy-MM-dd");
                    query.Uri = new Uri(strUri);
                    feed = objCommonDataFunction.calservToken.Query(query);
                }
                else if (DateFrom.CompareTo(DateTime.MinValue) != 0 && DateTo.CompareTo(DateTime.MinValue) != 0)
                {
                    strUri = strUri + "?updated-min=" + DateFrom.ToString("yyyy-MM-dd") + "&updated-max=" + DateTo.ToString("yyyy-MM-dd");
                    query.Uri = new Uri(strUri);
                    feed = objCommonDataFunction.calservToken.Query(query);
                }
                else
                {
                    return;
                }

                List<AtomEntry> lstNewEntries = new List<AtomEntry>();
                List<AtomEntry> lstUpdatedEntries = new List<AtomEntry>();
                List<AtomEntry> lstDeletedEntries = new List<AtomEntry>();
                // The deleted URIs pending for Google and the Google ids already held in the
                // application's events are read once and then used to classify every entry.
                List<string> DeletedIdsFromXml = this.objAppInteraction.GetDeletedEventIDs("Google");
                List<string> lstGoogleIds = this.objAppInteraction.GetGoogleIdsFromEventsXml();

                LorvoVan.Common.ExceptionLogger.AppendToLog("Fetched Google related events from xml DelEventCount:" + DeletedIdsFromXml.Count.ToString() + "  GCalReleated Events:" + lstGoogleIds.Count.ToString());

                int nCount = feed.Entries.Count;

                if (feed != null)
                {
                    // LastSyncDate takes the feed's own Updated time, not the local clock.
                    LastSyncDate = feed.Updated;
                }
                
                for (int i = 0; i < nCount; i++)
                {
                    var evEntry = feed.Entries[i] as EventEntry;

                    // Entries whose edit URI is already in the deleted-events store are skipped,
                    // so an event deleted locally is not read back in.
                    if (DeletedIdsFromXml.Contains(evEntry.EditUri.ToString()))
                        continue;

                       

                    LorvoVan.Common.ExceptionLogger.AppendToLog("Google entry :" + evEntry.Id);

                    // An entry with the deleted status goes to the deleted list only when IsDirty
                    // reports no local changes on the entry object.
                    if (evEntry.Status.Value == CommonDataFunctions.strDeletedEventStatus)
                    {
                        if (evEntry.IsDirty() == false)
                            lstDeletedEntries.Add(evEntry);
                    }
                    else if (evEntry.Published != evEntry.Updated)
                    {
                        // An entry edited after creation (its Published value differs from
                        // Updated) counts as an update in two cases: when it carries an EventId
                        // extended property, which InsertEvent writes on every entry it creates,
                        // or when its EventId is among the stored Google ids. Otherwise it is new.
                        bool IsExtendedPropertyExists = false;

                        for (int mnCounter = 0; mnCounter < evEntry.ExtensionElements.Count; mnCounter++)
                        {
                            var ele = evEntry.ExtensionElements[mnCounter];

                            // Extension elements are matched by their full type name and then
                            // cast. The loop stops at the first EventId property.
                            if (ele.GetType().ToString() == "Google.GData.Extensions.ExtendedProperty")
                            {
                                var property = ele as ExtendedProperty;

                                if (property.Name == "EventId")
                                {
                                    IsExtendedPropertyExists = true;
                                    break;
                                }
                            }
                        }

                        if (lstGoogleIds != null)
                        {
                            if (lstGoogleIds.Contains(evEntry.EventId))
                            {
                                IsExtendedPropertyExists = true;
                            }
                        }

                        if (!IsExtendedPropertyExists && !lstGoogleIds.Contains(evEntry.EventId))
                            lstNewEntries.Add(evEntry);
                        else
                            lstUpdatedEntries.Add(evEntry);

                    }
                    else if (evEntry.Published == evEntry.Updated)
                    {
                        // An entry never edited since creation (its Published value equals
                        // Updated) is classified only by whether its EventId is among the stored
                        // Google ids: if absent it is new, otherwise it is an update.
                        string strId = string.Empty;

                        for (int mnCounter = 0; mnCounter < evEntry.ExtensionElements.Count; mnCounter++)
                        {
                            var ele = evEntry.ExtensionElements[mnCounter];

                            if (ele.GetType().ToString() == "Google.GData.Extensions.ExtendedProperty")
                            {
                                var property = ele as ExtendedProperty;

                                if (property.Name == "EventId")
                                {
                                    strId = property.Value;

                                    break;
                                }
                            }
                        }

                        if (lstGoogleIds != null)
                        {
                            if (!lstGoogleIds.Contains(evEntry.EventId))
                                lstNewEntries.Add(evEntry);
                            else
                                lstUpdatedEntries.Add(evEntry);
                        }

                    }
                }

                // The three lists are replaced, not appended to, on each call.
                // FetchApplicationEvents relies on lstNewEvents from the latest call.
                this.lstNewEvents = this.objFormatConversion.ConvertToEventObjectList(lstNewEntries);
                this.lstUpdatedEvents = this.objFormatConversion.ConvertToEventObjectList(lstUpdatedEntries);
                this.lstDeletedEvents = this.objFormatConversion.ConvertToEventObjectList(lstDeletedEntries);
            }
            catch (Exception exc)
            {
                // Any failure is logged. When it happens before the final assignments, the lists
                // keep their values from the previous call.
                LorvoVan.Common.ExceptionLogger.AppendToLog(exc);
            }
        }

        /// <summary>
        /// Returns an Event Feed containing List of Events available between two dates only for those with Vista Ids available.
        /// </summary>
        /// <param name="DateFrom">Start Date</param>
        /// <param name="DateTo">End Date</param>
        /// <returns>EventFeed contianing list of events.</returns>
        public EventFeed GetGoogleExistingEvents(DateTime DateFrom, DateTime DateTo)
        {
            try
            {
                // Unlike the two fetch methods, this one sets its bounds through the query's
                // StartDate and EndDate properties rather than in the address.
                FeedQuery evQuery = new FeedQuery();

                evQuery.Uri = new Uri("http://www.google.com/calendar/feeds/" + CommonDataFunctions.strAppCalId + "/private/full");

                if (DateFrom.CompareTo(DateTime.MinValue) != 0 && DateTo.CompareTo(DateTime.MinValue) == 0)
                {
                    // With only a start date, the range runs from that date to now, and both ends
                    // are cut to whole seconds.
                    evQuery.StartDate = new DateTime(DateFrom.Year, DateFrom.Month, DateFrom.Day, DateFrom.Hour, DateFrom.Minute, DateFrom.Second);
                    evQuery.EndDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                    return objCommonDataFunction.calservToken.Query(evQuery) as EventFeed;
                }
                else if (DateFrom.CompareTo(DateTime.MinValue) == 0 && DateTo.CompareTo(DateTime.MinValue) != 0)
                {
                    // With only an end date, the range runs from the start of today to midnight of
                    // the end date.
                    evQuery.StartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                    evQuery.EndDate = new DateTime(DateTo.Year, DateTo.Month, DateTo.Day);

                    return objCommonDataFunction.calservToken.Query(evQuery) as EventFeed;
                }
                else if (DateFrom.CompareTo(DateTime.MinValue) == 0 && DateTo.CompareTo(DateTime.MinValue) == 0)
                {
                    // With neither bound, the whole feed is queried. With both, each bound is cut
                    // to midnight of its day. The result is cast to EventFeed, which gives null
                    // for any other feed type.
                    return objCommonDataFunction.calservToken.Query(evQuery) as EventFeed;
                }
                else if (DateFrom.CompareTo(DateTime.MinValue) != 0 && DateTo.CompareTo(DateTime.MinValue) != 0)
                {
                    evQuery.StartDate = new DateTime(DateFrom.Year, DateFrom.Month, DateFrom.Day);
                    evQuery.EndDate = new DateTime(DateTo.Year, DateTo.Month, DateTo.Day);

                    return objCommonDataFunction.calservToken.Query(evQuery) as EventFeed;
                }

                return null;

            }
            catch(Exception e)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(e);
                return null;
            }
        }

        /// <summary>
        /// Inserts list of events into Google account
        /// </summary>
        /// <param name="lstEvents">List of Events to be inserted.</param>
        /// <returns></returns>
        public bool InsertEvents(List<EventObject> lstEvents)
        {
            List<AtomEntry> lstEntries = new List<AtomEntry>();

            AtomEntry entry = new AtomEntry();

            // Events are inserted one at a time. The first failure returns false before any sync
            // flag is cleared, so no flag from this call is changed.
            foreach (EventObject objEvent in lstEvents)
            {
                entry = new AtomEntry();
                try
                {
                    entry = InsertEvent(objEvent);
                    if (entry != null)
                    {
                        lstEntries.Add(entry);
                    }
                    else
                        return false;
                }
                catch (Exception EMessage)
                {
                    LorvoVan.Common.ExceptionLogger.AppendToLog(EMessage);
                    return false;
                }
            }
            // Every event either added an entry or ended the method, so lstEntries[i] belongs to
            // lstEvents[i].
            if (lstEntries != null)
            {
                for (int i = 0; i < lstEntries.Count; i++)
                {
                    if (lstEntries[i] != null)
                    {
                        // The sync flag is cleared on the inserted event itself and saved to the
                        // application's data.
                        EventObject ev = objFormatConversion.ConvertToEventObject(lstEntries[i] as EventEntry);
                        lstEvents[i].SyncToGCalNeeded = false;
                        this.objAppInteraction.UpdateEventSyncFlags(lstEvents[i]);
                    }
                }
            }
            // An empty list returns true without contacting Google.
            return true;
        }

        /// <summary>
        /// Inserts a single event into Google account
        /// </summary>
        /// <param name="objEvent">Event to be inserted</param>
        /// <returns>New AtomEntry containing atomInsertedEntries</returns>
        private AtomEntry InsertEvent(EventObject objEvent)
        {
            try
            {
                EventEntry NewEntry = new EventEntry();

                NewEntry.Title.Text = objEvent.Title;

                NewEntry.Content.Content = objEvent.Description;

                Where eventLocation = new Where();

                eventLocation.ValueString = objEvent.Where;

                NewEntry.Locations.Add(eventLocation);

                When eventTime;
                Recurrence recurrence = new Recurrence();

                // A single event gets one When built from its dates and all-day flag. A recurring
                // event instead gets a recurrence string built by FormatConversion, and no When.
                if (objEvent.IsRecurring == false)
                {
                    eventTime = new When(objEvent.Date_From, objEvent.Date_To, objEvent.IsAllDay);
                    NewEntry.Times.Add(eventTime);
                }
                else
                {
                    recurrence.Value = objFormatConversion.EventObjectToGoogleRecurrenceString(objEvent);
                    NewEntry.Recurrence = recurrence;
                }

                // The EventId property carries the application's own id. FetchGoogleEvents uses it
                // to recognise entries that the application created.
                ExtendedProperty property = new ExtendedProperty();
                property.Name = "EventId";
                property.Value = objEvent.Id;
                NewEntry.ExtensionElements.Add(property);

                property = new ExtendedProperty();
                property.Name = "VistaCalendarId";
                property.Value = objEvent.VistaCalendarId;
                NewEntry.ExtensionElements.Add(property);


                Uri strUri = new Uri("http://www.google.com/calendar/feeds/" + CommonDataFunctions.strAppCalId + "/private/full");
                
                // The returned entry is Google's copy of the created event. Any failure gives
                // null.
                AtomEntry response = this.objCommonDataFunction.calservToken.Insert(strUri, NewEntry);

                return response;
            }
            catch (Exception EMessage)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(EMessage);
                return null;
            }
        }

        /// <summary>
        /// Updates list of events in Google account
        /// </summary>
        /// <param name="EventList">List of events to be updated</param>
        /// <returns></returns>
        public bool UpdateEvents(List<EventObject> EventList)
        {
            bool IsUpdated = false;
            try
            {
                // Each event is updated in turn and marked as synced when Google accepts it. The
                // return value is the result for the last event only, so an empty list gives false
                // and an earlier failure is masked by a later success.
                foreach (EventObject ev in EventList)
                {
                    IsUpdated = UpdateEvent(ev);
                    if(IsUpdated)
                    {
                        ev.SyncToGCalNeeded = false;

                        this.objAppInteraction.UpdateEventSyncFlags(ev);
                    }
                }
            }
            catch (Exception EMessage)
            {
                // An exception, such as one raised while saving the flags, stops the loop and
                // returns false.
                LorvoVan.Common.ExceptionLogger.AppendToLog("Error while updating Event in GCal :" + EMessage.Message);
                return false;
            }
            return IsUpdated;
        }

        /// <summary>
        /// Updates the matching event in Google
        /// </summary>
        /// <param name="Event">Event to be updated</param>
        /// <returns>True or False</returns>
        private bool UpdateEvent(EventObject Event)
        {
            try
            {
                bool IsUpdated = false;

                EventQuery evQuery = new EventQuery();

                // The event's stored Uri is queried and each returned entry is converted. Only the
                // entry whose application Id matches is changed.
                evQuery.Uri = new Uri(Event.Uri);

                EventFeed updatedFeed = this.objCommonDataFunction.calservToken.Query(evQuery);

                if (updatedFeed.Entries.Count > 0)
                {
                    foreach (AtomEntry evEntry in updatedFeed.Entries)
                    {
                        EventObject ev = objFormatConversion.ConvertToEventObject(evEntry as EventEntry);
                        if (ev.Id == Event.Id)
                        {
                            var updatedEntry = evEntry as EventEntry;
                            // Title and description are compared ignoring case, so a change in
                            // letter case alone is not sent to Google.
                            if (ev.Title.ToLower() != Event.Title.ToLower())
                            {
                                updatedEntry.Title.Text = Event.Title;
                            }
                            // A change in any date or time replaces all of the entry's times with
                            // one When, built from the event's dates and all-day flag.
                            if (ev.Date_From != Event.Date_From || ev.Date_To != Event.Date_To || ev.Time_From != Event.Time_From || ev.Time_To != Event.Time_To)
                            {
                                var updatedTime = new When(Event.Date_From, Event.Date_To, Event.IsAllDay);
                                updatedEntry.Times.Clear();
                                updatedEntry.Times.Add(updatedTime);
                            }
                            if (ev.Description.ToLower() != Event.Description.ToLower())
                            {
                                updatedEntry.Content.Content = Event.Description;
                            }
                            // The recurrence is replaced only when the repeat value changed and
                            // the event is still recurring.
                            if (ev.Repeat != Event.Repeat && Event.IsRecurring)
                            {
                                var recurrence = new Recurrence();
                                recurrence.Value = objFormatConversion.EventObjectToGoogleRecurrenceString(Event);
                                updatedEntry.Recurrence = recurrence;
                            }
                            // Update writes the changed entry back through the service it was read
                            // from.
                            updatedEntry.Update();
                            IsUpdated = true;
                        }
                    }
                }
                // The result is false when no entry matched. Any exception is logged and also
                // gives false.
                return IsUpdated;
            }
            catch (Exception EMessage)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog("Error in UpdateEvent() :" + EMessage.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes events with particular eventids from Application deletedEvents.xml
        /// </summary>
        /// <param name="DeletedIds"></param>
        /// <returns></returns>
        public bool DeleteEventsFromDeletedEventsXML(List<string> DeletedIds)
        {
            try
            {
                bool IsDeleted = false;

                // Every id is passed on for the Google provider. The result reflects only the last
                // id, so an empty list gives false.
                foreach (string objEventId in DeletedIds)
                {
                    IsDeleted = objAppInteraction.DeleteEventFromDeletedEventXML(objEventId, "Google");
                }

                return IsDeleted;
            }
            catch (Exception EMessage)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog("Error in DeleteEvents() :" + EMessage.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes event based on application eventId
        /// </summary>
        /// <param name="objEvent"></param>
        /// <returns></returns>
        public bool DeleteEvent(EventObject objEvent)
        {
            try
            {
                EventQuery evQuery = new EventQuery();

                // The event's stored Uri is queried, and every returned entry whose converted Id
                // matches is deleted on Google.
                evQuery.Uri = new Uri(objEvent.Uri);

                EventFeed IEv = this.objCommonDataFunction.calservToken.Query(evQuery);
                
                if (IEv != null)
                {
                    if (IEv.Entries.Count > 0)
                    {
                        foreach (AtomEntry evEntry in IEv.Entries)
                        {
                            EventObject ev = new EventObject();

                            ev = objFormatConversion.ConvertToEventObject(evEntry as EventEntry);

                            if (ev.Id == objEvent.Id)
                            {
                                var updatedEntry = evEntry as EventEntry;
                                updatedEntry.Delete();
                            }
                        }
                    }
                }

                // The result is true even when no entry matched; only an exception gives false.
                return true;
            }
            catch (Exception EMessage)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog("Error in DeleteEvent() :" + EMessage.Message);
                return false;
            }
        }

        /// <summary>
        /// Takes an array list which has eventId and GoogleIds as content and
        /// finds the event in app xml and updates GoogleID
        /// </summary>
        /// <param name="lstAppGoogleIds">ArraList with id and googleid</param>
        /// <returns>true</returns>
        public bool UpdateEventsForGoogleId(List<string> lstAppGoogleIds)
        {
            try
            {
                // The list is handed to the application store as it is. Any exception becomes
                // false.
                objAppInteraction.UpdateEventForGoogleId(lstAppGoogleIds);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Stores a time as LastCalUpdated under the calendars-file element whose Provider
        /// attribute matches, and creates that tag when it is absent.
        /// </summary>
        public bool UpdateGoogleLastUpdatedDate(DateTime dateLastUpdatedDate, string strProvider)
        {
            try
            {
                bool IsUpdated = false;
                XmlDocument objDoc = objCommonDataFunction.LoadXMLFile(CommonDataFunctions.CalendarsFile);
                XmlElement objRoot = objDoc.DocumentElement;

                // The en-US culture fixes the text format, so it does not depend on the user's
                // regional settings.
                string strNewElementValue = dateLastUpdatedDate.ToString(new CultureInfo("en-US"));

                foreach (XmlNode objNode in objRoot)
                {
                    XmlElement objEle = objNode as XmlElement;
                    XmlElementEx objEleEx = new XmlElementEx(objEle);

                    // Provider is compared ignoring case. Only the first matching element is
                    // changed, and the file is saved once, right after the change.
                    if (objEle.GetAttribute("Provider").ToLower().CompareTo(strProvider.ToLower()) == 0)
                    {
                        if (objCommonDataFunction.CheckTagExists("LastCalUpdated", objEleEx))
                        {
                            objEle.GetElementsByTagName("LastCalUpdated").Item(0).InnerXml = strNewElementValue;
                        }
                        else
                        {
                            XmlNode objNewNode = objDoc.CreateElement("LastCalUpdated");
                            objNewNode.InnerXml = strNewElementValue;
                            objEle.AppendChild(objNewNode);
                        }

                        objDoc.Save(CommonDataFunctions.CalendarsFile);

                        IsUpdated = true;
                        break;
                    }
                }
                // With no matching element, nothing is saved and false is returned. Any exception
                // also gives false.
                return IsUpdated;
            }
            catch
            {
                return false;
            } 
        }

        #endregion
    }
}
