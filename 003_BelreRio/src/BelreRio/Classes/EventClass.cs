using System;
using System.Collections.Generic;
using BelreRio.DAL.Calendar;
using BelreRio.DAL.Common;
using BelreRio.Objects;
using LorvoVan.Common;
using System.Windows.Media;
using System.Windows;
using System.Globalization;

namespace BelreRio.Classes
{
    /// <summary>
    /// Wraps the calendar data calls and builds default new events.
    /// </summary>
    public class EventClass
    {
        #region Private Variables
        AppInteraction objAppInteraction = AppInteraction.Instance;
        CommonDataFunctions CommonDataFunctionObject = CommonDataFunctions.Instance;
        #endregion

        #region Public Methods
        /// <summary>
        /// Runtime Date Filter Method
        /// </summary>
        public List<EventObject> GetEvents(DateTime StartDate, DateTime EndDate, OrderBy OrderBy, int Count, RepeatFilter RepeatFilter, StatusFilter StatusFilter, RecurringFilter RecurringFilter, AllDayFilter AllDayFilter, string Author)
        {
            try
            {
                List<EventObject> _eventList = new List<EventObject>();
                _eventList = objAppInteraction.GetEvents(StartDate, EndDate, OrderBy, Count, RepeatFilter, StatusFilter, RecurringFilter, AllDayFilter, Author);
                return _eventList;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
                return null;
            }
        }

        /// <summary>
        /// Filters all-day and multi-day Events for Scheduler view
        /// </summary>
        public List<EventObject> FilterAllDayMultiDayEvents(List<EventObject> EventList)
        {
            List<EventObject> _eventList = new List<EventObject>();
            try
            {                
                // Throws on a null list, which is caught and logged, so the caller gets an empty
                // list.
                foreach (EventObject tempEvent in EventList)
                {
                    bool tempBool = false;
                    // Counts an event as multi-day if it ends on a later or earlier calendar day,
                    // except when it ends at exactly 00:00 on the next day. Example: 22:00 to
                    // 00:00 next day stays single-day, while 22:00 to 00:30 next day is multi-day.
                    if ((tempEvent.Date_To.Date.CompareTo(tempEvent.Date_From.Date) != 0) && ((tempEvent.Date_To.Date.Subtract(tempEvent.Date_From.Date).Days == 1 && tempEvent.Date_To.ToString("HHmm") != "0000")||(tempEvent.Date_To.Date.Subtract(tempEvent.Date_From.Date).Days != 1 && tempEvent.Date_To.ToString("HHmm") != "0000")||(tempEvent.Date_To.Date.Subtract(tempEvent.Date_From.Date).Days != 1 && tempEvent.Date_To.ToString("HHmm") == "0000")))
                    {
                        tempBool = true;
                    }
                    if (tempEvent.IsAllDay || tempBool )
                    {
                        _eventList.Add(tempEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
            }
            return _eventList;
        }

        /// <summary>
        /// Filters single day Events for Scheduler view
        /// </summary>
        public List<EventObject> FilterSingleDayEvents(List<EventObject> EventList)
        {
            List<EventObject> _eventList = new List<EventObject>();
            try
            {
                foreach (EventObject tempEvent in EventList)
                {
                    // An event that ends at exactly 00:00 on the next day is still counted as
                    // single-day here, matching the multi-day filter.
                    bool tempBool = (tempEvent.Date_To.Date.CompareTo(tempEvent.Date_From.Date) != 0) && !(tempEvent.Date_To.Date.Subtract(tempEvent.Date_From.Date).Days == 1 && tempEvent.Date_To.ToString("HHmm") == "0000");
                    if (!tempEvent.IsAllDay && !tempBool)
                    {
                        _eventList.Add(tempEvent);                       
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
            }
            return _eventList;
        }
        /// <summary>
        /// Gets individual instance of an Event based on ID
        /// </summary>
        public EventObject GetEventById(string EventId)
        {
            try
            {
                EventObject _event = new EventObject();
                _event = objAppInteraction.GetEventById(EventId);
                return _event;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
                return null;
            }
        }

        /// <summary>
        /// Gets list of Events from the Application file
        /// </summary>
        public List<EventObject> GetAppFilteredEventsOnRange(DateTime datetimeDateFrom, DateTime datetimeDateTill, EventClass.StatusFilter StatusFilter)
        {
            try
            {
                List<EventObject> _eventList = new List<EventObject>();
                _eventList = objAppInteraction.GetAppFilteredEventsOnRange("");
                // As in the Google provider: new events are those published within the range,
                // updated ones those updated within it, and NewUpdated takes both.
                return _eventList.FindAll(ev =>
                    ((StatusFilter == StatusFilter.NewEvents || StatusFilter == StatusFilter.NewUpdated) && ev.Published >= datetimeDateFrom && ev.Published <= datetimeDateTill)
                    || ((StatusFilter == StatusFilter.UpdatedEvents || StatusFilter == StatusFilter.NewUpdated) && ev.Updated >= datetimeDateFrom && ev.Updated <= datetimeDateTill));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
                return null;
            }
        }



        /// <summary>
        /// Saves the EventList to the Application file after checking for updated or new events        
        /// </summary>
        public bool WriteToXML(List<EventObject> Events,out int intRecordsNotUpdated)
        {
            intRecordsNotUpdated = 0;
            try
            {
                return objAppInteraction.WriteToXML(Events, out intRecordsNotUpdated);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
            
        }

        /// <summary>
        /// Inserts the passed event in the AppDeletedEvents.xml File
        /// Used for deleting EventXML's from the Cal files that have been deleted by the user and are no longer part of GData feed
        /// </summary>
        /// <param name="objEvent">Event to be stored to the Deleted file</param>
        public bool InsertDeletedEvent(EventObject objEvent)
        {

            try
            {
                return objAppInteraction.InsertDeletedEvent(objEvent);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
                return false;
            }

        }

        /// <summary>
        /// Inserts the new event to the Application File
        /// </summary>
        public bool InsertEvent(EventObject objEvent)
        {
            try
            {
                return objAppInteraction.InsertEvent(objEvent, null);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
                return false;
            }
        }

        /// <summary>
        /// Deletes the Event from the Application File
        /// </summary>
        public bool DeleteEvent(EventObject objEvent)
        {
            try
            {
                return objAppInteraction.DeleteEvent(objEvent);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
                return false;
            }
        }

        /// <summary>
        /// Gets the list of deleted Events so that those events can be deleted from Cal files also
        /// </summary>
        public List<string> GetDeletedEventID(string Id)
        {
            try
            {
                List<string> _deletedGIDstrings = new List<string>();
                _deletedGIDstrings = objAppInteraction.GetDeletedEventIDs(Id);
                return _deletedGIDstrings;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
                return null;
            }
        }

        #region Methods to Get Date-based Events from DataSource
        /// <summary>
        /// Gets Month view Events 
        /// </summary>
        public List<EventObject> GetMonthEvents(int Month, int Year, RepeatFilter RepeatFilter, StatusFilter StatusFilter, string Author)
        {
            // Returns a list with one default event rather than events for the month, as do the
            // other date-based methods below.
            EventObject eventObject = new EventObject();
            List<EventObject> eventObjectList = new List<EventObject>();
            try
            {
                eventObjectList.Add(eventObject);
            }
            catch(Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
            }
            return eventObjectList;
        }
        /// <summary>
        /// Gets Week view Events 
        /// </summary>
        public List<EventObject> GetWeekEvents(DateTime Date, RepeatFilter RepeatFilter, StatusFilter StatusFilter, string Author)
        {
            EventObject eventObject = new EventObject();
            List<EventObject> eventObjectList = new List<EventObject>();
            try
            {                
                eventObjectList.Add(eventObject);
            }
            catch(Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
            }
            return eventObjectList;
        }
        /// <summary>
        /// Gets Week view Events 
        /// </summary>
        public List<EventObject> GetWeekEvents(int WeekOfYear, int Year, RepeatFilter RepeatFilter, StatusFilter StatusFilter, string Author)
        {
            EventObject eventObject = new EventObject();
            List<EventObject> eventObjectList = new List<EventObject>();
            try
            {
                eventObjectList.Add(eventObject);
            }
            catch(Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
            }
            return eventObjectList;
        }
        /// <summary>
        /// Gets Day view Events 
        /// </summary>
        public List<EventObject> GetDayEvents(DateTime Date, int Year, RepeatFilter RepeatFilter, StatusFilter StatusFilter, string Author)
        {
            EventObject eventObject = new EventObject();
            List<EventObject> eventObjectList = new List<EventObject>();
            try
            {
                eventObjectList.Add(eventObject);
            }
            catch(Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
            }
            return eventObjectList;
        }
        #endregion

        #region Update Email Address

        /// <summary>
        /// Deleted the emailaddress associated with the event
        /// </summary>
        /// <param name="strEmailAddress"> </param>
        /// <param name="EventId"></param>
        /// <returns> the bool status if the delete operation is successful or not</returns>
        public bool DeleteEmailAddress(string strEmailAddress, string EventId)
        {

            try
            {

                return objAppInteraction.DeleteEmailAddress(strEmailAddress, EventId);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
                return false;
            }
        }

        /// <summary>
        /// Gets the Email Address from the events.xml
        /// </summary>
        /// <param name="EventId"></param>
        /// <returns>the list of email address for the specific event</returns>
        public List<EmailObject> GetEmailAddresses(string EventId)
        {

            try
            {

                return objAppInteraction.GetEmailAddresses(EventId);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);                
                return null;
            }

        }

        /// <summary>
        /// Saves the newly added Email address to the events.xml
        /// </summary>
        /// <param name="LstEmail"> </param>
        /// <param name="EventId"></param>
        public bool SaveEmailaddress(List<EmailObject> LstEmail, string EventId)
        {
            try
            {
              return objAppInteraction.SaveEmailaddress(LstEmail,EventId);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }

        }
        #endregion


        /// <summary>
        /// Gets the Event Types values from the database.
        /// </summary>
        /// <returns></returns>
        public List<EventTypeObject> GetEventType()
        {
            try
            {
                return objAppInteraction.GetEventType();
            }
            catch(Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }


        /// <summary>
        /// To add a new Event Type to the database.
        /// </summary>
        /// <param name="newEventType">New Event Type object to be added to database.</param>
        /// <returns>True - Event Type added successfully , False - Event Type addition unsuccessful.</returns>
        public bool InsertEventType(EventTypeObject newEventType)
        {
            try
            {
                bool isSuccess = objAppInteraction.InsertEventType(newEventType);
                if (isSuccess)
                {                     
                    // Reloads the shared event type cache after a successful insert so the rest of
                    // the app sees the new type; the same happens in DeleteEventType.
                    CommonDataFunctionObject.EventTypeObjectList = objAppInteraction.GetEventType();
                }
                return isSuccess;
            }
            catch(Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// To get new Event Type Id for newly created Event Type.
        /// </summary>
        /// <returns>Long - new event type id.</returns>
        public long GetNewEventTypeID()
        {
            try
            {
                return objAppInteraction.GetNewEventTypeID();
            }
            catch(Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                // -1 marks a failure, so it must not be used as a type id.
                return -1;
            }
        }

        /// <summary>
        /// To delete Event Type from the database.
        /// </summary>
        /// <param name="EventTypeItem">Event Type Object to be removed.</param>
        /// <returns>True - Event Type deleted successfully , False - Event Type deletion unsuccessful.</returns>
        public bool DeleteEventType(EventTypeObject EventTypeItem)
        {
            try
            {
                bool isSuccess = objAppInteraction.DeleteEventType(EventTypeItem);
                if (isSuccess)
                {
                    CommonDataFunctionObject.EventTypeObjectList = objAppInteraction.GetEventType();               
                }
                return isSuccess;
            }
            catch(Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Creates new Event Instance.
        /// </summary>
        /// <returns>Event Object containing default key values.</returns>
        public EventObject CreateNewEvent(DateTime StartDateTime, DateTime EndDateTime)
        {
            CommonDataFunctions CommonDataFunctionsObject = CommonDataFunctions.Instance;
            FormatConversion FormatConversionObject = FormatConversion.Instance;

            EventObject newEvent = new EventObject();
            
            try
            {
                string strDateTempFrom = string.Empty;
                string strDateTempTo = string.Empty;
                string strTimeDefaultFrom = string.Empty;
                string strTimeDefaultTo = string.Empty;
                // Keeps only the minutes past the last quarter hour. Example: 10:37 gives 7, so
                // the start rounds down to 10:30.
                int tempMinute = StartDateTime.Minute;
                tempMinute = tempMinute - ((tempMinute / 15) * 15);
                // DateTime.ToString() never returns an empty string, so the first branch is always
                // taken and the DateTime.Now fallbacks are never used.
                if (StartDateTime.ToString() != "")
                {
                    strTimeDefaultFrom = StartDateTime.AddMinutes(-1 * tempMinute).ToString("HH:mm");
                }
                else
                {
                    strTimeDefaultFrom = DateTime.Now.AddMinutes(-1 * tempMinute).ToString("HH:mm");
                }
                if (EndDateTime.ToString() != "")
                {
                    // The end is moved back by the start's remainder, not its own, so an end that
                    // is not on a quarter hour stays off it. Example: start 10:37 and end 11:50
                    // give 10:30 and 11:43.
                    strTimeDefaultTo = EndDateTime.AddMinutes(-1 * tempMinute).ToString("HH:mm");
                }
                else
                {
                    strTimeDefaultTo = DateTime.Now.AddHours(1).AddMinutes(-1 * tempMinute).ToString("HH:mm");
                }
                // The dates come from the original values, so rounding back across midnight only
                // changes the time and not the day.
                strDateTempFrom =StartDateTime.ToString("yyyy-MM-dd");
                strDateTempTo = EndDateTime.ToString("yyyy-MM-dd");
                newEvent.Id = CommonDataFunctionsObject.GetNewEventId();
                newEvent.Title = "";
                newEvent.Description = "";
                newEvent.Time_From = strTimeDefaultFrom;
                newEvent.Time_To = strTimeDefaultTo;
                // The date is rebuilt from the formatted date and time text, so seconds are
                // dropped and only the rounded clock time is kept; Convert.ToDateTime parses with
                // the current culture.
                newEvent.Date_From = Convert.ToDateTime(strDateTempFrom + " " + strTimeDefaultFrom);
                newEvent.Date_To = Convert.ToDateTime(strDateTempTo + " " + strTimeDefaultTo);
                newEvent.EventColor = (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
                newEvent.EventType = Application.Current.FindResource("ET_DefaultEventType").ToString();
                newEvent.EventTypeId = 7;
                newEvent.IsAllDay = false;
                newEvent.Recurrence = "None";
                newEvent.EventUIType = EventObject.EventUITypes.SingleDayEvent;
                newEvent.IsRecurring = false;
                newEvent.ByMonthDay = 0;
                newEvent.ByWeekDay = EventObject.WeekDays.Monday;
                newEvent.Repeat = FormatConversionObject.GetEventRepetition("None");
                newEvent.UserEmailList = "None";
                newEvent.UserEmailListWithAttachment = string.Empty;
                newEvent.Reminder = EventObject.ReminderBefore.None.ToString();
                newEvent.AlarmId = string.Empty;
                newEvent.AssignTo = new List<UserObject>() { new UserObject() { Id = CommonDataFunctionsObject.GetFamilyID().ToString() } };
                newEvent.EventState = EventObject.EventStates.NewEvent;
                newEvent.Updated = DateTime.Now;
                // Set only while Published still holds the calendar's minimum date, meaning it has
                // not been given a value yet.
                if (newEvent.Published == CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                {
                    newEvent.Published = DateTime.Now;
                }

                newEvent.Opacity = CommonDataFunctions.strEventOpacity;
                newEvent.Visiblity = CommonDataFunctions.strEventVisibility;
                newEvent.GoogleId = "None";
                newEvent.Uri = "None";
                newEvent.Where = "Anonymous Location";
                newEvent.VistaCalendarId = "None";
                newEvent.Auther = "Everyone";
                newEvent.IsReadOnly = false;
                // Every new event starts with these zone values whatever the machine's own time
                // zone is.
                newEvent.TimeZone = "Asia/Calcutta";
                newEvent.TimeZoneName = "IST";
                newEvent.ZoneOffset = "+0530";
                newEvent.EventUIShape = EventObject.EventUIShapes.Rectangular;
                newEvent.Slot = 1;

            }
            catch(Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return newEvent;
        }

        /// <summary>
        /// To refresh Event Type List.
        /// </summary>
        /// <returns>List - List of Event Types.</returns>
        public List<EventTypeObject> RefreshEventTypeList()
        {
            // Unlike the other methods, this has no try/catch, so exceptions reach the caller.
            return objAppInteraction.GetEventType();
        }


        #endregion

        #region OrderBy Enum
        /// <summary>
        /// Enum OrderBy
        /// </summary>        
        public enum OrderBy
        {
            PublishDate = 0,
            UpdateDate = 1,
            None = 2
        }
        #endregion

        #region Filter Enums
        /// <summary>
        /// Filter:: Enum only for Multi Day SVents
        /// </summary>
        public enum RepeatFilter
        {
            MultiDayEvents = 0,
            SingleDayEvents = 1,
            None = 2
        }

        /// <summary>
        /// Filter:: Status Filter Enum 
        /// </summary>
        public enum StatusFilter
        {
            NewEvents = 0,
            UpdatedEvents = 1,
            DeletedEvents = 2,
            NewUpdated = 3,
            NewDeleted = 4,
            UpdatedDeleted = 5,
            None = 6
        }

        /// <summary>
        /// Filter:: Recurring Filter Enum
        /// </summary>
        public enum RecurringFilter
        {
            RecurringEvents = 0,
            NonRecurringEvents = 1,
            None = 2
        }
        /// <summary>
        /// Filter:: AllDay Events Filter Enum
        /// </summary>
        public enum AllDayFilter
        {
            AllDayEvents = 0,
            TimeSlotEvents = 1,
            None = 2
        }

        #endregion
        
    }

}
