using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using BelreRio.Controls;
using System.Windows;

namespace BelreRio.Objects
{
    /// <summary>
    /// Description: Class to implement EventObject.
    /// </summary>
    public class EventObject : ICloneable, IEquatable<EventObject>
    {
        #region Private Members

        private string _id;                             /* Unique ID */
        private string _googleId;                       /* GoogleId */
        private string _vistaId;                        /* Vista Application Id */
        private EventUIShapes _shape;                   /* Shape */
        private Int64 _eventTypeId;                     /* EventType */
        private Color _eventbasecolor;                  /* Color */
        private Color _eventtextcolor;                  /* TextColor background */
        private string _title;                          /* Title */
        private string _where;                          /* Where */
        private string _description;                    /* Description */
        private DateTime _dateFrom;                     /* From */
        private DateTime _dateTo;                       /* To */
        private string _timeFrom;                       /* Time From */
        private string _timeTo;                         /* Time To */
        private DateTime _publishDate;                  /* Publish date */
        private DateTime _updateDate;                   /* Update date */
        private string _timeZone;                       /* Time Zone */
        private string _timeZoneOffset;                 /* Time Zone Offset */
        private bool _isRecurring = false;              /* Event is Recurring or not */
        private string _timeZoneName;                   /* Time Zone Name */
        private string _reminder;                       /* Reminder */
        private bool _isReadOnly;                       /* Is Readonly */
        private string _auther;                         /* Created By */
        private string _uri;                            /* Calendar Uri */
        private List<UserObject> _assignTo;             /* User List Assined to this event */
        private bool _isAllDay = false;                 /* Is All Day Event */
        private WeekDays _byWeekDay;                    /* week day for weekly repeat */
        private Repetition _alarmRepeat;                /* Event repeat options */
        private int _byMonthDay;                        /* month day for monthly repeat */
        private string _recurrence;                     /* Reccurence string */
        private string _eventType;                      /* Event Type */
        private double _width;                          /* Width */
        private double _top;                            /* Top */
        private int _slot;                              /* Slot */
        private EventUITypes _eventUIType;              /* Event ui type */
        private EventStates _eventState;                /* Event State */
        private string _alarmId;                        /* Alarm Id */ 
        private string _userEmailList = string.Empty;   /* EmailList */
        private bool _syncToGCalNeeded;                 /* Flag to check whether the event should be synced to google calendar or not */
        private bool _syncToWinCalNeeded;               /* Flag to check whether the event should be synced to windows calendar or not */
        private bool _syncToAppCalNeeded;               /* Flag to check whether the event should be synced to vista calendar or not */
        private bool _isRecurecneChangedtoNone;         /* Flag to check recurence changed to none */
        private double _height;

        #endregion

        /// <summary>
        /// Current Event Id
        /// </summary>
        public static int CurrentEventID;

        #region public memebers

        /// <summary>
        /// Selected users list's email id in comma separated
        /// </summary>
        public string UserEmailList
        {
            get { return _userEmailList; }
            set
            {
                // Null and empty both store an empty string, so the getter never returns null and
                // Equals can call UserEmailList.Equals without a null check.
                if (string.IsNullOrEmpty(value))
                    _userEmailList = string.Empty;
                else
                    _userEmailList = value;
            }
        }

        /// <summary>
        /// Event's Visibility
        /// </summary>
        private string _eventVisibility;
        /// <summary>
        /// Event's Opacity
        /// </summary>
        private string _eventOpacity;
        /// <summary>
        /// Selected users list's email id with "X" and comma separated as string then converted to empty string. If empty all the users in the selection list have the attachments or else tbe below users won't have attachment for the event.
        /// </summary>
        private string _userEmailListWithAttachment = string.Empty;


        /// <summary>
        /// Get or Set Selected users list's email id with "X" and comma separated as string then converted to empty string. If empty all the users in the selection list have the attachments or else tbe below users won't have attachment for the event.
        /// </summary>
        public string UserEmailListWithAttachment
        {
            // Unlike UserEmailList, null is stored as given here, so Equals throws if this
            // instance's value was set to null.
            get { return _userEmailListWithAttachment; }
            set { _userEmailListWithAttachment = value; }
        }


        /// <summary>
        /// Please refer MSDN about ICloneable Interface
        /// </summary>
        /// <returns></returns>
        public  object Clone()
        {
            // The copy is shallow: AssignTo refers to the same list in the clone and the original,
            // so adding or removing users on one changes the other. Strings, colors and dates need
            // no deep copy.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Get or Set unique ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Get or Set EventType Id
        /// </summary>
        public Int64 EventTypeId
        {
            get { return _eventTypeId; }
            set { _eventTypeId = value; }
        }

        /// <summary>
        /// Get or Set Height for UI
        /// </summary>
        public double Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Get or Set Width for UI
        /// </summary>
        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// Get or Set Slot for UI
        /// </summary>
        public int Slot
        {
            get { return _slot; }
            set { _slot = value; }
        }

        /// <summary>
        /// Get or Set Top for UI
        /// </summary>
        public double Top
        {
            get { return _top; }
            set { _top = value; }
        }

        /// <summary>
        /// Get or Set EventType 
        /// </summary>
        public string EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        /// <summary>
        /// Get or Set Event UI type
        /// </summary>
        public EventUITypes EventUIType
        {
            get { return _eventUIType; }
            set { _eventUIType = value; }
        }
      
        /// <summary>
        /// Get or Set Google Id
        /// </summary>
        public string GoogleId
        {
            get { return _googleId; }
            set { _googleId = value; }
        }

        /// <summary>
        /// Get or Set EventArea shape on Calendar
        /// </summary>
        public EventUIShapes EventUIShape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        /// <summary>
        /// Get or Set background color for Event Area
        /// </summary>
        public Color EventColor
        {
            get { return _eventbasecolor; }
            set { _eventbasecolor = value; }
        }

        /// <summary>
        /// Get or Set text color for Event Title
        /// </summary>
        public Color EventTextColor
        {
            // The getter returns the stored value, so Equals compares the text colors that were set.
            get { return _eventtextcolor; }
            set { _eventtextcolor = value; }
        }

        /// <summary>
        /// Get or Set Time zone Name
        /// </summary>
        public string TimeZoneName
        {
            get { return _timeZoneName; }
            set { _timeZoneName = value; }
        }

        /// <summary>
        /// Get or Set Title
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Get or Set WeekDays
        /// </summary>
        public WeekDays ByWeekDay
        {
            get { return _byWeekDay; }
            set
            {
                // Stored as given, with no check that the value is a defined WeekDays member.
                _byWeekDay = value;
            }
        }

        /// <summary>
        /// Get or Set Month Day
        /// </summary>
        public int ByMonthDay
        {
            get { return _byMonthDay; }
            set { _byMonthDay = value; }
        }

       
        /// <summary>
        /// Get or Set Where
        /// </summary>
        public string Where
        {
            get { return _where; }
            set { _where = value; }
        }

        /// <summary>
        /// Get or Set Description
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Get or Set Date From
        /// </summary>
        public DateTime Date_From
        {
            get { return _dateFrom; }
            set { _dateFrom = value; }
        }

        /// <summary>
        /// Get or Set Date To
        /// </summary>
        public DateTime Date_To
        {
            get { return _dateTo; }
            set { _dateTo = value; }
        }

        /// <summary>
        /// Get or Set Published Date
        /// </summary>
        public DateTime Published
        {
            get { return _publishDate; }
            set { _publishDate = value; }
        }

        /// <summary>
        /// Get or Set Updated date
        /// </summary>
        public DateTime Updated
        {
            get { return _updateDate; }
            set { _updateDate = value; }
        }

        /// <summary>
        /// Get or Set Time Zone
        /// </summary>
        public string TimeZone
        {
            get { return _timeZone; }
            set { _timeZone = value; }
        }

        /// <summary>
        /// Get or Set recurence changed to none
        /// </summary>
        public bool IsRecurecneChangedtoNone
        {
            get { return _isRecurecneChangedtoNone; }
            set { _isRecurecneChangedtoNone = value; }
        }
        /// <summary>
        /// Get or Set Time Zone Offset
        /// </summary>
        public string ZoneOffset
        {
            get { return _timeZoneOffset; }
            set { _timeZoneOffset = value; }
        }

        /// <summary>
        /// Get or Set Time From
        /// </summary>
        public string Time_From
        {
            get { return _timeFrom; }
            set { _timeFrom = value; }
        }

        /// <summary>
        /// Get or Set Time To
        /// </summary>
        public string Time_To
        {
            get { return _timeTo; }
            set { _timeTo = value; }
        }

        /// <summary>
        /// Get or Set repeat option
        /// </summary>
        public Repetition Repeat
        {
            get
            {
                // A new event defaults to DAILY, the zero member of Repetition, not NONE, until
                // this is set.
                return _alarmRepeat;
            }
            set { _alarmRepeat = value; }
        }

        /// <summary>
        /// Get or Set visibility
        /// </summary>
        public string Visiblity
        {
            get
            {
                return _eventVisibility;
            }
            set
            {
                _eventVisibility = value;
            }
        }
        /// <summary>
        /// Get or Set opacity
        /// </summary>
        public string Opacity
        {
            get
            {
                return _eventOpacity;
            }
            set
            {
                _eventOpacity = value;
            }
        }

        /// <summary>
        /// Get or Set reminder
        /// </summary>
        public string Reminder
        {
            get { return _reminder; }
            set { _reminder = value; }
        }

        /// <summary>
        /// Get or Set Alarm unique Id
        /// </summary>
        public string AlarmId
        {
            get { return _alarmId; }
            set { _alarmId = value; }
        }

        /// <summary>
        /// Get or Set ReadOnly Event
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        /// <summary>
        /// Get or Set Recurring Event
        /// </summary>
        public bool IsRecurring
        {
            get { return _isRecurring; }
            set { _isRecurring = value; }
        }

        /// <summary>
        /// Get or Set whether the event should be synced to google calendar or not
        /// </summary>
        public bool SyncToGCalNeeded
        {
            get { return _syncToGCalNeeded; }
            set { _syncToGCalNeeded = value; }
        }

        /// <summary>
        /// Get or Set whether the event should be synced to windows calendar or not
        /// </summary>
        public bool SyncToWinCalNeeded
        {
            get { return _syncToWinCalNeeded; }
            set { _syncToWinCalNeeded = value; }
        }

        /// <summary>
        /// Get or Set whether the event should be synced to vista calendar or not
        /// </summary>
        public bool SyncToAppCalNeeded
        {
            get { return _syncToAppCalNeeded; }
            set { _syncToAppCalNeeded = value; }
        }
       
        /// <summary>
        /// Get or Set Auther Of this Event
        /// </summary>
        public string Auther
        {
            get { return _auther; }
            set { _auther = value; }
        }

        /// <summary>
        /// Get or Set Uri
        /// </summary>
        public string Uri
        {
            get { return _uri; }
            set { _uri = value; }
        }

        /// <summary>
        /// Get or Set AssignTo
        /// </summary>
        public List<UserObject> AssignTo
        {
            get { return _assignTo; }
            set { _assignTo = value; }
        }
      
        /// <summary>
        /// Get or Set IsAllDay Event
        /// </summary>
        public bool IsAllDay
        {
            get { return _isAllDay; }
            set { _isAllDay = value; }
        }

        /// <summary>
        /// Get or Set Recurrence string
        /// </summary>
        public string Recurrence
        {
            get { return _recurrence; }
            set { _recurrence = value; }
        }

        /// <summary>
        /// Get or Set Vista Application Unique Id
        /// </summary>
        public string VistaCalendarId
        {
            get { return _vistaId; }
            set { _vistaId = value; }
        }

        /// <summary>
        /// Get or Set Event State
        /// </summary>
        public EventStates EventState
        {
            get { return _eventState; }
            set { _eventState = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public EventObject()
        {
            try
            {
                // Both dates start at the calendar's minimum supported date, so an unset event can
                // be told apart by comparing against that value.
                _dateFrom = CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
                _dateTo = CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
                // The times are strings formatted in the current culture, so a change of culture
                // between writing and reading can change their text for the same instant.
                _timeFrom = CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime.ToShortTimeString();
                _timeTo = CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime.ToShortTimeString();
                _isRecurecneChangedtoNone = false;
            }
            catch { }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Interface Method to equate EventObject type
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(EventObject other)
        {
            bool retVal = false;
            // Title, Description and Reminder are compared with the static string.Equals, so null
            // values compare without throwing. A null other returns false, and there is no
            // reference-equality shortcut.
            if (other == null)
                return retVal;
            if (string.Equals(this.Title, other.Title) && string.Equals(this.Description, other.Description))
            {
                // The checks run from cheapest to most specific and stop at the first mismatch.
                // Id, the sync flags, assigned users and Recurrence are never compared, so two
                // stored copies with different ids can be equal.
                DateTime dt = this.Date_From;
                if (dt.Equals(other.Date_From))
                {
                    if (this.Date_To.Equals(other.Date_To))
                    {
                        // Reminder is compared as a string with ordinal, case-sensitive rules, so
                        // "5" and "05" differ.
                        if (this.EventTypeId.Equals(other.EventTypeId) && this.Repeat.Equals(other.Repeat) && string.Equals(this.Reminder, other.Reminder))
                        {
                            if (this.IsAllDay.Equals(other.IsAllDay) && this.UserEmailList.Equals(other.UserEmailList) && this.UserEmailListWithAttachment.Equals(other.UserEmailListWithAttachment))
                            {
                                Color clr = this.EventColor;
                                if (clr.Equals(other.EventColor))
                                {
                                    // Compares the stored text colors.
                                    if (this.EventTextColor.Equals(other.EventTextColor))
                                    {
                                        retVal = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return retVal;
        }
        #endregion

        #region Enums

        /// <summary>
        /// Enum to set the state of an event
        /// </summary>
        public enum EventStates
        {
            NewEvent = 0,
            SavedEvent,
            Editing,
            Added,
            Edited,
            DetailsEdit
        };

        /// <summary>
        /// Description: Enum type for reminder of an event
        /// Note: Dont change the values of enum
        /// </summary>
        public enum ReminderBefore
        {
            /// <summary>
            /// The numbers follow declaration order, from 0 for Minutes_0 to 19 for None. Inserting
            /// or reordering a member shifts every later value, for example Hours_1 = 8, and any
            /// stored or compared number then points at a different reminder.
            /// </summary>
            Minutes_0 = 0,
            Minutes_5,
            Minutes_10,
            Minutes_15,
            Minutes_20,
            Minutes_25,
            Minutes_30,
            Minutes_45,
            Hours_1,
            Hours_2,
            Hours_3,
            Hours_4,
            Hours_12,
            Days_1,
            Days_2,
            Days_4,
            Weeks_1,
            Weeks_2,
            OnDate,
            None
        };

        /// <summary>
        /// Description: Enum type for repeat of an event
        /// </summary>
        public enum Repetition { DAILY = 0, WEEKLY, MONTHLY, YEARLY, NONE };

        /// <summary>
        /// Description: Enum type for WeekDays
        /// </summary>
        public enum WeekDays { Sunday = 0, Monday, Tuesday, Wednesday, Thursday, Friday, Saturaday };


        /// <summary>
        /// Enum to implement UI Shapes of an EventObject
        /// </summary>
        public enum EventUIShapes { Circular = 0, Rectangular }

        /// <summary>
        /// Enum to implement event UI types
        /// </summary>
        public enum EventUITypes { AllDayEvent = 0, SingleDayEvent, MUltiDayEvent, EventCount, Reccuring_Event1 }

        #endregion

        #region Print flags of the day view
        /// <summary>
        /// Number of the event in a printout.
        /// </summary>
        public string PrintTitle { get; set; }
        /// <summary>
        /// Colour of the event in a printout, as text.
        /// </summary>
        public string EventColorForPrinting { get; set; }
        /// <summary>
        /// Set when the event is drawn with its number in a printout.
        /// </summary>
        public bool IsEventForPrinting { get; set; }
        /// <summary>
        /// Set on the event whose details a printout shows.
        /// </summary>
        public bool IsTodaysEventForPrint { get; set; }
        #endregion

        #region Printing

        private bool _showHeaderTextForPrint;

        /// <summary>
        /// Get or Set whether the event opens its printed list and carries the list's header
        /// </summary>
        public bool ShowHeaderTextForPrint
        {
            get { return _showHeaderTextForPrint; }
            set { _showHeaderTextForPrint = value; }
        }

        private bool _showAllDayHeaderForPrint;

        /// <summary>
        /// Get or Set whether the event opens the printed all-day and multi-day events
        /// </summary>
        public bool ShowAllDayHeaderForPrint
        {
            get { return _showAllDayHeaderForPrint; }
            set { _showAllDayHeaderForPrint = value; }
        }

        private bool _showRepeatHeaderForPrint;

        /// <summary>
        /// Get or Set whether the event opens the printed repeated events
        /// </summary>
        public bool ShowRepeatHeaderForPrint
        {
            get { return _showRepeatHeaderForPrint; }
            set { _showRepeatHeaderForPrint = value; }
        }

        private bool _isInAllDayListForPrinting;

        /// <summary>
        /// Get or Set whether the event is printed in the all-day list
        /// </summary>
        public bool IsInAllDayListForPrinting
        {
            get { return _isInAllDayListForPrinting; }
            set { _isInAllDayListForPrinting = value; }
        }

        private bool _isInDailyRepeatListForPrinting;

        /// <summary>
        /// Get or Set whether the event is printed in the daily repeated list
        /// </summary>
        public bool IsInDailyRepeatListForPrinting
        {
            get { return _isInDailyRepeatListForPrinting; }
            set { _isInDailyRepeatListForPrinting = value; }
        }

        private bool _isInWeeklyRepeatListForPrining;

        /// <summary>
        /// Get or Set whether the event is printed in the weekly repeated list
        /// </summary>
        public bool IsInWeeklyRepeatListForPrining
        {
            get { return _isInWeeklyRepeatListForPrining; }
            set { _isInWeeklyRepeatListForPrining = value; }
        }

        private bool _isInMultiDayListForPrining;

        /// <summary>
        /// Get or Set whether the event is printed in the multi-day list
        /// </summary>
        public bool IsInMultiDayListForPrining
        {
            get { return _isInMultiDayListForPrining; }
            set { _isInMultiDayListForPrining = value; }
        }

        private bool _isFirstEventInList;

        /// <summary>
        /// Get or Set whether the event is the first of its date in a printed list, under the date
        /// </summary>
        public bool IsFirstEventInList
        {
            get { return _isFirstEventInList; }
            set { _isFirstEventInList = value; }
        }

        #endregion
    }
}
