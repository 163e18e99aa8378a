/*
 * Holds one user's profile and settings as plain get/set properties: identity, pen, note and font
 * preferences, a webcam choice, and the mail and calendar account details with their SSL and
 * enable flags. No property checks or converts its value. No field has an initial value, so the
 * strings, the ImageSource and the list start as null, the booleans as false and PenSize as 0
 * until set. The static CurrentUserID is a single value shared by all instances, not a per-object
 * setting.
 */
using System.Collections.Generic;
using System.Windows.Media;
namespace BelreRio.Objects
{
    public class UserObject
    {
        private bool _isFamily;
        private string _userId;
        private string _userName;
        private ImageSource _userIcon;
        private string _userPenBrush;
        private string _userNoteBackground;
        private double _userPenSize;
        private string _defaultWebCam;
        private string _userEmail;
        private string _fontFamily;
        private bool _userSelected;
        private string _userlogin;
        private string _userCalendar;
        private string _userPassword;
        private string _port;
        private string _provider;
        private string _userNameForMail;
        private bool _sameAsCalendar;
        private string _internetCalendar;
        private string _internetCalUserName;
        private string _internetCalPassword;
        private string _calendarUserPassword;
        private string _calendarProvider;
        private string _calendarPort;
        private string _calendarUserNameForMail;
        private bool _sameAsInternetCalendar;
        private bool _isCalEmailSettingEnable;
        private bool _isNotesEmailSettingEnable;
        private bool _isCalSSLEnable;
        private bool _isSSLEnable;
        private bool _isSettingsChanged;
        private List<string> _calendarsToSyncWith;
        /// <summary>
        /// Static, so there is one value for the whole process: a change made anywhere is seen by
        /// every reader. It starts at 0.
        /// </summary>
        public static int CurrentUserID;
        public bool IsFamily
        {
            get
            {
                return this._isFamily;
            }
            set
            {
                this._isFamily = value;
            }
        }
        /// <summary>
        /// Id is stored in _userId, while CalendarId is stored separately in _userCalendar.
        /// </summary>
        public string Id
        {
            get
            {
                return this._userId;
            }
            set
            {
                this._userId = value;
            }
        }
        public string Name
        {
            get
            {
                return this._userName;
            }
            set
            {
                this._userName = value;
            }
        }
        public string UserNameForMail
        {
            get
            {
                return this._userNameForMail;
            }
            set
            {
                this._userNameForMail = value;
            }
        }
        /// <summary>
        /// Holds a WPF ImageSource from System.Windows.Media, not a path or file name.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                return this._userIcon;
            }
            set
            {
                this._userIcon = value;
            }
        }
        /// <summary>
        /// The pen colour is kept as a string rather than a Brush, so code that draws with it has
        /// to convert it first.
        /// </summary>
        public string PenBrushColor
        {
            get
            {
                return this._userPenBrush;
            }
            set
            {
                this._userPenBrush = value;
            }
        }
        /// <summary>
        /// PenSize starts at 0 and has no range check, so zero or negative sizes are stored as
        /// given.
        /// </summary>
        public double PenSize
        {
            get
            {
                return this._userPenSize;
            }
            set
            {
                this._userPenSize = value;
            }
        }
        public string NoteBackground
        {
            get
            {
                return this._userNoteBackground;
            }
            set
            {
                this._userNoteBackground = value;
            }
        }
        public string DefaultWebCam
        {
            get
            {
                return this._defaultWebCam;
            }
            set
            {
                this._defaultWebCam = value;
            }
        }
        public string Email
        {
            get
            {
                return this._userEmail;
            }
            set
            {
                this._userEmail = value;
            }
        }
        public bool IsSelected
        {
            get
            {
                return this._userSelected;
            }
            set
            {
                this._userSelected = value;
            }
        }
        /// <summary>
        /// IsSameAsCalendarSetting is backed by _sameAsCalendar and IsSameAsInternetCalendar by
        /// _sameAsInternetCalendar. The two flags are independent, and neither setter copies any
        /// settings.
        /// </summary>
        public bool IsSameAsCalendarSetting
        {
            get
            {
                return this._sameAsCalendar;
            }
            set
            {
                this._sameAsCalendar = value;
            }
        }
        public bool IsSameAsInternetCalendar
        {
            get
            {
                return this._sameAsInternetCalendar;
            }
            set
            {
                this._sameAsInternetCalendar = value;
            }
        }
        /// <summary>
        /// Only stores the flag; no setter in this class sets it when another property changes.
        /// </summary>
        public bool IsSettingsChanged
        {
            get
            {
                return this._isSettingsChanged;
            }
            set
            {
                this._isSettingsChanged = value;
            }
        }
        public string FontFamily
        {
            get
            {
                return this._fontFamily;
            }
            set
            {
                this._fontFamily = value;
            }
        }
        public string Login
        {
            get
            {
                return this._userlogin;
            }
            set
            {
                this._userlogin = value;
            }
        }
        public string Password
        {
            get
            {
                return this._userPassword;
            }
            set
            {
                this._userPassword = value;
            }
        }
        public string CalendarId
        {
            get
            {
                return this._userCalendar;
            }
            set
            {
                this._userCalendar = value;
            }
        }
        public string Port
        {
            get
            {
                return this._port;
            }
            set
            {
                this._port = value;
            }
        }
        public string Provider
        {
            get
            {
                return this._provider;
            }
            set
            {
                this._provider = value;
            }
        }
        public string InternetCalendar
        {
            get
            {
                return this._internetCalendar;
            }
            set
            {
                this._internetCalendar = value;
            }
        }
        public string InternetCalUserName
        {
            get
            {
                return this._internetCalUserName;
            }
            set
            {
                this._internetCalUserName = value;
            }
        }
        public string InternetCalPassword
        {
            get
            {
                return this._internetCalPassword;
            }
            set
            {
                this._internetCalPassword = value;
            }
        }
        public string CalendarUserPassword
        {
            get
            {
                return this._calendarUserPassword;
            }
            set
            {
                this._calendarUserPassword = value;
            }
        }
        public string CalendarProvider
        {
            get
            {
                return this._calendarProvider;
            }
            set
            {
                this._calendarProvider = value;
            }
        }
        public string CalendarPort
        {
            get
            {
                return this._calendarPort;
            }
            set
            {
                this._calendarPort = value;
            }
        }
        /// <summary>
        /// The property is spelled with a lowercase f in CalendarUserNameforMail, unlike
        /// UserNameForMail, and must be referenced exactly as spelled.
        /// </summary>
        public string CalendarUserNameforMail
        {
            get
            {
                return this._calendarUserNameForMail;
            }
            set
            {
                this._calendarUserNameForMail = value;
            }
        }
        /// <summary>
        /// The setter stores the caller's list reference, so later changes to that list show
        /// through this property; it is null until set.
        /// </summary>
        public List<string> CalendarsToSyncWith
        {
            get
            {
                return this._calendarsToSyncWith;
            }
            set
            {
                this._calendarsToSyncWith = value;
            }
        }
        public bool IsCalEmailSettingEnable
        {
            get
            {
                return this._isCalEmailSettingEnable;
            }
            set
            {
                this._isCalEmailSettingEnable = value;
            }
        }
        public bool IsNotesEmailSettingEnable
        {
            get
            {
                return this._isNotesEmailSettingEnable;
            }
            set
            {
                this._isNotesEmailSettingEnable = value;
            }
        }
        public bool IsCalSSLEnable
        {
            get
            {
                return this._isCalSSLEnable;
            }
            set
            {
                this._isCalSSLEnable = value;
            }
        }
        public bool IsSSLEnable
        {
            get
            {
                return this._isSSLEnable;
            }
            set
            {
                this._isSSLEnable = value;
            }
        }
    }
}
