/*
 * Synchronises the application's own event store with a Google Calendar through the GData calendar
 * client. GoogleCalendarSynch is the entry point: IsUserAuthentic builds a fresh CalendarService
 * in the shared CommonDataFunctions.calservToken and signs in. Then either the application
 * calendar is created, or FetchFromGoogle pulls remote changes into the local XML before
 * PostToGoogle pushes local inserts, updates and deletions in batches. Both directions rely on the
 * same GCalInteraction instance, whose fetch methods fill the entry feeds and event lists that
 * later steps read. The shared Common.isFirstSync flag forces full rather than incremental fetches
 * until a push completes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelreRio.CommonControls;
using BelreRio.DAL.Common;
using Google.GData.Calendar;
using Google.GData.Client;
using Google.GData.Extensions;
using LorvoVan.Common;
using BelreRio.DAL.Calendar;
using BelreRio.Objects;
using BelreRio.Classes;
using BelreRio.DAL.User;

namespace LorvoVan.BLL
{
    public class GCalServiceClass
    {
        /// <summary>
        /// 180000 is 3 × 60 × 1000, so read as milliseconds it gives the three minutes named beside
        /// it; being public and static, it is read without an instance.
        /// </summary>
        public static double dblInterval = 180000d; //3mins

        /// <summary>
        /// Shared by every sync step: its fetch calls fill atomInsertedEntries, atomUpdatedEntries,
        /// atomDeletedEntries, lstNewEvents, lstUpdatedEvents, lstDeletedEvents and LastSyncDate,
        /// which the code below reads after each call.
        /// </summary>
        private GCalInteraction objGCalInteraction = new GCalInteraction();
        private AppInteraction objAppInteraction = AppInteraction.Instance;
        private List<EventObject> lstObjEvents = new List<EventObject>();
        private UserClass objUserClass = new UserClass();
        CommonDataFunctions objCDataFunctions = CommonDataFunctions.Instance;

        /// <summary>
        /// Pushes local changes to Google in three batches and then records the sync time; it has
        /// to run after IsUserAuthentic because every Batch call uses the calservToken created
        /// there.
        /// </summary>
        private void PostToGoogle()
        {
            try
            {
                ExceptionLogger.AppendToLog("Entered PostToGoogle()");
                // The batch address targets the application's own calendar by putting its id in
                // place of the 'default' segment of the batch feed address.
                Uri batchUri = new Uri(CommonDataFunctions.strBatchFeedUri.Replace("default", CommonDataFunctions.strAppCalId));
                List<EventObject> objEvents = new List<EventObject>();
                List<string> GoogleIdList = new List<String>();

                DateTime dtLastCalSettingsUpdatedDate = objCDataFunctions.GetCalendarLastUpdatedDate("Google");
                // On a first sync the stored date is ignored, so every application event is
                // gathered rather than only those changed since the last sync.
                if (BelreRio.CommonControls.Common.isFirstSync)
                    dtLastCalSettingsUpdatedDate = DateTime.MinValue;
                if (dtLastCalSettingsUpdatedDate == DateTime.MinValue)
                {
                    ExceptionLogger.AppendToLog("Handing the control over to FetchApplicationEvents()");
                    objGCalInteraction.FetchApplicationEvents(DateTime.MinValue, DateTime.MinValue);

                }
                else
                {
                    ExceptionLogger.AppendToLog("Handing the control over to FetchApplicationEvents()");
                    objGCalInteraction.FetchApplicationEvents(dtLastCalSettingsUpdatedDate, DateTime.MinValue);
                }

              

                if (objGCalInteraction.atomInsertedEntries != null && objGCalInteraction.atomInsertedEntries.Entries.Count > 0)
                {
                    // Results come back one entry per submitted event; only 200 or 201 results
                    // yield a mapping, and the listed error codes are just logged.
                    EventFeed result = (EventFeed)objCDataFunctions.calservToken.Batch(objGCalInteraction.atomInsertedEntries, batchUri);
                    ExceptionLogger.AppendToLog("Batch Insertion" + result.Entries.Count.ToString());
                    #region Insert Case
                    foreach (EventEntry evnEntry in result.Entries)
                    {
                        if (evnEntry.BatchData.Status.Code == 200 || evnEntry.BatchData.Status.Code == 201)
                        {
                            ExtendedProperty SubId = new ExtendedProperty();
                            string strSubId = string.Empty;
                            // Finds the first ExtendedProperty named EventId, which carries the
                            // local event id; the type must match exactly, so subclasses of
                            // ExtendedProperty are skipped.
                            for (int index = 0; index < evnEntry.ExtensionElements.Count; index++)
                            {
                                if (evnEntry.ExtensionElements[index].GetType().Equals(SubId.GetType()))
                                {
                                    SubId = evnEntry.ExtensionElements[index] as ExtendedProperty;
                                    if (SubId.Name == "EventId")
                                    {
                                        strSubId = SubId.Value;
                                        break;
                                    }
                                }
                            }
                            // Each mapping joins the local id, Google's event id and the edit
                            // address with '|~|'; for example, local id 17 and event id abc give
                            // '17|~|abc|~|' followed by the edit URI.
                            if (!string.IsNullOrEmpty(strSubId) && !string.IsNullOrEmpty(evnEntry.Id.AbsoluteUri.ToString()))
                                GoogleIdList.Add(strSubId + "|~|" + evnEntry.EventId + "|~|" + evnEntry.EditUri.ToString());
                        }
                        else if (evnEntry.BatchData.Status.Code == 400 || evnEntry.BatchData.Status.Code == 401 || evnEntry.BatchData.Status.Code == 403 ||
                                evnEntry.BatchData.Status.Code == 404 || evnEntry.BatchData.Status.Code == 409 || evnEntry.BatchData.Status.Code == 500)
                            ExceptionLogger.AppendToLog("Insertion" + evnEntry.BatchData.Status.Code.ToString());
                    }
                    #endregion
                }

                #region Update Case
                if (objGCalInteraction.atomUpdatedEntries != null && objGCalInteraction.atomUpdatedEntries.Entries.Count > 0)
                {
                    EventFeed result = (EventFeed)objCDataFunctions.calservToken.Batch(objGCalInteraction.atomUpdatedEntries, batchUri);
                    ExceptionLogger.AppendToLog("Batch Updation" + result.Entries.Count.ToString());
                    // Indexes the submitted update entries in step with the results, which assumes
                    // Google returns them in the order they were sent; it advances once per
                    // result, whatever the status.
                    int quickCounter = 0;

                    foreach (EventEntry evnEntry in result.Entries)
                    {
                        // A 404 means the event no longer exists on Google, so the same local
                        // entry is re-sent as a single-entry insert batch and its new ids are
                        // recorded as for an insert.
                        if (evnEntry.BatchData.Status.Code == 404)
                        {
                            // CreateFeedBatch wraps the original submitted entry, found through
                            // quickCounter, in a new feed marked as an insert.
                            AtomFeed result1 = objGCalInteraction.CreateFeedBatch((EventEntry)objGCalInteraction.atomUpdatedEntries.Entries[quickCounter], "insert");
                            AtomFeed result2 = objCDataFunctions.calservToken.Batch(result1, batchUri);

                            foreach (EventEntry evnEntry1 in result2.Entries)
                            {
                                if (evnEntry1.BatchData.Status.Code == 200 || evnEntry1.BatchData.Status.Code == 201)
                                {
                                    ExtendedProperty SubId = new ExtendedProperty();
                                    string strSubId = string.Empty;
                                    for (int index = 0; index < evnEntry1.ExtensionElements.Count; index++)
                                    {
                                        if (evnEntry1.ExtensionElements[index].GetType().Equals(SubId.GetType()))
                                        {
                                            SubId = evnEntry1.ExtensionElements[index] as ExtendedProperty;
                                            if (SubId.Name == "EventId")
                                            {
                                                strSubId = SubId.Value;
                                                break;
                                            }
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(strSubId) && !string.IsNullOrEmpty(evnEntry.Id.ToString()))
                                        GoogleIdList.Add(strSubId + "|~|" + evnEntry1.EventId + "|~|" + evnEntry1.EditUri.ToString());
                                }
                                else if (evnEntry1.BatchData.Status.Code == 400 || evnEntry1.BatchData.Status.Code == 401 || evnEntry1.BatchData.Status.Code == 403 ||
                                evnEntry1.BatchData.Status.Code == 404 || evnEntry1.BatchData.Status.Code == 409 || evnEntry1.BatchData.Status.Code == 500)
                                    ExceptionLogger.AppendToLog("Updation" + evnEntry.BatchData.Status.Code.ToString());
                            }
                        }
                        quickCounter++;

                        // A 404 result also reaches this check and, not being 200 or 201, is
                        // logged by the else branch after the re-insert above.
                        if (evnEntry.BatchData.Status.Code == 200 || evnEntry.BatchData.Status.Code == 201)
                        {
                            ExtendedProperty SubId = new ExtendedProperty();
                            string strSubId = string.Empty;
                            for (int index = 0; index < evnEntry.ExtensionElements.Count; index++)
                            {
                                if (evnEntry.ExtensionElements[index].GetType().Equals(SubId.GetType()))
                                {
                                    SubId = evnEntry.ExtensionElements[index] as ExtendedProperty;
                                    if (SubId.Name == "EventId")
                                    {
                                        strSubId = SubId.Value;
                                        break;
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(strSubId) && !string.IsNullOrEmpty(evnEntry.Id.ToString()))
                                GoogleIdList.Add(strSubId + "|~|" + evnEntry.EventId + "|~|" + evnEntry.EditUri.ToString());
                        }
                        else if (evnEntry.BatchData.Status.Code == 400 || evnEntry.BatchData.Status.Code == 401 || evnEntry.BatchData.Status.Code == 403 ||
                                evnEntry.BatchData.Status.Code == 404 || evnEntry.BatchData.Status.Code == 409 || evnEntry.BatchData.Status.Code == 500)
                            ExceptionLogger.AppendToLog("Deletion" + evnEntry.BatchData.Status.Code.ToString());
                    }
                }
                #endregion

                // Mappings from inserts, updates and re-inserts are written back to the local
                // store in one call, before deletions are sent.
                if (GoogleIdList.Count > 0)
                {
                    objGCalInteraction.UpdateEventsForGoogleId(GoogleIdList);
                }

                #region Delete Case
                if (objGCalInteraction.atomDeletedEntries != null && objGCalInteraction.atomDeletedEntries.Entries.Count > 0)
                {
                    // The local records are cleared using the edit addresses of the submitted
                    // delete entries, each address once, whatever status the batch results carry.
                    EventFeed result = (EventFeed)objCDataFunctions.calservToken.Batch(objGCalInteraction.atomDeletedEntries, batchUri);
                    List<string> EditUriList = new List<string>();
                    foreach (EventEntry entry in objGCalInteraction.atomDeletedEntries.Entries)
                    {
                        String str = entry.EditUri.Content;
                        if (EditUriList != null && !EditUriList.Contains(str))
                            EditUriList.Add(str);
                    }
                    if (EditUriList.Count > 0)
                        objGCalInteraction.DeleteEventsFromDeletedEventsXML(EditUriList);
                }
                #endregion

                // The next incremental sync starts from the time the interaction recorded during
                // the fetch, or from now when it recorded none.
                if (objGCalInteraction.LastSyncDate != DateTime.MinValue)
                    objGCalInteraction.UpdateGoogleLastUpdatedDate(objGCalInteraction.LastSyncDate, "Google");
                else
                    objGCalInteraction.UpdateGoogleLastUpdatedDate(DateTime.Now, "Google");
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ PostToGoolge()", ex.InnerException);
            }
        }

        /// <summary>
        /// Pulls Google changes into the local XML: deletions are applied first, then new and
        /// updated events are written together.
        /// </summary>
        private void FetchFromGoogle()
        {
            try
            {
                List<EventObject> lstEvents = new List<EventObject>();

                DateTime dtLastCalSettingsUpdatedDate = objCDataFunctions.GetCalendarLastUpdatedDate("Google");
                if (BelreRio.CommonControls.Common.isFirstSync)
                    dtLastCalSettingsUpdatedDate = DateTime.MinValue;
                // A missing date, a first sync or a last sync more than 15 days old triggers a
                // full fetch; for example, a sync 20 days ago refetches everything, while one 3
                // days ago asks only for changes since then.
                if (dtLastCalSettingsUpdatedDate == DateTime.MinValue || dtLastCalSettingsUpdatedDate < DateTime.Now.AddDays(-15))
                    objGCalInteraction.FetchGoogleEvents(DateTime.MinValue, DateTime.MinValue);
                else
                    objGCalInteraction.FetchGoogleEvents(dtLastCalSettingsUpdatedDate, DateTime.MinValue);

                if (objGCalInteraction.lstNewEvents != null)
                {
                    // lstEvents now refers to the interaction's own new-events list, so the
                    // updated events appended below also land in that list; updates are merged
                    // only when the new-events list is not null.
                    lstEvents = objGCalInteraction.lstNewEvents;
                    if (objGCalInteraction.lstUpdatedEvents != null && objGCalInteraction.lstUpdatedEvents.Count > 0)
                    {
                        foreach (EventObject objEvent in objGCalInteraction.lstUpdatedEvents)
                        {
                            lstEvents.Add(objEvent);
                        }
                    }
                }

                if (objGCalInteraction.lstDeletedEvents != null && objGCalInteraction.lstDeletedEvents.Count > 0)
                {
                    ExceptionLogger.AppendToLog("Going to Delete Events from XML count:" + objGCalInteraction.lstDeletedEvents.Count.ToString());
                    ApplicationCalendarDeleteEvents(objGCalInteraction.lstDeletedEvents);
                }

                if (lstEvents != null && lstEvents.Count > 0)
                {
                    ExceptionLogger.AppendToLog("Going to Insert Events in XML count:" + lstEvents.Count.ToString());
                    ApplicationCalendarWriteToXML(lstEvents);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ FetchFromGoogle()", ex.InnerException);
            }
        }

        /// <summary>
        /// This Function Causes the Application Calendar(Native Data file is created) to Insert Events.
        /// </summary>
        /// <param name="lstEvents"></param>
        /// <returns>True for a success</returns>
        public bool ApplicationCalendarWriteToXML(List<EventObject> lstEvents)
        {
            int notFoundUserIDEvents = 0; //Indicates EventObject List Entries that are not processed to the Data Layer
            try
            {
                // The count of events not written is discarded; only the data layer's success flag
                // reaches the caller, and failures are rethrown with the original exception as
                // inner.
                return objAppInteraction.WriteToXML(lstEvents, out notFoundUserIDEvents);
            }
            catch (Exception ex)
            {
                throw new Exception("@ ApplicationCalendarWriteToXML()", ex);
            }
        }

        /// <summary>
        /// Indicates Initiation of Event deletion causing Application Data file to be updated
        /// </summary>
        /// <param name="lstEvents">List of EventObjects</param>
        /// <returns>Success Status - True</returns>
        public bool ApplicationCalendarDeleteEvents(List<EventObject> lstEvents)
        {
            try
            {
                // Deletes events one by one; the result is that of the final DeleteEvent call, so
                // an empty list returns false.
                bool isEventDeleted = false;
                List<string> GoogleIdforDeletedEvents = new List<string>();
                foreach (EventObject objEvent in lstEvents)
                {
                    isEventDeleted = objAppInteraction.DeleteEvent(objEvent);
                    if (isEventDeleted)
                        GoogleIdforDeletedEvents.Add(objEvent.Id);
                }
               

                return isEventDeleted;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ ApplicationCalendarWriteToXML()", ex.InnerException);
            }
        }

        /// <summary>
        /// Main Method Serves to Synchronize the Google and Application Calendars
        /// </summary>
        public void GoogleCalendarSynch()
        {
            try
            {
                // A failed sign-in ends the sync silently; a missing application calendar is only
                // created on this pass, and events are exchanged from the next call on.
                if (IsUserAuthentic())
                {
                    if (!objGCalInteraction.DoesCalendarExist())
                    {
                        objGCalInteraction.CreateCalendar();
                    }
                    else
                    {
                        // The events file is loaded before the fetch and again before the push, so
                        // PostToGoogle works from the file as FetchFromGoogle left it.
                        objCDataFunctions.LoadXMLFile(CommonDataFunctions.EventsFile);
                        try
                        {
                            FetchFromGoogle();
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.AppendToLog(ex);
                            throw new Exception("@ FetchFromGoogle()", ex.InnerException);
                        }
                        objCDataFunctions.LoadXMLFile(CommonDataFunctions.EventsFile);
                        try
                        {
                            PostToGoogle();
                            // Cleared only after a push finishes without throwing, so a failed
                            // first sync is retried as a full one.
                            BelreRio.CommonControls.Common.isFirstSync = false;
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.AppendToLog(ex);
                            throw new Exception("@ PostToGoogle()", ex.InnerException);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ GoogleCalendarSynch()", ex.InnerException);
            }
        }

        public static bool ApplicationRunning()
        {
            return false;
        }

        /// <summary>
        /// Returns whether Google accepted the user's stored credentials; as a side effect it
        /// replaces the shared calservToken that every later batch call uses.
        /// </summary>
        public bool IsUserAuthentic()
        {
            try
            {
                BelreRio.Objects.UserObject objUser = new BelreRio.Objects.UserObject();
                objUser = objUserClass.GetUserDetails(CommonDataFunctions.familyID);

                objCDataFunctions.calservToken = new Google.GData.Calendar.CalendarService(CommonDataFunctions.strAppName);
                string userID ;
                string password;
                // When the user marked the internet calendar as the same account, the mail
                // calendar credentials are used; otherwise the separate internet calendar ones
                // are.
                if (objUser.IsSameAsInternetCalendar)
                {
                    userID = objUser.CalendarUserNameforMail;
                    password = objUser.CalendarUserPassword;
                }
                else
                {
                    userID = objUser.InternetCalUserName;
                    password = objUser.InternetCalPassword;
                }
                // The settings-changed flag is handed to the interaction and then reset in storage
                // before signing in, so it is consumed even if authentication fails.
                objGCalInteraction.HasAccountSettingsChanged = objUser.IsSettingsChanged;
                objUserClass.SetSettingsChangedParameter(false);
                return (objGCalInteraction.Authenticate(userID, password));

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ IsUserAuthentic()", ex.InnerException);
            }
        }
    }
}
