/*
 * Syncs the app's events with a Windows Calendar .ics feed in both directions.
 * WindowsCalendarSynch drives it: it checks the calendar exists and calls GetIcsFile, whose
 * strIcsFile becomes the feed. It then runs FetchFromWinCal, which pulls calendar events, keeps
 * the new and changed ones and writes them to the app's XML and back to the feed. Last comes
 * PostToWinCal, which pushes the app's deletions, creations and updates. Per-calendar last-updated
 * dates for "Windows" decide between a full and an incremental pass; MinSupportedDateTime means
 * never synced. Id lists on the two AppInteraction holders are shared across the phases and
 * cleared at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using LorvoVan.Common;
using BelreRio.Objects;
using BelreRio.DAL.Calendar;
using BelreRio.DAL.Common;
using System.Globalization;
namespace LorvoVan.BLL
{
    public class WCalServiceClass
    {
        public static double dblInterval = 180000;

        private FormatConversion objFormatConversion = FormatConversion.Instance;
        private AppInteraction objAppInteraction = AppInteraction.Instance;
        private List<EventObject> lstObjEvents = new List<EventObject>();
        private WCalInteraction objWCalInteraction = new WCalInteraction();
        private CommonDataFunctions objCDataFunctions = CommonDataFunctions.Instance;
       
        #region WindowsCalendar Related Methods

        // This method gets events from WCal
        public List<EventObject> WindowsCalendarGetEvents(DateTime datetimeDateFrom, DateTime datetimeDateTill, string WCalFeed)
        {
            bool bUploadAllEvents = false;

            // A from-date of the calendar's minimum marks a full upload; the flag is handed on to
            // WCalEventUpdated below.
            if (datetimeDateFrom == DateTimeFormatInfo.CurrentInfo.Calendar.MinSupportedDateTime)
            {
                bUploadAllEvents = true;

            }
            List<EventObject> lstButLDEvents = new List<EventObject>();

          
          
            // The app's deleted ids are read once and used twice: to drop matching calendar
            // events, then to judge calendar events the app has no record of.
            List<string> lstDeletedIds = objAppInteraction.GetDeletedEventIDs("Windows");
            
           
            // Get all the existing events from WCal
            lstButLDEvents = objWCalInteraction.GetAllExistingEvents(WCalFeed);
             

            // Remove those events that have been deleted by the user from the LD Application
            if (lstButLDEvents != null && lstButLDEvents.Count > 0)
            {
                List<EventObject> lstEvents = new List<EventObject>();
                // Each calendar event is checked against every deleted id; a match on Id drops it.
                // This is string equality on the ids, so it is exact and case-sensitive.
                foreach (EventObject objEvent in lstButLDEvents)
                {
                    bool bDelete = false;

                    if (lstDeletedIds != null && lstDeletedIds.Count > 0)
                    {
                        
                        for (int i = 0; i < lstDeletedIds.Count; i++)
                        {
                            if (objEvent.Id == lstDeletedIds[i].ToString())
                            {
                                bDelete = true;
                                break;
                            }
                        }
                    }

                    if (!bDelete)
                    {
                      
                        lstEvents.Add(objEvent);
                    }
                }
                if (lstEvents != null || lstEvents.Count > 0)
                {
                    lstButLDEvents = lstEvents;
                }

                // Get all existing events in LD Application, will be used for comparison while fetching events from WCal
                // The new edited events have to be added / edited to / in LD Application.
                if (datetimeDateFrom != CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                {
                    List<EventObject> lstChangedEvents = new List<EventObject>();
                    List<EventObject> lstLDEvents = objAppInteraction.GetAppFilteredEventsOnRange("");
                    List<string> lstLDEventIds = new List<string>();
                    if (lstLDEvents != null)
                    {
                        foreach (EventObject objLDEvent in lstLDEvents)
                        {
                            lstLDEventIds.Add(objLDEvent.Id);
                        }
                    }

                    foreach (EventObject objButEvent in lstButLDEvents)
                    {
                        bool UpdateEvent = false;

                        EventObject objLDEvent = null;

                        
                        // Each calendar event is looked up in the app by its Id; null means the
                        // app has never stored it.
                        objLDEvent = objAppInteraction.GetEventById(objButEvent.Id);

                        if (objLDEvent == null)
                        {
                            // An event unknown to the app is kept when it is flagged NewEvent or
                            // its id is not among the deleted ones. Otherwise it is logged and
                            // dropped.
                            if (objButEvent.EventState == EventObject.EventStates.NewEvent || !(lstDeletedIds.Contains(objButEvent.Id)))
                            {
                                
                                lstChangedEvents.Add(objButEvent);
                            }
                            else
                                objCDataFunctions.WriteToWinCalSynchLog("Attempt to delete an invalid event from xml at WindowsCalendarGetEvents().");
                        }

                        else
                        {
                            // For a known event WCalEventUpdated decides whether the calendar copy
                            // differs. When it does, GetUpdatedEventObject builds the merged
                            // object that is returned instead of the raw calendar one.
                            UpdateEvent = objWCalInteraction.WCalEventUpdated(objLDEvent, objButEvent, bUploadAllEvents);

                            if (UpdateEvent)
                            {
                                EventObject objUpdatedEvent = objWCalInteraction.GetUpdatedEventObject(objLDEvent, objButEvent);
                                lstChangedEvents.Add(objUpdatedEvent);
                            }
                        }
                    }
                    // From here on the result holds only new and changed events; unchanged ones
                    // drop out, so an empty list means nothing to write.
                    lstButLDEvents = lstChangedEvents;
                }
            }
            // When the calendar yields null or no events, that value is returned untouched.
            return lstButLDEvents;
        }


        /// <summary>
        /// Creates .ics file 
        /// </summary>
        public string CreateEvent(EventObject objEvent, string strFileName)
        {

            // Wraps the single event text from ConvertToWCalEventString in a VCALENDAR block, with
            // each header line ended by Environment.NewLine.
            string strEvent = string.Empty;
            strEvent += "BEGIN:VCALENDAR" + System.Environment.NewLine;
            strEvent += "VERSION:2.0" + System.Environment.NewLine;
            strEvent += "PRODID: -//Microsoft Corporation//Windows Calendar 1.0//EN" + System.Environment.NewLine;
            strEvent += "METHOD:PUBLISH" + System.Environment.NewLine;
            strEvent += objFormatConversion.ConvertToWCalEventString(objEvent, true);
            strEvent += "END:VCALENDAR";
            // The file is named Event plus strFileName with an .ics extension under ImagesPath.
            // File.Create overwrites an existing file of that name, so callers reusing a name
            // replace the earlier file.
            string strReturnfile = "\\Event" + strFileName + ".ics";
            string strPath = CommonDataFunctions.ImagesPath + strReturnfile;
            FileStream objFStream = File.Create(strPath);
            StreamWriter objWriter = new StreamWriter(objFStream);
            objWriter.Write(strEvent);
            // Closing the writer flushes its buffered text into the stream; it also closes the
            // stream, so the later Close and Dispose calls add nothing.
            objWriter.Close();
            objFStream.Close();
            objWriter.Dispose();
            objFStream.Dispose();
            return strPath;
        }
        #endregion

        #region Calendar SyncService Exposed Methods

        /// <summary>
        /// These three wrappers pass straight to WCalInteraction and rethrow failures with a
        /// message naming the method. The inner exception given is the caught one's InnerException,
        /// which is null when it had none.
        /// </summary>
        public bool WindowsCalendarInsertEvents(List<EventObject> lstEvents, string WCalFeed)
        {

            try
            {
                return objWCalInteraction.InsertEvents(lstEvents, WCalFeed);
            }

            catch (Exception ex)
            {
                Common.ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ WindowsCalendarInsertEvents()", ex.InnerException);

            }
        }

        public bool WindowsCalendarUpdateEvents(List<EventObject> lstEvents, string WCalFeed)
        {

            try
            {
                return objWCalInteraction.UpdateEvents(lstEvents, WCalFeed);
            }
            catch (Exception ex)
            {
                // Unlike insert and delete, a failed update is not logged here, so it reaches the
                // log only if a caller logs it.
                throw new Exception("@ WindowsCalendarUpdateEvents()", ex.InnerException);
            }

        }
        
        public bool WindowsCalendarDeleteEvents(List<string> lstEvents, string WCalFeed)
        {
            try
            {
                return objWCalInteraction.DeleteEvent(lstEvents,WCalFeed);
            }
            catch (Exception ex)
            {

                Common.ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ WindowsCalendarDeleteEvents()", ex.InnerException);
            }

        }

      

        /// <summary>
        /// Posting to WindowsCalendar
        /// </summary>
        private void PostToWinCal(string WCalFeed)
        {
            #region Variables Declarations
            List<string> lstStrDeletedIDsEvents;
            List<EventObject> lstObjEventsFromApp = new List<EventObject>();
            bool CreatedSuccess = false;
            bool UpdateSuccess = false;
            #endregion
            try
            {
                //Get AppLast updated date
                DateTime dtAppLastUpdatedDate = objCDataFunctions.GetCalendarLastUpdatedDate("Windows");

                // If the app has never posted to this calendar, every app event (empty filter) is
                // inserted and no create/update split or delete pass runs.
                if (dtAppLastUpdatedDate == CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                {
                    lstObjEventsFromApp = ApplicationCalendarGetEvents(string.Empty);

                    if (lstObjEventsFromApp != null && lstObjEventsFromApp.Count > 0)
                    {
                        CreatedSuccess = WindowsCalendarInsertEvents(lstObjEventsFromApp, WCalFeed);
                    }




                }
                else
                {
                    lstObjEventsFromApp = ApplicationCalendarGetEvents("Windows");


                    List<EventObject> lstObjEventsToCreate = new List<EventObject>();
                    List<EventObject> lstObjEventsToUpdate = new List<EventObject>();

                    foreach (EventObject objEvent in lstObjEventsFromApp)
                    {
                        // A VistaCalendarId of "none", compared ignoring case, means the event is
                        // not in the calendar yet, so it is created; any other value means it is
                        // updated.
                        if (objEvent.VistaCalendarId.ToLower() != "none")
                        {
                            lstObjEventsToUpdate.Add(objEvent);
                        }
                        else
                        {
                            lstObjEventsToCreate.Add(objEvent);
                        }

                    }


                    // The bool result is not checked; this call logs and returns false on failure,
                    // and the post continues.
                    WindowsCalendarGetDeletedEvents();
                    lstStrDeletedIDsEvents = ApplicationCalendarGetDeletedEvents();

                    if (lstStrDeletedIDsEvents != null && lstStrDeletedIDsEvents.Count > 0)
                    {
                        // Once GetIcsFile has set strIcsFile, it replaces the feed passed in for
                        // deletes, inserts and updates.
                        if (!string.IsNullOrEmpty(objCDataFunctions.strIcsFile))
                            WCalFeed = objCDataFunctions.strIcsFile;
                        WindowsCalendarDeleteEvents(lstStrDeletedIDsEvents, WCalFeed);
                    }

                    // The insert also runs when lstXMLEventIds holds ids even if no app event
                    // needs creating. FetchFromWinCal resets that list each sync, and if it is
                    // null no insert runs.
                    if (objWCalInteraction.objAppInteraction.lstXMLEventIds != null)
                    {
                        if ((lstObjEventsToCreate != null && lstObjEventsToCreate.Count > 0) || (objWCalInteraction.objAppInteraction.lstXMLEventIds.Count > 0))
                        {
                            if (!string.IsNullOrEmpty(objCDataFunctions.strIcsFile))
                                WCalFeed = objCDataFunctions.strIcsFile;
                            CreatedSuccess = WindowsCalendarInsertEvents(lstObjEventsToCreate, WCalFeed);
                        }
                    }

                    if (lstObjEventsToUpdate != null && lstObjEventsToUpdate.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(objCDataFunctions.strIcsFile))
                            WCalFeed = objCDataFunctions.strIcsFile;
                        UpdateSuccess = WindowsCalendarUpdateEvents(lstObjEventsToUpdate, WCalFeed);
                    }
                }

                //If any events were created or updated successfully.
                if (CreatedSuccess || UpdateSuccess)
                {
                    objCDataFunctions.UpdateCalendarLastUpdatedDate(DateTime.Now, "Windows");
                }


            }
            catch (Exception ex)
            {
                Common.ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ PostToWinCal()", ex.InnerException);

            }

        }

        /// <summary>
        /// Returns null after logging on any failure, so callers must allow for null as well as an
        /// empty list.
        /// </summary>
        public List<EventObject> ApplicationCalendarGetEvents(string SynchCalendar)
        {
            try
            {
                List<EventObject> lstObjEvents = new List<EventObject>();
                if (objWCalInteraction.objAppInteraction.lstICSEventIds != null)
                {
                    // Copies the reference, so both AppInteraction holders then share the same id
                    // list rather than separate copies.
                    objAppInteraction.lstICSEventIds = objWCalInteraction.objAppInteraction.lstICSEventIds;
                }

                lstObjEvents = objWCalInteraction.objAppInteraction.GetAppFilteredEventsOnRange(SynchCalendar);

                return lstObjEvents;
            }

            catch (Exception ex)
            {
                Common.ExceptionLogger.AppendToLog(ex);
                return null;
            }

        }

        public List<string> ApplicationCalendarGetDeletedEvents()
        {

            try
            {
                List<string> lstStrDeletedEvents = new List<string>();

                lstStrDeletedEvents = objAppInteraction.GetDeletedEventIDs("Windows");
                return lstStrDeletedEvents;
            }

            catch (Exception ex)
            {
                Common.ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ ApplicationCalendarGetDeletedEvents()", ex.InnerException);

            }

        }

        /// <summary>
        /// Returns false after logging instead of throwing, so a failure here never stops a sync.
        /// </summary>
        public bool WindowsCalendarGetDeletedEvents()
        {
            try
            {
              return objAppInteraction.GetWindowsCalendarDeletedEvents();
            }
            catch (Exception ex)
            {
                Common.ExceptionLogger.AppendToLog(ex);
                return false;

            }
        }

        public bool ApplicationCalendarWriteToXML(List<EventObject> lstEvents, string WCalFeed)
        {
            bool bRetVal;
            int iWriteCount = 0;

            try
            {
                // The fetched events are written to the app's XML first; only if that succeeds are
                // they pushed back to the feed as updates. A failed write returns false without
                // touching the calendar.
                bRetVal = objAppInteraction.WriteToXML(lstEvents, out iWriteCount);

                if (bRetVal)
                {
                    bRetVal = WindowsCalendarUpdateEvents(lstEvents, WCalFeed);
                }
                return bRetVal;
            }

            catch (Exception ex)
            {

                // Here the whole caught exception is kept as the inner one, unlike the other
                // wrappers.
                throw new Exception("@ ApplicationCalendarWriteToXML()", ex);

            }


        }

        #endregion

        #region MySync Related Methods

      private void FetchFromWinCal(string strWCalFeed)
        {
            List<EventObject> lstEvents = new List<EventObject>();

            List<EventObject> lstObjFilteredevents = new List<EventObject>();
            // Both id lists start empty on every fetch, so ids gathered by an earlier sync cannot
            // affect this one's post phase.
            objWCalInteraction.objAppInteraction.lstXMLEventIds = new List<string>();
            objWCalInteraction.objAppInteraction.lstICSEventIds = new List<string>();
            DateTime dtAppLastUpdatedDate = objCDataFunctions.GetApplicationLastUpdatedDate("Windows");
            bool bUpdateTime = false;
            // Never fetched before: both dates are the minimum, which makes
            // WindowsCalendarGetEvents do a full fetch. The till date is the minimum in both
            // calls.
            if (dtAppLastUpdatedDate == CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
            {
                lstEvents = WindowsCalendarGetEvents(DateTimeFormatInfo.CurrentInfo.Calendar.MinSupportedDateTime, DateTimeFormatInfo.CurrentInfo.Calendar.MinSupportedDateTime, strWCalFeed);
            }
            else
            {
                lstEvents = WindowsCalendarGetEvents(dtAppLastUpdatedDate, DateTimeFormatInfo.CurrentInfo.Calendar.MinSupportedDateTime, strWCalFeed);
            }

                if (lstEvents != null && lstEvents.Count > 0)
                {
                    try
                    {
                        bUpdateTime = ApplicationCalendarWriteToXML(lstEvents, strWCalFeed);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("@ FetchFromWinCal()", ex);
                    }
                }
               

                // The app's last-updated date advances when the write and the update both
                // succeeded. It also advances on a first sync even if nothing was fetched, so an
                // empty calendar still counts as synced once.
                if (bUpdateTime || dtAppLastUpdatedDate == CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                {
                    objAppInteraction.UpdateAppLastUpdatedDate(DateTime.Now, "Windows");
                }
            

        }

      /// <summary>
      /// Setting both dates to the minimum makes the next sync a full fetch and a full upload.
      /// Every event drops the old file's id and is marked for the new file, so the upload writes
      /// it there instead of removing it as deleted from the file.
      /// </summary>
      public void ResetCalendarUpdateDate()
      {
          objAppInteraction.UpdateAppLastUpdatedDate(CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime, "Windows");
          objCDataFunctions.UpdateCalendarLastUpdatedDate(CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime, "Windows");
          System.Xml.XmlDocument xmlEvents = objCDataFunctions.LoadXMLFile(CommonDataFunctions.EventsFile);
          // Selects every Event element directly under DataRoot. Each must have a VistaCalendarId
          // child, or the indexer returns null and the loop throws before the file is saved.
          foreach (System.Xml.XmlElement elm in xmlEvents.DocumentElement.SelectNodes("/DataRoot/Event"))
          {
              elm.SetAttribute("WCalSync", true.ToString());
              elm["VistaCalendarId"].InnerText = CommonDataFunctions.strDefaultValue;
          }
          xmlEvents.Save(CommonDataFunctions.EventsFile);
      }

        public void WindowsCalendarSynch()
        {
            if (objWCalInteraction.DoesCalendarExist())
            {
                try
                {
                    // GetIcsFile supplies strIcsFile, which both later phases use as their feed;
                    // if it throws, the sync is logged and abandoned before any data moves.
                    objWCalInteraction.GetIcsFile();
                }
                catch (Exception ex)
                {
                    Common.ExceptionLogger.AppendToLog(ex);
                    return;
                }

                #region Fetch from WinCal
                // Each phase catches its own failure, logs it and returns, so a failed fetch skips
                // the post and the closing log line.
                try
                {

                    FetchFromWinCal(objCDataFunctions.strIcsFile);
                }

                catch (Exception ex)
                {
                    Common.ExceptionLogger.AppendToLog(ex);
                    return;
                }
                #endregion

                #region Post to WinCal
                try
                {
                    
                   PostToWinCal(objCDataFunctions.strIcsFile);

                }

                catch (Exception ex)
                {
                    Common.ExceptionLogger.AppendToLog(ex);
                    return;
                }
                #endregion

                // The shared id lists are cleared only after both phases succeed; an early return
                // leaves them for FetchFromWinCal to reset next time.
                objAppInteraction.lstICSEventIds = new List<string>();
                objWCalInteraction.objAppInteraction.lstICSEventIds = new List<string>();

            }
            else
            {
                // With no calendar present it is created, and no fetch or post happens until the
                // next call.
                objWCalInteraction.CreateApplicationCalendar();
            }
            objFormatConversion.objComDataFunc.WriteToWinCalSynchLog("Finished WindowsCalendarSynch().");

        }

        #endregion

    }
}
