/*
 * Treats the local calendar file as an iCalendar feed: it parses the feed's VEVENT blocks into
 * EventObject items, and it inserts, updates and deletes events by editing the feed text and
 * rewriting the file. Each event write takes the feed text from the caller and edits it with plain
 * string search and replace. It then deletes the file, writes the edited text back, and stores the
 * same text in the shared strIcsFile, which GetIcsFile also fills from disk. An event is located
 * by searching the text for an id and cutting out the surrounding BEGIN:VEVENT to END:VEVENT
 * block. Event text and EventObject values are converted in both directions by the shared
 * FormatConversion instance, and app ids and sync state are updated through the shared
 * AppInteraction instance.
 */
using BelreRio.Classes;
using BelreRio.DAL.Common;
using BelreRio.Objects;
using LorvoVan.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
namespace BelreRio.DAL.Calendar
{
    /// <summary>
    /// Reads and rewrites the single local calendar file at Common.FilePath (Windows Calendar's
    /// file of the program, or the .ics file chosen in the settings).
    /// Every write deletes the file and writes the whole feed again, so the feed text passed in
    /// must be the full current file, or events missing from it are lost.
    /// </summary>
    internal class WCalInteraction : CalendarInteraction
    {
        public enum WCalRepeat
        {
            None,
            Daily,
            Weekly,
            Monthly,
            Yearly,
        }
        public enum WCalTrigger
        {
            None,
            Before15Min,
            Before30Min,
            Before1Hr,
            Before1Day,
            Before1Week,
        }
        /// <summary>
        /// Shared singleton that turns one VEVENT text block into an EventObject and an EventObject
        /// back into VEVENT text.
        /// </summary>
        private FormatConversion objFormatConversion = FormatConversion.Instance;
        /// <summary>
        /// Shared singleton holding the app-side id lists (lstICSEventIds, lstXMLEventIds) and the
        /// calls that update app ids, last-updated dates and the deleted-event XML.
        /// </summary>
        public AppInteraction objAppInteraction = AppInteraction.Instance;
        /// <summary>
        /// Shared singleton whose strIcsFile is refreshed by GetIcsFile and after each event write,
        /// and which writes the sync log.
        /// </summary>
        private CommonDataFunctions objComDataFunc = CommonDataFunctions.Instance;
        public WCalInteraction()
        {
        }
        /// <summary>
        /// Returns an empty list when the file at Common.FilePath is missing or the feed is null,
        /// and the parsed events otherwise. Returns null if anything throws. The events come from
        /// the WCalFeed argument, not from a fresh read of the file, so the file's existence only
        /// decides whether parsing happens.
        /// </summary>
        public override List<EventObject> GetAllExistingEvents(string WCalFeed)
        {
            List<EventObject> list = new List<EventObject>();
            try
            {
                if (this.DoesCalendarExist())
                {
                    string value = WCalFeed;
                    if (value != null)
                    {
                        list = this.GetListOfEventObjects(value);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
                return null;
            }
            return list;
        }
        /// <summary>
        /// Reports whether the event's content differs between the two objects. The comparison runs
        /// only when the original has no pending Windows sync or boolGetAll is set; otherwise the
        /// result is false. Any exception is logged and also gives false.
        /// </summary>
        public bool WCalEventUpdated(EventObject ObjEventOriginal, EventObject ObjEventNew, bool boolGetAll)
        {
            try
            {
                bool result = false;
                if (!ObjEventOriginal.SyncToWinCalNeeded || boolGetAll)
                {
                    if (ObjEventOriginal.ByMonthDay != ObjEventNew.ByMonthDay)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.ByWeekDay != ObjEventNew.ByWeekDay)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.Date_From != ObjEventNew.Date_From)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.Date_To != ObjEventNew.Date_To)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.Time_From != ObjEventNew.Time_From)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.Time_To != ObjEventNew.Time_To)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.Description != ObjEventNew.Description)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.IsAllDay != ObjEventNew.IsAllDay)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.IsRecurring != ObjEventNew.IsRecurring)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.Reminder != ObjEventNew.Reminder)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.Repeat != ObjEventNew.Repeat)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.Title != ObjEventNew.Title)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.UserEmailList != ObjEventNew.UserEmailList)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.Where != ObjEventNew.Where)
                    {
                        result = true;
                    }
                    // A GoogleId change counts only when neither side is "None", so an event
                    // gaining or losing its Google id is not treated as edited on that account
                    // alone.
                    if ((ObjEventOriginal.GoogleId != ObjEventNew.GoogleId) && ((ObjEventOriginal.GoogleId != "None") && (ObjEventNew.GoogleId != "None")))
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.AlarmId != ObjEventNew.AlarmId)
                    {
                        result = true;
                    }
                    if (ObjEventOriginal.EventType != ObjEventNew.EventType)
                    {
                        result = true;
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
                return false;
            }
        }
        /// <summary>
        /// Parses a full feed into events: it drops the calendar header, removes VTODO blocks and
        /// the closing END:VCALENDAR, then splits on BEGIN:VEVENT so that each piece is one event
        /// body for FormatConversion. Returns an empty list when the text has no BEGIN:VEVENT, and
        /// null if any step throws.
        /// </summary>
        public List<EventObject> GetListOfEventObjects(string WCalString)
        {
            List<EventObject> list = new List<EventObject>();
            EventObject objEvent = new EventObject();
            string calString = string.Empty;
            try
            {
                if (WCalString.Contains("BEGIN:VEVENT"))
                {
                    // Everything before the first BEGIN:VEVENT is the calendar header (VERSION,
                    // PRODID and so on); removing it keeps the header out of the first split
                    // piece.
                    calString = WCalString.Substring(0, WCalString.IndexOf("BEGIN:VEVENT"));
                    WCalString = WCalString.Replace(calString, "");
                    int todoStart = 0;
                    int todoEnd = 0;
                    calString = string.Empty;
                    // Each pass keeps the text before BEGIN:VTODO and the text from its END:VTODO
                    // onward, dropping the to-do's body. If a BEGIN:VTODO has no later END:VTODO,
                    // IndexOf gives -1, Substring throws and the method returns null.
                    while (WCalString.Contains("BEGIN:VTODO"))
                    {
                        todoStart = WCalString.IndexOf("BEGIN:VTODO");
                        todoEnd = WCalString.IndexOf("END:VTODO", todoStart);
                        calString = WCalString.Substring(0, todoStart);
                        calString = calString + WCalString.Substring(todoEnd);
                        WCalString = calString;
                    }
                    if (WCalString.Contains("END:VCALENDAR"))
                    {
                        WCalString = WCalString.Substring(0, WCalString.IndexOf("END:VCALENDAR"));
                    }
                    // Each piece starts right after a BEGIN:VEVENT marker; for example
                    // "BEGIN:VEVENT A END:VEVENT BEGIN:VEVENT B END:VEVENT" gives the pieces " A
                    // END:VEVENT " and " B END:VEVENT". RemoveEmptyEntries drops empty pieces.
                    string[] eventStrings = WCalString.Split(new string[]{
						"BEGIN:VEVENT"
					}, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < eventStrings.Length; i++)
                    {
                        string iCRFEvent = eventStrings[i];
                        objEvent = this.objFormatConversion.ConvertToEventObjectFromWCalString(iCRFEvent);
                        if (objEvent != null)
                        {
                            // The id is recorded before the date check, so events that are left
                            // out below still appear in lstICSEventIds.
                            if (this.objAppInteraction.lstICSEventIds != null)
                            {
                                this.objAppInteraction.lstICSEventIds.Add(objEvent.Id);
                            }
                            // An event whose start equals the current culture calendar's earliest
                            // supported date is left out of the result.
                            if (objEvent.Date_From != CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                            {
                                list.Add(objEvent);
                            }
                        }
                    }
                }
                return list;
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
            }
            return null;
        }
        /// <summary>
        /// Reads the whole file at Common.FilePath into the shared strIcsFile and writes a success
        /// line to the sync log. On failure the exception is logged and strIcsFile keeps its
        /// previous value.
        /// </summary>
        public void GetIcsFile()
        {
            try
            {
                FileStream fileStream = new FileStream(BelreRio.CommonControls.Common.FilePath, FileMode.Open, FileAccess.Read);
                StreamReader streamReader = new StreamReader(fileStream);
                streamReader.DiscardBufferedData();
                this.objComDataFunc.strIcsFile = streamReader.ReadToEnd();
                streamReader.Close();
                fileStream.Close();
                fileStream.Dispose();
                this.objFormatConversion.objComDataFunc.WriteToWinCalSynchLog("Fetched ICS Successfully.");
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
            }
        }
        /// <summary>
        /// Performs no sign-in and returns a new empty object whatever the arguments.
        /// </summary>
        public override object Authenticate(object Service, string Username, string Password)
        {
            return new object();
        }
        /// <summary>
        /// First removes the events from the feed and the file. Only if that succeeds is each id
        /// removed from the deleted-event XML for the "Windows" calendar. With ids given, the value
        /// returned is that of the XML removal for the last id; with an empty list it is true.
        /// </summary>
        public override bool DeleteEvent(List<string> lstEvents, string WCalFeed)
        {
            bool result = false;
            List<string> list = new List<string>();
            try
            {
                result = this.DeleteEventFromWinCal(lstEvents, WCalFeed);
                if (result)
                {
                    list = lstEvents;
                }
                else
                {
                    this.objComDataFunc.WriteToWinCalSynchLog("Didn't delete event(s) from WindowsCalendar.");
                }
                if (list != null && list.Count > 0)
                {
                    foreach (string Id in list)
                    {
                        result = this.objAppInteraction.DeleteEventFromDeletedEventXML(Id, "Windows");
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
                // Logs, then throws a new exception tagged with the method name that carries the
                // caught exception's InnerException; the other methods of this class that rethrow
                // follow the same pattern.
                throw new Exception("@ DeleteEvent()", e.InnerException);
            }
            return result;
        }
        /// <summary>
        /// Returns an empty list without reading the file; no range filtering is done for this
        /// calendar.
        /// </summary>
        public override List<EventObject> GetCalFilteredEventsOnRange(System.DateTime datetimeDateFrom, System.DateTime datetimeDateTill, BelreRio.Classes.EventClass.StatusFilter StatusFilter)
        {
            return new List<EventObject>();
        }
        /// <summary>
        /// Also returns an empty list, whatever dates are passed.
        /// </summary>
        public override List<EventObject> GetDaysFilteredEvents(System.DateTime dateTimePublishedOn, System.DateTime dateTimeUpdatedOn)
        {
            return new List<EventObject>();
        }
        /// <summary>
        /// Converts each event flagged SyncToWinCalNeeded to VEVENT text, joins the texts, and
        /// inserts them into the feed in a single file write. An event that converts to a non-empty
        /// string has its VistaCalendarId set to its own Id and both sync flags cleared before the
        /// write happens.
        /// </summary>
        public override bool InsertEvents(List<EventObject> lstEvents, string WCalFeed)
        {
            try
            {
                List<EventObject> list = new List<EventObject>();
                int updatedCount = 0;
                string strEvents = string.Empty;
                string strEvent = string.Empty;
                // Keeps the current lstXMLEventIds reference so it can be put back if the insert
                // reports failure.
                List<string> lstAppIds = this.objAppInteraction.lstXMLEventIds;
                foreach (EventObject objEvent in lstEvents)
                {
                    if (objEvent.SyncToWinCalNeeded)
                    {
                        strEvent = this.objFormatConversion.ConvertToWCalEventString(objEvent, true);
                        if (strEvent != string.Empty)
                        {
                            objEvent.VistaCalendarId = objEvent.Id;
                            objEvent.SyncToAppCalNeeded = false;
                            objEvent.SyncToWinCalNeeded = false;
                            list.Add(objEvent);
                        }
                        // An empty conversion adds nothing to strEvents, so such an event stays
                        // flagged and is not written.
                        strEvents += strEvent;
                    }
                }
                // With nothing to insert, the file is not touched but the call still counts as
                // success, and app ids are updated for the whole list, including events that were
                // not flagged.
                if (string.IsNullOrEmpty(strEvents) || this.InsertEventIntoWinCal(strEvents, WCalFeed))
                {
                    this.objAppInteraction.UpdateEventAppId(lstEvents, out updatedCount);
                    return true;
                }
                this.objAppInteraction.lstXMLEventIds = lstAppIds;
                return false;
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
                throw new Exception("@ InsertEvents()", e.InnerException);
            }
        }
        /// <summary>
        /// Replaces every event in lstEvents with its merged version in the feed, and writes the
        /// file only if all of them were found and converted. A single failure returns false and
        /// leaves the file and the event flags unchanged. Returns false for a null or empty list.
        /// </summary>
        public override bool UpdateEvents(List<EventObject> lstEvents, string WCalFeed)
        {
            try
            {
                if (lstEvents != null && lstEvents.Count > 0)
                {
                    int updatedCount = 0;
                    string text = WCalFeed;
                    // Removing END:VCALENDAR leaves only event blocks to work on; the marker is
                    // added back once, at the end of the text, just before the write.
                    string updatedFeed = text.Replace("END:VCALENDAR", "");
                    foreach (EventObject objEvent in lstEvents)
                    {
                        updatedFeed = this.GetUpdatedWinCalEvent(objEvent, updatedFeed);
                        if (string.IsNullOrEmpty(updatedFeed))
                        {
                            return false;
                        }
                    }
                    // Events are marked as synced only once every event has been found and converted.
                    foreach (EventObject objEventToMark in lstEvents)
                    {
                        objEventToMark.SyncToAppCalNeeded = false;
                        // After a local update the event is flagged for Google sync, while the app
                        // and Windows flags are cleared.
                        objEventToMark.SyncToGCalNeeded = true;
                        objEventToMark.SyncToWinCalNeeded = false;
                    }
                    updatedFeed += "END:VCALENDAR";
                    // The old file is deleted first because FileMode.CreateNew throws if the file
                    // still exists.
                    File.Delete(BelreRio.CommonControls.Common.FilePath);
                    FileStream fileStream = new FileStream(BelreRio.CommonControls.Common.FilePath, FileMode.CreateNew, FileAccess.ReadWrite);
                    StreamWriter streamWriter = new StreamWriter(fileStream);
                    streamWriter.Write(updatedFeed);
                    streamWriter.Close();
                    fileStream.Close();
                    streamWriter.Dispose();
                    fileStream.Dispose();
                    this.objComDataFunc.strIcsFile = updatedFeed;
                    this.objComDataFunc.strIcsFile = updatedFeed;
                    this.objAppInteraction.UpdateEventAppId(lstEvents, out updatedCount);
                    return true;
                }
            }
            catch (Exception e)
            {
                throw new Exception("@ UpdateEvents()", e.InnerException);
            }
            return false;
        }
        /// <summary>
        /// Creates Windows Calendar's folders when they are missing and overwrites the file at
        /// Common.FilePath with an empty calendar. It then sets both the app's and the shared
        /// last-updated dates for "Windows" to the earliest date of the current culture's calendar.
        /// If any step throws, it logs the exception and returns false.
        /// </summary>
        public bool CreateApplicationCalendar()
        {
            try
            {
                if (!Directory.Exists(CommonDataFunctions.strWCalFolderPath))
                {
                    Directory.CreateDirectory(CommonDataFunctions.strWCalFolderPath);
                }
                // Windows Calendar's folders are created; the file itself is written at
                // Common.FilePath, which the settings may point elsewhere.
                if (!Directory.Exists(CommonDataFunctions.strWCalFolderPath + "/Calendars"))
                {
                    Directory.CreateDirectory(CommonDataFunctions.strWCalFolderPath + "/Calendars");
                }
                FileStream fileStream = new FileStream(BelreRio.CommonControls.Common.FilePath, FileMode.Create, FileAccess.Write);
                StreamWriter streamWriter = new StreamWriter(fileStream);
                streamWriter.Write(this.GetApplicationCalendarBasicFormat());
                streamWriter.Close();
                fileStream.Close();
                streamWriter.Dispose();
                fileStream.Dispose();
                this.objAppInteraction.UpdateAppLastUpdatedDate(CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime, "Windows");
                this.objComDataFunc.UpdateCalendarLastUpdatedDate(CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime, "Windows");
                return true;
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
                return false;
            }
        }
        /// <summary>
        /// True only when the file at Common.FilePath exists; GetAllExistingEvents parses nothing
        /// otherwise.
        /// </summary>
        public bool DoesCalendarExist()
        {
            return File.Exists(BelreRio.CommonControls.Common.FilePath);
        }
        /// <summary>
        /// Builds a header-only skeleton with lines separated by Environment.NewLine and no line
        /// break after END:VCALENDAR. InsertEventIntoWinCal uses that END:VCALENDAR marker as the
        /// place where new events go.
        /// </summary>
        private string GetApplicationCalendarBasicFormat()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("BEGIN:VCALENDAR");
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("VERSION:2.0");
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("PRODID: -//Microsoft Corporation//Windows Calendar 1.0//EN");
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("METHOD:PUBLISH");
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("END:VCALENDAR");
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Finds the event's current block in the feed, first by VistaCalendarId and then by Id,
        /// and parses it. It overlays the new values with GetUpdatedEventObject, converts the
        /// result back, and swaps it into the feed. Returns the new feed, or an empty string when
        /// the feed is empty, the event is null or not found, or conversion yields nothing;
        /// UpdateEvents reads the empty string as failure.
        /// </summary>
        private string GetUpdatedWinCalEvent(EventObject objEventUpdated, string WCalFeed)
        {
            try
            {
                if (objEventUpdated != null && WCalFeed != string.Empty)
                {
                    string feed = WCalFeed;
                    string iCRFEventNew = string.Empty;
                    string existingEvent = string.Empty;
                    existingEvent = this.GetWinCalEventById(objEventUpdated.VistaCalendarId, feed);
                    if (string.IsNullOrEmpty(existingEvent))
                    {
                        existingEvent = this.GetWinCalEventById(objEventUpdated.Id, feed);
                    }
                    if (string.IsNullOrEmpty(existingEvent))
                    {
                        return string.Empty;
                    }
                    EventObject objEventOriginal = this.objFormatConversion.ConvertToEventObjectFromWCalString(existingEvent);
                    iCRFEventNew = this.objFormatConversion.ConvertToWCalEventString(this.GetUpdatedEventObject(objEventOriginal, objEventUpdated), true);
                    if (string.IsNullOrEmpty(iCRFEventNew))
                    {
                        return string.Empty;
                    }
                    // Replace changes every occurrence of the old block text in the feed, not only
                    // the first.
                    feed = feed.Replace(existingEvent.Trim(), iCRFEventNew);
                    return feed;
                }
                return string.Empty;
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
                throw new Exception("@ GetUpdatedWinCalEvent()", e.InnerException);
            }
        }
        /// <summary>
        /// Returns the whole BEGIN:VEVENT to END:VEVENT block that contains the first occurrence of
        /// the id anywhere in the text, or an empty string when the id does not occur. The id is
        /// matched as plain text, so a match can fall in any property of an event.
        /// </summary>
        private string GetWinCalEventById(string WindowsCalendarId, string CalendarICS)
        {
            string text = CalendarICS;
            int idIndex = 0;
            int beginIndex = 0;
            int endIndex = 0;
            string remainder = string.Empty;
            string result;
            try
            {
                if (text.Contains(WindowsCalendarId))
                {
                    idIndex = text.IndexOf(WindowsCalendarId);
                    remainder = text.Substring(0, idIndex);
                    // The block start is the last BEGIN:VEVENT before the id; if none precedes it,
                    // LastIndexOf gives -1 and the Substring call after it throws.
                    beginIndex = remainder.LastIndexOf("BEGIN:VEVENT");
                    remainder = text.Substring(beginIndex);
                    endIndex = remainder.IndexOf("END:VEVENT");
                    // 10 is the length of "END:VEVENT", so the cut ends just after that marker.
                    // For example, with the block starting at 100 and END:VEVENT found 200
                    // characters into the remainder, Substring(100, 210) returns 210 characters.
                    result = text.Substring(beginIndex, endIndex + 10);
                }
                else
                {
                    result = string.Empty;
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
                throw new Exception("@ GetWinCalEventById()", e.InnerException);
            }
            return result;
        }
        /// <summary>
        /// Copies the new object's values onto the original, which is changed in place and
        /// returned. In effect, every field listed here takes ObjEventNew's value. Fields not
        /// listed, such as EventType and the sync flags, keep the values parsed from the file.
        /// </summary>
        public EventObject GetUpdatedEventObject(EventObject ObjEventOriginal, EventObject ObjEventNew)
        {
            try
            {
                // Id and VistaCalendarId are always taken from the new object, so the merged
                // result keeps the app's ids.
                ObjEventOriginal.Id = ObjEventNew.Id;
                ObjEventOriginal.VistaCalendarId = ObjEventNew.VistaCalendarId;
                if (ObjEventOriginal.Updated != ObjEventNew.Updated)
                {
                    ObjEventOriginal.Updated = ObjEventNew.Updated;
                }
                if (ObjEventOriginal.ByMonthDay != ObjEventNew.ByMonthDay)
                {
                    ObjEventOriginal.ByMonthDay = ObjEventNew.ByMonthDay;
                }
                if (ObjEventOriginal.ByWeekDay != ObjEventNew.ByWeekDay)
                {
                    ObjEventOriginal.ByWeekDay = ObjEventNew.ByWeekDay;
                }
                if (ObjEventOriginal.Date_From != ObjEventNew.Date_From)
                {
                    ObjEventOriginal.Date_From = ObjEventNew.Date_From;
                }
                if (ObjEventOriginal.Date_To != ObjEventNew.Date_To)
                {
                    ObjEventOriginal.Date_To = ObjEventNew.Date_To;
                }
                if (ObjEventOriginal.Time_From != ObjEventNew.Time_From)
                {
                    ObjEventOriginal.Time_From = ObjEventNew.Time_From;
                }
                if (ObjEventOriginal.Time_To != ObjEventNew.Time_To)
                {
                    ObjEventOriginal.Time_To = ObjEventNew.Time_To;
                }
                if (ObjEventOriginal.Description != ObjEventNew.Description)
                {
                    ObjEventOriginal.Description = ObjEventNew.Description;
                }
                if (ObjEventOriginal.IsAllDay != ObjEventNew.IsAllDay)
                {
                    ObjEventOriginal.IsAllDay = ObjEventNew.IsAllDay;
                }
                if (ObjEventOriginal.IsRecurring != ObjEventNew.IsRecurring)
                {
                    ObjEventOriginal.IsRecurring = ObjEventNew.IsRecurring;
                }
                if (ObjEventOriginal.Published != ObjEventNew.Published)
                {
                    ObjEventOriginal.Published = ObjEventNew.Published;
                }
                if (ObjEventOriginal.Reminder != ObjEventNew.Reminder)
                {
                    ObjEventOriginal.Reminder = ObjEventNew.Reminder;
                }
                if (ObjEventOriginal.Repeat != ObjEventNew.Repeat)
                {
                    ObjEventOriginal.Repeat = ObjEventNew.Repeat;
                }
                if (ObjEventOriginal.Title != ObjEventNew.Title)
                {
                    ObjEventOriginal.Title = ObjEventNew.Title;
                }
                if (ObjEventOriginal.Uri != ObjEventNew.Uri)
                {
                    ObjEventOriginal.Uri = ObjEventNew.Uri;
                }
                if (ObjEventOriginal.UserEmailList != ObjEventNew.UserEmailList)
                {
                    ObjEventOriginal.UserEmailList = ObjEventNew.UserEmailList;
                }
                if (ObjEventOriginal.Where != ObjEventNew.Where)
                {
                    ObjEventOriginal.Where = ObjEventNew.Where;
                }
                if (ObjEventOriginal.AssignTo != ObjEventNew.AssignTo)
                {
                    ObjEventOriginal.AssignTo = ObjEventNew.AssignTo;
                }
                if (ObjEventOriginal.Auther != ObjEventNew.Auther)
                {
                    ObjEventOriginal.Auther = ObjEventNew.Auther;
                }
                if (ObjEventOriginal.EventState != ObjEventNew.EventState)
                {
                    ObjEventOriginal.EventState = ObjEventNew.EventState;
                }
                if (ObjEventOriginal.EventUIShape != ObjEventNew.EventUIShape)
                {
                    ObjEventOriginal.EventUIShape = ObjEventNew.EventUIShape;
                }
                if (ObjEventOriginal.EventUIType != ObjEventNew.EventUIType)
                {
                    ObjEventOriginal.EventUIType = ObjEventNew.EventUIType;
                }
                if (ObjEventOriginal.GoogleId != ObjEventNew.GoogleId)
                {
                    ObjEventOriginal.GoogleId = ObjEventNew.GoogleId;
                }
                if (ObjEventOriginal.IsReadOnly != ObjEventNew.IsReadOnly)
                {
                    ObjEventOriginal.IsReadOnly = ObjEventNew.IsReadOnly;
                }
                if (ObjEventOriginal.Opacity != ObjEventNew.Opacity)
                {
                    ObjEventOriginal.Opacity = ObjEventNew.Opacity;
                }
                if (ObjEventOriginal.Recurrence != ObjEventNew.Recurrence)
                {
                    ObjEventOriginal.Recurrence = ObjEventNew.Recurrence;
                }
                if (ObjEventOriginal.Slot != ObjEventNew.Slot)
                {
                    ObjEventOriginal.Slot = ObjEventNew.Slot;
                }
                if (ObjEventOriginal.TimeZone != ObjEventNew.TimeZone)
                {
                    ObjEventOriginal.TimeZone = ObjEventNew.TimeZone;
                }
                if (ObjEventOriginal.TimeZoneName != ObjEventNew.TimeZoneName)
                {
                    ObjEventOriginal.TimeZoneName = ObjEventNew.TimeZoneName;
                }
                if (ObjEventOriginal.Visiblity != ObjEventNew.Visiblity)
                {
                    ObjEventOriginal.Visiblity = ObjEventNew.Visiblity;
                }
                if (ObjEventOriginal.ZoneOffset != ObjEventNew.ZoneOffset)
                {
                    ObjEventOriginal.ZoneOffset = ObjEventNew.ZoneOffset;
                }
                if (ObjEventOriginal.AlarmId != ObjEventNew.AlarmId)
                {
                    ObjEventOriginal.AlarmId = ObjEventNew.AlarmId;
                }
                return ObjEventOriginal;
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
                throw new Exception("@ GetUpdatedEventObject()", e.InnerException);
            }
        }
        /// <summary>
        /// Inserts the ready VEVENT text just before END:VCALENDAR, deletes and rewrites the file,
        /// and updates strIcsFile. For example, "...METHOD:PUBLISH\r\nEND:VCALENDAR" with events E
        /// becomes "...METHOD:PUBLISH\r\nE\r\nEND:VCALENDAR" on Windows. The method either returns
        /// true or throws.
        /// </summary>
        private bool InsertEventIntoWinCal(string strEvents, string WCalFeed)
        {
            try
            {
                string text = WCalFeed;
                strEvents += Environment.NewLine;
                strEvents += "END:VCALENDAR";
                // Every END:VCALENDAR in the feed is replaced, so a feed holding more than one
                // would receive the events at each.
                text = text.Replace("END:VCALENDAR", strEvents);
                File.Delete(BelreRio.CommonControls.Common.FilePath);
                FileStream fileStream = new FileStream(BelreRio.CommonControls.Common.FilePath, FileMode.Create, FileAccess.ReadWrite);
                StreamWriter streamWriter = new StreamWriter(fileStream);
                streamWriter.Write(text);
                streamWriter.Close();
                fileStream.Close();
                streamWriter.Dispose();
                fileStream.Dispose();
                this.objComDataFunc.strIcsFile = text;
                return true;
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
                throw new Exception("@ InsertEventIntoWinCal()", e.InnerException);
            }
        }
        /// <summary>
        /// Looks up each id's event block and keeps each distinct non-empty block once. It removes
        /// those blocks from the feed, then rewrites the file and strIcsFile. Ids that are not
        /// found are skipped; when none is found the file is left as it is and the method still
        /// returns true.
        /// </summary>
        private bool DeleteEventFromWinCal(List<string> lstEventsDeleted, string WCalFeed)
        {
            string text = WCalFeed;
            ArrayList eventTexts = new ArrayList();
            try
            {
                int i = 0;
                string wCalEventById;
                while (i < lstEventsDeleted.Count)
                {
                    wCalEventById = this.GetWinCalEventById(lstEventsDeleted[i], text);
                    // Two ids can resolve to the same block, so each block text is stored only
                    // once.
                    if (!eventTexts.Contains(wCalEventById) && !string.IsNullOrEmpty(wCalEventById))
                    {
                        eventTexts.Add(wCalEventById);
                    }
                    i++;
                }
                if (eventTexts.Count == 0)
                {
                    return true;
                }
                foreach (string eventText in eventTexts)
                {
                    if (!string.IsNullOrEmpty(eventText))
                    {
                        // Only the block text itself is removed; the line breaks around it stay in
                        // the feed.
                        text = text.Replace(eventText, "");
                    }
                }
                File.Delete(BelreRio.CommonControls.Common.FilePath);
                FileStream fileStream = new FileStream(BelreRio.CommonControls.Common.FilePath, FileMode.CreateNew, FileAccess.ReadWrite);
                StreamWriter streamWriter = new StreamWriter(fileStream);
                streamWriter.Write(text);
                streamWriter.Close();
                fileStream.Close();
                streamWriter.Dispose();
                fileStream.Dispose();
                this.objComDataFunc.strIcsFile = text;
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
                throw new Exception("@ WindowsCalendarDeleteEvents()", e.InnerException);
            }
            return true;
        }
    }
}
