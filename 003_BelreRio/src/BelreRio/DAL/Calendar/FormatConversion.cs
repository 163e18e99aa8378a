/*
 * Converts calendar events between the application's EventObject and three other forms: Google
 * Data EventEntry and AtomFeed batches, stored XML event elements, and iCalendar-style VEVENT
 * text. ConvertToEventEntery builds an EventEntry from an EventObject, using
 * EventObjectToGoogleRecurrenceString for recurrence, ConvertToReminderMinutes for the alert and
 * named extended properties for the app-only fields; CreateFeedBatch wraps such entries into batch
 * feeds. ConvertToEventObject parses that recurrence text and reads those properties back.
 * ConvertToEventObject(XmlNode) and FetchEventFromNode read stored elements, while
 * ConvertToWCalEventString and ConvertToEventObjectFromWCalString write and read VEVENT text, with
 * small lookup methods translating reminders between names, minute counts and several string
 * spellings. All of this runs on the one instance behind Instance, whose boolAlreadyUTC field is
 * set by ConvertToWCalEventString and then read by Return_T_Date, so that call order must hold.
 */
namespace BelreRio.DAL.Calendar
{ 
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Media;
    using System.Xml;
    using BelreRio.Classes;
    using BelreRio.DAL.Common;
    using BelreRio.Objects;
    using System.Text;

    using LorvoVan.Common;
    using Google.GData.Client;
    using Google.GData.Calendar;
    using Google.GData.Extensions;
    using System.Linq;


    /// <summary>
    /// All work goes through the single instance behind Instance, apart from the static copies of
    /// several helpers that FetchEventFromNode uses. The two private fields below are the only
    /// state kept between calls, and they belong to the VEVENT writer and reader.
    /// </summary>
    public class FormatConversion
    {
        #region Declarations

        /// <summary>
        /// Created once when the type is initialised. Together with the private constructor this
        /// makes Instance the only way to reach a FormatConversion, so boolAlreadyUTC and
        /// intMinutesToAdd are shared by every caller in the process.
        /// </summary>
        private static FormatConversion formatConversion = new FormatConversion();

        /// <summary>
        /// Returns the same object on every call; there is no lazy creation or locking here.
        /// </summary>
        public static FormatConversion Instance
        {
            get
            {
                return formatConversion;
            }
        }

        /// <summary>
        /// Private, so no other code can create a second instance with its own copy of the fields.
        /// </summary>
        private FormatConversion()
        {

        }

        /// <summary>
        /// Written by ConvertToWCalEventString from its BeingUpdated argument and read by
        /// Return_T_Date(string, string). True writes wall-clock times unchanged; false converts
        /// them to UTC first. A direct call to Return_T_Date therefore sees whatever value the last
        /// ConvertToWCalEventString call left here.
        /// </summary>
        private bool boolAlreadyUTC;
        /// <summary>
        /// Number of minutes added to the start to get the end when VEVENT text has DURATION but no
        /// DTEND. It is written and read only inside ConvertToEventObjectFromWCalString, so the
        /// value left between calls has no effect.
        /// </summary>
        int intMinutesToAdd;
        /// <summary>
        /// Shared helper that supplies the calendar service token, new event ids, date parsing, tag
        /// checks, validation and the family id used throughout these conversions.
        /// </summary>
        public CommonDataFunctions objComDataFunc = CommonDataFunctions.Instance;


        #endregion

        #region Public Methods

        /// <summary>
        /// Wraps a list of entries into one batch feed for the app calendar. Each entry gets batch
        /// data whose id is its title text and whose operation comes from Operation, and every
        /// entry is added to the feed. When Operation is not insert, update or delete, the entry
        /// keeps its existing BatchData. The method returns null when there is no calendar service
        /// token, and logs any exception before rethrowing it wrapped with the method name.
        /// </summary>
        public AtomFeed CreateFeedBatch(List<EventEntry> EventEntries, string Operation)
        {
            try
            {
                // The batch URL is strBatchFeedUri with every "default" replaced by the app
                // calendar id. It is built before the token check, so a malformed URI throws even
                // when the method would otherwise return null.
                Uri feedBatchUrl = new Uri(CommonDataFunctions.strBatchFeedUri.Replace("default", CommonDataFunctions.strAppCalId));
                if (objComDataFunc.calservToken == null)
                    return null;
                // Creates atom feed
                AtomFeed updateFeed = new AtomFeed(feedBatchUrl, objComDataFunc.calservToken);

                //Sets the batch border operation
                foreach (EventEntry eveEntry in EventEntries)
                {
                    // Lower-cased on every pass, so "Insert" and "INSERT" both choose the insert
                    // case. With a non-empty list, a null Operation throws here and ends in the
                    // catch below.
                    switch (Operation.ToLower())
                    {
                        case "insert":
                            // The entry's title text becomes the batch id, so entries with equal
                            // titles carry equal ids within the feed.
                            eveEntry.BatchData = new GDataBatchEntryData(eveEntry.Title.Text, GDataBatchOperationType.insert);
                            break;
                        case "update":
                            eveEntry.BatchData = new GDataBatchEntryData(eveEntry.Title.Text, GDataBatchOperationType.update);
                            break;
                        case "delete":
                            eveEntry.BatchData = new GDataBatchEntryData(eveEntry.Title.Text, GDataBatchOperationType.delete);
                            break;
                    }
                    // This sits outside the switch, so an unrecognised operation still puts the
                    // entry into the feed.
                    updateFeed.Entries.Add(eveEntry);
                }

                return updateFeed;
            }
            catch (Exception ex)
            {
                // Logged first, then wrapped, so the caller receives the original exception as
                // InnerException.
                ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ CreateFeedBatch()", ex);
            }
        }

        /// <summary>
        /// Same steps as the list overload for one entry. BatchData is set on the passed object
        /// itself, so the caller's EventEntry is changed, and the returned feed holds only that
        /// entry.
        /// </summary>
        public AtomFeed CreateFeedBatch(EventEntry eveEntry, string Operation)
        {
            try
            {
                // Same URL rule as the list overload: "default" in the batch feed URI is replaced
                // by the app calendar id.
                Uri feedBatchUrl = new Uri(CommonDataFunctions.strBatchFeedUri.Replace("default", CommonDataFunctions.strAppCalId));

                // Creates atom feed
                if (objComDataFunc.calservToken == null)
                    return null;
                AtomFeed updateFeed = new AtomFeed(feedBatchUrl, objComDataFunc.calservToken);

                //Sets the batch border operation
                switch (Operation.ToLower())
                {
                    case "insert":
                        eveEntry.BatchData = new GDataBatchEntryData(eveEntry.Title.Text, GDataBatchOperationType.insert);
                        break;
                    case "update":
                        eveEntry.BatchData = new GDataBatchEntryData(eveEntry.Title.Text, GDataBatchOperationType.update);
                        break;
                    case "delete":
                        eveEntry.BatchData = new GDataBatchEntryData(eveEntry.Title.Text, GDataBatchOperationType.delete);
                        break;
                }

                updateFeed.Entries.Add(eveEntry);
                return updateFeed;
            }
            catch (Exception ex)
            {
               ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ CreateFeedBatch()", ex);
            }
        }

        /// <summary>
        /// Converts each non-null EventObject with ConvertToEventEntery and keeps the results in
        /// input order. A null or empty input returns null rather than an empty list.
        /// ConvertToEventEntery always returns its entry, even after logging an exception part way
        /// through, so the null check below does not filter out partly filled entries.
        /// </summary>
        public List<EventEntry> ConvertToEventEntryList(List<EventObject> lstEventObjects, string Operation)
        {
            if (lstEventObjects != null && lstEventObjects.Count > 0)
            {
                List<EventEntry> lstEventEntries = new List<EventEntry>();
                EventObject eve = new EventObject();
                EventEntry eveEntry = new EventEntry();


                for (int i = 0; i < lstEventObjects.Count; i++)
                {
                    eve = lstEventObjects[i];

                    if (eve != null)
                    {
                        // Operation is passed through; within ConvertToEventEntery only "update"
                        // changes the result, by adding the edit URI.
                        eveEntry = ConvertToEventEntery(eve, Operation);
                        if (eveEntry != null)
                        {
                            lstEventEntries.Add(eveEntry);
                        }
                    }
                }
                return lstEventEntries;
            }

            // Null for null or empty input, so callers must check before iterating the result.
            return null;
        }

        /// <summary>
        /// Converts feed entries back into EventObjects. Entries that are not EventEntry are
        /// skipped, as are any for which ConvertToEventObject returns null. Unlike
        /// ConvertToEventEntryList, a null or empty input gives an empty list; null is returned
        /// only when an exception reaches the catch below.
        /// </summary>
        public List<EventObject> ConvertToEventObjectList(List<AtomEntry> lstAtomEvents)
        {
            try
            {
                List<EventObject> lstEvents = new List<EventObject>();

                if (lstAtomEvents != null && lstAtomEvents.Count > 0)
                {
                    EventObject eveObj = new EventObject();
                    EventEntry eveEntry = new EventEntry();

                    for (int i = 0; i < lstAtomEvents.Count; i++)
                    {
                        // The as cast yields null for other AtomEntry kinds, and the next check
                        // skips those.
                        eveEntry = lstAtomEvents[i] as EventEntry;

                        if (eveEntry != null)
                        {

                            // Returns null for a null first When or for a logged exception inside;
                            // such events are left out of the list.
                            eveObj = ConvertToEventObject(eveEntry);

                            if (eveObj != null)
                            {
                                lstEvents.Add(eveObj);
                            }
                        }
                    }
                }
                return lstEvents;
            }
            catch
            {
                // Any failure here discards the whole list, including events that were already
                // converted.
                return null;
            }
        }

        /// <summary>
        /// Builds a Google EventEntry from an EventObject. It sets title and description,
        /// recurrence text from EventObjectToGoogleRecurrenceString when IsRecurring is set, one
        /// When, an alert reminder, one location, attendees from the ';'-separated e-mail list, and
        /// the app-only fields as extended properties that ConvertToEventObject reads back. For an
        /// "update" operation it also copies the edit URI. A null input yields a new, empty entry;
        /// an exception is logged and the entry filled so far is returned, so the result is never
        /// null.
        /// </summary>
        public EventEntry ConvertToEventEntery(EventObject eveObject, string Operation)
        {
            EventEntry eveEntry = new EventEntry();
            try
            {
                if (eveObject != null)
                {

                    eveEntry.Title.Text = eveObject.Title;
                    eveEntry.Content.Content = eveObject.Description;
                    // Recurring events carry their start and end inside the recurrence text as
                    // DTSTART and DTEND; the When below is added for them too.
                    if (eveObject.IsRecurring)
                    {
                        // The text includes a VTIMEZONE block built from this machine's local zone
                        // at the event start.
                        string strRecurrence = EventObjectToGoogleRecurrenceString(eveObject);
                        Recurrence recurrence = new Recurrence();
                        recurrence.Value = strRecurrence;
                        eveEntry.Recurrence = recurrence;
                    }
                    else
                        eveEntry.Recurrence = null;


                    #region Event Times
                    When eventTime = new When();
                    if (eveObject.IsAllDay)
                    {
                        // Date_To minus midnight of Date_From, truncated to whole days. Example:
                        // from 09:00 on one day to 10:00 the next gives 1 day 10 hours, so Days is
                        // 1 and the all-day event starts and ends at the start day's midnight. A
                        // span reaching into the third day gives Days 2, and the stored bounds are
                        // sent instead.
                        if (eveObject.Date_To.Subtract(eveObject.Date_From.Date).Days == 1)
                        {
                            eventTime = new When(eveObject.Date_From.Date, eveObject.Date_From.Date, eveObject.IsAllDay);
                        }
                        else
                        {
                            // Multi-day all-day events keep their stored bounds, including any
                            // time of day.
                            eventTime = new When(eveObject.Date_From, eveObject.Date_To, eveObject.IsAllDay);
                        }

                    }
                    else
                        eventTime = new When(eveObject.Date_From, eveObject.Date_To, eveObject.IsAllDay);


                    // Only one When is added, and ConvertToEventObject reads back only Times[0]
                    // for non-recurring entries.
                    eveEntry.Times.Add(eventTime);
                    #endregion

                    #region Visibility
                    Google.GData.Calendar.EventEntry.Visibility eventVisibility = new Google.GData.Calendar.EventEntry.Visibility(CommonDataFunctions.strEventVisibility);

                    #endregion

                    #region Event Transperancy
                    Google.GData.Calendar.EventEntry.Transparency eventTransperency = new Google.GData.Calendar.EventEntry.Transparency(CommonDataFunctions.strEventOpacity);
                    #endregion

                    #region Reminder
                    // ValidateEventObjectProperty decides whether the stored reminder text counts
                    // as set. When it does not, the entry keeps the reminder a new EventEntry
                    // starts with.
                    if (objComDataFunc.ValidateEventObjectProperty(eveObject.Reminder))
                    {
                        Reminder eventReminder = new Reminder();
                        eventReminder.Method = Reminder.ReminderMethod.alert;
                        // Turns a named reminder into minutes, e.g. "Hours_2" gives 120 and
                        // "Days_1" gives 1440. Names that ConvertToReminderMinutes does not list
                        // give -64, the same as "None".
                        eventReminder.Minutes = ConvertToReminderMinutes(eveObject.Reminder);
                        eveEntry.Reminder = eventReminder;
                    }
                    #endregion

                    #region Event Location
                    // A location element is added even when Where is empty or null, so entries
                    // built here always have a Locations[0] for ConvertToEventObject to read.
                    Where eveLocation = new Where();
                    eveLocation.ValueString = eveObject.Where;
                    eveEntry.Locations.Add(eveLocation);
                    #endregion

                    #region Event Uri
                    // Only updates get the edit URI and id; inserts leave both unset.
                    if (Operation.ToLower() == "update")
                    {
                        // This if has no block of its own, so it guards only the Uri check below.
                        // The edit URI is set when Updated differs from the current calendar's
                        // minimum supported date and Uri passes validation; the GoogleId check
                        // further down runs either way.
                        if (eveObject.Updated != CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                        if (objComDataFunc.ValidateEventObjectProperty(eveObject.Uri))
                        {
                            eveEntry.EditUri = new AtomUri(eveObject.Uri);
                        }
                        if (objComDataFunc.ValidateEventObjectProperty(eveObject.GoogleId))
                        {
                            eveEntry.Id = new AtomId(eveObject.Uri);
                        }
                    }
                    #endregion
                    #region Event Attendees
                    // A null or empty list adds no participants.
                    if (!string.IsNullOrEmpty(eveObject.UserEmailList))
                    {
                        // One status object and one type object are shared by every attendee added
                        // in the loop, so all attendees are sent as accepted and required.
                        Who.AttendeeStatus eventStatus = new Who.AttendeeStatus();
                        eventStatus.Value = "http://schemas.google.com/g/2005#event.accepted";

                        Who.AttendeeType eventType = new Who.AttendeeType();
                        eventType.Value = "http://schemas.google.com/g/2005#event.required";

                        // Example: "first;None;;second" splits into four parts; the literal "None"
                        // and the empty part are skipped, so two attendees are added.
                        string[] arrEmails = eveObject.UserEmailList.Split(';');

                        foreach (string strEmail in arrEmails)
                        {
                            if (strEmail != "None" && !string.IsNullOrEmpty(strEmail))
                            {
                                Who attendee = new Who();
                                attendee.ValueString = strEmail;
                                attendee.Email = strEmail;
                                attendee.Attendee_Status = eventStatus;
                                attendee.Attendee_Type = eventType;
                                // The rel marks each Who as an event attendee, not an organiser or
                                // other role.
                                attendee.Rel = Who.RelType.EVENT_ATTENDEE;
                                eveEntry.Participants.Add(attendee);
                            }

                        }
                    }
                    #endregion

                    #region Extended Propeties
                    //Event Id
                    ExtendedProperty extProperty = new ExtendedProperty();
                    // Each app-only field travels as a named extended property.
                    // ConvertToEventObject matches them by the same CommonDataFunctions names, and
                    // a valid C_EventID there marks the event as already saved under this Id.
                    extProperty.Name = CommonDataFunctions.C_EventID;
                    extProperty.Value = eveObject.Id;
                    eveEntry.ExtensionElements.Add(extProperty);

                    //Event State
                    extProperty = new ExtendedProperty();
                    extProperty.Name = "EventState";
                    // Enums and bools are stored as their ToString text, e.g. "True" or "False"
                    // for the sync flags below.
                    extProperty.Value = eveObject.EventState.ToString();
                    eveEntry.ExtensionElements.Add(extProperty);

                    //Vista Calendar Id
                    extProperty = new ExtendedProperty();
                    extProperty.Name = CommonDataFunctions.C_VistaCalendarId;
                    extProperty.Value = eveObject.VistaCalendarId;
                    eveEntry.ExtensionElements.Add(extProperty);

                    //Event Type
                    extProperty = new ExtendedProperty();
                    extProperty.Name = CommonDataFunctions.C_EventType;
                    extProperty.Value = eveObject.EventType;
                    eveEntry.ExtensionElements.Add(extProperty);

                    //Event Type Id
                    extProperty = new ExtendedProperty();
                    extProperty.Name = CommonDataFunctions.C_EventTypeId;
                    // Stored as text; ConvertToEventObject reads it back with Convert.ToInt32, so
                    // only numeric text round-trips.
                    extProperty.Value = eveObject.EventTypeId.ToString();
                    eveEntry.ExtensionElements.Add(extProperty);

                    //SyncToGCalNeeded
                    extProperty = new ExtendedProperty();
                    extProperty.Name = "SyncToGCalNeeded";
                    extProperty.Value = eveObject.SyncToGCalNeeded.ToString();
                    eveEntry.ExtensionElements.Add(extProperty);

                    //SyncToWinCalNeeded
                    extProperty = new ExtendedProperty();
                    extProperty.Name = "SyncToWinCalNeeded";
                    extProperty.Value = eveObject.SyncToWinCalNeeded.ToString();
                    eveEntry.ExtensionElements.Add(extProperty);

                    //SyncToAppCalNeeded
                    extProperty = new ExtendedProperty();
                    extProperty.Name = "SyncToAppCalNeeded";
                    extProperty.Value = eveObject.SyncToAppCalNeeded.ToString();
                    eveEntry.ExtensionElements.Add(extProperty);

                    //EventColor
                    extProperty = new ExtendedProperty();
                    extProperty.Name = CommonDataFunctions.C_EventColor;
                    // Color.ToString gives the "#AARRGGBB" form, which
                    // ColorConverter.ConvertFromString parses back in ConvertToEventObject.
                    extProperty.Value = eveObject.EventColor.ToString();
                    eveEntry.ExtensionElements.Add(extProperty);

                    //AlarmId
                    extProperty = new ExtendedProperty();
                    extProperty.Name = CommonDataFunctions.C_AlarmId;
                    // ConvertToEventObject defaults AlarmId to the event Id and replaces it with
                    // this value when the property is present.
                    extProperty.Value = eveObject.AlarmId;
                    eveEntry.ExtensionElements.Add(extProperty);

                    //EmailsWithAttachment
                    if (!string.IsNullOrEmpty(eveObject.UserEmailListWithAttachment))
                    {
                        extProperty = new ExtendedProperty();
                        extProperty.Name = CommonDataFunctions.C_EmailsWithAttachment;
                        extProperty.Value = eveObject.UserEmailListWithAttachment;
                        eveEntry.ExtensionElements.Add(extProperty);
                    }
                    #endregion

                }
            }
            catch (Exception ex)
            {
                // Logged only; the partly filled entry is still returned below.
                ExceptionLogger.AppendToLog(ex);
            }

            return eveEntry;
        }

        /// <summary>
        /// Turns a Google EventEntry into an EventObject. Recurring entries get start, end and zone
        /// offsets from parsing the recurrence text line by line, and their times are shifted from
        /// the text's offset to the local one; single entries take Times[0]. The rest reads display
        /// defaults, reminder, location, ids, app-only extended properties and invitees. A
        /// recurring entry that lasts at least one whole period is treated as non-recurring, and is
        /// then replaced by a copy of the locally stored event with the same Id if there is one.
        /// Returns null when the first When is null or on any exception; a null entry gives a new,
        /// unfilled EventObject.
        /// </summary>
        public EventObject ConvertToEventObject(EventEntry eveEntry)
        {
            try
            {
                EventObject lfEvent = new EventObject();
                // Set when the recurrence is dropped below. It is checked only after the extended
                // properties, so the stored-event lookup uses the Id read from C_EventID rather
                // than the freshly generated one.
                bool boolIsRecurecneChangedtoNone = false;

                if (eveEntry != null)
                {
                    #region Event Title & Description

                    if (eveEntry.Title.Text.ToString() != string.Empty && eveEntry.Title != null)
                    {
                        lfEvent.Title = eveEntry.Title.Text;
                    }
                    else
                    {
                        // An empty title gets the localised new-appointment text from the
                        // resources.
                        lfEvent.Title = Utility.GetResourceStr("Common_NewAppointment");
                    }

                    if (eveEntry.Content.Content != string.Empty && eveEntry.Content.Content != null)
                    {
                        lfEvent.Description = eveEntry.Content.Content;
                    }
                    else
                    {
                        // An empty or null description is replaced by the resource text for
                        // Common_None.
                        lfEvent.Description = Utility.GetResourceStr("Common_None");
                    }

                    #endregion

                    #region Event Time

                    When objWhen = new When();

                    // Recurrence counts as present only when the element exists and its ToString
                    // text is not empty.
                    if (eveEntry.Recurrence != null  && !string.IsNullOrEmpty(eveEntry.Recurrence.ToString()))
                    {
                        lfEvent.IsRecurring = true;
                        
                        // The raw text is kept in Recurrence before parsing, and is replaced with
                        // strRecurrenceNone only if the recurrence is dropped later.
                        lfEvent.Recurrence = eveEntry.Recurrence.Value;
                        #region Parse Recurring Even
                        // Lines are split on CRLF with empty lines removed. A line containing ':'
                        // starts a new property; following lines without ':' are treated as folded
                        // continuations and appended to that property's value.
                        string[] strArray = lfEvent.Recurrence.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        string strFirstValue = string.Empty;
                        string strSecondValue = string.Empty;
                        string dtStart = string.Empty;
                        string dtEnd = string.Empty;
                        string freq = string.Empty;
                        string UNTIL = string.Empty;
                        string BYDAY = string.Empty;
                        string WKST = string.Empty;
                        string BYMONTHDAY = string.Empty;
                        string TZOFFSETFROM=string.Empty;
                        string TZOFFSETTO=string.Empty;
                        string TZID = string.Empty;
                        bool boolIsDaylight=false;
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            string currentString = strArray[i].ToString();
                            string[] arrRec = new string[]{};

                            if (currentString.Contains(":"))
                            {
                                // Splitting on every ':' and joining parts 1 to n again keeps
                                // colons inside the value. Example: "X:a:b" gives name "X" and
                                // value "a:b".
                                arrRec = currentString.Split(':');
                                strFirstValue = arrRec[0];
                                strSecondValue = arrRec[1];

                                if (arrRec.Length > 2)
                                {
                                    strSecondValue = string.Empty;
                                    for (int j = 1; j < arrRec.Length; j++)
                                    {
                                        strSecondValue = strSecondValue + arrRec[j].ToString();
                                        if (j < arrRec.Length - 1)
                                        {
                                            strSecondValue = strSecondValue + ":";
                                        }
                                    }
                                }

                                int k;
                                // Collects continuation lines. Example: the lines
                                // "RRULE:FREQ=WEEKLY;BY", "DAY=MO" and "BEGIN:VTIMEZONE" give the
                                // value "FREQ=WEEKLY;BYDAY=MO", and k stops at the BEGIN line.
                                for (k = i + 1; k < strArray.Length; k++)
                                {
                                    if (strArray[k].ToString().Contains(":") || string.IsNullOrEmpty(strArray[k].ToString()))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        strSecondValue = strSecondValue + strArray[k].ToString().Replace("\r", string.Empty);
                                    }

                                }
                                // Moves i to the last consumed continuation line so the loop's i++
                                // lands on the next property. With no continuation, k equals i+1
                                // and i stays as it is.
                                if(i+1!=k)
                                    i = k - 1;

                                // Names are matched with Contains, so "DTSTART;TZID=name" and
                                // "DTSTART;VALUE=DATE" both land here. The parameters before ':'
                                // are ignored; only the value after it is kept.
                                if (strFirstValue.Contains("DTSTART"))
                                {
                                    dtStart = strSecondValue;
                                }
                                else if (strFirstValue.Contains("DTEND"))
                                {
                                    dtEnd = strSecondValue;
                                }
                                else if (strFirstValue.Contains("RRULE"))
                                {
                                    #region freq

                                    // RRULE parts are NAME=value pairs separated by ';', and parts
                                    // without '=' are skipped. FREQ feeds Repeat below through
                                    // GetEventRepetition, while UNTIL and INTERVAL are read and
                                    // ignored.
                                    string[] arrStr = strSecondValue.Split(';');
                                    string str1 = string.Empty;
                                    string str2 = string.Empty;

                                    foreach (string str in arrStr)
                                    {
                                        if (str.Contains("="))
                                        {
                                            str1 = str.Split('=')[0];
                                            str2 = str.Split('=')[1];
                                        }
                                        else
                                        {
                                            continue;
                                        }

                                        if (str1.Contains("FREQ"))
                                        {
                                            freq = str2;
                                        }
                                        else if (str1.Contains("UNTIL"))
                                        {
                                        }
                                        else if (str1.Contains("INTERVAL"))
                                        {
                                        }
                                        else if (str1.Contains("BYDAY"))
                                        {
                                            // Keeps the last two letters, so an ordinal form such
                                            // as "1SU" or "-1SU" becomes "SU". A value shorter
                                            // than two characters makes Substring throw, and the
                                            // whole conversion then returns null.
                                            BYDAY = str2.Substring((str2.Length - 2));
                                        }
                                        else if (str1.Contains("WKST"))
                                        {
                                            WKST = str2.Substring((str2.Length - 2));
                                        }
                                        else if (str1.Contains("BYMONTHDAY"))
                                        {
                                            // Absolute value of the day number, e.g. "-1" becomes
                                            // "1". Non-numeric text throws, and the conversion
                                            // returns null.
                                            BYMONTHDAY= Convert.ToString(Math.Abs(Convert.ToInt32(str2)));

                                        }
                                    }
                                    #endregion
                                }
                                else if (strSecondValue.Contains("DAYLIGHT"))
                                {
                                    // Matches the "BEGIN:DAYLIGHT" line by its value. In the text
                                    // EventObjectToGoogleRecurrenceString writes, a DAYLIGHT block
                                    // appears only for starts inside daylight saving and comes
                                    // before STANDARD, so the offsets read next belong to the
                                    // daylight block.
                                    boolIsDaylight = true;
                                }
                                else if (strFirstValue.Contains("TZOFFSETFROM"))
                                {
                                    TZOFFSETFROM = strSecondValue;
                                }
                                else if (strFirstValue.Contains("TZOFFSETTO"))
                                {
                                    TZOFFSETTO = strSecondValue;
                                    // Stops at the first TZOFFSETTO. In the layout
                                    // EventObjectToGoogleRecurrenceString writes, every DTSTART
                                    // inside a VTIMEZONE block comes after its TZOFFSETTO, so this
                                    // break keeps those lines from overwriting the event's
                                    // dtStart.
                                    break;
                                }
                            }
                        }


                        //If UTC then apply UTC offset

                        lfEvent.Date_From = objComDataFunc.ConvertToDateTimeFormat(dtStart);
                        // ConvertToDateTimeFormat parses the raw DTSTART and DTEND values. The
                        // times are still in the text's zone until the shift below.
                        lfEvent.Date_To = objComDataFunc.ConvertToDateTimeFormat(dtEnd);


                        // Both offsets stay zero when the text has no TZOFFSETFROM or TZOFFSETTO,
                        // so the shift below is then simply the local offset.
                        TimeSpan tsOffsetFrom = new TimeSpan();
                        TimeSpan tsOffsetTo = new TimeSpan();


                        if (!String.IsNullOrEmpty(TZOFFSETFROM))
                        {
                            if (TZOFFSETFROM.Length >= 5)
                            {
                                // Reads sign, hours and minutes from fixed positions. Example:
                                // "+053000", the form FormatTzOffset writes for 5:30, gives hours
                                // "05" and minutes "30". "-080000" gives 8:00, which is negated
                                // below to -8:00. Text shorter than five characters leaves the
                                // offset at zero.
                                tsOffsetFrom = new TimeSpan(Convert.ToInt32(TZOFFSETFROM.Substring(1, 2)), Convert.ToInt32(TZOFFSETFROM.Substring(3, 2)), 0);

                            }

                            // The sign is checked even for text shorter than five characters; an
                            // empty string cannot reach this line because of the check above.
                            if (TZOFFSETFROM.Substring(0, 1) == "-")
                            {
                                tsOffsetFrom = tsOffsetFrom.Negate();
                            }
                        }

                        if (!String.IsNullOrEmpty(TZOFFSETTO))
                        {
                            // Equal text means equal offsets, so the value already parsed is
                            // reused.
                            if (TZOFFSETFROM == TZOFFSETTO)
                            {
                                tsOffsetTo = tsOffsetFrom;
                            }
                            else
                            {
                                if (TZOFFSETTO.Length >= 5)
                                {
                                    // Same fixed-position reading as for TZOFFSETFROM, e.g.
                                    // "+010000" gives 1:00.
                                    tsOffsetTo = new TimeSpan(Convert.ToInt32(TZOFFSETTO.Substring(1, 2)), Convert.ToInt32(TZOFFSETTO.Substring(3, 2)), 0);
                                }

                                if (TZOFFSETTO.Substring(0, 1) == "-")
                                {
                                    tsOffsetTo = tsOffsetTo.Negate();
                                }
                            }
                        }

                        // Clears the cached zone data so TimeZoneInfo.Local reflects the system
                        // setting at the moment of this call.
                        TimeZoneInfo.ClearCachedData();
                        TimeZoneInfo objTimeZone = TimeZoneInfo.Local;
                        TimeSpan tsOffsetCurrent = new TimeSpan();

                        // The local offset for the event start: the daylight offset when the start
                        // falls in daylight saving, otherwise the base offset.
                        if (objTimeZone.IsDaylightSavingTime(lfEvent.Date_From))
                        { 
                            tsOffsetCurrent = objTimeZone.GetUtcOffset(lfEvent.Date_From); 
                        }
                        else
                        {
                            tsOffsetCurrent = objTimeZone.BaseUtcOffset;
                        }

                        // Only timed values (those containing 'T') are shifted; date-only all-day
                        // values keep their date.
                        if (dtStart.Contains("T"))
                        {
                            // The shift is the local offset minus the source offset. Example:
                            // source TZOFFSETFROM +0530 and local base +0100 outside daylight
                            // saving give 1:00 - 5:30 = -4:30, so a 10:00 start becomes 05:30.
                            // Text written on the same machine in standard time has TZOFFSETFROM
                            // equal to the base offset, so the shift is zero.
                            if (boolIsDaylight && objTimeZone.IsDaylightSavingTime(lfEvent.Date_From))
                            {
                                // Daylight text read for a start inside daylight saving uses
                                // TZOFFSETTO. The writer puts the offset at the start there, so an
                                // event written in daylight time on the same machine also shifts
                                // by zero.
                                lfEvent.Date_From = lfEvent.Date_From.Add(tsOffsetCurrent.Add(tsOffsetTo.Negate()));
                                lfEvent.Date_To = lfEvent.Date_To.Add(tsOffsetCurrent.Add(tsOffsetTo.Negate()));
                            }
                            else
                            {
                                lfEvent.Date_From = lfEvent.Date_From.Add(tsOffsetCurrent.Add(tsOffsetFrom.Negate()));
                                lfEvent.Date_To = lfEvent.Date_To.Add(tsOffsetCurrent.Add(tsOffsetFrom.Negate()));
                            }
                        }

                        // Formatted after the shift so the time text matches the adjusted dates;
                        // the format follows the current culture.
                        lfEvent.Time_From = lfEvent.Date_From.ToShortTimeString();
                        lfEvent.Time_To = lfEvent.Date_To.ToShortTimeString();

                        // An empty or unknown FREQ gives NONE, which skips the period check below.
                        lfEvent.Repeat = GetEventRepetition(freq);


                        // All-day is decided from the raw DTSTART value: a date-only value such as
                        // yyyyMMdd has no 'T'.
                        if(!dtStart.Contains("T"))
                        { 
                            lfEvent.IsAllDay = true;
                        }
                        else
                            lfEvent.IsAllDay = false;
                            

                        // Drops the recurrence when the event lasts at least one whole period.
                        // Example: a weekly timed event from one Monday 09:00 to the next Monday
                        // 10:00 gives dif 7 >= 7 and becomes a single event. An all-day daily
                        // event from one day to the next gives dif 1 = noOfDays and keeps its
                        // recurrence, as does any all-day span of exactly one period.
                        if (lfEvent.Repeat != EventObject.Repetition.NONE)
                        {
                            // Month and year lengths use the start's month and year, e.g. 29 for a
                            // leap-year February and 366 for a leap year.
                            int noOfDays = RepeatDaysRange(lfEvent.Repeat, lfEvent.Date_From.Month, lfEvent.Date_From.Year);
                            // Whole calendar days between the start and end dates, ignoring the
                            // time of day.
                            int dif = lfEvent.Date_To.Date.Subtract(lfEvent.Date_From.Date).Days;

                            if(dif>=noOfDays )
                            {
                                if (!lfEvent.IsAllDay || dif != noOfDays)
                                {
                                    lfEvent.IsRecurring = false;
                                    lfEvent.Recurrence = CommonDataFunctions.strRecurrenceNone;
                                    boolIsRecurecneChangedtoNone = true;
                                    lfEvent.Repeat = EventObject.Repetition.NONE;
                                }
                            }
                        }
                        #endregion

                    }
                    else
                    {
                        // Single events get fixed non-recurring values, then take start, end and
                        // the all-day flag from the first When.
                        lfEvent.IsRecurring = false;
                        lfEvent.Recurrence = CommonDataFunctions.strRecurrenceNone;
                        lfEvent.Repeat = EventObject.Repetition.NONE;

                        if (eveEntry.Times[0] != null)
                        {
                            objWhen = eveEntry.Times[0];
                            lfEvent.Date_From = objWhen.StartTime;
                            lfEvent.Time_From = lfEvent.Date_From.ToShortTimeString();

                            lfEvent.Date_To = objWhen.EndTime;
                            lfEvent.Time_To = lfEvent.Date_To.ToShortTimeString();
                            lfEvent.IsAllDay = objWhen.AllDay;
                        }
                        else
                        {
                            // A single event with no time is not converted at all.
                            return null;
                        }
                    }

                    // All-day ends must lie at least one date after the start. The check runs
                    // twice so an end one date before the start is also repaired: a difference of
                    // -1 becomes 0 and then 1, while a same-date end needs only the first step.
                    if (lfEvent.IsAllDay)
                    {
                        if ((lfEvent.Date_To.Date - lfEvent.Date_From.Date).Days < 1)
                        {
                            lfEvent.Date_To = lfEvent.Date_To.AddDays(1);
                        }

                        if ((lfEvent.Date_To.Date - lfEvent.Date_From.Date).Days < 1)
                        {
                            lfEvent.Date_To = lfEvent.Date_To.AddDays(1);
                        }
                    }

                    // Chooses the display type from the dates. Example: 22:00 to 00:00 on the next
                    // date is one date apart with the end at 0000, so it shows as a single-day
                    // event; 22:00 to 01:00 the next date is multi-day.
                    if (lfEvent.IsAllDay)
                    {
                        lfEvent.EventUIType = EventObject.EventUITypes.AllDayEvent;
                    }
                    else
                    {
                        if (lfEvent.Date_To.Date > lfEvent.Date_From.Date)
                        {
                            if ((lfEvent.Date_To.Date - lfEvent.Date_From.Date).Days == 1)
                            {
                                if (lfEvent.Date_To.ToString("HHmm") == "0000")
                                {
                                    lfEvent.EventUIType = EventObject.EventUITypes.SingleDayEvent;
                                }
                                else
                                {
                                    lfEvent.EventUIType = EventObject.EventUITypes.MUltiDayEvent;
                                }
                            }
                            else
                            {
                                lfEvent.EventUIType = EventObject.EventUITypes.MUltiDayEvent;
                            }
                        }
                        else
                        {
                            lfEvent.EventUIType = EventObject.EventUITypes.SingleDayEvent;
                        }
                    }


                    // The weekday and month day come from the event start, which is set for both
                    // recurring and non-recurring entries.
                    lfEvent.ByWeekDay = GetWeekDayFullName(lfEvent.Date_From.DayOfWeek.ToString());
                    lfEvent.ByMonthDay = lfEvent.Date_From.Day;
                    #endregion

                    #region Visibility

                    // Values from the feed take priority; missing ones fall back to the app
                    // defaults.
                    if (eveEntry.EventVisibility != null)
                    {
                        lfEvent.Visiblity = (eveEntry.EventVisibility).Value.ToString();
                    }
                    else
                    {
                        lfEvent.Visiblity = CommonDataFunctions.strEventVisibility;
                    }

                    #endregion

                    #region Opacity
                    if (eveEntry.EventTransparency != null)
                    {
                        lfEvent.Opacity = eveEntry.EventTransparency.Value.ToString();
                    }
                    else
                    {
                        lfEvent.Opacity = CommonDataFunctions.strEventOpacity;
                    }
                    #endregion

                    #region Reminder

                    // Builds English reminder text and maps it through GetEventReminder. The
                    // checks go from days to hours to minutes, and the minutes are divided with
                    // integer division.
                    if (eveEntry.Reminder != null)
                    {
                        string strReminder = string.Empty;

                        // Example: Minutes 10080 is at least 1440, so 10080/1440 = 7 and the text
                        // becomes "1 week before", which maps to Weeks_1. Minutes 2880 gives "2"
                        // followed by strDaysBefore.
                        if (eveEntry.Reminder.Days != 0 || eveEntry.Reminder.Minutes >= 1440)
                        {
                            if(eveEntry.Reminder.Minutes >= 1440)
                            {
                             strReminder = Convert.ToString(eveEntry.Reminder.Minutes / 1440);
                            }
                            else
                            { 
                             strReminder = eveEntry.Reminder.Days.ToString();
                            }

                            // Compared as a number, so a 7 from either Days or Minutes picks the
                            // week text.
                            if (Convert.ToInt32(strReminder) == 7)
                            {
                                strReminder = "1 week before";
                            }
                            else if (strReminder == "1")
                            {
                                strReminder = strReminder + CommonDataFunctions.strDayBefore;
                            }
                            else
                            {
                                strReminder = strReminder + CommonDataFunctions.strDaysBefore;
                            }

                        }
                        else if (eveEntry.Reminder.Hours != 0 || eveEntry.Reminder.Minutes >59)
                        {
                            // Example: Minutes 90 gives 90/60 = 1 and the one-hour text, so the
                            // leftover 30 minutes are dropped. The result maps to a ReminderBefore
                            // value only when the appended text forms a phrase GetEventReminder
                            // lists.
                            if(eveEntry.Reminder.Minutes > 59)
                            {
                                strReminder = Convert.ToString(eveEntry.Reminder.Minutes / 60);
                            }
                            else
                            {
                                strReminder = eveEntry.Reminder.Hours.ToString();
                            }

                            if (strReminder == "1")
                            {
                                strReminder = strReminder + CommonDataFunctions.strHourBefore;
                            }
                            else
                            {
                                strReminder = strReminder + CommonDataFunctions.strHoursBefore;
                            }
                        }
                        else if (eveEntry.Reminder.Minutes != 0)
                        {
                            // Example: Minutes 10 gives "10 minutes before", which maps to
                            // Minutes_10. Minutes 45 gives "45 minutes before", which
                            // GetEventReminder does not list, so it becomes None.
                            strReminder = eveEntry.Reminder.Minutes.ToString() + " minutes before";
                        }
                        // A reminder with every field at zero leaves the text empty and maps to
                        // None.
                        lfEvent.Reminder = GetEventReminder(strReminder).ToString();
                    }
                    else
                    {
                        // With no reminder element the stored reminder is the None name.
                        lfEvent.Reminder = EventObject.ReminderBefore.None.ToString();
                    }

                    #endregion

                    #region Where
                    // Takes the first location only; entries made by ConvertToEventEntery always
                    // carry one.
                    if (eveEntry.Locations != null)
                    {
                        lfEvent.Where = eveEntry.Locations[0].ValueString;
                    }
                    else
                    {
                        lfEvent.Where = Utility.GetResourceStr("Common_AnonymousLocation");
                    }
                    #endregion

                    #region PublishDate & UpdateDate
                    var dtUpdated = eveEntry.Updated;
                    // Feed timestamps are copied unchanged, with no zone shift.
                    lfEvent.Updated = eveEntry.Updated;
                    var dtPublished = eveEntry.Published;
                    lfEvent.Published = eveEntry.Published;
                    #endregion

                    #region Uri
                    // The edit URI becomes Uri, and ConvertToEventEntery sends it back as EditUri
                    // on update.
                    if (eveEntry.EditUri != null)
                    {
                        lfEvent.Uri = eveEntry.EditUri.Content;
                    }
                    else
                    {
                        lfEvent.Uri = CommonDataFunctions.strDefaultValue;
                    }

                    AtomId atomId = eveEntry.Id;
                    
                    // GoogleId is set to the entry's EventId only when its Atom id carries a URI.
                    if (atomId.Uri != null)
                    {
                        lfEvent.GoogleId = eveEntry.EventId;
                    }
                    else
                    {
                        lfEvent.GoogleId = CommonDataFunctions.strDefaultValue;
                    }


                    //Not SET
                    lfEvent.Id = objComDataFunc.GetNewEventId();
                    // Defaults for entries without the app's extended properties: a fresh Id,
                    // NewEvent state, type "Event" with id 7, white color and AlarmId equal to the
                    // new Id. Properties written by ConvertToEventEntery overwrite these in the
                    // loop below.
                    lfEvent.EventState = EventObject.EventStates.NewEvent;
                    lfEvent.VistaCalendarId = CommonDataFunctions.strDefaultValue;
                    lfEvent.EventType = "Event";
                    lfEvent.EventTypeId = 7;
                    lfEvent.SyncToGCalNeeded = false;
                    // An event read from the feed is marked as needing sync to the Windows
                    // calendar only.
                    lfEvent.SyncToWinCalNeeded = true;
                    lfEvent.SyncToAppCalNeeded = false;
                    lfEvent.EventColor = (Color)ColorConverter.ConvertFromString ("white"); 
                    lfEvent.AlarmId = lfEvent.Id;
                    //Extended properties

                    ExtendedProperty extProperty = new ExtendedProperty();

                    // Scans every extension element. Only those whose runtime type is exactly
                    // ExtendedProperty are read, and a later property with the same name
                    // overwrites an earlier one.
                    for (int i = 0; i < eveEntry.ExtensionElements.Count; i++)
                    {
                        if (eveEntry.ExtensionElements[i].GetType().Equals(extProperty.GetType()))
                        {

                            extProperty = eveEntry.ExtensionElements[i] as ExtendedProperty;
                            //Event Id
                            switch (extProperty.Name)
                            {
                                // A valid stored event id means the event came from this app. Its
                                // Id is kept and the state becomes SavedEvent, so the lookup after
                                // this loop finds the local copy.
                                case CommonDataFunctions.C_EventID:
                                    if (objComDataFunc.ValidateEventObjectProperty(extProperty.Value))
                                    {
                                        lfEvent.Id = extProperty.Value;
                                        lfEvent.EventState = EventObject.EventStates.SavedEvent;
                                    }
                                    break;
                                case CommonDataFunctions.C_VistaCalendarId:
                                    // Values that fail validation become strDefaultValue.
                                    lfEvent.VistaCalendarId = objComDataFunc.ValidateEventObjectProperty(extProperty.Value) ? extProperty.Value : CommonDataFunctions.strDefaultValue;
                                    break;
                                case CommonDataFunctions.C_EventType:
                                    lfEvent.EventType = extProperty.Value;
                                    break;
                                case CommonDataFunctions.C_EventTypeId:
                                    // Non-numeric text throws, and the whole conversion returns
                                    // null.
                                    lfEvent.EventTypeId = Convert.ToInt32(extProperty.Value);
                                    break;
                                // The three sync properties set fixed values whatever their stored
                                // text, matching the defaults above.
                                case CommonDataFunctions.C_EventSynGCal:
                                    lfEvent.SyncToGCalNeeded = false;
                                    break;
                                case CommonDataFunctions.C_EventSynWCal:
                                    lfEvent.SyncToWinCalNeeded = true;
                                    break;
                                case CommonDataFunctions.C_EventSynACal:
                                    lfEvent.SyncToAppCalNeeded = false;
                                    break;
                                case CommonDataFunctions.C_EventColor:
                                    // An unknown color string throws, and the conversion returns
                                    // null.
                                    lfEvent.EventColor = (Color)ColorConverter.ConvertFromString(extProperty.Value); 
                                    break;
                                case CommonDataFunctions.C_AlarmId:
                                    lfEvent.AlarmId = extProperty.Value;
                                    break;
                                case CommonDataFunctions.C_EmailsWithAttachment:
                                    if (!string.IsNullOrEmpty(extProperty.Value))
                                    {
                                        lfEvent.UserEmailListWithAttachment = extProperty.Value;
                                    }
                                    else
                                    {
                                        lfEvent.UserEmailListWithAttachment = CommonDataFunctions.strDefaultValue;
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                    }


                    // Runs after the extended properties so that Id is the app id when one was
                    // stored. Example: a weekly event whose span grew to eight days is replaced by
                    // a copy of the locally stored event with that Id, which discards every feed
                    // value. With no stored event, the parsed values stay and Repeat is NONE.
                    if (boolIsRecurecneChangedtoNone)
                    {
                        EventObject objEvent = AppInteraction.Instance.GetEventById(lfEvent.Id);

                        if (objEvent != null)
                        {
                            lfEvent = objEvent.Clone() as EventObject;
                        }
                        else
                        {
                            lfEvent.Repeat = EventObject.Repetition.NONE;
                        }

                        objEvent = null;

                        boolIsRecurecneChangedtoNone = false;
                    }

                    #endregion

                    #region Other Properties
                    // The time zone fields describe this machine, not the feed. Both names are the
                    // local standard name.
                    lfEvent.TimeZone = System.TimeZone.CurrentTimeZone.StandardName; ;
                    lfEvent.TimeZoneName = System.TimeZone.CurrentTimeZone.StandardName;
                    // The offset at the moment of conversion, as TimeSpan text such as "05:30:00".
                    lfEvent.ZoneOffset = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).ToString();

                    UserObject userObject = new UserObject();
                    List<UserObject> lstUserObject = new List<UserObject>();
                    // The event is assigned to one user, identified by the family id.
                    userObject.Id = objComDataFunc.GetFamilyID().ToString();
                    lstUserObject.Add(userObject);
                    lfEvent.AssignTo = lstUserObject;
                    // The author is the current Windows user name.
                    lfEvent.Auther = Environment.UserName;

                    string strInviteeString = string.Empty;

                    // Collects invitee e-mails. The participant whose ValueString equals the
                    // application's own account name is skipped, as is any participant without an
                    // attendee status.
                    if (eveEntry.Participants != null && eveEntry.Participants.Count > 0)
                    {
                        for (int i = 0; i < eveEntry.Participants.Count; i++)
                        {
                            Who participant = new Who();
                            participant = eveEntry.Participants[i];

                            //Fix bug 5927: not to add the application's own account
                            if (participant.ValueString != CommonDataFunctions.strAppName)
                            {
                            if(participant.Attendee_Status!=null)
                            {
                            // A ";" separates each added participant from the one before it.
                            if (!string.IsNullOrEmpty(strInviteeString))
                            {
                                strInviteeString = strInviteeString + ";";
                            }

                            strInviteeString = strInviteeString + participant.Email;
                            }
                            }
                        }
                    }

                    // No invitees stores strDefaultValue instead of an empty string.
                    if (!string.IsNullOrEmpty(strInviteeString))
                    {
                        lfEvent.UserEmailList = strInviteeString;

                    }
                    else
                    {
                        lfEvent.UserEmailList = CommonDataFunctions.strDefaultValue;
                    }

                    lfEvent.EventUIShape = EventObject.EventUIShapes.Rectangular;
                    #endregion
                }
                return lfEvent;
            }
            catch (Exception ex)
            {
                // Any failure is logged and the caller gets null.
                ExceptionLogger.AppendToLog(ex);
            }
            return null;
        }

        /// <summary>
        /// Length in days of one repetition period: 1 for daily, 7 for weekly, the start month's
        /// days for monthly and the year's days for yearly, taken from the invariant Gregorian
        /// calendar. NONE and any other value give 0. An invalid month or year throws inside, is
        /// logged, and 0 is returned.
        /// </summary>
        public int RepeatDaysRange(EventObject.Repetition RepeatOption, int Month, int Year)
        {
            int noOfDays = 0;
            try
            {
                switch (RepeatOption)
                {
                    case EventObject.Repetition.DAILY:
                        noOfDays = 1;
                        break;
                    case EventObject.Repetition.WEEKLY:
                        noOfDays = 7;
                        break;
                    case EventObject.Repetition.MONTHLY:
                        noOfDays = CultureInfo.InvariantCulture.Calendar.GetDaysInMonth(Year, Month);
                        break;
                    case EventObject.Repetition.YEARLY:
                        noOfDays = CultureInfo.InvariantCulture.Calendar.GetDaysInYear(Year);
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            return noOfDays;
        }

        /// <summary>
        /// Writes the recurrence text that ConvertToEventEntery sends and ConvertToEventObject
        /// parses. It consists of DTSTART and DTEND lines, an RRULE with FREQ, WKST and, for weekly
        /// or monthly events, BYDAY or BYMONTHDAY, and then a VTIMEZONE block naming the local zone
        /// with its offsets. Exceptions in the middle are logged and the text is still built from
        /// whatever was set, so parts may be empty.
        /// </summary>
        public string EventObjectToGoogleRecurrenceString(EventObject eveObject)
        {
            string strDTSTART = string.Empty;
            string strDTEND = string.Empty;
            string strFreq = string.Empty;
            string strTimeZone = string.Empty;
            string strTZNAME = string.Empty;
            string strFREQ = string.Empty;
            string strByMonth = string.Empty;

            // Clears the cache so Local and its offsets reflect the current system zone.
            TimeZoneInfo.ClearCachedData();
            TimeZoneInfo objTimeZone = TimeZoneInfo.Local;
            TimeSpan tsBaseUtcOffset = objTimeZone.BaseUtcOffset;
            TimeSpan tsUtcOffsetFromTime = objTimeZone.BaseUtcOffset;
            TimeSpan tsUtcOffset = objTimeZone.BaseUtcOffset;            
            // The actual offset at the start, daylight saving included; tsUtcOffset and
            // tsBaseUtcOffset stay at the standard offset.
            tsUtcOffsetFromTime = objTimeZone.GetUtcOffset(eveObject.Date_From);


            try
            {
                strTimeZone = objTimeZone.Id;
                // The zone name first comes from the standard name. When LoadTimeZoneName finds
                // nothing, the base offset is used as the lookup key instead.
                strTimeZone = objComDataFunc.LoadTimeZoneName(objTimeZone.StandardName,CommonDataFunctions.TimeZoneType.Local);

                if (string.IsNullOrEmpty(strTimeZone))
                {
                    // Builds a signed offset without colons. Example: a base offset of 5:30 gives
                    // "05:30:00", then "+05:30:00", then "+053000"; a negative offset keeps its
                    // own "-" sign.
                    string strZoneOffset = Convert.ToString(tsBaseUtcOffset);
                    if (!tsBaseUtcOffset.ToString().StartsWith("-") && !tsBaseUtcOffset.ToString().StartsWith("+"))
                    {
                        strZoneOffset = "+" + tsBaseUtcOffset.ToString();
                    }
                    strZoneOffset = strZoneOffset.Replace(":", null);
                    strTimeZone = objComDataFunc.LoadTimeZoneName(strZoneOffset, CommonDataFunctions.TimeZoneType.LocalOffset);
                }
                //DateFormat yyyyMMdd

                if (eveObject.IsAllDay)
                {
                    // All-day dates carry no time and no zone, and the reader treats a DTSTART
                    // without 'T' as all-day.
                    strDTSTART = "VALUE=DATE:" + eveObject.Date_From.ToString("yyyyMMdd");
                    strDTEND = "VALUE=DATE:" + eveObject.Date_To.ToString("yyyyMMdd");
                }
                else
                {
                    // Timed values are local wall-clock time with the zone name, as
                    // "TZID=name:yyyyMMddTHHmmss". The written line becomes
                    // "DTSTART;TZID=name:...", of which the reader keeps only the text after the
                    // ':'.
                    strDTSTART = "TZID=" + strTimeZone + ":" + eveObject.Date_From.ToString("yyyyMMdd") + "T" + eveObject.Date_From.ToString("HHmmss");
                    strDTEND = "TZID=" + strTimeZone + ":" + eveObject.Date_To.ToString("yyyyMMdd") + "T" + eveObject.Date_To.ToString("HHmmss");
                }


                // The enum name is written as the FREQ value, e.g. WEEKLY, which
                // GetEventRepetition reads back without regard to case.
                strFreq = eveObject.Repeat.ToString();

                strByMonth = tsBaseUtcOffset.ToString().Replace(System.Globalization.DateTimeFormatInfo.CurrentInfo.TimeSeparator, string.Empty);

                strTZNAME = objTimeZone.StandardName;
                strFREQ = "FREQ=" + strFreq;


                // Weekly rules name the weekday by its first two letters in upper case, e.g.
                // Wednesday gives "WE". The start's day of week is used when ByWeekDay prints as
                // empty text.
                if (strFreq.CompareTo("WEEKLY") == 0)
                {
                    string strDayFull = string.Empty;

                    if(eveObject.ByWeekDay.ToString()!=string.Empty)
                    {
                        strDayFull = eveObject.ByWeekDay.ToString();
                        strDayFull = strDayFull.Substring(0, 2).ToUpperInvariant();
                        
                    }
                    else
                    {
                        strDayFull = eveObject.Date_From.DayOfWeek.ToString();
                        strDayFull = strDayFull.Substring(0, 2).ToUpperInvariant();
                    }

                    strFREQ = strFREQ + ";BYDAY=" + strDayFull;
                }

                // WKST comes from the current culture's first day of the week, e.g. Monday gives
                // "MO", and is added for every frequency.
                strFREQ = strFREQ + ";WKST=" + CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek.ToString().Substring(0, 2).ToUpper();


                // Monthly rules repeat on ByMonthDay, or on the start's day of month when
                // ByMonthDay is 0.
                if (strFreq.CompareTo("MONTHLY") == 0)
                {
                    string strMonthDay=string.Empty;

                    if (eveObject.ByMonthDay!= 0)
                    {
                        strMonthDay = eveObject.ByMonthDay.ToString();    
                    }
                    else
                    {
                        strMonthDay = eveObject.Date_From.Day.ToString();
                    }

                    strFREQ = strFREQ + ";BYMONTHDAY=" + strMonthDay;
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

            StringBuilder sbRec = new StringBuilder();
            // Lines are joined with CRLF, the separator ConvertToEventObject splits on.
            sbRec.Append("DTSTART;" + strDTSTART + "\r\n" +
            "DTEND;" + strDTEND + "\r\n" +
            "RRULE:" + strFREQ + "\r\nBEGIN:VTIMEZONE\r\nTZID:" + strTimeZone + "\r\nX-LIC-LOCATION:" + strTimeZone + "\r\n");

            // A start inside daylight saving adds a DAYLIGHT block before STANDARD, going from the
            // standard offset to the offset at the start. Its DTSTART and RRULE lines are fixed
            // text and do not come from objTimeZone.
            if (objTimeZone.IsDaylightSavingTime(eveObject.Date_From))
            {
                sbRec.Append("BEGIN:DAYLIGHT\r\nTZOFFSETFROM:" + FormatTzOffset(tsUtcOffset) + "\r\nTZOFFSETTO:" + FormatTzOffset(tsUtcOffsetFromTime) + "\r\nTZNAME:" + strTZNAME + "\r\nDTSTART:19700405T020000\r\nRRULE:FREQ=YEARLY;BYMONTH=4;BYDAY=1SU\r\nEND:DAYLIGHT\r\n");
            }

            // STANDARD goes from the offset at the start back to the standard one. Outside
            // daylight saving both are normally the base offset, e.g. "+053000" twice, which gives
            // a zero shift when the text is read back on the same machine.
            sbRec.Append("BEGIN:STANDARD\r\nTZOFFSETFROM:" + FormatTzOffset(tsUtcOffsetFromTime) + "\r\nTZOFFSETTO:" + FormatTzOffset(tsUtcOffset) + "\r\nTZNAME:" + strTZNAME + "\r\n");
            // The fixed yearly rule is added only alongside a DAYLIGHT block; otherwise STANDARD
            // gets only a fixed start line.
            if (objTimeZone.IsDaylightSavingTime(eveObject.Date_From))
            {
                sbRec.Append("DTSTART:19701025T020000\r\nRRULE:FREQ=YEARLY;BYMONTH=10;BYDAY=-1SU\r\n");
            }
            else
            {
                sbRec.Append("DTSTART:19700101T000000\r\n");
            }
            sbRec.Append("END:STANDARD\r\nEND:VTIMEZONE");
            return sbRec.ToString();
        }

        /// <summary>
        /// Writes an offset as a sign plus digits without colons. Example: 5:30 gives "+053000",
        /// and -8:00 gives "-080000" because a negative TimeSpan prints its own minus sign.
        /// </summary>
        private string FormatTzOffset(TimeSpan Offset)
        {
            return (Offset < TimeSpan.Zero ? string.Empty : "+") + Offset.ToString().Replace(":", string.Empty);
        }

        /// <summary>
        /// Maps reminder names to the fixed strings that GetEventReminder also recognises, so every
        /// name listed here maps back to itself there except "Minutes_0", whose string
        /// GetEventReminder does not list and reads as None. Names not listed here, such as
        /// "Hours_2" or "Weeks_2", give an empty string.
        /// </summary>
        public string ConvertToGCalReminder(string Reminder)
        {
            string strReminder = string.Empty;

            switch (Reminder)
            {
                case "Weeks_1":
                    strReminder = "0x00002760";
                    break;
                case "Days_2":
                    strReminder = "0x00000b40";
                    break;
                case "Days_1":
                    strReminder = "0x000005a0";
                    break;
                case "Hours_12":
                    strReminder = "0x000002d0";
                    break;
                case "Hours_3":
                    strReminder = "0x000000b4";
                    break;
                case "Hours_1":
                    strReminder = "0x0000003c";
                    break;
                case "Minutes_45":
                    strReminder = "0x0000002d";
                    break;
                case "Minutes_30":
                    strReminder = "0x0000001e";
                    break;
                case "Minutes_25":
                    strReminder = "0x00000019";
                    break;
                case "Minutes_20":
                    strReminder = "0x00000014";
                    break;
                case "Minutes_15":
                    strReminder = "0x0000000f";
                    break;
                case "Minutes_10":
                    strReminder = "0x0000000a";
                    break;
                case "Minutes_5":
                    strReminder = "0x00000005";
                    break;
                case "Minutes_0":
                    strReminder = "0x00000000";
                    break;
            }
            // An empty string means the name had no entry in the table above.
            return strReminder;
        }

       /// <summary>
       /// Reads a stored event element. Attributes hold layout and sync values, child tags named in
       /// GCalEventNodeTags hold the event fields, and the e-mail lists come from AppInteraction by
       /// the event Id. Missing tags give fixed defaults: empty strings, the current time for
       /// dates, Rectangular, SingleDayEvent, white, type id 7, month day 1, Sunday and NONE. A
       /// null node gives null, and any exception inside is logged and gives null.
       /// </summary>
       public EventObject ConvertToEventObject(XmlNode node)
        {
            // A null node casts to null and returns null below; a node of another kind makes this
            // cast throw before the try.
            XmlElement element = (XmlElement)node;
            List<EmailObject> lstEmailObject = new List<EmailObject>();

            if (element != null)
            {
                try
                {
                    #region Get Member Values

                    EventObject eveObj = new EventObject();

                    if (element.GetAttribute("Top") != string.Empty)
                    {
                        eveObj.Top = Convert.ToDouble(element.GetAttribute("Top"));
                    }

                    if (element.GetAttribute("Width") != string.Empty)
                    { 
                    eveObj.Width = Convert.ToDouble(element.GetAttribute("Width"));
                    }

                    // Parse errors for this flag are swallowed, leaving the flag as a new
                    // EventObject has it.
                    if (element.GetAttribute("IsRecurecneChangedtoNone") != string.Empty)
                    {
                        try
                        {
                            eveObj.IsRecurecneChangedtoNone = Convert.ToBoolean(element.GetAttribute("IsRecurecneChangedtoNone"));
                        }
                        catch { }
                    }

                    // Slot defaults to 1 when the attribute is missing.
                    if (element.GetAttribute("Slot") != string.Empty)
                    {
                        eveObj.Slot = Convert.ToInt32(element.GetAttribute("Slot"));
                    }
                    else
                    {
                        eveObj.Slot = 1;
                    }

                    eveObj.Id = element.GetAttribute("Id");

                    try
                    {
                        if (element.GetAttribute("IsRecurecneChangedtoNone") != null || element.GetAttribute("IsRecurecneChangedtoNone") != string.Empty)
                        {
                            eveObj.IsRecurecneChangedtoNone = Convert.ToBoolean(element.GetAttribute("IsRecurecneChangedtoNone"));
                        }
                    }
                    catch { }
                    // Wraps the element for the tag lookups below.
                    XmlElementEx eventNode = new XmlElementEx(element);

                    // Each sync flag is set only when its attribute exists; otherwise it keeps the
                    // new EventObject's value.
                    if (element.GetAttribute("ACalSync") != string.Empty)
                    {
                        eveObj.SyncToAppCalNeeded = Convert.ToBoolean(element.GetAttribute("ACalSync"));
                    }

                    if (element.GetAttribute("GCalSync") != string.Empty)
                    {
                        eveObj.SyncToGCalNeeded = Convert.ToBoolean(element.GetAttribute("GCalSync"));
                    }
                    if (element.GetAttribute("WCalSync") != string.Empty)
                    {
                        eveObj.SyncToWinCalNeeded = Convert.ToBoolean(element.GetAttribute("WCalSync"));
                    }

                    // Every field below follows the same pattern: check that the tag exists, read
                    // the first element with that name, and fall back to a default when either
                    // step finds nothing.
                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strGoogleId, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strGoogleId).InnerText != null)
                        {
                            eveObj.GoogleId = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strGoogleId).InnerText;
                        }
                        else
                        {
                            eveObj.GoogleId = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.GoogleId = string.Empty;
                    }


                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strVistaCalendarId, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strVistaCalendarId).InnerText != null)
                        {
                            eveObj.VistaCalendarId = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strVistaCalendarId).InnerText;
                        }
                        else
                        {
                            eveObj.VistaCalendarId = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.VistaCalendarId = string.Empty;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strDescription, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDescription).InnerText != null)
                        {
                            eveObj.Description = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDescription).InnerText;
                        }
                        else
                        {
                            eveObj.Description = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.Description = string.Empty;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strTitle, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTitle).InnerText != null)
                        {
                            eveObj.Title = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTitle).InnerText;
                        }
                        else
                        {
                            eveObj.Title = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.Title = string.Empty;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strEventTypeId, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventTypeId).InnerText != null)
                        { 
                        // Convert.ToInt64 throws on empty or non-numeric text, so such a tag makes
                        // the whole method return null; a missing tag gives type id 7.
                        eveObj.EventTypeId = Convert.ToInt64(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventTypeId).InnerText);
                        }
                        else
                        {
                             eveObj.EventTypeId = 7;
                        }
                    }
                    else
                    {
                        eveObj.EventTypeId = 7;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strDateTo, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateTo).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateTo).InnerText != string.Empty)
                        {
                            // GetCultureSpecificDate replaces the culture's time separator with
                            // ':' before parsing; an empty or missing tag uses the current time.
                            eveObj.Date_To = GetCultureSpecificDate(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateTo).InnerText);
                        }
                        else
                        {
                            eveObj.Date_To = DateTime.Now;
                        }                        
                    }
                    else
                    {
                        eveObj.Date_To = DateTime.Now;
                    }
                    // 24-hour text such as "14:05", taken from the date just read.
                    eveObj.Time_To = eveObj.Date_To.ToString("HH:mm");

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strDateFrom, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateFrom).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateFrom).InnerText != string.Empty)
                        {
                            eveObj.Date_From = GetCultureSpecificDate(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateFrom).InnerText);
                        }
                        else
                        {
                            eveObj.Date_From = DateTime.Now;
                        }
                    }
                    else
                    {
                        eveObj.Date_From = DateTime.Now;
                    }
                    eveObj.Time_From = eveObj.Date_From.ToString("HH:mm");


                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strAuther, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strAuther).InnerText != null)
                        {
                            eveObj.Auther = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strAuther).InnerText;
                        }
                        else
                        {
                            eveObj.Auther = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.Auther = string.Empty;
                    }


                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strWhere, eventNode))
                    {
                        eveObj.Where = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strWhere).InnerText;

                    }
                    else
                    {
                        eveObj.Where = string.Empty;
                    }

                    // A missing attribute passes an empty string to ConvertStringToDate.
                    eveObj.Published = objComDataFunc.ConvertStringToDate(element.GetAttribute("PublishDate"));
                    eveObj.Updated = objComDataFunc.ConvertStringToDate(element.GetAttribute("UpdateDate"));

                    #region Other Values
                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strShape, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strShape).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strShape).InnerText != string.Empty)
                        {
                            // Shape text is matched with case; any value other than "Circular"
                            // gives Rectangular.
                            eveObj.EventUIShape = ConvertToEventUIShapes(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strShape).InnerText);
                        }
                        else
                        {
                            eveObj.EventUIShape = EventObject.EventUIShapes.Rectangular;
                        }
                    }
                    else
                    {
                        eveObj.EventUIShape = EventObject.EventUIShapes.Rectangular;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strEventUITypes, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventUITypes).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventUITypes).InnerText != string.Empty)
                        {
                            // UI type text is matched without regard to case; unknown text gives
                            // SingleDayEvent.
                            eveObj.EventUIType = ConvertToEventUITypes(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventUITypes).InnerText);
                        }
                        else
                        {
                            eveObj.EventUIType = EventObject.EventUITypes.SingleDayEvent;
                        }
                    }
                    else
                    {
                        eveObj.EventUIType = EventObject.EventUITypes.SingleDayEvent;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strColor, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strColor).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strColor).InnerText != string.Empty)
                        {
                            // Color text as written by Color.ToString, e.g. "#FFFFFFFF", or a
                            // color name. Invalid text throws, and the method returns null.
                            eveObj.EventColor = (Color)ColorConverter.ConvertFromString(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strColor).InnerText.ToString()); 
                        }
                        else
                        {
                            eveObj.EventColor = Colors.White;
                        }
                    }
                    else
                    {
                        eveObj.EventColor = Colors.White;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strEventType, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventType).InnerText != null)
                        {
                            eveObj.EventType = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventType).InnerText;
                        }
                        else
                        {
                            eveObj.EventType = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.EventType = string.Empty;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strIsReadOnly, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsReadOnly).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsReadOnly).InnerText != string.Empty)
                        {
                            // Convert.ToBoolean accepts "True" or "False" in any case; other text
                            // throws, and the method returns null.
                            eveObj.IsReadOnly = Convert.ToBoolean(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsReadOnly).InnerText);
                        }
                        else
                        {
                            eveObj.IsReadOnly = false;
                        }
                    }
                    else
                    {
                        eveObj.IsReadOnly = false;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strIsRecurring, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsRecurring).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsRecurring).InnerText != string.Empty)
                        {
                            eveObj.IsRecurring = Convert.ToBoolean(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsRecurring).InnerText);
                        }
                        else
                        {
                            eveObj.IsRecurring = false;
                        }
                    }
                    else
                    {
                        eveObj.IsRecurring = false;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strReminder, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strReminder).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strReminder).InnerText != string.Empty)
                        {
                            eveObj.Reminder = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strReminder).InnerText;
                        }
                        else
                        {
                            eveObj.Reminder = string.Empty;
                        }
                    }
                    else
                    {
                            eveObj.Reminder = string.Empty;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strIsAllDay, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsAllDay).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsAllDay).InnerText != string.Empty)
                        {
                            eveObj.IsAllDay = Convert.ToBoolean(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsAllDay).InnerText);
                        }
                        else
                        {
                            eveObj.IsAllDay = false;
                        }
                    }
                    else
                    {
                        eveObj.IsAllDay = false;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strRecurrence, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strRecurrence).InnerText != null)
                        {
                            
                            // Kept as raw text; it is not parsed here.
                            eveObj.Recurrence = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strRecurrence).InnerText;
                        }
                        else
                        {
                            eveObj.Recurrence = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.Recurrence = string.Empty;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strUri, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strUri).InnerText != null)
                        {
                            eveObj.Uri = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strUri).InnerText;
                        }
                        else
                        {
                            eveObj.Uri = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.Uri = string.Empty;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strTimeZone, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTimeZone).InnerText != null)
                        {
                            eveObj.TimeZone = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTimeZone).InnerText;
                        }
                        else
                        {
                            eveObj.TimeZone = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.TimeZone = string.Empty;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strZoneOffset, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strZoneOffset).InnerText != null)
                        {
                            eveObj.ZoneOffset = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strZoneOffset).InnerText;
                        }
                        else
                        {
                            eveObj.ZoneOffset = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.ZoneOffset = string.Empty;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strVisibility, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strVisibility).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strVisibility).InnerText != string.Empty)
                        {
                            eveObj.Visiblity = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strVisibility).InnerText;
                        }
                        else
                        {
                            eveObj.Visiblity = CommonDataFunctions.strEventVisibility;
                        }
                    }
                    else
                    {
                        eveObj.Visiblity = CommonDataFunctions.strEventVisibility;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strOpacity, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strOpacity).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strOpacity).InnerText != string.Empty)
                        {
                            eveObj.Opacity = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strOpacity).InnerText;
                        }
                        else
                        {
                            eveObj.Opacity = CommonDataFunctions.strEventOpacity;
                        }
                    }
                    else
                    {
                        eveObj.Opacity = CommonDataFunctions.strEventOpacity;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strTimeZoneName, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTimeZoneName).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTimeZoneName).InnerText != string.Empty)
                        {
                        eveObj.TimeZoneName = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTimeZoneName).InnerText;
                        }
                        else
                        {
                            eveObj.TimeZoneName = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.TimeZoneName = string.Empty;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strByMonthDay, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strByMonthDay).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strByMonthDay).InnerText != string.Empty)
                        {
                        // Non-numeric text throws; a missing or empty tag gives 1.
                        eveObj.ByMonthDay = Convert.ToInt32(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strByMonthDay).InnerText);
                        
                        }
                        else
                        {
                            eveObj.ByMonthDay = 1;

                        }
                    }
                    else
                    {
                        eveObj.ByMonthDay = 1;
                    }

                    // This tag is tested with CheckIFTagIsEmpty, not with CheckTagExists as the
                    // others are.
                    if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strAlarmId, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strAlarmId).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strAlarmId).InnerText != string.Empty)
                        {
                            eveObj.AlarmId = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strAlarmId).InnerText;
                        }
                        else
                        {
                            eveObj.AlarmId = string.Empty;
                        }
                    }
                    else
                    {
                        eveObj.AlarmId = string.Empty;
                    }

                    // Stored e-mail rows for this event Id. Every address goes into UserEmailList
                    // joined by ';', and selected ones also go into UserEmailListWithAttachment.
                    // Example: rows A (selected) and B give "A;B" and "A".
                    lstEmailObject=AppInteraction.Instance.GetEmailAddresses(eveObj.Id);

                    if (lstEmailObject != null)
                    {
                        for (int emailPointer = 0; emailPointer < lstEmailObject.Count; emailPointer++)
                        {
                            string strEmail = lstEmailObject[emailPointer].Content.ToString();
                            eveObj.UserEmailList = eveObj.UserEmailList + strEmail;

                            if (lstEmailObject[emailPointer].IsSelected)
                            {
                                eveObj.UserEmailListWithAttachment = eveObj.UserEmailListWithAttachment + strEmail + ";";
                            }

                            if (emailPointer < lstEmailObject.Count - 1)
                            {
                                eveObj.UserEmailList = eveObj.UserEmailList + ";";
                            }
                        }

                        // Removes the ';' written after the last selected address.
                        if (eveObj.UserEmailListWithAttachment.Length > 0)
                        {
                            eveObj.UserEmailListWithAttachment = eveObj.UserEmailListWithAttachment.Substring(0, eveObj.UserEmailListWithAttachment.Length - 1);
                        }
                    }
                    else
                    {
                        // Only a null result from GetEmailAddresses sets the default; an empty
                        // list leaves UserEmailList as it was.
                        eveObj.UserEmailList = CommonDataFunctions.strDefaultValue;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strStartDay, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strStartDay).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strStartDay).InnerText != string.Empty)
                        {
                            string str = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strStartDay).InnerText;
                            // Two-letter and full day names both work, e.g. "MO" or "Monday".
                            eveObj.ByWeekDay = GetWeekDayFullName(str);
                        }
                        else
                        {
                            eveObj.ByWeekDay = EventObject.WeekDays.Sunday;
                        }
                    }
                    else
                    {
                        eveObj.ByWeekDay = EventObject.WeekDays.Sunday;
                    }

                    if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strRepeat, eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strRepeat).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strRepeat).InnerText != string.Empty)
                        {
                            string strRepeat = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strRepeat).InnerText;
                            // Repeat text is matched without regard to case; unknown text gives
                            // NONE.
                            eveObj.Repeat = GetEventRepetition(strRepeat);

                        }
                        else
                        {
                            eveObj.Repeat = EventObject.Repetition.NONE;
                        }
                    }
                    else
                    {
                        eveObj.Repeat = EventObject.Repetition.NONE;
                    }
                    UserObject objUser = new UserObject();
                    List<UserObject> lstUser = new List<UserObject>();

                    // With the AssignTo tag missing, the list still holds one user whose Id is
                    // whatever a new UserObject has; an empty tag gives the family id.
                    if (objComDataFunc.CheckTagExists("AssignTo", eventNode))
                    {
                        if (eventNode.GetFirstElementByTagName("AssignTo").InnerText != null && eventNode.GetFirstElementByTagName("AssignTo").InnerText != string.Empty)
                        {
                            objUser.Id = eventNode.GetFirstElementByTagName("AssignTo").InnerText;
                        }
                        else
                        {
                            objUser.Id = (objComDataFunc.GetFamilyID()).ToString(); 
                        }
                    }
                    lstUser.Add(objUser);
                    eveObj.AssignTo = lstUser;
                    #endregion
                    #endregion
                    return eveObj;
                }
                catch (Exception ex)
                {
                    ExceptionLogger.AppendToLog(ex);
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

       /// <summary>
       /// Reads a stored event element much like ConvertToEventObject(XmlNode). The differences:
       /// Top, Width and Slot are not read; sync flags default to false when their attributes are
       /// missing; most tags are tested with CheckIFTagIsEmpty; dates, shapes, UI types and repeat
       /// use the static helpers; a null e-mail list leaves UserEmailList unset; and AssignTo has
       /// no family-id fallback. A null node gives null, and an exception is logged and gives null.
       /// </summary>
       public EventObject FetchEventFromNode(XmlNode node)
       {
           // A null node casts to null and is answered with null below.
           XmlElement element = (XmlElement)node;
           List<EmailObject> lstEmailObject = new List<EmailObject>();

           if (element != null)
           {
               try
               {
                   #region Get Member Values

                   XmlElementEx eventNode = new XmlElementEx(element);



                   EventObject eveObj = new EventObject();

                   eveObj.Id = element.GetAttribute("Id");


                   try
                   {
                       if (element.GetAttribute("IsRecurecneChangedtoNone") != null || element.GetAttribute("IsRecurecneChangedtoNone") != string.Empty)
                       {
                           eveObj.IsRecurecneChangedtoNone = Convert.ToBoolean(element.GetAttribute("IsRecurecneChangedtoNone"));
                       }
                   }
                   catch { }

                   // Unlike ConvertToEventObject(XmlNode), a missing attribute sets the flag to
                   // false here.
                   if (element.GetAttribute("ACalSync") != string.Empty)
                   {
                       eveObj.SyncToAppCalNeeded = Convert.ToBoolean(element.GetAttribute("ACalSync"));
                   }
                   else
                   {
                       eveObj.SyncToAppCalNeeded = false;
                   }

                   if (element.GetAttribute("GCalSync") != string.Empty)
                   {
                       eveObj.SyncToGCalNeeded = Convert.ToBoolean(element.GetAttribute("GCalSync"));
                   }
                   else
                   {
                       eveObj.SyncToGCalNeeded = false;
                   }

                   if (element.GetAttribute("WCalSync") != string.Empty)
                   {
                       eveObj.SyncToWinCalNeeded = Convert.ToBoolean(element.GetAttribute("WCalSync"));
                   }
                   else
                   {
                       eveObj.SyncToWinCalNeeded = false;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strGoogleId, eventNode))
                   {
                       eveObj.GoogleId = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strGoogleId).InnerText;
                   }
                   else
                   {
                       eveObj.GoogleId = string.Empty;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strVistaCalendarId, eventNode))
                   {
                       eveObj.VistaCalendarId = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strVistaCalendarId).InnerText != null ? eventNode.GetFirstElementByTagName(GCalEventNodeTags.strVistaCalendarId).InnerText : string.Empty;
                   }
                   else
                   {
                       eveObj.VistaCalendarId = string.Empty;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strDescription, eventNode))
                   {
                       eveObj.Description = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDescription).InnerText != null ? eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDescription).InnerText : string.Empty;
                   }
                   else
                   {
                       eveObj.Description = string.Empty;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strTitle, eventNode))
                   {
                       eveObj.Title = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTitle).InnerText != null ? eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTitle).InnerText : string.Empty;
                   }
                   else
                   {
                       eveObj.Title = string.Empty;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strDateTo, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateTo).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateTo).InnerText != string.Empty)
                       {
                           // ConvertDateToEnglishCulture has the same body as
                           // GetCultureSpecificDate and also parses with the current culture.
                           eveObj.Date_To = ConvertDateToEnglishCulture(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateTo).InnerText);
                       }
                       else
                       {
                           eveObj.Date_To = DateTime.Now;
                       }
                       

                   }
                   else
                   {
                       eveObj.Date_To = DateTime.Now;
                   }
                   eveObj.Time_To = eveObj.Date_To.ToString("HH:mm");

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strDateFrom, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateFrom).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateFrom).InnerText != string.Empty)
                       {
                           eveObj.Date_From = ConvertDateToEnglishCulture(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strDateFrom).InnerText);
                       }
                       else
                       {
                           eveObj.Date_From = DateTime.Now;
                       }

                   }
                   else
                   {
                       eveObj.Date_From = DateTime.Now;
                   }
                   eveObj.Time_From = eveObj.Date_From.ToString("HH:mm");

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strAuther, eventNode))
                   {
                       eveObj.Auther = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strAuther).InnerText != null ? eventNode.GetFirstElementByTagName(GCalEventNodeTags.strAuther).InnerText : string.Empty;
                   }
                   else
                   {
                       eveObj.Auther = string.Empty;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strWhere, eventNode))
                   {
                       eveObj.Where = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strWhere).InnerText;

                   }
                   else
                   {
                       eveObj.Where = string.Empty;
                   }

                   eveObj.Published = objComDataFunc.ConvertStringToDate(element.GetAttribute("PublishDate"));
                   eveObj.Updated = objComDataFunc.ConvertStringToDate(element.GetAttribute("UpdateDate"));

                   #region Other Values
                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strShape, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strShape).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strShape).InnerText != string.Empty)
                       {
                           eveObj.EventUIShape = ConvertEventUIShapes(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strShape).InnerText);
                       }
                       else
                       {
                           eveObj.EventUIShape = EventObject.EventUIShapes.Rectangular;
                       }
                   }
                   else
                   {
                       eveObj.EventUIShape = EventObject.EventUIShapes.Rectangular;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strEventUITypes, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventUITypes).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventUITypes).InnerText != string.Empty)
                       {
                           eveObj.EventUIType = ConvertEventUITypes(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventUITypes).InnerText);
                       }
                       else
                       {
                           eveObj.EventUIType = EventObject.EventUITypes.SingleDayEvent;
                       }
                   }
                   else
                   {
                       eveObj.EventUIType = EventObject.EventUITypes.SingleDayEvent;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strColor, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strColor).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strColor).InnerText != string.Empty)
                       {
                           eveObj.EventColor = (Color)ColorConverter.ConvertFromString(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strColor).InnerText.ToString()); 
                       }
                       else
                       {
                           eveObj.EventColor = Colors.White;
                       }
                   }
                   else
                   {
                       eveObj.EventColor = Colors.White;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strEventType, eventNode))
                   {
                       eveObj.EventType = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventType).InnerText != null ? eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventType).InnerText : string.Empty;
                   }
                   else
                   {
                       eveObj.EventType = string.Empty;
                   }

                   //ADDED FOR BUG FIX: #5838
                   if (objComDataFunc.CheckTagExists(GCalEventNodeTags.strEventTypeId, eventNode))
                   {
                       // EventTypeId is tested with CheckTagExists, as in
                       // ConvertToEventObject(XmlNode). A missing tag gives 7, and empty or
                       // non-numeric text throws, so the method returns null.
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventTypeId).InnerText != null)
                       {
                           eveObj.EventTypeId = Convert.ToInt64(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strEventTypeId).InnerText);
                       }
                       else
                       {
                           eveObj.EventTypeId = 7;
                       }
                   }
                   else
                   {
                       eveObj.EventTypeId = 7;
                   }
                   //End

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strIsReadOnly, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsReadOnly).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsReadOnly).InnerText != string.Empty)
                       {
                           eveObj.IsReadOnly = Convert.ToBoolean(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsReadOnly).InnerText);
                       }
                       else
                       {
                           eveObj.IsReadOnly = false;
                       }
                   }
                   else
                   {
                       eveObj.IsReadOnly = false;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strIsRecurring, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsRecurring).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsRecurring).InnerText != string.Empty)
                       {
                           eveObj.IsRecurring = Convert.ToBoolean(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsRecurring).InnerText);
                       }
                       else
                       {
                           eveObj.IsRecurring = false;
                       }
                   }
                   else
                   {
                       eveObj.IsRecurring = false;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strReminder, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strReminder).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strReminder).InnerText != string.Empty)
                       {
                           eveObj.Reminder = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strReminder).InnerText;
                       }
                       else
                       {
                           eveObj.Reminder = string.Empty;
                       }
                   }
                   else
                   {
                       eveObj.Reminder = string.Empty;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strIsAllDay, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsAllDay).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsAllDay).InnerText != string.Empty)
                       {
                           eveObj.IsAllDay = Convert.ToBoolean(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strIsAllDay).InnerText);
                       }
                       else
                       {
                           eveObj.IsAllDay = false;
                       }
                   }
                   else
                   {
                       eveObj.IsAllDay = false;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strRecurrence, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strRecurrence).InnerText != null)
                       {
                           eveObj.Recurrence = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strRecurrence).InnerText;
                       }
                       else
                       {
                           eveObj.Recurrence = string.Empty;
                       }
                   }
                   else
                   {
                       eveObj.Recurrence = string.Empty;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strUri, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strUri).InnerText != null)
                       {
                           eveObj.Uri = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strUri).InnerText;
                       }
                       else
                       {
                           eveObj.Uri = string.Empty;
                       }
                   }
                   else
                   {
                       eveObj.Uri = string.Empty;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strTimeZone, eventNode))
                   {

                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTimeZone).InnerText != null)
                       {
                           eveObj.TimeZone = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTimeZone).InnerText;
                       }
                       else
                       {
                           eveObj.TimeZone = string.Empty;
                       }
                   }
                   else
                   {
                       eveObj.TimeZone = string.Empty;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strZoneOffset, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strZoneOffset).InnerText != null)
                       {
                           eveObj.ZoneOffset = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strZoneOffset).InnerText;
                       }
                       else
                       {
                           eveObj.ZoneOffset = string.Empty;
                       }
                   }
                   else
                   {
                       eveObj.ZoneOffset = string.Empty;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strVisibility, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strVisibility).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strVisibility).InnerText != string.Empty)
                       {
                           eveObj.Visiblity = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strVisibility).InnerText;
                       }
                       else
                       {
                           eveObj.Visiblity = CommonDataFunctions.strEventVisibility;
                       }
                   }
                   else
                   {
                       eveObj.Visiblity = CommonDataFunctions.strEventVisibility;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strOpacity, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strOpacity).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strOpacity).InnerText != string.Empty)
                       {
                           eveObj.Opacity = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strOpacity).InnerText;
                       }
                       else
                       {
                           eveObj.Opacity = CommonDataFunctions.strEventOpacity;
                       }
                   }
                   else
                   {
                       eveObj.Opacity = CommonDataFunctions.strEventOpacity;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strTimeZoneName, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTimeZoneName).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTimeZoneName).InnerText != string.Empty)
                       {
                           eveObj.TimeZoneName = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strTimeZoneName).InnerText;
                       }
                       else
                       {
                           eveObj.TimeZoneName = string.Empty;
                       }
                   }
                   else
                   {
                       eveObj.TimeZoneName = string.Empty;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strByMonthDay, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strByMonthDay).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strByMonthDay).InnerText != string.Empty)
                       {
                           eveObj.ByMonthDay = Convert.ToInt32(eventNode.GetFirstElementByTagName(GCalEventNodeTags.strByMonthDay).InnerText);
                       }
                       else
                       {
                           eveObj.ByMonthDay = 1;
                       }
                   }
                   else
                   {
                       eveObj.ByMonthDay = 1;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strAlarmId, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strAlarmId).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strAlarmId).InnerText != string.Empty)
                       {
                           eveObj.AlarmId = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strAlarmId).InnerText;
                       }
                       else
                       {
                           eveObj.AlarmId = string.Empty;
                       }
                   }
                   else
                   {
                       eveObj.AlarmId = string.Empty;
                   }

                   #endregion
                   // Same joining as in ConvertToEventObject(XmlNode), with the separator added
                   // before the attachment check; the result is the same, e.g. "A;B" and "A".
                   lstEmailObject = AppInteraction.Instance.GetEmailAddresses(eveObj.Id);

                   if (lstEmailObject != null)
                   {
                       for (int emailPointer = 0; emailPointer < lstEmailObject.Count; emailPointer++)
                       {
                           string strEmail = lstEmailObject[emailPointer].Content.ToString();
                           eveObj.UserEmailList = eveObj.UserEmailList + strEmail;

                           if (emailPointer < lstEmailObject.Count - 1)
                           {
                               eveObj.UserEmailList = eveObj.UserEmailList + ";";
                           }

                           if (lstEmailObject[emailPointer].IsSelected)
                           {
                               eveObj.UserEmailListWithAttachment = eveObj.UserEmailListWithAttachment + strEmail + ";";
                           }
                       }

                       // Removes the trailing ';' after the last selected address.
                       if (eveObj.UserEmailListWithAttachment.Length > 0)
                       {
                           eveObj.UserEmailListWithAttachment = eveObj.UserEmailListWithAttachment.Substring(0, eveObj.UserEmailListWithAttachment.Length - 1);
                       }

                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strStartDay, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strStartDay).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strStartDay).InnerText != string.Empty)
                       {
                           string str = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strStartDay).InnerText;
                       }
                       else
                       {
                           eveObj.ByWeekDay = EventObject.WeekDays.Sunday;
                       }
                   }
                   else
                   {
                       eveObj.ByWeekDay = EventObject.WeekDays.Sunday;
                   }

                   if (CommonDataFunctions.CheckIFTagIsEmpty(GCalEventNodeTags.strRepeat, eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName(GCalEventNodeTags.strRepeat).InnerText != null && eventNode.GetFirstElementByTagName(GCalEventNodeTags.strRepeat).InnerText != string.Empty)
                       {
                           string strRepeat = eventNode.GetFirstElementByTagName(GCalEventNodeTags.strRepeat).InnerText;
                           // The static counterpart of GetEventRepetition, with the same mapping.
                           eveObj.Repeat = GetEventRepetitionEx(strRepeat);

                       }
                       else
                       {
                           eveObj.Repeat = EventObject.Repetition.NONE;
                       }
                   }
                   else
                   {
                       eveObj.Repeat = EventObject.Repetition.NONE;
                   }
                   UserObject objUser = new UserObject();
                   List<UserObject> lstUser = new List<UserObject>();

                   // Without a non-empty AssignTo tag, the single user keeps a new UserObject's
                   // Id.
                   if (CommonDataFunctions.CheckIFTagIsEmpty("AssignTo", eventNode))
                   {
                       if (eventNode.GetFirstElementByTagName("AssignTo").InnerText != null && eventNode.GetFirstElementByTagName("AssignTo").InnerText != string.Empty)
                       {
                           objUser.Id = eventNode.GetFirstElementByTagName("AssignTo").InnerText;
                       }
                   }

                   lstUser.Add(objUser);
                   eveObj.AssignTo = lstUser;
                   #endregion
                   return eveObj;
               }
               catch (Exception ex)
               {
                   ExceptionLogger.AppendToLog(ex);
                   return null;
               }
           }
           else
           {
               return null;
           }
       }

        /// <summary>
        /// Replaces the current culture's time separator with ':' and parses with
        /// Convert.ToDateTime in the current culture. In a culture whose separator is already ':'
        /// the text is unchanged; with a '.' separator, "10.30" becomes "10:30".
        /// </summary>
        public DateTime GetCultureSpecificDate(string Date)
        {
            return Convert.ToDateTime(Date.Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, ":"));
        }

        /// <summary>
        /// Static version with the same body as GetCultureSpecificDate; it parses with the current
        /// culture in the same way.
        /// </summary>
        public static DateTime ConvertDateToEnglishCulture(string Date)
        {         
            return Convert.ToDateTime(Date.Replace(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, ":"));
        }

        /// <summary>
        /// Case-sensitive: only "Circular" gives Circular, and any other text, including
        /// "circular", gives Rectangular.
        /// </summary>
        public EventObject.EventUIShapes ConvertToEventUIShapes(string Shape)
        {
            if (Shape == "Rectangular")
            {
                return EventObject.EventUIShapes.Rectangular;
            }
            else if (Shape == "Circular")
            {
                return EventObject.EventUIShapes.Circular;
            }
            else
            {
                return EventObject.EventUIShapes.Rectangular;
            }
        }

        /// <summary>
        /// Static counterpart of ConvertToEventUIShapes with the same mapping.
        /// </summary>
        public static EventObject.EventUIShapes ConvertEventUIShapes(string Shape)
        {
            if (Shape == "Rectangular")
            {
                return EventObject.EventUIShapes.Rectangular;
            }
            else if (Shape == "Circular")
            {
                return EventObject.EventUIShapes.Circular;
            }
            else
            {
                return EventObject.EventUIShapes.Rectangular;
            }
        }

        /// <summary>
        /// Lower-cases the text first, so "AllDayEvent" and "alldayevent" both match. Unknown text
        /// gives SingleDayEvent, and null throws.
        /// </summary>
        public EventObject.EventUITypes ConvertToEventUITypes(string UIType)
        {
            UIType = UIType.ToLower();

            switch (UIType)
            {
                case "alldayevent":
                    return EventObject.EventUITypes.AllDayEvent;
                case "singledayevent":
                    return EventObject.EventUITypes.SingleDayEvent;
                case "multidayevent":
                    return EventObject.EventUITypes.MUltiDayEvent;
                case "eventcount":
                    return EventObject.EventUITypes.EventCount;
                default:
                    return EventObject.EventUITypes.SingleDayEvent;
            }
        }

        /// <summary>
        /// Static counterpart of ConvertToEventUITypes with the same mapping.
        /// </summary>
        public static EventObject.EventUITypes ConvertEventUITypes(string UIType)
        {
            UIType = UIType.ToLower();

            switch (UIType)
            {
                case "alldayevent":
                    return EventObject.EventUITypes.AllDayEvent;
                case "singledayevent":
                    return EventObject.EventUITypes.SingleDayEvent;
                case "multidayevent":
                    return EventObject.EventUITypes.MUltiDayEvent;
                case "eventcount":
                    return EventObject.EventUITypes.EventCount;
                default:
                    return EventObject.EventUITypes.SingleDayEvent;
            }
        }

        /// <summary>
        /// Case-insensitive, so "WEEKLY" from an RRULE and "Weekly" from stored XML both give
        /// WEEKLY. Empty or unknown text gives NONE, and null throws.
        /// </summary>
        public EventObject.Repetition GetEventRepetition(string strRepeat)
        {
            strRepeat = strRepeat.ToLower();

            switch (strRepeat)
            {
                case ("daily"):
                    return EventObject.Repetition.DAILY;
                case ("weekly"):
                    return EventObject.Repetition.WEEKLY;
                case ("monthly"):
                    return EventObject.Repetition.MONTHLY;
                case ("yearly"):
                    return EventObject.Repetition.YEARLY;

                default:
                    return EventObject.Repetition.NONE;
            }
        }

        /// <summary>
        /// Static counterpart of GetEventRepetition with the same mapping.
        /// </summary>
        public static EventObject.Repetition GetEventRepetitionEx(string strRepeat)
        {
            strRepeat = strRepeat.ToLower();

            switch (strRepeat)
            {
                case ("daily"):
                    return EventObject.Repetition.DAILY;
                case ("weekly"):
                    return EventObject.Repetition.WEEKLY;
                case ("monthly"):
                    return EventObject.Repetition.MONTHLY;
                case ("yearly"):
                    return EventObject.Repetition.YEARLY;

                default:
                    return EventObject.Repetition.NONE;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of the ReminderBefore names; anything else gives None.
        /// </summary>
        public static EventObject.ReminderBefore GetEventsReminder(string strReminder)
        {
            switch (strReminder)
            {
                
                case ("Minutes_0"):
                    return EventObject.ReminderBefore.Minutes_0;
                case ("Minutes_5"):
                    return EventObject.ReminderBefore.Minutes_5;
                case ("Minutes_10"):
                    return EventObject.ReminderBefore.Minutes_10;
                case ("Minutes_15"):
                    return EventObject.ReminderBefore.Minutes_15;
                case ("Minutes_20"):
                    return EventObject.ReminderBefore.Minutes_20;
                case ("Minutes_25"):
                    return EventObject.ReminderBefore.Minutes_25;
                case ("Minutes_30"):
                    return EventObject.ReminderBefore.Minutes_30;
                case ("Minutes_45"):
                    return EventObject.ReminderBefore.Minutes_45;
                case ("Hours_1"):
                    return EventObject.ReminderBefore.Hours_1;
                case ("Hours_2"):
                    return EventObject.ReminderBefore.Hours_2;
                case ("Hours_3"):
                    return EventObject.ReminderBefore.Hours_3;
                case ("Hours_4"):
                    return EventObject.ReminderBefore.Hours_4;
                case ("Hours_12"):
                    return EventObject.ReminderBefore.Hours_12;
                case ("Days_1"):
                    return EventObject.ReminderBefore.Days_1;
                case ("Days_2"):
                    return EventObject.ReminderBefore.Days_2;
                case ("Days_4"):
                    return EventObject.ReminderBefore.Days_4;
                case ("Weeks_1"):
                    return EventObject.ReminderBefore.Weeks_1;
                case ("Weeks_2"):
                    return EventObject.ReminderBefore.Weeks_2;
                case ("OnDate"):
                    return EventObject.ReminderBefore.OnDate;
                case ("None"):
                    return EventObject.ReminderBefore.None;
                default:
                    return EventObject.ReminderBefore.None;
            }
        }

        /// <summary>
        /// Accepts three spellings after lower-casing: the English phrases built in
        /// ConvertToEventObject, ISO 8601 durations such as those from ConvertToWCalReminder, and
        /// the strings from ConvertToGCalReminder. Example: "PT15M" becomes "pt15m" and gives
        /// Minutes_15, while "45 minutes before" and "PT3H" are not listed and give None. Null
        /// input throws.
        /// </summary>
        public EventObject.ReminderBefore GetEventReminder(string strReminder)
        {
            strReminder = strReminder.ToLower();

            switch (strReminder)
            {
                case ("5 minutes before"):
                    return EventObject.ReminderBefore.Minutes_5;
                case ("10 minutes before"):
                    return EventObject.ReminderBefore.Minutes_10;
                case ("15 minutes before"):
                    return EventObject.ReminderBefore.Minutes_15;
                case ("30 minutes before"):
                    return EventObject.ReminderBefore.Minutes_30;
                case ("1 hour before"):
                    return EventObject.ReminderBefore.Hours_1;
                case ("2 hours before"):
                    return EventObject.ReminderBefore.Hours_2;
                case ("1 day before"):
                    return EventObject.ReminderBefore.Days_1;
                case ("1 week before"):
                    return EventObject.ReminderBefore.Weeks_1;

                // Duration forms, matched after lower-casing, so the upper-case output of
                // ConvertToWCalReminder maps back here.
                case ("pt5m"):
                    return EventObject.ReminderBefore.Minutes_5;
                case ("pt15m"):
                    return EventObject.ReminderBefore.Minutes_15;
                case ("pt30m"):
                    return EventObject.ReminderBefore.Minutes_30;
                case ("pt1h"):
                    return EventObject.ReminderBefore.Hours_1;
                case ("pt2h"):
                    return EventObject.ReminderBefore.Hours_2;
                case ("pt4h"):
                    return EventObject.ReminderBefore.Hours_4;
                case ("p1d"):
                    return EventObject.ReminderBefore.Days_1;
                case ("p2d"):
                    return EventObject.ReminderBefore.Days_2;
                case ("p4d"):
                    return EventObject.ReminderBefore.Days_4;
                case ("p1w"):
                    return EventObject.ReminderBefore.Weeks_1;
                case ("p2w"):
                    return EventObject.ReminderBefore.Weeks_2;

                // These strings are the values ConvertToGCalReminder writes, in the same lower
                // case.
                case ("0x00002760"):
                    return EventObject.ReminderBefore.Weeks_1;
                case ("0x00000b40"):
                    return EventObject.ReminderBefore.Days_2;
                case ("0x000005a0"):
                    return EventObject.ReminderBefore.Days_1;
                case ("0x000002d0"):
                    return EventObject.ReminderBefore.Hours_12;
                case ("0x000000b4"):
                    return EventObject.ReminderBefore.Hours_3;
                case ("0x0000003c"):
                    return EventObject.ReminderBefore.Hours_1;
                case ("0x0000002d"):
                    return EventObject.ReminderBefore.Minutes_45;
                case ("0x0000001e"):
                    return EventObject.ReminderBefore.Minutes_30;
                case ("0x00000019"):
                    return EventObject.ReminderBefore.Minutes_25;
                case ("0x00000014"):
                    return EventObject.ReminderBefore.Minutes_20;
                case ("0x0000000f"):
                    return EventObject.ReminderBefore.Minutes_15;
                case ("0x0000000a"):
                    return EventObject.ReminderBefore.Minutes_10;
                case ("0x00000005"):
                    return EventObject.ReminderBefore.Minutes_5;
                                
                default:
                    return EventObject.ReminderBefore.None;
            }
        }

        /// <summary>
        /// Maps minute counts to reminder names; -128 and -64 are the values
        /// ConvertToReminderMinutes gives for "OnDate" and "None". Any count not listed, e.g. 90,
        /// gives "None".
        /// </summary>
        public string ConvertToReminder(int Minutes)
        {
            switch (Minutes)
            {
                case -128:
                    return "OnDate";
                case -64:
                    return "None";
                case 0:
                    return "Minutes_0";
                case 5:
                    return "Minutes_5";
                case 10:
                    return "Minutes_10";
                case 15:
                    return "Minutes_15";
                case 20:
                    return "Minutes_20";
                case 25:
                    return "Minutes_25";
                case 30:
                    return "Minutes_30";
                case 45:
                    return "Minutes_45";
                case 60:
                    return "Hours_1";
                case 120:
                    return "Hours_2";
                case 180:
                    return "Hours_3";
                case 240:
                    return "Hours_4";
                case 720:
                    return "Hours_12";
                case 1440:
                    return "Days_1";
                case 2880:
                    return "Days_2";
                case 5760:
                    return "Days_4";
                case 10080:
                    return "Weeks_1";
                case 20160:
                    return "Weeks_2";
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Inverse of ConvertToReminder for every name listed there. Unknown names and null fall
        /// through to the default of -64, the same as "None".
        /// </summary>
        public int ConvertToReminderMinutes(string Reminder)
        {
            switch (Reminder)
            {
                case "Minutes_0":
                    return 0;
                case "Minutes_5":
                    return 5;
                case "Minutes_10":
                    return 10;
                case "Minutes_15":
                    return 15;
                case "Minutes_20":
                    return 20;
                case "Minutes_25":
                    return 25;
                case "Minutes_30":
                    return 30;
                case "Minutes_45":
                    return 45;
                case "Hours_1":
                    return 60;
                case "Hours_2":
                    return 120;
                case "Hours_3":
                    return 180;
                case "Hours_4":
                    return 240;
                case "Hours_12":
                    return 720;
                case "Days_1":
                    return 1440;
                case "Days_2":
                    return 2880;
                case "Days_4":
                    return 5760;
                case "Weeks_1":
                    return 10080;
                case "Weeks_2":
                    return 20160;
                case "OnDate":
                    return -128;
                case "None":
                    return -64;
                default:
                    return -64;
            }
        }

        /// <summary>
        /// Takes the first two letters in lower case, so "MO", "Monday" and "monday" all give
        /// Monday. Text shorter than two characters makes Substring throw, and unmatched text gives
        /// Sunday.
        /// </summary>
        public EventObject.WeekDays GetWeekDayFullName(string DayName)
        {
            string strDay =DayName.Substring(0,2).ToLower();

            if (strDay == "su")
            {
                return EventObject.WeekDays.Sunday;
            }
            else if (strDay == "mo")
            {
                return EventObject.WeekDays.Monday;
            }
            else if (strDay == "tu")
            {
                return EventObject.WeekDays.Tuesday;
            }
            else if (strDay == "we")
            {
                return EventObject.WeekDays.Wednesday;
            }
            else if (strDay == "th")
            {
                return EventObject.WeekDays.Thursday;
            }
            else if (strDay == "fr")
            {
                return EventObject.WeekDays.Friday;
            }
            else if (strDay=="sa")
            {
                return EventObject.WeekDays.Saturaday;
            }

            return EventObject.WeekDays.Sunday;
        }

        /// <summary>
        /// Combines the date part of Date with the time of day of Time, both parsed in the current
        /// culture, and formats the result as yyyyMMddTHHmmss with the T copied literally. With
        /// boolAlreadyUTC false the combined local time is converted to UTC first, e.g. 10:00 at a
        /// +05:30 offset becomes 04:30; with it true, the wall-clock time is written unchanged.
        /// Parse failures are logged and give an empty string.
        /// </summary>
        private string Return_T_Date(string Date, string Time)
        {
            try
            {
                DateTime dtDate = Convert.ToDateTime(Date);
                DateTime dtTime = Convert.ToDateTime(Time);
                string strDate;

                // The combined DateTime has an unspecified kind, which ToUniversalTime treats as
                // local time.
                if (!boolAlreadyUTC)
                {
                    strDate = new DateTime(dtDate.Year, dtDate.Month, dtDate.Day, dtTime.Hour, dtTime.Minute, dtTime.Second).ToUniversalTime().ToString("yyyyMMddTHHmmss");
                }
                else
                {
                    strDate = new DateTime(dtDate.Year, dtDate.Month, dtDate.Day, dtTime.Hour, dtTime.Minute, dtTime.Second).ToString("yyyyMMddTHHmmss");
                }

                return strDate;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Formats the given DateTime to whole seconds with no UTC conversion; boolAlreadyUTC does
        /// not apply here.
        /// </summary>
        private string Return_T_Date(DateTime Date)
        {
            DateTime dtDate =Date;
            string strDate = string.Empty;
            try
            {
                    strDate = new DateTime(dtDate.Year, dtDate.Month, dtDate.Day, dtDate.Hour, dtDate.Minute, dtDate.Second).ToString("yyyyMMddTHHmmss");
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            return strDate;
        }

        /// <summary>
        /// Date-only yyyyMMdd text from a parsed date string. Parse failures are logged and give an
        /// empty string.
        /// </summary>
        private string Return_Date(string Date)
        {
            DateTime dtDate;
            string strDate = string.Empty;
            try
            {
                dtDate = Convert.ToDateTime(Date);

                strDate = new DateTime(dtDate.Year, dtDate.Month, dtDate.Day).ToString("yyyyMMdd");
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

            return strDate;
        }

        /// <summary>
        /// Writes one VEVENT block as lines joined by Environment.NewLine, in the form
        /// ConvertToEventObjectFromWCalString reads back: attendees, description, stamp, start with
        /// either DURATION or DTEND, location, RRULE, summary, UID, an optional VALARM and the
        /// app's X-IXVEVO lines. BeingUpdated sets boolAlreadyUTC before any time is formatted,
        /// which decides whether timed starts and ends are written as UTC. A null event or any
        /// exception gives an empty string.
        /// </summary>
        public string ConvertToWCalEventString(EventObject objEvent, bool BeingUpdated)
        {
            if (objEvent != null)
            {
                try
                {
                    string strTimeFrom = objEvent.Time_From;
                    string strTimeTo = objEvent.Time_To;
                    // The date at midnight as current-culture text; Return_T_Date and Return_Date
                    // parse it back and use only its date part.
                    string strDateFrom = objEvent.Date_From.Date.ToString();
                    string strDateTo = objEvent.Date_To.Date.ToString();

                    // Must run before the Return_T_Date(string, string) calls below, which read
                    // this field.
                    if (BeingUpdated)
                    {
                        boolAlreadyUTC = true;
                    }
                    else
                    {
                        boolAlreadyUTC = false;
                    }

                    StringBuilder sbEvent = new StringBuilder();

                    sbEvent.Append("BEGIN:VEVENT");
                    sbEvent.Append(Environment.NewLine);

                    // The literal "none", in any case, means no attendees.
                    if (!string.IsNullOrEmpty(objEvent.UserEmailList) && objEvent.UserEmailList.ToLower()!="none")
                    {
                        string[] arrEmails = objEvent.UserEmailList.Split(';');

                        if (arrEmails.Length > 0)
                        {
                            foreach (string strEmail in arrEmails)
                            {
                                // Written as ATTENDEE:MAILTO:address; the reader rejoins the
                                // colons and takes the text after MAILTO:. Empty parts from a
                                // trailing ';' give bare ATTENDEE:MAILTO: lines, which the reader
                                // skips.
                                sbEvent.Append("ATTENDEE:MAILTO:" + strEmail);
                                sbEvent.Append(Environment.NewLine);
                            }
                        }
                    }

                    // No DESCRIPTION line is written for an empty description, and the reader then
                    // leaves Description empty.
                    if (!string.IsNullOrEmpty(objEvent.Description))
                    {
                        sbEvent.Append("DESCRIPTION:" + objEvent.Description);
                        sbEvent.Append(Environment.NewLine);
                    }

                    // The stamp is the published time, to whole seconds and not converted to UTC.
                    sbEvent.Append("DTSTAMP:" + Return_T_Date(objEvent.Published));
                    sbEvent.Append(Environment.NewLine);

                    if (objEvent.IsAllDay)
                    {
                        sbEvent.Append("DTSTART;VALUE=DATE:" + Return_Date(strDateFrom));
                        sbEvent.Append(Environment.NewLine);

                        // Example: an all-day event from one midnight to the next is exactly 1
                        // day, so DURATION:P1D replaces DTEND; longer spans write DTEND as a date.
                        TimeSpan tsDaysDiff = objEvent.Date_To.Subtract(objEvent.Date_From);

                        if (tsDaysDiff.Days == 1)
                        {
                            // Reuses the reminder table to get "P1D" for the one-day duration.
                            string Reminder = "Days_1";
                            sbEvent.Append("DURATION:" + ConvertToWCalReminder(Reminder));
                            sbEvent.Append(Environment.NewLine);
                        }
                        else
                        {
                            sbEvent.Append("DTEND;VALUE=DATE:" + Return_Date(strDateTo));
                            sbEvent.Append(Environment.NewLine);
                        }
                    }
                    else
                    {
                        // The start combines the start date with Time_From, not with the time part
                        // of Date_From.
                        sbEvent.Append("DTSTART:" + Return_T_Date(strDateFrom, strTimeFrom));
                        sbEvent.Append(Environment.NewLine);

                        TimeSpan tsDaysDiff = objEvent.Date_To.Subtract(objEvent.Date_From);
                        // Maps the length in minutes through the reminder tables to an ISO
                        // duration. Example: 30 minutes gives Minutes_30 and PT30M. 90 minutes
                        // gives "None" and 0 gives "Minutes_0"; ConvertToWCalReminder returns null
                        // for both, so those fall back to DTEND.
                        string strTest = ConvertToWCalReminder(ConvertToReminder(Convert.ToInt32(tsDaysDiff.TotalMinutes)));

                        // DURATION is used only for spans under one day (Days is 0) that map to a
                        // listed duration.
                        if (tsDaysDiff.Days == 0 && strTest != null)
                        {
                            sbEvent.Append("DURATION:" + ConvertToWCalReminder(ConvertToReminder(Convert.ToInt32(tsDaysDiff.TotalMinutes))));
                            sbEvent.Append(Environment.NewLine);
                        }
                        else
                        {
                            // The end combines the end date with Time_To, converted to UTC or not
                            // by the same flag as the start.
                            sbEvent.Append("DTEND:" + Return_T_Date(strDateTo, strTimeTo));
                            sbEvent.Append(Environment.NewLine);
                        }
                    }

                    // The "Anonymous Location" text the reader sets when LOCATION is missing is
                    // not written back, so it never turns into a real location.
                    if (objEvent.Where.ToLower()!="anonymous location")
                    {
                        sbEvent.Append("LOCATION:" + objEvent.Where);
                        sbEvent.Append(Environment.NewLine);
                    }

                    // RRULE carries only FREQ; without BYDAY the reader falls back to the start's
                    // weekday.
                    if (objEvent.Repeat.ToString().ToLower() != "none")
                    {
                        sbEvent.Append("RRULE:FREQ=" + objEvent.Repeat.ToString());
                        sbEvent.Append(Environment.NewLine);
                    }
                    sbEvent.Append("SUMMARY:" + objEvent.Title);
                    sbEvent.Append(Environment.NewLine);

                    // The UID is the Windows calendar id when one is known, otherwise the app Id;
                    // the reader stores UID as VistaCalendarId.
                    if (objEvent.VistaCalendarId.ToLower() == "none" ||
                        objEvent.VistaCalendarId == string.Empty || 
                        objEvent.VistaCalendarId == null)
                    {
                        sbEvent.Append("UID:" + objEvent.Id);
                        sbEvent.Append(Environment.NewLine);
                    }
                    else
                    {
                        sbEvent.Append("UID:" + objEvent.VistaCalendarId);
                        sbEvent.Append(Environment.NewLine);
                    }

                    string strAlarmTrigger = ConvertToWCalReminder(objEvent.Reminder);
                    // Names without an ISO form get a trigger in minutes, e.g. "Hours_3" gives 180
                    // and "PT180M". "OnDate" (-128) and "None" (-64) fail the >= 0 test and
                    // produce no trigger.
                    if (strAlarmTrigger == null && ConvertToReminderMinutes(objEvent.Reminder) >= 0)
                    {
                        strAlarmTrigger = "PT" + ConvertToReminderMinutes(objEvent.Reminder) + "M";
                    }

                    // No VALARM block is written for "none" in any case, or when no trigger could
                    // be made.
                    if (objEvent.Reminder.ToLower() != "none" && strAlarmTrigger != null)
                    {
                        sbEvent.Append("BEGIN:VALARM");
                        sbEvent.Append(Environment.NewLine);

                        sbEvent.Append("ACTION:DISPLAY");
                        sbEvent.Append(Environment.NewLine);

                        sbEvent.Append("DESCRIPTION:Reminder");
                        sbEvent.Append(Environment.NewLine);

                        // The trigger gets a leading minus so the alarm fires before the start.
                        // Reminder names that ConvertToWCalReminder does not list are written in
                        // minutes, for example PT10M.
                        sbEvent.Append("TRIGGER:-" + strAlarmTrigger);
                        sbEvent.Append(Environment.NewLine);

                        // Falls back to the event Id when no alarm id is set.
                        sbEvent.Append("X-WR-ALARMUID:" + (objEvent.AlarmId == string.Empty ? objEvent.Id : objEvent.AlarmId));
                        sbEvent.Append(Environment.NewLine);

                        sbEvent.Append("END:VALARM");
                        sbEvent.Append(Environment.NewLine);
                    }

                    // X-IXVEVO-DTUPDATE and X-IXVEVO-APPID carry Updated and the app Id. The
                    // reader uses them to restore Updated and to mark the event as saved under
                    // that Id.
                    sbEvent.Append("X-IXVEVO-DTUPDATE:" + Return_T_Date(objEvent.Updated));
                    sbEvent.Append(Environment.NewLine);

                    sbEvent.Append("X-IXVEVO-APPID:" + objEvent.Id);
                    sbEvent.Append(Environment.NewLine);

                    // Empty entries are dropped here, so a trailing ";" yields no blank
                    // X-IXVEVO-ATTACHWITH line.
                    string[] arrEmailAttachment = objEvent.UserEmailListWithAttachment.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                    if (arrEmailAttachment.Length > 0)
                    {
                        foreach (string str in arrEmailAttachment)
                        {
                            if (!string.IsNullOrEmpty(str))
                            {
                                sbEvent.Append("X-IXVEVO-ATTACHWITH:" + str);
                                sbEvent.Append(Environment.NewLine);
                            }
                        }
                    }

                    sbEvent.Append("END:VEVENT");
                    sbEvent.Append(Environment.NewLine);

                    return sbEvent.ToString();
                }
                catch (Exception ex)
                {
                    ExceptionLogger.AppendToLog(ex);
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Maps reminder names to ISO 8601 durations, e.g. "Hours_2" gives "PT2H" and "Weeks_1"
        /// gives "P1W". Unlisted names such as "Minutes_10" or "Hours_3" give null rather than an
        /// empty string, and callers test for null.
        /// </summary>
        public string ConvertToWCalReminder(string Reminder)
        {
            string strReminder = string.Empty;

            switch (Reminder)
            {
                case "Minutes_5":
                    strReminder = "PT5M";
                    break;
                case "Minutes_15":
                    strReminder = "PT15M";
                    break;
                case "Minutes_30":
                    strReminder = "PT30M";
                    break;
                case "Hours_1":
                    strReminder = "PT1H";
                    break;
                case "Hours_2":
                    strReminder = "PT2H";
                    break;
                case "Hours_4":
                    strReminder = "PT4H";
                    break;
                case "Days_1":
                    strReminder = "P1D";
                    break;
                case "Days_2":
                    strReminder = "P2D";
                    break;
                case "Days_4":
                    strReminder = "P4D";
                    break;
                case "Weeks_1":
                    strReminder = "P1W";
                    break;
                case "Weeks_2":
                    strReminder = "P2W";
                    break;
                default:
                    strReminder = null;
                    break;
            }
            return strReminder;
        }

        /// <summary>
        /// Parses one VEVENT text into an EventObject. Lines are split on CRLF and folded lines are
        /// joined as in ConvertToEventObject, and each property is matched by a substring of its
        /// name. Dates, all-day state, end time, ids, title, location, repeat and reminder are then
        /// derived, and fixed defaults fill the rest. A non-zero SEQUENCE makes the method return
        /// null; any exception is logged and rethrown wrapped with the method name.
        /// </summary>
        public EventObject ConvertToEventObjectFromWCalString(string strWCalEvent)
        {
            try
            {
                // Empty lines are removed, so blank lines between properties have no effect.
                string[] strArray = strWCalEvent.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                EventObject eveObj = new EventObject();

                string strFirstValue = string.Empty;
                string strSecondValue = string.Empty;

                string dtStamp = string.Empty;
                string dtStart = string.Empty;
                string dtEnd = string.Empty;
                string strTime = string.Empty;
                string strTimeEnd = string.Empty;
                string strDuration = string.Empty;
                string freq = string.Empty;
                string strUid = string.Empty;
                string strUpdate = string.Empty;
                string strDescription = string.Empty;
                string strAppId = string.Empty;
                string strSummary = string.Empty;

                //Reminder
                string strTrigger = string.Empty;
                string strAlarmUid = string.Empty;

                //ByDay
                string strByDay = string.Empty;
                string strByMonthDay = string.Empty;


                string strLocation = string.Empty;
                string strAttendee = string.Empty;
                string strAttachedEmails = string.Empty;

                DateTime dtFrom = new DateTime();
                DateTime dtTo = new DateTime();

                for (int i = 0; i < strArray.Length; i++)
                {
                    string currentString = strArray[i].ToString();
                    string[] arrRec = new string[] { };

                    // Lines without ':' that are not consumed as continuations are ignored.
                    if (currentString.Contains(":"))
                    {
                        // Splitting on every ':' and rejoining parts 1 to n keeps colons in the
                        // value, e.g. "ATTENDEE:MAILTO:x" gives the value "MAILTO:x".
                        arrRec = currentString.Split(':');
                        strFirstValue = arrRec[0];
                        strSecondValue = arrRec[1];

                        if (arrRec.Length > 2)
                        {
                            strSecondValue = string.Empty;
                            for (int j = 1; j < arrRec.Length; j++)
                            {
                                strSecondValue = strSecondValue + arrRec[j].ToString();
                                if (j < arrRec.Length - 1)
                                {
                                    strSecondValue = strSecondValue + ":";
                                }
                            }
                        }

                        int k;
                        // Collects folded continuation lines, i.e. following lines without ':',
                        // into the current value.
                        for (k = i + 1; k < strArray.Length; k++)
                        {
                            if (strArray[k].ToString().Contains(":") || string.IsNullOrEmpty(strArray[k].ToString()))
                            {
                                break;
                            }
                            else
                            {
                                strSecondValue = strSecondValue + strArray[k].ToString().Replace("\r", string.Empty);
                            }
                        }

                        // Always set here; with no continuation, k is i+1 and i is unchanged.
                        i = k - 1;

                        // Only a DESCRIPTION seen before DTSTART and DTSTAMP counts as the
                        // event's. ConvertToWCalEventString writes the event DESCRIPTION before
                        // DTSTAMP and the alarm's "DESCRIPTION:Reminder" after it, so the second
                        // one falls through to the empty DESCRIPTION branch further down.
                        if (strFirstValue.Contains("DESCRIPTION") && string.IsNullOrEmpty(dtStart) && string.IsNullOrEmpty(dtStamp))
                        {
                            strDescription = strSecondValue;
                        }
                        else if (strFirstValue.Contains("DTSTAMP"))
                        {
                            dtStamp = strSecondValue;
                        }
                        else if (strFirstValue.Contains("DTSTART"))
                        {
                            // Matches "DTSTART", "DTSTART;VALUE=DATE" and similar names; only the
                            // value after ':' is kept.
                            dtStart = strSecondValue;
                        }
                        else if (strFirstValue.Contains("DTEND"))
                        {
                            dtEnd = strSecondValue;
                        }
                        else if (strFirstValue.Contains("DURATION"))
                        {
                            // Kept only as a fallback; it is used when no DTEND is present.
                            strDuration = strSecondValue;
                        }
                        else if (strFirstValue.Contains("LOCATION"))
                        {
                            strLocation = strSecondValue;
                        }
                        else if (strFirstValue.Contains("RRULE"))
                        {
                            #region freq

                            // NAME=value pairs separated by ';'. FREQ, BYDAY and BYMONTHDAY are
                            // kept, while UNTIL and INTERVAL are read and ignored.
                            string[] arrStr = strSecondValue.Split(';');
                            string strLocal1 = string.Empty;
                            string strLocal2 = string.Empty;

                            foreach (string str in arrStr)
                            {
                                if (str.Contains("="))
                                {
                                    strLocal1 = str.Split('=')[0];
                                    strLocal2 = str.Split('=')[1];
                                }
                                else
                                {
                                    continue;
                                }

                                if (strLocal1.Contains("FREQ"))
                                {
                                    freq = strLocal2;
                                }
                                else if (strLocal1.Contains("UNTIL"))
                                {
                                }
                                else if (strLocal1.Contains("INTERVAL"))
                                {
                                }
                                else if (strLocal1.Contains("BYDAY"))
                                {
                                    // Keeps the last two letters, e.g. "1MO" gives "MO".
                                    strByDay = strLocal2.Substring((strLocal2.Length - 2));
                                }
                                else if (strLocal1.Contains("BYMONTHDAY"))
                                {
                                    // Absolute value of the day number, e.g. "-1" gives "1";
                                    // non-numeric text throws.
                                    strByMonthDay= Convert.ToString(Math.Abs(Convert.ToInt32(strLocal2)));
                                }
                            }
                            #endregion
                        }
                        else if (strFirstValue.Contains("SEQUENCE"))
                        {
                            // Any non-zero SEQUENCE rejects the whole event by returning null, and
                            // non-numeric text throws.
                            if (Convert.ToInt32(strSecondValue) != 0)
                            {
                                return null;
                            }
                        }
                        else if (strFirstValue.Contains("SUMMARY"))
                        {
                            strSummary = strSecondValue;
                        }
                        else if (strFirstValue.Contains("UID") && !strFirstValue.Contains("X-WR-ALARMUID"))
                        {
                            // The X-WR-ALARMUID exclusion keeps the alarm id from being taken as
                            // the event UID.
                            strUid = strSecondValue;
                        }
                        else if (strFirstValue.Contains("ACTION"))
                        {
                        }
                        else if (strFirstValue.Contains("DESCRIPTION"))
                        {
                        } 
                        else if (strFirstValue.Contains("TRIGGER"))
                        {
                            // Kept with its sign, e.g. "-PT15M"; the '-' is removed when the
                            // reminder is mapped below.
                            strTrigger = strSecondValue;
                            
                        }
                        else if (strFirstValue.Contains("X-WR-ALARMUID"))
                        {
                            strAlarmUid = strSecondValue;
                        }
                        else if (strFirstValue.Contains("X-IXVEVO-APPID"))
                        {
                            strAppId = strSecondValue;
                        }

                        else if (strFirstValue.Contains("X-IXVEVO-DTUPDATE"))
                        {
                            strUpdate = strSecondValue;
                        }
                        else if (strFirstValue.Contains("ATTENDEE"))
                        {
                            // The value is "MAILTO:address", so part 1 after splitting on ':' is
                            // the address. It is trimmed and collected with a trailing ';'.
                            string[] arrAttendee = strSecondValue.Split(':');
                            if (!string.IsNullOrEmpty(arrAttendee[1]))
                            {
                                arrAttendee[1] = arrAttendee[1].Trim();
                                strAttendee = strAttendee + arrAttendee[1] + ";";
                            }
                            arrAttendee = null;
                        }
                        else if (strFirstValue.Contains("X-IXVEVO-ATTACHWITH"))
                        {
                            // Empty values are skipped; each kept address gets a trailing ';',
                            // which is removed after the loop.
                            if(!string.IsNullOrEmpty(strSecondValue))
                            {
                             strAttachedEmails = strAttachedEmails + strSecondValue + ";";
                            }
                            strSecondValue = null;
                        }
                    }
                }

                // Removes the trailing ';' after the last attendee; with none, the default value
                // is stored.
                if (!string.IsNullOrEmpty(strAttendee))
                {
                    strAttendee = strAttendee.Remove(strAttendee.Length - 1);
                }
                else
                {
                    strAttendee = CommonDataFunctions.strDefaultValue;
                }

                if (!string.IsNullOrEmpty(strAttachedEmails))
                {
                    strAttachedEmails = strAttachedEmails.Remove(strAttachedEmails.Length - 1);
                }
                else
                {
                    strAttachedEmails = CommonDataFunctions.strDefaultValue;
                }

                // A start value without 'T', i.e. a date only, means all-day.
                if (dtStart.Contains("T"))
                {
                    eveObj.IsAllDay = false;
                }
                else
                {
                    eveObj.IsAllDay = true;
                }

                // The start is parsed, turned into current-culture text and parsed again;
                // Time_From is its 24-hour time.
                dtFrom = objComDataFunc.ConvertToDateTimeFormat(dtStart);
                dtStart = dtFrom.ToString();
                strTime = dtFrom.ToString("HH:mm");
                eveObj.Time_From = strTime;
                eveObj.Date_From = Convert.ToDateTime(dtStart);

                if (!string.IsNullOrEmpty(strAttendee))
                {
                    eveObj.UserEmailList = strAttendee;
                }
                else
                {
                    eveObj.UserEmailList = CommonDataFunctions.strDefaultValue;
                }

                if (!string.IsNullOrEmpty(strAttachedEmails))
                {
                    eveObj.UserEmailListWithAttachment = strAttachedEmails;
                }
                else
                {
                    eveObj.UserEmailListWithAttachment = CommonDataFunctions.strDefaultValue;
                }

                // DTEND wins over DURATION when both are present.
                if (dtEnd != string.Empty)
                {
                    dtTo = objComDataFunc.ConvertToDateTimeFormat(dtEnd);

                    // Handles an end time equal to the start time on a timed event. Midnight to
                    // midnight on a later date, e.g. 00:00 to 00:00 the next date, makes the event
                    // all-day; other cases stay timed.
                    if (dtTo.ToString("HH:mm") == strTime && !eveObj.IsAllDay)
                    {
                        if (dtTo.ToString("HH:mm") == "00:00" && strTime == "00:00" && !eveObj.IsAllDay && dtFrom.Date < dtTo.Date)
                        {
                            eveObj.IsAllDay = true;
                        }
                        else
                        {
                            eveObj.IsAllDay = false;
                            dtTo = dtTo.AddMinutes(0);
                        }
                    }

                    dtEnd = dtTo.ToString();
                    strTimeEnd = dtTo.ToString("HH:mm");
                }
                else if (strDuration != string.Empty)
                {
                    // DURATION is only used when there is no DTEND. It is mapped through the
                    // reminder tables, and any other value is read as an XML duration, or as a
                    // number of weeks for the iCalendar week form such as P3W.
                    intMinutesToAdd = ConvertToReminderMinutes(GetEventReminder(strDuration).ToString());
                    // Example: "PT30M" maps to Minutes_30, giving 30 minutes. "PT90M" is not
                    // listed, so XmlConvert gives 90 minutes; "P3W" gives 3 × 10080 = 30240
                    // minutes.
                    if (GetEventReminder(strDuration) == EventObject.ReminderBefore.None)
                    {
                        intMinutesToAdd = strDuration.Trim().EndsWith("W") ? Convert.ToInt32(strDuration.Trim().Trim('P', 'W')) * 10080 : Convert.ToInt32(XmlConvert.ToTimeSpan(strDuration.Trim()).TotalMinutes);
                    }

                    dtEnd = dtFrom.AddMinutes(intMinutesToAdd).ToString();
                    strTimeEnd = dtFrom.AddMinutes(intMinutesToAdd).ToString("HH:mm");
                }

                eveObj.Time_To = strTimeEnd;
                // With neither DTEND nor DURATION, dtEnd stays empty and this parse throws, which
                // the catch logs and rethrows wrapped.
                eveObj.Date_To = Convert.ToDateTime(dtEnd);

                // A same-date all-day event is extended to end on the next date.
                if (eveObj.IsAllDay)
                {
                    if (eveObj.Date_From.Date == eveObj.Date_To.Date)
                    {
                        eveObj.Date_To = eveObj.Date_To.AddDays(1);
                    }
                }

                // DTSTAMP sets Published, otherwise the current time is used.
                if (dtStamp != string.Empty)
                {
                    eveObj.Published = objComDataFunc.ConvertToDateTimeFormat(dtStamp);
                }
                else
                {
                    eveObj.Published = DateTime.Now;
                }
                // Updated comes from X-IXVEVO-DTUPDATE, otherwise it equals Published.
                if (strUpdate != string.Empty)
                {
                    eveObj.Updated = objComDataFunc.ConvertToDateTimeFormat(strUpdate);
                }
                else
                {
                    eveObj.Updated = eveObj.Published;
                }

                // The UID is kept as the Windows calendar id, which ConvertToWCalEventString
                // writes back as UID.
                eveObj.VistaCalendarId = strUid;

                // An X-IXVEVO-APPID line means the event came from this app, so its Id is reused
                // and the state is SavedEvent; otherwise the event gets a new Id and the NewEvent
                // state.
                if (strAppId == string.Empty)
                {
                    eveObj.Id = objComDataFunc.GetNewEventId();
                    eveObj.EventState = EventObject.EventStates.NewEvent;
                }
                else
                {
                    eveObj.Id = strAppId;
                    eveObj.EventState = EventObject.EventStates.SavedEvent;
                }
                eveObj.GoogleId = CommonDataFunctions.strDefaultValue;
                
                if (!string.IsNullOrEmpty(strSummary))
                {
                    eveObj.Title = strSummary;
                }
                else
                {
                    // A missing SUMMARY uses the application resource text, looked up through
                    // Application.Current.
                    eveObj.Title = (string)Application.Current.FindResource("Common_EventTittle");
                }
                
                if (strLocation == string.Empty)
                {
                    // Placeholder text that ConvertToWCalEventString does not write back as
                    // LOCATION.
                    eveObj.Where = "Anonymous Location";
                }
                else
                {
                    eveObj.Where = strLocation;
                }

                eveObj.Description = strDescription;
                // BYMONTHDAY, or 0 when the rule has none.
                eveObj.ByMonthDay = strByMonthDay != string.Empty ? Convert.ToInt32(strByMonthDay) : 0;
                // BYDAY, or the start's day of week, e.g. a start on a Friday gives Friday.
                eveObj.ByWeekDay = strByDay != string.Empty ? GetWeekDayFullName(strByDay) : GetWeekDayFullName(CultureInfo.CurrentCulture.Calendar.GetDayOfWeek(dtFrom).ToString());
                eveObj.Repeat = GetEventRepetition(freq);


                int noOfDays = 0;

                // Same period lengths as RepeatDaysRange, computed inline from the start's month
                // and year.
                switch (eveObj.Repeat)
                {
                    case EventObject.Repetition.DAILY:
                        noOfDays = 1;
                        break;
                    case EventObject.Repetition.WEEKLY:
                        noOfDays = 7;
                        break;
                    case EventObject.Repetition.MONTHLY:
                        noOfDays = CultureInfo.InvariantCulture.Calendar.GetDaysInMonth(eveObj.Date_From.Year, eveObj.Date_From.Month);
                        break;
                    case EventObject.Repetition.YEARLY:
                        noOfDays = CultureInfo.InvariantCulture.Calendar.GetDaysInYear(eveObj.Date_From.Year);
                        break;
                }


                // Same test as in ConvertToEventObject: a span of at least one period drops the
                // recurrence unless the event is all-day and lasts exactly one period. Here the
                // stored event with this Id replaces the parsed one at once, or Repeat becomes
                // NONE when no stored event exists.
                if (eveObj.Repeat != EventObject.Repetition.NONE)
                {
                    int dif = eveObj.Date_To.Date.Subtract(eveObj.Date_From.Date).Days;

                    if (dif >= noOfDays)
                    {
                        if (!eveObj.IsAllDay || dif != noOfDays)
                        {
                            EventObject objToUpdate = AppInteraction.Instance.GetEventById(eveObj.Id);

                            if (objToUpdate != null)
                            {
                                // Every value parsed from the text, ids and dates included, is
                                // replaced by the stored event's.
                                eveObj = objToUpdate.Clone() as EventObject;
                            }
                            else
                            {
                                eveObj.Repeat = EventObject.Repetition.NONE;
                            }

                            objToUpdate = null;
                        }
                    }
                }


                // Derived from Repeat after any replacement, so a stored copy's Repeat decides.
                if (eveObj.Repeat == EventObject.Repetition.NONE)
                {
                    eveObj.IsRecurring = false;
                }
                else
                {
                    eveObj.IsRecurring = true;
                }


                // These five triggers are cleared, so they give reminder None even though
                // GetEventReminder lists them.
                if (strTrigger.ToLower().Contains("pt2h") ||
                    strTrigger.ToLower().Contains("pt4h") ||
                    strTrigger.ToLower().Contains("p2d") ||
                    strTrigger.ToLower().Contains("p4d") ||
                    strTrigger.ToLower().Contains("p2w"))
                {
                    strTrigger = string.Empty;
                }

                // Removes every '-', so "-PT15M" becomes "PT15M" and maps to Minutes_15; an empty
                // trigger gives None.
                eveObj.Reminder = GetEventReminder(strTrigger.Contains("-") ? strTrigger.Replace("-", "") : strTrigger).ToString();
                // The alarm id comes from X-WR-ALARMUID, otherwise from the event Id.
                eveObj.AlarmId = string.IsNullOrEmpty(strAlarmUid) ? eveObj.Id : strAlarmUid;


                // Same display-type rules as in ConvertToEventObject, e.g. an end at 00:00 on the
                // next date is single-day.
                if (eveObj.IsAllDay)
                {
                    eveObj.EventUIType = EventObject.EventUITypes.AllDayEvent;
                }
                else
                {
                    if (eveObj.Date_To.Date > eveObj.Date_From.Date)
                    {
                        if ((eveObj.Date_To.Date - eveObj.Date_From.Date).Days == 1)
                        {
                            if (eveObj.Date_To.ToString("HHmm") == "0000")
                            {
                                eveObj.EventUIType = EventObject.EventUITypes.SingleDayEvent;
                            }
                            else
                            {
                                eveObj.EventUIType = EventObject.EventUITypes.MUltiDayEvent;
                            }
                        }
                        else
                        {
                            eveObj.EventUIType = EventObject.EventUITypes.MUltiDayEvent;
                        }

                    }
                    else
                    {
                        eveObj.EventUIType = EventObject.EventUITypes.SingleDayEvent;
                    }
                }


                eveObj.EventUIShape = EventObject.EventUIShapes.Rectangular;

                List<UserObject> lstUsers = new List<UserObject>();
                UserClass objUser = new UserClass();
                // The event is assigned to the user found by the family id.
                UserObject objAssignTo = objUser.GetUserDetails(CommonDataFunctions.familyID);
                lstUsers.Add(objAssignTo);

                eveObj.AssignTo = lstUsers;

                // Fixed values; anything the text carried for these fields is not read.
                eveObj.EventType = "Event";
                eveObj.EventTypeId = 7;
                eveObj.Recurrence = "None";

                eveObj.Auther = "Everyone";

                eveObj.IsReadOnly = false;
                eveObj.Slot = 1;
                eveObj.EventColor = Colors.White;
                // Events read from this text are marked for sync to Google only.
                eveObj.SyncToWinCalNeeded = false;
                eveObj.SyncToAppCalNeeded = false;
                eveObj.SyncToGCalNeeded = true;

                // Visibility, opacity and Uri take the app defaults because the VEVENT text
                // carries none of them.
                eveObj.Opacity = CommonDataFunctions.strEventOpacity;
                eveObj.Visiblity = CommonDataFunctions.strEventVisibility;
                eveObj.Uri = CommonDataFunctions.strDefaultValue;
                eveObj.TimeZone = "Asia/Calcutta";
                // The time zone name and offset describe this machine at the time of conversion.
                eveObj.TimeZoneName = System.TimeZone.CurrentTimeZone.StandardName;
                eveObj.ZoneOffset = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).ToString();

                return eveObj;
            }
            catch (Exception ex)
            {
                // Logged, then rethrown below with the method name in the message.
                ExceptionLogger.AppendToLog(ex);
                throw new Exception("@ ConvertToEventObjectFromWCalString()", ex.InnerException);
            }

        }

        #endregion
    }
}
