/*
 * Holds the state and helpers the data layer shares, reached through the one object that Instance
 * returns: paths to the XML stores, calendar feed addresses and status strings, view-refresh
 * flags, and the time format. LoadXMLFile is the gateway to the XML stores. It reads a file with
 * one retry and, when the file is missing or empty, writes default content, taking the time zone
 * table from GetTimeZoneData. The calendar date readers and writer, GetXMLNodeList, GetFamilyID
 * and both time zone lookups load through it, so Calendars.xml and the time zone file are created
 * on first use. The other members are self-contained converters for dates, positions, images,
 * encrypted text and "time ago" labels.
 */
namespace BelreRio.DAL.Common
{
    #region Using Directives.
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Resources;
    using System.Xml;
    using System.Xml.XPath;
    using Google.GData.Calendar;
    using BelreRio.DAL.Common;
    using BelreRio.Objects;
    #endregion

    /// <summary>
    /// Class with common functions used for both Calendar providers.
    /// </summary>
    public class CommonDataFunctions
    {
        #region Enums.
        /// <summary>
        /// Represent Event Operations for log manager.
        /// </summary>
        public enum EventOperations
        {
            /// <summary>
            /// To Insert Event.
            /// </summary>
            Insert,

            /// <summary>
            /// To Update Event.
            /// </summary>
            Update,

            /// <summary>
            /// To Delete Event.
            /// </summary>
            Delete,
        }

        /// <summary>
        /// Different types of Time Zones
        /// </summary>
        public enum TimeZoneType
        {
            /// <summary>
            /// Time zone of remote location.
            /// </summary>
            Remote = 0,

            /// <summary>
            /// Time zone of local location
            /// </summary>
            Local,

            /// <summary>
            /// Time zone offset of remote location.
            /// </summary>
            RemoteOffset,

            /// <summary>
            /// Time zone offset of local locaiton
            /// </summary>
            LocalOffset
        }
        #endregion

        #region Member Variables.
        /// <summary>
        /// Calendar Service which has a token for every application.
        /// </summary>
        public CalendarService calservToken;

        /// <summary>
        /// To overwrite event while syncing, DONT PROCESS CHANGES.
        /// </summary>
        public bool boolOverwriteEvent;

        /// <summary>
        /// Determines whether DayView needs to be Reloaded or not.
        /// </summary>
        public bool boolForceRefreshDayView;

        /// <summary>
        /// Determines whether MonthView needs to be Reloaded or not.
        /// </summary>
        public bool boolForceRefreshMonthView;

        /// <summary>
        /// Determines whether YearView needs to be Reloaded or not.
        /// </summary>
        public bool boolForceRefreshYearView;

        /// <summary>
        /// Determines whether CalendarView needs to be Reloaded or not.
        /// </summary>
        public bool boolForceRefreshCalendarView;

        /// <summary>
        /// EventTypeObject list
        /// </summary>
        public List<EventTypeObject> EventTypeObjectList;
        #endregion

        #region Constructor.
        /// <summary>
        /// The constructor is private, so the only instance is the one the static initializer below
        /// creates. Every caller therefore shares the same instance fields: the refresh flags,
        /// EventTypeObjectList, timeformat and calservToken.
        /// </summary>
        private CommonDataFunctions()
        {
        }
        #endregion

        #region Public Properties.
        /// <summary>
        /// Get static object of CommonDataFunctions
        /// </summary>
        public static CommonDataFunctions Instance
        {
            // Returns the object built when the static fields were initialised. Nothing in this
            // class reassigns the backing field, so a value that one caller sets through Instance
            // is seen by every other caller.
            get
            {
                // Static initialisation builds the object before any caller can reach this getter,
                // so the getter never returns null.
                return commonDataFunctions;
            }
        }

        /// <summary>
        /// Path of the Ics file for importing
        /// </summary>
        public string strIcsFile = string.Empty;

        /// <summary>
        /// Version of the application.
        /// </summary>
        public static string strVersion = "2.5.0.0";

        /// <summary>
        /// Gets/Sets the value of Application Culture.
        /// </summary>
        public System.Globalization.CultureInfo ApplicationCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// Gets/Sets the value of Application UI Culture.
        /// </summary>
        public System.Globalization.CultureInfo ApplicationUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

        /// <summary>
        /// String path of "Data" folder where all notes are stored.
        /// </summary>
        public static string strAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\PelnoRexData\Data";

        /// <summary>
        /// String path of the "Messages" folder.
        /// </summary>
        public static string strBelreRioXmlPath = Environment.GetEnvironmentVariable("LocalAppData") + @"\MellaDor\PelnoRex\SmartCenter 2.0\Messages";

        /// <summary>
        /// String path of the folder that holds the weather file.
        /// </summary>
        public static string strWeatherXmlPath = Environment.GetEnvironmentVariable("LocalAppData") + @"\MellaDor\PelnoRex";

        /// <summary>
        /// String path of "Data" folder where theme files are stored.
        /// </summary>
        public static string strThemeDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\MellaDor\PelnoRex\SmartCenter 2.0\Themes";

        /// <summary>
        /// String path of "Data" folder where XML files are stored.
        /// </summary>
        public static string strXMLPath = strAppDataPath + @"\XML";

        /// <summary>
        /// String path of "Data" folder where Video files are stored.
        /// </summary>
        public static string VideosPath = strAppDataPath + @"\Videos";

        /// <summary>
        /// String path of "Data" folder where Audio files are stored.
        /// </summary>
        public static string AudioPath = strAppDataPath + @"\Voices";

        /// <summary>
        /// String path of "Data" folder where Image files are stored.
        /// </summary>
        public static string ImagesPath = strAppDataPath; 

        /// <summary>
        /// String path of the Notes.xml where all the notes are stored.
        /// </summary>
        public static string NotesFile = strXMLPath + @"\Notes.xml";

        /// <summary>
        /// String path of the Users.xml where all the users are stored.
        /// </summary>
        public static string UsersFile = strXMLPath + @"\Users.xml";

        /// <summary>
        /// String path of the Events.xml where all the events are stored.
        /// </summary>
        public static string EventsFile = strXMLPath + @"\Events.xml";

        /// <summary>
        /// String path of the temp file which conatins the events where alarm is present.
        /// </summary>
        public static string tempReminderFileFolder = strXMLPath + @"\";

        /// <summary>
        /// String path of the temp file which conatins the events where alarm is present.
        /// </summary>
        public static string tempReminderFile = "ReminderEvents.xml";

        /// <summary>
        /// String path of the ToDoLists.xml where all the lists are stored.
        /// </summary>
        public static string ListFile = strXMLPath + @"\ToDoLists.xml";

        /// <summary>
        /// String path of the UsersEmail.xml where all the users Email are stored.
        /// </summary>
        public static string UsersEmailFile = strXMLPath + @"\UsersEmail.xml";

        /// <summary>
        /// String path of the EventsEmail.xml where all the events Email are stored.
        /// </summary>
        public static string EventsEmailFile = strXMLPath + @"\EventsEmail.xml";

        /// <summary>
        /// String path of the Events.xml where all the events are stored.
        /// </summary>
        public static string EventsFileName = "Events.xml";

        /// <summary>
        /// String path of the ToDoItems.xml where all the lists are stored.
        /// </summary>
        public static string ListItemFile = strXMLPath + @"\ToDoItems.xml";

        /// <summary>
        /// String path of the NotesAssignedUsers.xml where all the assigned users are stored.
        /// </summary>
        public static string NotesAssignedUserFile = strXMLPath + @"\NotesAssignedUsers.xml";

        /// <summary>
        /// String path of the ListAssignedUsers.xml where all the assigned users are stored.
        /// </summary>
        public static string ListAssignedUserFile = strXMLPath + @"\ListAssignedUsers.xml";

        /// <summary>
        /// String path of the EventAssignedUsers.xml where all the assigned users are stored.
        /// </summary>
        public static string EventsAssignedUserFile = strXMLPath + @"\EventAssignedUsers.xml";

        /// <summary>
        /// String path of the Calendars.xml where Last Updted Date are stored.
        /// </summary>
        public static string CalendarsFile = strXMLPath + @"\Calendars.xml";

        /// <summary>
        /// String path of the EventTypes.xml where all the Event types are stored.
        /// </summary>
        public static string EventTypeFile = strXMLPath + @"\EventTypes.xml";

        /// <summary>
        /// String path of the ProviderSettings.xml where user info,Port,UserName is stored.
        /// </summary>
        public static string ProviderSettingsFile = strXMLPath + @"\ProviderSettings.xml";

        /// <summary>
        /// String path of the DeletedEvents.xml where all the event info which has been deleted from application is stored.
        /// </summary>
        public static string DeletedEventsFile = strXMLPath + @"\DeletedEvents.xml";

        /// <summary>
        /// String path of the TimeZone.xml which contains the Times Zone name according to windows standards
        /// </summary>
        public static string TimeZoneFile = strXMLPath + @"\TimeZone.xml";

        /// <summary>
        /// String path of the weather.xml which contains information related to weather
        /// </summary>
        public static string WeathersFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\MellaDor\PelnoRex\Weather\weather.xml";

        /// <summary>
        /// Represent whether touch scroller is scrolling or not.
        /// </summary>
        public static bool IsTouchScrollerScrolling = false;

        /// <summary>
        /// Represent whether touch scroller has scrolled or not.
        /// </summary>
        public static bool HasScrolled = false;

        /// <summary>
        /// Note Background image path
        /// </summary>
        public static string CrumpleImagePath = "Crumple\\paper_crumple.png";

        /// <summary>
        /// Key where the password or whatever is encrypted is with.
        /// Warning : If we change this key it will failed to decrypt the currupted data
        /// </summary>
        public static string key = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// Default family Id.
        /// </summary>
        public static int familyID = 1001;

        /// <summary>
        /// String path of the weather.xml which contains information related to weather
        /// </summary>
        public static string WeatherFile = strWeatherXmlPath + @"\weather.xml";

        /// <summary>
        /// Time format of the date used in the application.
        /// </summary>
        public string timeformat = "h:mm tt";
        #endregion 

        #region Private Member Variables.

        /// <summary>
        /// Static field initializers run in textual order, so this object is built after all the
        /// path strings above it. Those paths depend on the same order: each one concatenates a
        /// field declared before it. If strXMLPath were moved above strAppDataPath, it would read
        /// null and become just "\XML". The object's instance initializers capture the culture of
        /// whichever thread first touches the class.
        /// </summary>
        private static CommonDataFunctions commonDataFunctions = new CommonDataFunctions();

        /// <summary>
        /// String app name
        /// </summary>
        public static string strAppName = "IXVEVO PelnoRex Calendar";

        /// <summary>
        /// Visibility value to set event created on application.
        /// </summary>
        public static string strEventVisibility = "http://schemas.google.com/g/2005#event.default";

        /// <summary>
        /// Transparency value to set event created on application.
        /// </summary>
        public static string strEventOpacity = "http://schemas.google.com/g/2005#event.opaque";

        /// <summary>
        /// Status of event in Gcal when deleted.
        /// </summary>
        public static string strDeletedEventStatus = "http://schemas.google.com/g/2005#event.canceled";

        /// <summary>
        /// Status of event in Gcal when event is not deleted.
        /// </summary>
        public static string strConfirmedEventStatus = "http://schemas.google.com/g/2005#event.confirmed";

        /// <summary>
        /// Feed uri to fetch calendar for particluar email acc.
        /// </summary>
        public static string strGCalGetCalFeedUri = "http://www.google.com/calendar/feeds/default/owncalendars/full";

        /// <summary>
        /// Represent Uri of Calendar used by the application for Sync.
        /// </summary>
        public static string strAppCalUri = string.Empty;

        /// <summary>
        /// Represent Calendar Id of Calendar used by the application for Sync.
        /// </summary>
        public static string strAppCalId = string.Empty;

        /// <summary>
        /// Feed uri to fetch event from GCal.
        /// </summary>
        public static string strGCalGetFeedUri = "http://www.google.com/calendar/feeds/default/private/full";

        /// <summary>
        /// Feed uri to post event to GCal.
        /// </summary>
        public static string strGCalPostEventUri = "http://www.google.com/calendar/feeds/default/private/full";

        /// <summary>
        /// Feed uri to post event to GCal.
        /// </summary>
        public static string strBatchFeedUri = "http://www.google.com/calendar/feeds/default/private/full/batch";

        /// <summary>
        /// String date format like "yyyyMMddTHH:mm:ss".
        /// </summary>
        private static string _strDateFormat = "yyyyMMddHHmmss";

        /// <summary>
        /// Represent Minimum event type id.
        /// </summary>
        public static int intMinEventTypeId = 1;

        /// <summary>
        /// Represent Windows calendar app path.
        /// </summary>
        public static string strWCalFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "/Microsoft/Windows Calendar";

        /// <summary>
        /// Represent Windows calendar xml file calendar file path.
        /// </summary>
        public static string strWCalPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "/Microsoft/Windows Calendar/Calendars/";

        /// <summary>
        /// Represents the file path for Windos calendar ICS backup
        /// </summary>
        public static string strICSBackup = string.Empty;
        #endregion

        #region Image Read/Write Functions.

        /// <summary>
        /// Saves the Image as a string.
        /// </summary>
        /// <param name="ImageSource">ImageSource File</param>
        /// <returns>Retrun the converted string.</returns>
        public static string ImageToString(ImageSource ImageSource)
        {
            // Stays empty when any step below fails. The method then returns the Base64 form of
            // zero bytes, which is an empty string, instead of throwing.
            byte[] bytedata = new byte[0];
            // Every failure inside this block, from the cast to the save, is caught below, so the
            // caller gets either Base64 text or an empty string.
            try
            {
                // The cast needs a RenderTargetBitmap. Any other ImageSource, such as the
                // BitmapImage that StringToImage returns, throws InvalidCastException and lands in
                // the catch.
                RenderTargetBitmap rtb = (RenderTargetBitmap)ImageSource;
                // The rendered pixels are re-encoded as JPEG, so a round trip through
                // StringToImage gives back a lossy copy rather than the exact pixels.
                BitmapEncoder encoder = new JpegBitmapEncoder();
                // BitmapFrame.Create wraps the rendered bitmap as the encoder's single frame; the
                // encoder writes nothing until Save is called.
                encoder.Frames.Add(BitmapFrame.Create(rtb));
                MemoryStream memoryStream = new MemoryStream();
                // The whole JPEG is written into memory so that it can be turned into text below.
                encoder.Save(memoryStream);
                bytedata = memoryStream.GetBuffer();
                memoryStream.Close();
            }
            catch (Exception ex)
            {
                // The error is only logged, so the caller cannot tell a failed conversion from an
                // empty image except by the empty string.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            // Base64 lets the image bytes be stored as XML text. Every 3 bytes become 4
            // characters, so a 300-byte buffer turns into 400 characters.
            return Convert.ToBase64String(bytedata);
        }

        /// <summary>
        /// Load an image from a string.
        /// </summary>
        /// <param name="imageString">String returned by ImageToString.</param>
        /// <returns>Returns a byte array of the image.</returns>
        public static ImageSource StringToImage(string imageString)
        {
            // Created before the try so that there is always something to return. When decoding
            // fails, the caller receives this BitmapImage without image data.
            BitmapImage bitamp = new BitmapImage();
            try
            {
                // Text that is not valid Base64 throws FormatException here, before BeginInit
                // runs, so the catch returns a BitmapImage that was never initialised.
                byte[] imageData = Convert.FromBase64String(imageString);
                // The stream wraps the decoded bytes; because of the cache option below, the image
                // does not read from it after EndInit.
                MemoryStream memoryStream = new MemoryStream(imageData);

                // BeginInit and EndInit must bracket the property settings. The bitmap takes its
                // source only when EndInit runs.
                bitamp.BeginInit();
                // With OnLoad, EndInit decodes the whole stream at once, so the image needs
                // nothing from memoryStream afterwards.
                bitamp.CacheOption = BitmapCacheOption.OnLoad;
                bitamp.StreamSource = memoryStream;
                // Decoding happens here. Bytes that are not a supported image format throw, and
                // the catch logs the error.
                bitamp.EndInit();
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            // Returned even after a failure, so callers get an object in every case, possibly one
            // without pixels.
            return bitamp;
        }
        #endregion

        #region Random Value and Load Image.

        /// <summary>
        /// Generates the Random number within a given range.
        /// </summary>
        /// <param name="x">x - coordinate where the random will be placed.</param>
        /// <param name="y">y - coordinate where the random will be placed.</param>
        public static void GetRandomPosition(out double x, out double y)
        {
            // A new Random object is created on every call.
            Random random = new Random();

            // Next excludes its upper bound, so x is a whole number from 0 to 1149 and y a whole
            // number from 0 to 499. Both are stored as doubles.
            x = random.Next(0, 1150);
            y = random.Next(0, 500);
        }

        /// <summary>
        /// Gets the image source based on a given relative URI.
        /// </summary>
        /// <param name="relPath">Relative path of the image.</param>
        /// <returns>Source of the image.</returns>
        public static ImageSource GetImageSource(string relPath)
        {
            // Builds a pack URI into the application's own resources under Images/. relPath must
            // name a resource of the application, such as CrumpleImagePath, not a file on disk.
            return new BitmapImage(new Uri("pack://application:,,,/Images/" + relPath));
        }

        /// <summary>
        /// Converts the Image into ImageSource to view in the App.
        /// </summary>
        /// <param name="ImagePath">InageSource of the Image.</param>
        /// <returns>Returns ImageSource.</returns>
        public static ImageSource GetNoteImageSource(string ImagePath)
        {
            // The file is opened read-only. A missing path throws FileNotFoundException to the
            // caller, because nothing in this method catches it.
            Stream imageStreamSource = new FileStream(ImagePath, FileMode.Open, FileAccess.Read);
            BitmapImage bitmapImage = new BitmapImage();
            // The cache option below must be set between BeginInit and EndInit, or the bitmap
            // ignores it.
            bitmapImage.BeginInit();

            // OnLoad decodes the whole image during EndInit. That is what allows the stream to be
            // closed right after, so the file is not kept open and the image still has its pixels.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.StreamSource = imageStreamSource;
            bitmapImage.EndInit();
            // Closed only after EndInit has finished reading the stream; closing it earlier would
            // leave the bitmap with no data to decode.
            imageStreamSource.Close();

            // The returned image holds its pixels in memory, so the file can be moved or deleted
            // after this call.
            return bitmapImage;
        }
        #endregion

        #region Font Size and Max Length.

        /// <summary>
        /// Get the default Font Size based on a Font Source.
        /// </summary>
        /// <param name="FontSource">Font Source.</param>
        /// <returns>Returns the font size as double based on the Font Source.</returns>
        public static double GetFontSizeFromName(string FontSource)
        {
            // The match is exact and case-sensitive, unlike the two methods below, which
            // lower-case their input. A font path in any other casing or form, or a null path,
            // falls through to 0.
            double fontSize = 0;
            // A switch on a null string matches no case, so null simply returns 0 here.
            switch (FontSource)
            {
                // Only these four exact resource paths have sizes. Arial and Futura share 35,
                // Segoe Script gets 30 and FreeStyle Script gets 48.
                case @"Resources/Fonts/#Arial":
                    fontSize = 35;
                    break;
                case @"Resources/Fonts/#Futura-Condensed-Normal":
                    fontSize = 35;
                    break;
                case @"Resources/Fonts/#Segoe Script":
                    fontSize = 30;
                    break;
                case @"Resources/Fonts/#FreeStyle Script":
                    fontSize = 48;
                    break;
            }

            // 0 is the result for every unlisted font, so callers cannot tell an unknown font from
            // one whose size is zero.
            return fontSize;
        }

        /// <summary>
        /// Get Max Length for a Text based on the Font Source.
        /// </summary>
        /// <param name="FontSource">Font Source.</param>
        /// <returns>Returns Max length for a text based on the Font Source.</returns>
        public static int GetMaxLengthForTextBox(string FontSource)
        {
            // 0 is the result for any font not listed below.
            int maxLength = 0;
            // Lower-casing lets callers pass the path in any casing; "Resources/Fonts/#Arial" and
            // "resources/fonts/#ARIAL" both match the first case. A null FontSource throws
            // NullReferenceException here.
            switch (FontSource.ToLower())
            {
                // Limits differ per font: Arial 54, Futura 55, Segoe Script 45, FreeStyle Script
                // 65.
                case @"resources/fonts/#arial":
                    maxLength = 54;
                    break;
                case @"resources/fonts/#futura-condensed-normal":
                    maxLength = 55;
                    break;
                case @"resources/fonts/#segoe script":
                    maxLength = 45;
                    break;
                case @"resources/fonts/#freestyle script":
                    maxLength = 65;
                    break;
            }

            // The caller gets 0 for an unknown font. Nothing here distinguishes that from a real
            // limit.
            return maxLength;
        }

        /// <summary>
        /// Gets Max height for a Text based on the Font Source.
        /// </summary>
        /// <param name="FontSource">Font Source.</param>
        /// <returns>Returns Max height for a Text based on the Font Source.</returns>
        public static double GetLineHeightForTextBox(string FontSource)
        {
            // All four known fonts get the same 60. Only an unknown font differs, getting 0.
            double lineHeight = 0;
            // Same case-insensitive matching as GetMaxLengthForTextBox, and the same
            // NullReferenceException for a null FontSource.
            switch (FontSource.ToLower())
            {
                case @"resources/fonts/#arial":
                    lineHeight = 60;
                    break;
                case @"resources/fonts/#futura-condensed-normal":
                    lineHeight = 60;
                    break;
                case @"resources/fonts/#segoe script":
                    lineHeight = 60;
                    break;
                case @"resources/fonts/#freestyle script":
                    lineHeight = 60;
                    break;
            }

            // Returns 60 for a recognised font and 0 otherwise.
            return lineHeight;
        }
        #endregion

        #region Convert Date to Duration

        /// <summary>
        /// Converts the Creation Date to Created Duration time.
        /// </summary>
        /// <param name="Item">NoteObject or ToDoListObject</param>
        /// <returns>Returns CreatedDuration as string</returns>
        public static string GetObjectCreatedDurationOnCorkboard(object Item)
        {
            // Filled by exactly one of the four branches below, chosen by the largest whole unit
            // of elapsed time.
            string strDuration = string.Empty;

            TimeSpan timeSpanDuration = new TimeSpan();
            if (Item is NoteObject)
            {
                NoteObject noteObj = (NoteObject)Item;
                // Current local time minus the creation time. A creation time in the future gives
                // a negative span, which fails every ">= 1" test below and also ends as "0".
                timeSpanDuration = DateTime.Now.Subtract(noteObj.NoteCreatedDate);
            }
            else if (Item is ToDoListObject)
            {
                ToDoListObject listObj = (ToDoListObject)Item;
                // Lists use ListCreatedDate in the same way notes use NoteCreatedDate. The rest of
                // the method does not depend on which type was passed.
                timeSpanDuration = DateTime.Now.Subtract(listObj.ListCreatedDate);
            }

            // The branches pick the largest whole unit. A span of 36 hours has TotalDays 1.5,
            // truncated to 1, so the result is "1 " plus the singular day text. A span of 25
            // minutes fails the day and hour tests and gives "25 " plus the plural minutes text.
            if (timeSpanDuration.TotalDays >= 1)
            {
                // The singular resource is chosen only when the truncated count is exactly 1.
                // FindResource needs Application.Current and throws if the key is missing from the
                // application's resources.
                string agoPattern = (int)timeSpanDuration.TotalDays == 1 ? (string)Application.Current.FindResource("CDF_Day_ago") : (string)Application.Current.FindResource("CDF_Days_ago");
                // The count is cast to int, so fractions are dropped rather than rounded: 2.9 days
                // prints as "2".
                strDuration = new StringBuilder().Append(((int)timeSpanDuration.TotalDays).ToString()).Append(" ").Append(agoPattern).ToString();
            }
            else if (timeSpanDuration.TotalHours >= 1)
            {
                // 90 minutes gives TotalHours 1.5, truncated to 1, so the singular hour text is
                // used. 150 minutes gives 2 and the plural text.
                string agoPattern = (int)timeSpanDuration.TotalHours == 1 ? (string)Application.Current.FindResource("CDF_Hour_ago") : (string)Application.Current.FindResource("CDF_Hours_ago");
                strDuration = new StringBuilder().Append(((int)timeSpanDuration.TotalHours).ToString()).Append(" ").Append(agoPattern).ToString();
            }
            else if (timeSpanDuration.TotalMinutes >= 1)
            {
                // This method uses the short keys CDF_Min_ago and CDF_Mins_ago, while
                // GetObjectCreatedDuration uses CDF_Minute_ago and CDF_Minutes_ago, so both pairs
                // must exist in the resources.
                string agoPattern = (int)timeSpanDuration.TotalMinutes == 1 ? (string)Application.Current.FindResource("CDF_Min_ago") : (string)Application.Current.FindResource("CDF_Mins_ago");
                strDuration = new StringBuilder().Append(((int)timeSpanDuration.TotalMinutes).ToString()).Append(" ").Append(agoPattern).ToString();
            }
            else
            {
                // Only a span from 1 second up to just under 2 seconds takes the singular key. 0.4
                // seconds truncates to 0 and takes the plural, as does every larger count.
                string agoPattern = (int)timeSpanDuration.TotalSeconds == 1 ? (string)Application.Current.FindResource("CDF_Sec_ago") : (string)Application.Current.FindResource("CDF_Secs_ago");
                // Counts below 1, including negative ones from future creation times, print as "0"
                // rather than as a negative number.
                strDuration = (int)timeSpanDuration.TotalSeconds < 1 ? new StringBuilder().Append("0").Append(" ").Append(agoPattern).ToString() : new StringBuilder().Append(((int)timeSpanDuration.TotalSeconds).ToString()).Append(" ").Append(agoPattern).ToString();
            }

            // The label has no prefix. GetObjectCreatedDuration builds the same count and unit but
            // puts a verb in front.
            return strDuration;
        }

        /// <summary>
        /// Converts the Creation Date to Created Duration time.
        /// </summary>
        /// <param name="Item">NoteObject or ToDoListObject</param>
        /// <returns>Returns CreatedDuration as string</returns>
        public static string GetObjectCreatedDuration(object Item)
        {
            // Holds the verb prefix with its trailing space. It stays empty for an Item of any
            // other type, so only the duration is returned then.
            string strAction = string.Empty;
            string strDuration = string.Empty;

            // Stays zero for an Item of an unhandled type, which leads to the "0" seconds label as
            // in the corkboard method.
            TimeSpan timeSpanDuration = new TimeSpan();
            if (Item is NoteObject)
            {
                NoteObject noteObj = (NoteObject)Item;
                // Audio and video notes get the "recorded" text and snap notes the "taken" text.
                // Every other note state, and every to-do list, gets the "written" text.
                if (noteObj.NoteState == NoteObject.NoteType.Audio || noteObj.NoteState == NoteObject.NoteType.Video)
                {
                    // Each prefix is the resource text plus one space, so the count that follows
                    // is separated from the verb.
                    strAction = new StringBuilder().Append((string)Application.Current.FindResource("CDF_Recorded")).Append(" ").ToString();
                }
                else if (noteObj.NoteState == NoteObject.NoteType.Snap)
                {
                    strAction = new StringBuilder().Append((string)Application.Current.FindResource("CDF_Taken")).Append(" ").ToString();
                }
                else
                {
                    strAction = new StringBuilder().Append((string)Application.Current.FindResource("CDF_Written")).Append(" ").ToString();
                }

                // Same age computation as GetObjectCreatedDurationOnCorkboard. The two methods
                // differ only in the prefix and in the resource keys of the minute and second
                // branches.
                timeSpanDuration = DateTime.Now.Subtract(noteObj.NoteCreatedDate);
            }
            else if (Item is ToDoListObject)
            {
                ToDoListObject listObj = (ToDoListObject)Item;
                // A list always gets the "written" text, whatever its content.
                strAction = new StringBuilder().Append((string)Application.Current.FindResource("CDF_Written")).Append(" ").ToString();
                timeSpanDuration = DateTime.Now.Subtract(listObj.ListCreatedDate);
            }

            // Example: a note written 3 days and 5 hours ago returns the "written" text, a space,
            // "3", a space, then the plural day text.
            if (timeSpanDuration.TotalDays >= 1)
            {
                // The day and hour keys are the same ones the corkboard method uses.
                string agoPattern = (int)timeSpanDuration.TotalDays == 1 ? (string)Application.Current.FindResource("CDF_Day_ago") : (string)Application.Current.FindResource("CDF_Days_ago");
                strDuration = new StringBuilder().Append(((int)timeSpanDuration.TotalDays).ToString()).Append(" ").Append(agoPattern).ToString();
            }
            else if (timeSpanDuration.TotalHours >= 1)
            {
                // Same truncation as the day branch: 119 minutes is 1.98 hours and prints as "1"
                // with the singular hour text.
                string agoPattern = (int)timeSpanDuration.TotalHours == 1 ? (string)Application.Current.FindResource("CDF_Hour_ago") : (string)Application.Current.FindResource("CDF_Hours_ago");
                strDuration = new StringBuilder().Append(((int)timeSpanDuration.TotalHours).ToString()).Append(" ").Append(agoPattern).ToString();
            }
            else if (timeSpanDuration.TotalMinutes >= 1)
            {
                // This branch uses the long keys CDF_Minute_ago and CDF_Minutes_ago, where the
                // corkboard method uses CDF_Min_ago and CDF_Mins_ago.
                string agoPattern = (int)timeSpanDuration.TotalMinutes == 1 ? (string)Application.Current.FindResource("CDF_Minute_ago") : (string)Application.Current.FindResource("CDF_Minutes_ago");
                strDuration = new StringBuilder().Append(((int)timeSpanDuration.TotalMinutes).ToString()).Append(" ").Append(agoPattern).ToString();
            }
            else
            {
                // The seconds branch uses CDF_Second_ago and CDF_Seconds_ago. The same truncation
                // applies: anything under one second prints as "0" with the plural text.
                string agoPattern = (int)timeSpanDuration.TotalSeconds == 1 ? (string)Application.Current.FindResource("CDF_Second_ago") : (string)Application.Current.FindResource("CDF_Seconds_ago");
                // A negative span from a future creation time also prints as "0" here.
                strDuration = (int)timeSpanDuration.TotalSeconds < 1 ? new StringBuilder().Append("0").Append(" ").Append(agoPattern).ToString() : new StringBuilder().Append(((int)timeSpanDuration.TotalSeconds).ToString()).Append(" ").Append(agoPattern).ToString();
            }

            // The prefix already ends in a space, so the result reads: prefix, count, space, unit
            // text.
            return strAction + strDuration;
        }
        #endregion

        #region Encrypt and Decrypt Data

        /// <summary>
        /// Returns Encrypted data.
        /// </summary>
        /// <param name="key">Encryption key</param>
        /// <param name="plainText">Text which need to encrypted</param>
        /// <returns>Encrypted data as string</returns>
        public static string EncryptData(string key, string plainText)
        {
            // Returned unchanged when key is null or empty, so an empty key produces an empty
            // string instead of an error.
            string retStr = string.Empty;
            if (!string.IsNullOrEmpty(key))
            {
                // plainText must not be null. GetBytes throws ArgumentNullException, and this
                // method has no catch to turn that into an empty result, unlike DecryptData.
                byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
                byte[] keyBytes;
                MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
                // The key string is hashed to a 16-byte MD5 digest, which is a valid TripleDES key
                // length, so key text of any length works. DecryptData must receive the identical
                // string to derive the same digest.
                keyBytes = hashMD5.ComputeHash(Encoding.UTF8.GetBytes(key));
                // Clear releases the hash object; only the digest in keyBytes is kept.
                hashMD5.Clear();

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                // Setting the key first means the encryptor created below uses this digest rather
                // than a randomly generated key.
                tdes.Key = keyBytes;
                tdes.Mode = CipherMode.ECB;
                // Mode and padding must match DecryptData exactly. PKCS7 always pads to whole
                // 8-byte blocks, so 5 bytes of UTF-8 become 8 bytes of cipher text, and exactly 8
                // bytes become 16.
                tdes.Padding = PaddingMode.PKCS7;
                ICryptoTransform cTransform = tdes.CreateEncryptor();

                // TransformFinalBlock processes the whole input in one call and appends the
                // padding.
                byte[] resultBytes = cTransform.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
                // The provider is cleared once the cipher bytes exist; only resultBytes is used
                // afterwards.
                tdes.Clear();
                // Base64 makes the cipher bytes storable as XML text. 8 cipher bytes become 12
                // characters, and 16 become 24.
                retStr = Convert.ToBase64String(resultBytes, 0, resultBytes.Length);
            }

            return retStr;
        }

        /// <summary>
        /// Decrypts the cipher string.
        /// </summary>
        /// <param name="key">Key with which string encrypted.</param>
        /// <param name="cipherString">Cipher string.</param>
        /// <returns>DecryptData</returns>
        public static string DecryptData(string key, string cipherString)
        {
            // Returned when key or cipherString is empty, and when any step fails, so callers
            // cannot tell a failure from empty input.
            string retStr = string.Empty;
            try
            {
                // Both inputs must be non-empty before any decoding is tried, so an empty cipher
                // string returns "" without logging.
                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(cipherString))
                {
                    byte[] keyBytes;
                    // Text that is not Base64 throws FormatException here and ends in the catch.
                    byte[] cipheredBytes = Convert.FromBase64String(cipherString);

                    MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
                    // Same derivation as EncryptData: the MD5 digest of the UTF-8 key string. A
                    // different key string therefore gives a different TripleDES key.
                    keyBytes = hashMD5.ComputeHash(Encoding.UTF8.GetBytes(key));
                    hashMD5.Clear();

                    TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                    tdes.Key = keyBytes;
                    tdes.Mode = CipherMode.ECB;
                    // These settings must match EncryptData, or the padding check on the last
                    // block fails.
                    tdes.Padding = PaddingMode.PKCS7;
                    ICryptoTransform cTransform = tdes.CreateDecryptor();

                    // With a wrong key the padding of the final block usually does not check out,
                    // and the resulting CryptographicException is logged by the catch.
                    byte[] resultBytes = cTransform.TransformFinalBlock(cipheredBytes, 0, cipheredBytes.Length);
                    tdes.Clear();

                    // Decodes as UTF-8, the encoding EncryptData used for the plain text.
                    retStr = Encoding.UTF8.GetString(resultBytes);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed; the caller receives an empty string.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            return retStr;
        }

        /// <summary>
        /// Protects the given string for the current user.
        /// </summary>
        /// <param name="strDataToProtect">Plain string.</param>
        /// <returns>Protected string.</returns>
        public static string ProtectData(string strDataToProtect)
        {
            // The entropy bytes are a second input that UnprotectData must supply identically,
            // built from the same literal with the same UTF-8 encoding.
            byte[] strDataToProtectAdditionalEntropy = Encoding.UTF8.GetBytes("ENTROPY_PLACEHOLDER");
            string strEncryted = string.Empty;
            try
            {
                // Encoding.Default is the system's ANSI code page. UnprotectData decodes with the
                // same encoding, so the two methods must stay paired.
                byte[] dataToEncrypt = Encoding.Default.GetBytes(strDataToProtect);
                // DataProtectionScope.CurrentUser ties the protected bytes to the Windows account
                // running the program, so only that account can unprotect the Base64 text.
                strEncryted = Convert.ToBase64String(System.Security.Cryptography.ProtectedData.Protect(dataToEncrypt, strDataToProtectAdditionalEntropy, System.Security.Cryptography.DataProtectionScope.CurrentUser));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                // The rethrow keeps only a message: the inner exception's message when there is
                // one, otherwise the exception's own. Callers receive a plain Exception without
                // the original type or stack trace; the full exception is in the log.
                throw new Exception(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
            }

            // Returned only on success; every failure leaves this method by the throw above.
            return strEncryted;
        }

        /// <summary>
        /// Decrypts the cipher string.
        /// </summary>
        /// <param name="strProtectedData">Ecnrypted cipher string.</param>
        /// <returns>Decrypted string.</returns>
        public static string UnprotectData(string strProtectedData)
        {
            string strUnprotectedData = string.Empty;
            try
            {
                // Must equal the entropy ProtectData used, byte for byte, or Unprotect fails.
                byte[] strDataToProtectAdditionalEntropy = Encoding.UTF8.GetBytes("ENTROPY_PLACEHOLDER");
                // Non-Base64 input throws FormatException here, and the catch rethrows it as a
                // plain Exception.
                byte[] strDescrptedBytes = Convert.FromBase64String(strProtectedData);
                // Unprotect fails for data protected under another user account or with other
                // entropy. Decoding with Encoding.Default mirrors the encoding ProtectData used.
                strUnprotectedData = Encoding.Default.GetString(System.Security.Cryptography.ProtectedData.Unprotect(strDescrptedBytes, strDataToProtectAdditionalEntropy, System.Security.Cryptography.DataProtectionScope.CurrentUser));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                // Same message-only rethrow as ProtectData, so callers catch Exception rather than
                // CryptographicException or FormatException.
                throw new Exception(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
            }

            return strUnprotectedData;
        }
        #endregion

        #region Log Functions.

        /// <summary>
        /// Entry point for the Windows calendar sync log; nothing is written.
        /// </summary>
        /// <param name="LogEntry">Log entry.</param>
        public void WriteToWinCalSynchLog(string LogEntry)
        {
        }
        #endregion

        #region Position Conversion Functions.

        /// <summary>
        /// Converts the double Xposition to string.
        /// </summary>
        /// <param name="position">double position</param>
        /// <returns>string position</returns>
        public string ConvertPositionToString(double position)
        {
            // en-US is fixed so the decimal separator is always a period, whatever the current
            // culture: 12.5 is stored as "12.5", never "12,5". ConvertStringToPosition reads the
            // text back with the same culture.
            return Convert.ToString(position, new System.Globalization.CultureInfo("en-US"));
        }

        /// <summary>
        /// Converts the string Xposition to double.
        /// </summary>
        /// <param name="position">string position</param>
        /// <returns>double position</returns>
        public double ConvertStringToPosition(string position)
        {
            // Parses with the en-US culture that ConvertPositionToString writes with. Text that is
            // not a number throws FormatException to the caller, and a null string gives 0.
            return Convert.ToDouble(position, new System.Globalization.CultureInfo("en-US"));
        }
        #endregion

        #region Time Functions.

        /// <summary>
        /// Set Time Format as per Culture info AM/PM for English US : 24 hrs for Spain.
        /// </summary>
        public void SetTimeFormat()
        {
            // The time separator is removed before the "tt" test. A pattern without the AM/PM
            // designator, such as "HH:mm:ss", marks a 24-hour culture and gives "HH:mm".
            if (!System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Replace(System.Globalization.DateTimeFormatInfo.CurrentInfo.TimeSeparator, "").Contains("tt")) //24 Hrs format
            {
                // Stored in the instance field, so every caller that formats times through
                // Instance picks up the change.
                timeformat = "HH:mm";
            }
            else //12 Hrs format
            {
                // A pattern containing "tt", such as "h:mm:ss tt", gives the 12-hour format with
                // the designator after the time.
                timeformat = "h:mm tt";
                // Substring(0, 2) cannot throw here: reaching this branch means the pattern
                // contains "tt" and so has at least two characters. A pattern that starts with the
                // designator, such as "tt h:mm:ss", moves it in front of the time.
                if (System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Substring(0, 2) == "tt")
                {
                    timeformat = "tt h:mm";
                }
            }
        }

        /// <summary>
        /// Load XML file content into an XMLDocument object
        /// </summary>
        /// <param name="XMLFileName">Filename of the XMLDocument object with full path</param>
        /// <returns>XMLDocument object</returns>
        public XmlDocument LoadXMLFile(string XMLFileName)
        {
            // fs is reused by the retry, and the finally below closes whichever stream it last
            // held.
            FileStream fs = null;
            // Used only when default content is written back to disk; it has its own finally
            // further down.
            FileStream fs2 = null;
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // Stays empty when the file is missing or has zero length. That is what sends control
            // into the default-content branch below.
            string doctemp = string.Empty;
            // Set only for failures that must reach the caller. Missing files and folders leave it
            // null, so the file gets created instead.
            Exception readError = null;

            try
            {
                // Open and read the file
                fs = new FileStream(XMLFileName, FileMode.Open, FileAccess.Read);
                StreamReader srreader = new StreamReader(fs);
                // The whole file is read as text first, so the stream can be closed before the XML
                // is parsed.
                doctemp = srreader.ReadToEnd();
                srreader.Close();
                srreader.Dispose();
            }
            catch (Exception ex1)
            {
                // FileNotFoundException and DirectoryNotFoundException derive from IOException. A
                // missing file therefore also takes this retry path and costs a one-second sleep
                // before defaults are written.
                if (ex1 is IOException)
                {
                    // Try again after a small sleep
                    LorvoVan.Common.ExceptionLogger.AppendToLog("Exception occcurs while loading file " + XMLFileName);
                    // Only the stack trace is logged for the first failure. The exception itself
                    // is kept only if the retry fails too.
                    LorvoVan.Common.ExceptionLogger.AppendToLog(ex1.StackTrace);
                    // A file still held open elsewhere can be released during this one-second
                    // pause, before the single retry.
                    System.Threading.Thread.Sleep(1000);

                    try
                    {
                        // Open and read the file
                        LorvoVan.Common.ExceptionLogger.AppendToLog("Try to open it again");
                        // The retry repeats the first read exactly. There is no further attempt
                        // after this one.
                        fs = new FileStream(XMLFileName, FileMode.Open, FileAccess.Read);
                        StreamReader srreader = new StreamReader(fs);
                        doctemp = srreader.ReadToEnd();
                        srreader.Close();
                        srreader.Dispose();
                    }
                    catch (Exception ex2)
                    {
                        LorvoVan.Common.ExceptionLogger.AppendToLog("Failure in opening the file");
                        // After the retry, only a missing file or folder is ignored. Any other
                        // error, such as a sharing violation that persists, is kept and rethrown
                        // below.
                        if (!(ex2 is FileNotFoundException) && !(ex2 is DirectoryNotFoundException))
                        {
                            readError = ex2;
                        }
                    }
                }
                else
                {
                    // Errors that are not IOException, such as UnauthorizedAccessException, are
                    // not retried.
                    readError = ex1;
                }
            }
            finally
            {
                // Closes the stream even when reading threw, so the file is released before the
                // method throws or goes on to overwrite it.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }

            // Thrown after the finally has closed the stream; the original error is kept as the
            // inner exception.
            if (readError != null)
            {
                // The file name is in the message, so the log shows which store failed to load.
                throw new IOException("Unable to read file " + XMLFileName, readError);
            }

            // An empty string here means the file was missing or had zero length, since other
            // failures have already thrown. Both cases get default content.
            if (string.IsNullOrEmpty(doctemp))
            {
                // Paths containing "Theme", which includes everything under strThemeDataPath, skip
                // the defaults. Nothing is written, and the method returns an XmlDocument with no
                // root element.
                if (!XMLFileName.Contains("Theme"))
                {
                    StringBuilder sbDefaultData = new StringBuilder();
                    // doctemp is always empty in this branch, so the Contains tests here and in
                    // the else-if always pass; the file name alone picks the default.
                    if (XMLFileName.Contains("Calendars.xml") && !doctemp.Contains("<Calendar"))
                    {
                        // The declaration says UTF-8, which is what the StreamWriter below writes
                        // by default.
                        sbDefaultData.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?><DataRoot>");
                        // The minimum date of the current culture's calendar, written in en-US
                        // format. The readers of these elements parse with en-US too, so the text
                        // reads back to the same value.
                        string strMinDate = System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime.ToString(new System.Globalization.CultureInfo("en-US"));
                        // Two Calendar elements, one with Provider Google and one with Provider
                        // Windows. GetCalendarLastUpdatedDate and UpdateCalendarLastUpdatedDate
                        // find them by that Provider attribute.
                        sbDefaultData.Append(@"<Calendar Id=""1"" Provider=""Google""><Name>IXVEVO BelreRio</Name><URI>www.belrerio.example</URI><LastAppUpdated>" + strMinDate + "</LastAppUpdated><LastCalUpdated>" + strMinDate + "</LastCalUpdated></Calendar>");
                        sbDefaultData.Append(@"<Calendar Id=""2"" Provider=""Windows""><Name>IXVEVO BelreRio</Name><URI>www.belrerio.example</URI><LastAppUpdated>" + strMinDate + "</LastAppUpdated><LastCalUpdated>" + strMinDate + "</LastCalUpdated></Calendar>");
                        sbDefaultData.Append("</DataRoot>");
                    }
                    else if (!doctemp.Contains("</DataRoot>"))
                    {
                        // A file whose path contains "TimeZone" gets the full mapping table from
                        // GetTimeZoneData instead of an empty root.
                        if (XMLFileName.Contains("TimeZone"))
                        {
                            // Replaces the builder instead of appending, so the table is the
                            // file's whole content.
                            sbDefaultData = GetTimeZoneData();
                        }
                        else
                        {
                            // Every other XML store starts as an empty DataRoot element, the root
                            // that the XPath queries in this class expect.
                            sbDefaultData.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?><DataRoot></DataRoot>");
                        }
                    }

                    // Every path through the branches above fills the builder, so this test passes
                    // whenever the file is not under the themes folder.
                    if (!string.IsNullOrEmpty(sbDefaultData.ToString()))
                    {
                        try
                        {
                            // Parsed before writing, so even if creating the file fails, the
                            // caller still gets the default document in memory.
                            doc.LoadXml(sbDefaultData.ToString());
                            // FileMode.Create overwrites a zero-length file. A missing folder
                            // makes this throw; the error is logged and nothing is left on disk.
                            fs2 = new FileStream(XMLFileName, FileMode.Create);
                            StreamWriter fileWriter = new StreamWriter(fs2);
                            // Write(object) writes the StringBuilder's text. StreamWriter's
                            // default UTF-8 matches the declaration inside that text.
                            fileWriter.Write(sbDefaultData);
                            fileWriter.Close();
                            fileWriter.Dispose();
                        }
                        catch (Exception ex)
                        {
                            // A failed write is only logged, so the next call finds the file still
                            // missing and builds the defaults again.
                            LorvoVan.Common.ExceptionLogger.AppendToLog("Exception occcurs while creating file " + XMLFileName);
                            LorvoVan.Common.ExceptionLogger.AppendToLog(ex.StackTrace);
                        }
                        finally
                        {
                            // The writer's Close has normally closed fs2 already; this also covers
                            // the case where writing threw before that.
                            if (fs2 != null)
                            {
                                fs2.Close();
                                fs2.Dispose();
                            }
                        }
                    }
                    // Returns the default document, or an empty one if its text failed to parse.
                    return doc;
                }
            }
            else
            {
                // Malformed XML throws XmlException to the caller here, since nothing in this
                // method catches it.
                doc.LoadXml(doctemp);
            }

            // Returned for files that had content, and for empty theme files, which come back as
            // an XmlDocument without a root.
            return doc;
        }
        #endregion

        #region TimeZone.xml related.

        /// <summary>
        /// Gets the timezone data from app resource.
        /// </summary>
        /// <returns>String builder containing timezone data</returns>
        public static StringBuilder GetTimeZoneData()
        {
            // Each TZID maps a TimeZone attribute and an Offset attribute to the text of its value
            // child. LoadTimeZoneName matches on one of the three and returns the value text.
            // LoadTimeZone returns the system time zone named by the TimeZone attribute.
            StringBuilder sbDefaultData = new StringBuilder();
            // LoadTimeZone passes the TimeZone attribute to FindSystemTimeZoneById, so an entry
            // yields a TimeZoneInfo only when that attribute is an ID the system knows.
            sbDefaultData.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?><DataRoot Version=""2.5.0.0"">");
            // Some entries repeat, and SelectSingleNode returns the first match in document order.
            // An Offset lookup of "-110000" therefore lands on this entry and returns "US/Samoa".
            sbDefaultData.Append(@"<TZID TimeZone=""Samoa Standard Time"" Offset=""-110000""><value>US/Samoa</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT-11:00"" Offset=""-110000""><value>Midway Island/Samoa</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""West Samoa Time"" Offset=""-110000""><value>MIT/Apia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""West Samoa Time"" Offset=""-110000""><value>Pacific/Apia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Samoa Standard Time"" Offset=""-110000""><value>Pacific/Midway</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Niue Time"" Offset=""-110000""><value>Pacific/Niue</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Samoa Standard Time"" Offset=""-110000""><value>Pacific/Pago_Pago</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Samoa Standard Time"" Offset=""-110000""><value>Pacific/Samoa</value></TZID>");
            // Same value text as the first entry. A value lookup of "US/Samoa" stops at the first
            // one, so this entry is never returned.
            sbDefaultData.Append(@"<TZID TimeZone=""Samoa Standard Time"" Offset=""-110000""><value>US/Samoa</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Hawaii-Aleutian Daylight Time"" Offset=""-100000""><value>America/Adak</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Hawaii-Aleutian Daylight Time"" Offset=""-100000""><value>America/Atka</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Hawaiian Standard Time"" Offset=""-100000""><value>US/Hawaii</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT-10:00"" Offset=""-100000""><value>Hawaii</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Hawaii Standard Time"" Offset=""-100000""><value>HST/Hawaii</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Tokelau Time"" Offset=""-100000""><value>Pacific/Fakaofo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Hawaii Standard Time"" Offset=""-100000""><value>Pacific/Honolulu</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Hawaii Standard Time"" Offset=""-100000""><value>Pacific/Johnston</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Cook Is. Time"" Offset=""-100000""><value>Pacific/Rarotonga</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Tahiti Time"" Offset=""-100000""><value>Pacific/Tahiti</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Hawaii-Aleutian Daylight Time"" Offset=""-100000""><value>US/Aleutian</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Hawaii Standard Time"" Offset=""-100000""><value>US/Hawaii</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Marquesas Time"" Offset=""-093000""><value>Pacific/Marquesas</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Alaska Daylight Time"" Offset=""-090000""><value>America/Anchorage</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Alaska Daylight Time"" Offset=""-090000""><value>America/Juneau</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Alaska Daylight Time"" Offset=""-090000""><value>America/Nome</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Alaska Daylight Time"" Offset=""-090000""><value>America/Yakutat</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Alaskan Standard Time"" Offset=""-090000""><value>US/Alaska</value></TZID>");
            // Attributes in the "GMT-09:00" form are labels like any other. An @TimeZone lookup
            // must pass this exact text to reach the entry.
            sbDefaultData.Append(@"<TZID TimeZone=""GMT-09:00"" Offset=""-090000""><value>US/Alaska</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Gambier Time"" Offset=""-090000""><value>Pacific/Gambier</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Alaska Standard Time"" Offset=""-090000""><value>US/Alaska</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Alaska Daylight Time"" Offset=""-090000""><value>US/Alaska</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Daylight Time"" Offset=""-080000""><value>America/Dawson</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Daylight Time"" Offset=""-080000""><value>America/Ensenada</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Daylight Time"" Offset=""-080000""><value>America/Los_Angeles</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Daylight Time"" Offset=""-080000""><value>America/Tijuana</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Daylight Time"" Offset=""-080000""><value>America/Vancouver</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Daylight Time"" Offset=""-080000""><value>America/Whitehorse</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Daylight Time"" Offset=""-080000""><value>Canada/Pacific</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Standard Time"" Offset=""-080000""><value>America/Vancouver</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Standard Time (Mexico)"" Offset=""-080000""><value>America/Tijuana</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Daylight Time"" Offset=""-080000""><value>Canada/Yukon</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT-08:00"" Offset=""-080000""><value>Tijuana/Baja California</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Daylight Time"" Offset=""-080000""><value>Mexico/BajaNorte</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pitcairn Standard Time"" Offset=""-080000""><value>Pacific/Pitcairn</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Daylight Time"" Offset=""-080000""><value>US/Pacific</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific Daylight Time"" Offset=""-080000""><value>US/Pacific-New</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>America/Boise</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>America/Cambridge_Bay</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>America/Chihuahua</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>America/Shiprock</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>America/Yellowknife</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>America/Denver</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>America/Edmonton</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>Canada/Mountain</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>America/Inuvik</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>America/Mazatlan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>Mexico/BajaSur</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>Navajo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Standard Time (Mexico)"" Offset=""-070000""><value>America/Mazatlan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Standard Time"" Offset=""-070000""><value>America/Edmonton</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""US Mountain Standard Time"" Offset=""-070000""><value>US/Arizona</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Standard Time"" Offset=""-070000""><value>America/Dawson_Creek</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Standard Time"" Offset=""-070000""><value>America/Phoenix</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Standard Time"" Offset=""-070000""><value>America/Hermosillo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Standard Time"" Offset=""-070000""><value>US/Arizona</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Standard Time"" Offset=""-070000""><value>MST/BajaSur</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Standard Time"" Offset=""-070000""><value>PNT</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mountain Daylight Time"" Offset=""-070000""><value>US/Mountain</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT-07:00"" Offset=""-070000""><value>US/Arizona</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central America Standard Time"" Offset=""-060000""><value>America/Chicago</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time"" Offset=""-060000""><value>America/Winnipeg</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time (Mexico)"" Offset=""-060000""><value>America/Mexico_City</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Canada Central Standard Time"" Offset=""-060000""><value>Canada/East-Saskatchewan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time"" Offset=""-060000""><value>America/Belize</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Cancun</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Chicago</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time"" Offset=""-060000""><value>America/Costa_Rica</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time"" Offset=""-060000""><value>America/El_Salvador</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time"" Offset=""-060000""><value>America/Guatemala</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Indiana/Knox</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Indiana/Petersburg</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Indiana/Vincennes</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Knox_IN</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time"" Offset=""-060000""><value>America/Managua</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Menominee</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Merida</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Monterrey</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/North_Dakota/Center</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/North_Dakota/New_Salem</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Rainy_River</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Rankin_Inlet</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time"" Offset=""-060000""><value>America/Regina</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time"" Offset=""-060000""><value>America/Swift_Current</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time"" Offset=""-060000""><value>America/Tegucigalpa</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>America/Winnipeg</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>Canada/Central</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time"" Offset=""-060000""><value>Canada/East-Saskatchewan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Easter Is. Summer Time"" Offset=""-060000""><value>Chile/EasterIsland</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>Mexico/General</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Easter Is. Summer Time"" Offset=""-060000""><value>Pacific/Easter</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Galapagos Time"" Offset=""-060000""><value>Pacific/Galapagos</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time"" Offset=""-060000""><value>US/Central</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>US/Central</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Daylight Time"" Offset=""-060000""><value>US/Indiana-Starke</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""SA Pacific Standard Time"" Offset=""-050000""><value>America/Bogota</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time"" Offset=""-050000""><value>America/New_York</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""US Eastern Standard Time"" Offset=""-050000""><value>America/Indiana/Indianapolis</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time"" Offset=""-050000""><value>America/Atikokan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time"" Offset=""-050000""><value>America/Cayman</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time"" Offset=""-050000""><value>America/Coral_Harbour</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Detroit</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Acre Time"" Offset=""-050000""><value>America/Eirunepe</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Fort_Wayne</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Grand_Turk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Ecuador Time"" Offset=""-050000""><value>America/Guayaquil</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Cuba Daylight Time"" Offset=""-050000""><value>America/Havana</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Indiana/Indianapolis</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Indiana/Marengo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Indiana/Vevay</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Indiana/Winamac</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Indianapolis</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Iqaluit</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time"" Offset=""-050000""><value>America/Jamaica</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Kentucky/Louisville</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Kentucky/Monticello</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Peru Time"" Offset=""-050000""><value>America/Lima</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Louisville</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Montreal</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Nassau</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/New_York</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Nipigon</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time"" Offset=""-050000""><value>America/Panama</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Pangnirtung</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time"" Offset=""-050000""><value>America/Port-au-Prince</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Acre Time"" Offset=""-050000""><value>America/Porto_Acre</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time"" Offset=""-050000""><value>America/Resolute</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Acre Time"" Offset=""-050000""><value>America/Rio_Branco</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Thunder_Bay</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>America/Toronto</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Acre Time"" Offset=""-050000""><value>Brazil/Acre</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>Canada/Eastern</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Cuba Daylight Time"" Offset=""-050000""><value>Cuba</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT-05:00"" Offset=""-050000""><value>East-Indiana</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>IET/Jamaica</value></TZID>");
            // The value text here is a bare abbreviation rather than an area/city pair; a Remote
            // lookup must pass exactly "EST" to match it.
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time"" Offset=""-050000""><value>EST</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time"" Offset=""-050000""><value>Jamaica</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>US/East-Indiana</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>US/Eastern</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Daylight Time"" Offset=""-050000""><value>US/Michigan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Venezuela Standard Time"" Offset=""-043000""><value>America/Caracas</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>Canada/Atlantic</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""SA Western Standard Time"" Offset=""-040000""><value>America/La_Paz</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Brazilian Standard Time"" Offset=""-040000""><value>America/Manaus</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pacific SA Standard Time"" Offset=""-040000""><value>America/Santiago</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Anguilla</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Antigua</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Aruba</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Paraguay Time"" Offset=""-040000""><value>America/Asuncion</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Barbados</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Blanc-Sablon</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Amazon Time"" Offset=""-040000""><value>America/Boa_Vista</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Amazon Time"" Offset=""-040000""><value>America/Campo_Grande</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Venezuela Time"" Offset=""-040000""><value>America/Caracas</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Amazon Time"" Offset=""-040000""><value>America/Cuiaba</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Curacao</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Dominica</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Daylight Time"" Offset=""-040000""><value>America/Glace_Bay</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Daylight Time"" Offset=""-040000""><value>America/Goose_Bay</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Grenada</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Guadeloupe</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Guyana Time"" Offset=""-040000""><value>America/Guyana</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Daylight Time"" Offset=""-040000""><value>America/Halifax</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Bolivia Time"" Offset=""-040000""><value>America/La_Paz</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Amazon Time"" Offset=""-040000""><value>America/Manaus</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Martinique</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Daylight Time"" Offset=""-040000""><value>America/Moncton</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Montserrat</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Port_of_Spain</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Amazon Time"" Offset=""-040000""><value>America/Porto_Velho</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Puerto_Rico</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Chile Summer Time"" Offset=""-040000""><value>America/Santiago</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Santo_Domingo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/St_Kitts</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/St_Lucia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/St_Thomas</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/St_Vincent</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Daylight Time"" Offset=""-040000""><value>America/Thule</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Tortola</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>America/Virgin</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Chile Summer Time"" Offset=""-040000""><value>Antarctica/Palmer</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Daylight Time"" Offset=""-040000""><value>Atlantic/Bermuda</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Falkland Is. Summer Time"" Offset=""-040000""><value>Atlantic/Stanley</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Amazon Time"" Offset=""-040000""><value>Brazil/West</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Daylight Time"" Offset=""-040000""><value>Canada/Atlantic</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Chile Summer Time"" Offset=""-040000""><value>Chile/Continental</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT-04:00"" Offset=""-040000""><value>Santiago</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Atlantic Standard Time"" Offset=""-040000""><value>PRT/Santiago</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Newfoundland Standard Time"" Offset=""-033000""><value>Canada/Newfoundland</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""E. South America Standard Time"" Offset=""-030000""><value>America/Sao_Paulo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""SA Eastern Standard Time"" Offset=""-030000""><value>America/Paramaribo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenland Standard Time"" Offset=""-030000""><value>America/Godthab</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Montevideo Standard Time"" Offset=""-030000""><value>America/Montevideo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentina Standard Time"" Offset=""-030000""><value>America/Argentina/Buenos_Aires</value></TZID>");
            // Offsets are compared as strings. "-033000" matches only an input that becomes
            // exactly that after padding, such as "-0330".
            sbDefaultData.Append(@"<TZID TimeZone=""Newfoundland Daylight Time"" Offset=""-033000""><value>America/St_Johns</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Newfoundland Daylight Time"" Offset=""-033000""><value>Canada/Newfoundland</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Brasilia Time"" Offset=""-030000""><value>America/Araguaina</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Argentina/Buenos_Aires</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Argentina/Catamarca</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Argentina/ComodRivadavia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Argentina/Cordoba</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Argentina/Jujuy</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Argentina/La_Rioja</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Argentina/Mendoza</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Argentina/Rio_Gallegos</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Argentina/San_Juan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Argentina/Tucuman</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Argentina/Ushuaia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Brasilia Time"" Offset=""-030000""><value>America/Bahia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Brasilia Time"" Offset=""-030000""><value>America/Belem</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Buenos_Aires</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Catamarca</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""French Guiana Time"" Offset=""-030000""><value>America/Cayenne</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Cordoba</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Brasilia Time"" Offset=""-030000""><value>America/Fortaleza</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western Greenland Summer Time"" Offset=""-030000""><value>America/Godthab</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Jujuy</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Brasilia Time"" Offset=""-030000""><value>America/Maceio</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Mendoza</value></TZID>");
            // Lookups by TimeZone compare the whole attribute, so a match must include the double
            // space in this name.
            sbDefaultData.Append(@"<TZID TimeZone=""Pierre  Miquelon Daylight Time"" Offset=""-030000""><value>America/Miquelon</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Uruguay Summer Time"" Offset=""-030000""><value>America/Montevideo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Suriname Time"" Offset=""-030000""><value>America/Paramaribo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Brasilia Time"" Offset=""-030000""><value>America/Recife</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Argentine Time"" Offset=""-030000""><value>America/Rosario</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Brasilia Time"" Offset=""-030000""><value>America/Sao_Paulo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Rothera Time"" Offset=""-030000""><value>Antarctica/Rothera</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Brasilia Time"" Offset=""-030000""><value>Brazil/East</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT-03:00"" Offset=""-030000""><value>Greenland</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mid-Atlantic Standard Time"" Offset=""-020000""><value>Atlantic/South_Georgia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Fernando de Noronha Time"" Offset=""-020000""><value>America/Noronha</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""South Georgia Standard Time"" Offset=""-020000""><value>Atlantic/South_Georgia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Fernando de Noronha Time"" Offset=""-020000""><value>Brazil/DeNoronha</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT-02:00"" Offset=""-020000""><value>Mid-Atlantic</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Azores Standard Time"" Offset=""-010000""><value>Atlantic/Azores</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Cape Verde Standard Time"" Offset=""-010000""><value>Atlantic/Cape_Verde</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Greenland Summer Time"" Offset=""-010000""><value>America/Scoresbysund</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Azores Summer Time"" Offset=""-010000""><value>Atlantic/Azores</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Cape Verde Time"" Offset=""-010000""><value>Atlantic/Cape_Verde</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT-01:00"" Offset=""-010000""><value>Azores</value></TZID>");
            // For an input of "0000" or "+0000", which pads to "000000", this is the first
            // matching entry in document order.
            sbDefaultData.Append(@"<TZID TimeZone=""Morocco Standard Time"" Offset=""000000""><value>Africa/Casablanca</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT Standard Time"" Offset=""000000""><value>Europe/Dublin</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Standard Time"" Offset=""000000""><value>Atlantic/Reykjavik</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Abidjan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Ghana Mean Time"" Offset=""000000""><value>Africa/Accra</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Bamako</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Banjul</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Bissau</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western European Time"" Offset=""000000""><value>Africa/Casablanca</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Conakry</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Dakar</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western European Time"" Offset=""000000""><value>Africa/El_Aaiun</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Freetown</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Lome</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Monrovia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Nouakchott</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Ouagadougou</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Sao_Tome</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Africa/Timbuktu</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>America/Danmarkshavn</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western European Summer Time"" Offset=""000000""><value>Atlantic/Canary</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western European Summer Time"" Offset=""000000""><value>Atlantic/Faeroe</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western European Summer Time"" Offset=""000000""><value>Atlantic/Faroe</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western European Summer Time"" Offset=""000000""><value>Atlantic/Madeira</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Atlantic/Reykjavik</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Atlantic/St_Helena</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Irish Summer Time"" Offset=""000000""><value>Eire</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+00:00"" Offset=""000000""><value>United States/Dakar</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Etc/Greenwich</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Coordinated Universal Time"" Offset=""000000""><value>Etc/Zulu</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""British Summer Time"" Offset=""000000""><value>Europe/Belfast</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Irish Summer Time"" Offset=""000000""><value>Europe/Dublin</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""British Summer Time"" Offset=""000000""><value>Europe/Guernsey</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""British Summer Time"" Offset=""000000""><value>Europe/Isle_of_Man</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""British Summer Time"" Offset=""000000""><value>Europe/Jersey</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western European Summer Time"" Offset=""000000""><value>Europe/Lisbon</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""British Summer Time"" Offset=""000000""><value>Europe/London</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""British Summer Time"" Offset=""000000""><value>GB</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""British Summer Time"" Offset=""000000""><value>GB-Eire</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+00:00"" Offset=""000000""><value>Greenwich</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Greenwich</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Greenwich Mean Time"" Offset=""000000""><value>Iceland</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western European Summer Time"" Offset=""000000""><value>Portugal</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Coordinated Universal Time"" Offset=""000000""><value>Zulu</value></TZID>");
            // For "+0100", padded to "010000", this is the first match, so an offset lookup
            // returns "Africa/Kinshasa".
            sbDefaultData.Append(@"<TZID TimeZone=""W. Central Africa Standard Time"" Offset=""010000""><value>Africa/Kinshasa</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Standard Time"" Offset=""010000""><value>Europe/Zagreb</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Romance Standard Time"" Offset=""010000""><value>Europe/Paris</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Europe Standard Time"" Offset=""010000""><value>Europe/Prague</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""W. Europe Standard Time"" Offset=""010000""><value>Europe/Rome</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Namibia Standard Time"" Offset=""010000""><value>Africa/Windhoek</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Time"" Offset=""010000""><value>Africa/Algiers</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Time"" Offset=""010000""><value>Africa/Bangui</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Time"" Offset=""010000""><value>Africa/Brazzaville</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Africa/Ceuta</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Time"" Offset=""010000""><value>Africa/Douala</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Time"" Offset=""010000""><value>Africa/Kinshasa</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Time"" Offset=""010000""><value>Africa/Lagos</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Time"" Offset=""010000""><value>Africa/Libreville</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Time"" Offset=""010000""><value>Africa/Luanda</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Time"" Offset=""010000""><value>Africa/Malabo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Time"" Offset=""010000""><value>Africa/Ndjamena</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Time"" Offset=""010000""><value>Africa/Niamey</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Time"" Offset=""010000""><value>Africa/Porto-Novo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Africa/Tunis</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western African Summer Time"" Offset=""010000""><value>Africa/Windhoek</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Arctic/Longyearbyen</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Atlantic/Jan_Mayen</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+01:00"" Offset=""010000""><value>United States/Douala</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Amsterdam</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Andorra</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Belgrade</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Berlin</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Bratislava</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Brussels</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Budapest</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Copenhagen</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Gibraltar</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Ljubljana</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Luxembourg</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Madrid</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Malta</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Monaco</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Oslo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Paris</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Podgorica</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Prague</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Rome</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/San_Marino</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Sarajevo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Skopje</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Stockholm</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Tirane</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Vaduz</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Vatican</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Vienna</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Warsaw</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Zagreb</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Europe/Zurich</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Middle Europe Summer Time"" Offset=""010000""><value>MET/Paris</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central European Summer Time"" Offset=""010000""><value>Poland</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""E. Europe Standard Time"" Offset=""020000""><value>Europe/Minsk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Jerusalem Standard Time"" Offset=""020000""><value>Asia/Jerusalem</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""FLE Standard Time"" Offset=""020000""><value>Europe/Tallinn</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""South Africa Standard Time"" Offset=""020000""><value>Africa/Harare</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Egypt Standard Time"" Offset=""020000""><value>Africa/Cairo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Middle East Standard Time"" Offset=""020000""><value>Asia/Beirut</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GTB Standard Time"" Offset=""020000""><value>Europe/Athens</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Jordan Standard Time"" Offset=""020000""><value>Asia/Amman</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central African Time"" Offset=""020000""><value>Africa/Blantyre</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central African Time"" Offset=""020000""><value>Africa/Bujumbura</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Time"" Offset=""020000""><value>Africa/Cairo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central African Time"" Offset=""020000""><value>Africa/Gaborone</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central African Time"" Offset=""020000""><value>Africa/Harare</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""South Africa Standard Time"" Offset=""020000""><value>Africa/Johannesburg</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central African Time"" Offset=""020000""><value>Africa/Kigali</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central African Time"" Offset=""020000""><value>Africa/Lubumbashi</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central African Time"" Offset=""020000""><value>Africa/Lusaka</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central African Time"" Offset=""020000""><value>Africa/Maputo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""South Africa Standard Time"" Offset=""020000""><value>Africa/Maseru</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""South Africa Standard Time"" Offset=""020000""><value>Africa/Mbabane</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Time"" Offset=""020000""><value>Africa/Tripoli</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Asia/Amman</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Jordan Standard Time"" Offset=""020000""><value>Asia/Amman</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Asia/Beirut</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Time"" Offset=""020000""><value>Asia/Damascus</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Time"" Offset=""020000""><value>Asia/Gaza</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Asia/Istanbul</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Israel Standard Time"" Offset=""020000""><value>Asia/Jerusalem</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Asia/Nicosia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Israel Standard Time"" Offset=""020000""><value>Asia/Tel_Aviv</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+02:00"" Offset=""020000""><value>Cairo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Athens</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Bucharest</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Chisinau</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Helsinki</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Istanbul</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Kaliningrad</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Kiev</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Mariehamn</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Minsk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Nicosia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Riga</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Simferopol</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Sofia</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Tallinn</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Tiraspol</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Uzhgorod</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Vilnius</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Europe/Zaporozhye</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Israel Standard Time"" Offset=""020000""><value>Israel</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Time"" Offset=""020000""><value>Libya</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern European Summer Time"" Offset=""020000""><value>Turkey</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Arabic Standard Time"" Offset=""030000""><value>Asia/Baghdad</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Arab Standard Time"" Offset=""030000""><value>Asia/Riyadh</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""E. Africa Standard Time"" Offset=""030000""><value>Africa/Nairobi</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Africa/Addis_Ababa</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Africa/Asmara</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Africa/Asmera</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Africa/Dar_es_Salaam</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Africa/Djibouti</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Africa/Kampala</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Africa/Khartoum</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Africa/Mogadishu</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Africa/Nairobi</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Syowa Time"" Offset=""030000""><value>Antarctica/Syowa</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Arabia Standard Time"" Offset=""030000""><value>Asia/Aden</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Arabia Standard Time"" Offset=""030000""><value>Asia/Baghdad</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Arabia Standard Time"" Offset=""030000""><value>Asia/Bahrain</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Arabia Standard Time"" Offset=""030000""><value>Asia/Kuwait</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Arabia Standard Time"" Offset=""030000""><value>Asia/Qatar</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Arabia Standard Time"" Offset=""030000""><value>Asia/Riyadh</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+03:00"" Offset=""030000""><value>Nairobi</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Russian Standard Time"" Offset=""030000""><value>Europe/Moscow</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Moscow Daylight Time"" Offset=""030000""><value>Europe/Moscow</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Volgograd Summer Time"" Offset=""030000""><value>Europe/Volgograd</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Indian/Antananarivo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Indian/Comoro</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern African Time"" Offset=""030000""><value>Indian/Mayotte</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Iran Standard Time"" Offset=""033000""><value>Asia/Tehran</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Iran Standard Time"" Offset=""033000""><value>Iran</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Caucasus Standard Time"" Offset=""040000""><value>Asia/Yerevan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Georgian Standard Time"" Offset=""040000""><value>Asia/Tbilisi</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Azerbaijan Summer Time"" Offset=""040000""><value>Asia/Baku</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Azerbaijan Standard Time"" Offset=""040000""><value>Asia/Baku</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Arabian Standard Time"" Offset=""040000""><value>Asia/Muscat</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Gulf Standard Time"" Offset=""040000""><value>Asia/Muscat</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Gulf Standard Time"" Offset=""040000""><value>Asia/Dubai</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Gulf Standard Time"" Offset=""040000""><value>Asia/Muscat</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Georgia Time"" Offset=""040000""><value>Asia/Tbilisi</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Armenia Summer Time"" Offset=""040000""><value>Asia/Yerevan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+04:00"" Offset=""040000""><value>Baku</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Samara Summer Time"" Offset=""040000""><value>Europe/Samara</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Seychelles Time"" Offset=""040000""><value>Indian/Mahe</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mauritius Time"" Offset=""040000""><value>Indian/Mauritius</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Reunion Time"" Offset=""040000""><value>Indian/Reunion</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Afghanistan Standard Time"" Offset=""043000""><value>Asia/Kabul</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""West Asia Standard Time"" Offset=""050000""><value>Asia/Tashkent</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Ekaterinburg Standard Time"" Offset=""050000""><value>Asia/Yekaterinburg</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Aqtau Time"" Offset=""050000""><value>Asia/Aqtau</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Aqtobe Time"" Offset=""050000""><value>Asia/Aqtobe</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Turkmenistan Time"" Offset=""050000""><value>Asia/Ashgabat</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Turkmenistan Time"" Offset=""050000""><value>Asia/Ashkhabad</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Tajikistan Time"" Offset=""050000""><value>Asia/Dushanbe</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Pakistan Standard Time"" Offset=""050000""><value>Asia/Karachi</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Oral Time"" Offset=""050000""><value>Asia/Oral</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Uzbekistan Time"" Offset=""050000""><value>Asia/Samarkand</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Uzbekistan Time"" Offset=""050000""><value>Asia/Tashkent</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Yekaterinburg Summer Time"" Offset=""050000""><value>Asia/Yekaterinburg</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+05:00"" Offset=""050000""><value>Tashkent</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""French Southern  Antarctic Lands Time"" Offset=""050000""><value>Indian/Kerguelen</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Maldives Time"" Offset=""050000""><value>Indian/Maldives</value></TZID>");
            // An input of "+0530" loses its plus sign and gains "00", becoming "053000". That
            // first matches this entry and returns "Asia/Calcutta".
            sbDefaultData.Append(@"<TZID TimeZone=""India Standard Time"" Offset=""053000""><value>Asia/Calcutta</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""India Standard Time"" Offset=""053000""><value>Asia/Colombo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Nepal Standard Time"" Offset=""054500""><value>Asia/Katmandu</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""N. Central Asia Standard Time"" Offset=""060000""><value>Asia/Novosibirsk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Asia Standard Time"" Offset=""060000""><value>Asia/Dhaka</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Mawson Time"" Offset=""060000""><value>Antarctica/Mawson</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Vostok Time"" Offset=""060000""><value>Antarctica/Vostok</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Alma-Ata Time"" Offset=""060000""><value>Asia/Almaty</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Kirgizstan Time"" Offset=""060000""><value>Asia/Bishkek</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Bangladesh Time"" Offset=""060000""><value>Asia/Dacca</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Bangladesh Time"" Offset=""060000""><value>Asia/Dhaka</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Novosibirsk Summer Time"" Offset=""060000""><value>Asia/Novosibirsk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Omsk Summer Time"" Offset=""060000""><value>Asia/Omsk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Qyzylorda Time"" Offset=""060000""><value>Asia/Qyzylorda</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Bhutan Time"" Offset=""060000""><value>Asia/Thimbu</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Bhutan Time"" Offset=""060000""><value>Asia/Thimphu</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+06:00"" Offset=""060000""><value>Astana/Dhaka</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Indian Ocean Territory Time"" Offset=""060000""><value>Indian/Chagos</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Myanmar Time"" Offset=""063000""><value>Asia/Rangoon</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Cocos Islands Time"" Offset=""063000""><value>Indian/Cocos</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""North Asia Standard Time"" Offset=""070000""><value>Asia/Krasnoyarsk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Davis Time"" Offset=""070000""><value>Antarctica/Davis</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Indochina Time"" Offset=""070000""><value>Asia/Bangkok</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""SE Asia Standard Time"" Offset=""070000""><value>Asia/Bangkok</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Hovd Time"" Offset=""070000""><value>Asia/Hovd</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""West Indonesia Time"" Offset=""070000""><value>Asia/Jakarta</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Krasnoyarsk Summer Time"" Offset=""070000""><value>Asia/Krasnoyarsk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Indochina Time"" Offset=""070000""><value>Asia/Phnom_Penh</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""West Indonesia Time"" Offset=""070000""><value>Asia/Pontianak</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Indochina Time"" Offset=""070000""><value>Asia/Saigon</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Indochina Time"" Offset=""070000""><value>Asia/Vientiane</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+07:00"" Offset=""070000""><value>Kransoyarsk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Christmas Island Time"" Offset=""070000""><value>Indian/Christmas</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""North Asia East Standard Time"" Offset=""080000""><value>Asia/Irkutsk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Malay Peninsula Standard Time"" Offset=""080000""><value>Asia/Kuala_Lumpur</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western Standard Time (Australia)"" Offset=""080000""><value>Antarctica/Casey</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Brunei Time"" Offset=""080000""><value>Asia/Brunei</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""China Standard Time"" Offset=""080000""><value>Asia/Chongqing</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""China Standard Time"" Offset=""080000""><value>Asia/Chungking</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""China Standard Time"" Offset=""080000""><value>Asia/Harbin</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Hong Kong Time"" Offset=""080000""><value>Asia/Hong_Kong</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Irkutsk Summer Time"" Offset=""080000""><value>Asia/Irkutsk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""China Standard Time"" Offset=""080000""><value>Asia/Kashgar</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Malaysia Time"" Offset=""080000""><value>Asia/Kuala_Lumpur</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Malaysia Time"" Offset=""080000""><value>Asia/Kuching</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""China Standard Time"" Offset=""080000""><value>Asia/Macao</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""China Standard Time"" Offset=""080000""><value>Asia/Macau</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Indonesia Time"" Offset=""080000""><value>Asia/Makassar</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Philippines Time"" Offset=""080000""><value>Asia/Manila</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""China Standard Time"" Offset=""080000""><value>Asia/Shanghai</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Singapore Time"" Offset=""080000""><value>Asia/Singapore</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Taipei Standard Time"" Offset=""080000""><value>Asia/Taipei</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""China Standard Time"" Offset=""080000""><value>Asia/Taipei</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Indonesia Time"" Offset=""080000""><value>Asia/Ujung_Pandang</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Ulaanbaatar Time"" Offset=""080000""><value>Asia/Ulaanbaatar</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Ulaanbaatar Time"" Offset=""080000""><value>Asia/Ulan_Bator</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""China Standard Time"" Offset=""080000""><value>Asia/Urumqi</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""W. Australia Standard Time"" Offset=""080000""><value>Australia/Perth</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western Standard Time (Australia)"" Offset=""080000""><value>Australia/Perth</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Western Standard Time (Australia)"" Offset=""080000""><value>Australia/West</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+08:00"" Offset=""080000""><value>Perth</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Hong Kong Time"" Offset=""080000""><value>Hongkong</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Singapore Time"" Offset=""080000""><value>Singapore</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Western Standard Time (Australia)"" Offset=""084500""><value>Australia/Eucla</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Tokyo Standard Time"" Offset=""090000""><value>Asia/Tokyo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Korea Standard Time"" Offset=""090000""><value>Asia/Seoul</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Yakutsk Standard Time"" Offset=""090000""><value>Asia/Yakutsk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Choibalsan Time"" Offset=""090000""><value>Asia/Choibalsan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Timor-Leste Time"" Offset=""090000""><value>Asia/Dili</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""East Indonesia Time"" Offset=""090000""><value>Asia/Jayapura</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Korea Standard Time"" Offset=""090000""><value>Asia/Pyongyang</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Japan Standard Time"" Offset=""090000""><value>Asia/Tokyo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Yakutsk Summer Time"" Offset=""090000""><value>Asia/Yakutsk</value></TZID>");
            // Value comparison is exact, so this entry is found only by "Seoul " with its trailing
            // space, and that trailing space is part of the text returned.
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+09:00"" Offset=""090000""><value>Seoul </value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Japan Standard Time"" Offset=""090000""><value>Japan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Palau Time"" Offset=""090000""><value>Pacific/Palau</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""AUS Central Standard Time"" Offset=""093000""><value>Australia/Darwin</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time (South Australia)"" Offset=""093000""><value>Australia/Adelaide</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time (South Australia/New South Wales)"" Offset=""093000""><value>Australia/Broken_Hill</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time (Northern Territory)"" Offset=""093000""><value>Australia/Darwin</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time (Northern Territory)"" Offset=""093000""><value>Australia/North</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time (South Australia)"" Offset=""093000""><value>Australia/South</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Central Standard Time (South Australia/New South Wales)"" Offset=""093000""><value>Australia/Yancowinna</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Vladivostok Standard Time"" Offset=""100000""><value>Asia/Vladivostok</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Tasmania Standard Time"" Offset=""100000""><value>Australia/Hobart</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""West Pacific Standard Time"" Offset=""100000""><value>Pacific/Guam</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""AUS Eastern Standard Time"" Offset=""100000""><value>Australia/Melbourne</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time (New South Wales)"" Offset=""100000""><value>AET</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Dumont-d'Urville Time"" Offset=""100000""><value>Antarctica/DumontDUrville</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Sakhalin Summer Time"" Offset=""100000""><value>Asia/Sakhalin</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Vladivostok Summer Time"" Offset=""100000""><value>Asia/Vladivostok</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time (New South Wales)"" Offset=""100000""><value>Australia/ACT</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""E. Australia Standard Time"" Offset=""100000""><value>Australia/Brisbane</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time (Queensland)"" Offset=""100000""><value>Australia/Brisbane</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time (New South Wales)"" Offset=""100000""><value>Australia/Canberra</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Summer Time (New South Wales)"" Offset=""100000""><value>Australia/Currie</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Summer Time (Tasmania)"" Offset=""100000""><value>Australia/Hobart</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time (Queensland)"" Offset=""100000""><value>Australia/Lindeman</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time (Victoria)"" Offset=""100000""><value>Australia/Melbourne</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time (New South Wales)"" Offset=""100000""><value>Australia/NSW</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time (Queensland)"" Offset=""100000""><value>Australia/Queensland</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time (New South Wales)"" Offset=""100000""><value>Australia/Sydney</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Summer Time (Tasmania)"" Offset=""100000""><value>Australia/Tasmania</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Eastern Standard Time (Victoria)"" Offset=""100000""><value>Australia/Victoria</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+10:00"" Offset=""100000""><value>Hobart</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Chamorro Standard Time"" Offset=""100000""><value>Pacific/Guam</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Papua New Guinea Time"" Offset=""100000""><value>Pacific/Port_Moresby</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Chamorro Standard Time"" Offset=""100000""><value>Pacific/Saipan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Truk Time"" Offset=""100000""><value>Pacific/Truk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Truk Time"" Offset=""100000""><value>Pacific/Yap</value></TZID>");
            // A TimeZone lookup returns the first of these two entries, "Australia/LHI".
            sbDefaultData.Append(@"<TZID TimeZone=""Lord Howe Standard Time"" Offset=""103000""><value>Australia/LHI</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Lord Howe Standard Time"" Offset=""103000""><value>Australia/Lord_Howe</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Magadan Summer Time"" Offset=""110000""><value>Asia/Magadan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+11:00"" Offset=""110000""><value>Asia/Magadan</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Vanuatu Time"" Offset=""110000""><value>Pacific/Efate</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Solomon Is. Time"" Offset=""110000""><value>Pacific/Guadalcanal</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Kosrae Time"" Offset=""110000""><value>Pacific/Kosrae</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""New Caledonia Time"" Offset=""110000""><value>Pacific/Noumea</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Ponape Time"" Offset=""110000""><value>Pacific/Ponape</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Norfolk Time"" Offset=""113000""><value>Pacific/Norfolk</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""New Zealand Daylight Time"" Offset=""120000""><value>Antarctica/McMurdo</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""New Zealand Daylight Time"" Offset=""120000""><value>Antarctica/South_Pole</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Anadyr Summer Time"" Offset=""120000""><value>Asia/Anadyr</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Petropavlovsk-Kamchatski Summer Time"" Offset=""120000""><value>Asia/Kamchatka</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+12:00"" Offset=""120000""><value>Asia/Kamchatka</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Marshall Islands Time"" Offset=""120000""><value>Kwajalein</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""New Zealand Standard Time"" Offset=""120000""><value>Pacific/Auckland</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""New Zealand Daylight Time"" Offset=""120000""><value>Pacific/Auckland</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Fiji Standard Time"" Offset=""120000""><value>Pacific/Fiji</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Fiji Time"" Offset=""120000""><value>Pacific/Fiji</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Tuvalu Time"" Offset=""120000""><value>Pacific/Funafuti</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Marshall Islands Time"" Offset=""120000""><value>Pacific/Kwajalein</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Marshall Islands Time"" Offset=""120000""><value>Pacific/Majuro</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Nauru Time"" Offset=""120000""><value>Pacific/Nauru</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Gilbert Is. Time"" Offset=""120000""><value>Pacific/Tarawa</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Wake Time"" Offset=""120000""><value>Pacific/Wake</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Wallis  Futuna Time"" Offset=""120000""><value>Pacific/Wallis</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Chatham Daylight Time"" Offset=""124500""><value>NZ-CHAT</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Chatham Daylight Time"" Offset=""124500""><value>Pacific/Chatham</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+13:00"" Offset=""130000""><value>Pacific/Enderbury</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Phoenix Is. Time"" Offset=""130000""><value>Pacific/Enderbury</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Tonga Time"" Offset=""130000""><value>Pacific/Tongatapu</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""GMT+14:00"" Offset=""140000""><value>Pacific/Kiritimati</value></TZID>");
            sbDefaultData.Append(@"<TZID TimeZone=""Line Is. Time"" Offset=""140000""><value>Pacific/Kiritimati</value></TZID>");
            // Closing tag. LoadXMLFile writes the text from this method out unchanged when the
            // time zone file is missing or empty.
            sbDefaultData.Append(@"</DataRoot>");
            // A new builder is returned on every call, so callers can hold or change it without
            // affecting later calls.
            return sbDefaultData;
        }
        #endregion

        #region Get Calendar Last Updated Date

        /// <summary>
        /// Gets the last updated Event created using that particular calendar.
        /// </summary>
        /// <param name="CalendarName">The calendar name(Google / Windows)</param>
        /// <returns>Returns DateTime containing the last updated calendar event date. Example LastCalUpdated.</returns>
        public DateTime GetCalendarLastUpdatedDate(string CalendarName)
        {
            // Goes through LoadXMLFile, so a missing Calendars.xml is created here with Google and
            // Windows entries before the search.
            System.Xml.XmlDocument dom = LoadXMLFile(CalendarsFile);
            System.Xml.XmlElement root = dom.DocumentElement;

            // Fallback text for a provider that is not listed: the calendar's minimum date in
            // _strDateFormat. In that case this is the text the parse below receives.
            string strLastCalUpdated = ConvertDateToString(System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime);
            foreach (System.Xml.XmlNode node in root)
            {
                // Every child of the root must be an element. A comment or other node gives null
                // here, and the attribute read throws.
                System.Xml.XmlElement e = node as System.Xml.XmlElement;
                // Provider is compared case-insensitively, so "google" matches Provider="Google";
                // the first match wins.
                if (e.GetAttribute("Provider").ToLower() == CalendarName.ToLower())
                {
                    // The matched element must contain LastCalUpdated. Its text is taken raw, in
                    // whatever format the last writer used.
                    strLastCalUpdated = e.GetElementsByTagName("LastCalUpdated").Item(0).InnerXml;
                    break;
                }
            }

            // Parsed with en-US. That reads both the en-US text LoadXMLFile writes as a default
            // and the "yyyy-MM-dd HH:mm" text UpdateCalendarLastUpdatedDate writes. This method
            // has no catch, so parse errors reach the caller.
            DateTime CalendarLastUpdatedDate = Convert.ToDateTime(strLastCalUpdated, new System.Globalization.CultureInfo("en-US"));
            // Convert.ToDateTime of a DateTime returns the same value; the en-US parse above is
            // the actual conversion.
            return Convert.ToDateTime(CalendarLastUpdatedDate);
        }

        /// <summary>
        /// Gets the last updated date of the application created when importing events from GCal.
        /// </summary>
        /// <param name="CalendarName">The calendar name(Google / Windows)</param>
        /// <returns>Returns DateTime containing the last updated date of application. Example LastAppUpdated</returns>
        public DateTime GetApplicationLastUpdatedDate(string CalendarName)
        {
            System.Xml.XmlDocument dom;
            System.Xml.XmlElement root;
            string strLastAppUpdated;

            try
            {
                // Loads through LoadXMLFile, so this read can also create Calendars.xml with its
                // defaults.
                dom = LoadXMLFile(CalendarsFile);
                root = dom.DocumentElement;
                // The same fallback as in GetCalendarLastUpdatedDate, used when no element has the
                // requested provider.
                strLastAppUpdated = ConvertDateToString(System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime);
                foreach (System.Xml.XmlNode node in root)
                {
                    System.Xml.XmlElement e = node as System.Xml.XmlElement;
                    if (e.GetAttribute("Provider").ToLower() == CalendarName.ToLower())
                    {
                        // Reads LastAppUpdated instead of LastCalUpdated; otherwise the lookup is
                        // the same as in GetCalendarLastUpdatedDate.
                        strLastAppUpdated = e.GetElementsByTagName("LastAppUpdated").Item(0).InnerXml;
                        break;
                    }
                }

                // Parsed with en-US, like the calendar date, so both timestamps read back from the
                // same stored formats.
                DateTime ApplicationLastUpdatedDate = Convert.ToDateTime(strLastAppUpdated, new System.Globalization.CultureInfo("en-US"));
                return Convert.ToDateTime(ApplicationLastUpdatedDate);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                // The new exception carries a fixed tag naming this method plus the caught
                // exception's own InnerException, which can be null. The caught exception itself
                // appears only in the log.
                throw new Exception("@ GetApplicationLastUpdatedDate()", ex.InnerException);
            }
        }

        /// <summary>
        /// Sets the LastCalUpdated date of the given calendar provider in Calendars.xml.
        /// </summary>
        /// <param name="dateLastUpdatedDate">Last updated date to store.</param>
        /// <param name="strProvider">The calendar provider(Google / Windows)</param>
        /// <returns>Returns True if the provider was found and the file was saved; returns False otherwise.</returns>
        public bool UpdateCalendarLastUpdatedDate(DateTime dateLastUpdatedDate, string strProvider)
        {
            try
            {
                bool isUpdated = false;
                // Loads through LoadXMLFile, so the file is created with defaults if it was
                // missing, and the edited document is saved back over it.
                System.Xml.XmlDocument dom = LoadXMLFile(CalendarsFile);
                System.Xml.XmlElement root = dom.DocumentElement;
                // In a custom format string ':' stands for the culture's time separator, so a
                // culture that uses '.' would write "HH.mm". The Replace turns it back to ':',
                // giving "yyyy-MM-dd HH:mm", the form that the en-US parse in
                // GetCalendarLastUpdatedDate reads. Seconds are not stored.
                string strLastCalUpdated = dateLastUpdatedDate.ToString("yyyy-MM-dd HH:mm").Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator.ToString(), ":");
                foreach (System.Xml.XmlNode node in root)
                {
                    System.Xml.XmlElement calendarElement = node as System.Xml.XmlElement;
                    // CompareTo on both lower-cased strings is a case-insensitive equality test,
                    // so "windows" matches Provider="Windows".
                    if (calendarElement.GetAttribute("Provider").ToLower().CompareTo(strProvider.ToLower()) == 0)
                    {
                        // The wrapper serves only the tag check; the edits below are made on
                        // calendarElement itself.
                        XmlElementEx calendarElementEx = new XmlElementEx(calendarElement);
                        if (CheckTagExists("LastCalUpdated", calendarElementEx))
                        {
                            // Overwrites the text of the first LastCalUpdated element only.
                            calendarElement.GetElementsByTagName("LastCalUpdated").Item(0).InnerXml = strLastCalUpdated;
                        }
                        else
                        {
                            // A Calendar element without the tag gets one appended, so the next
                            // read by GetCalendarLastUpdatedDate finds it.
                            System.Xml.XmlNode lastCalUpdatedNode = dom.CreateElement("LastCalUpdated");
                            lastCalUpdatedNode.InnerXml = strLastCalUpdated;
                            calendarElement.AppendChild(lastCalUpdatedNode);
                        }

                        // The file is saved only when a provider matched. For an unknown provider
                        // it is left as it was and false is returned.
                        dom.Save(CalendarsFile);
                        isUpdated = true;
                        break;
                    }
                }

                // True only when a provider matched and the save finished without throwing.
                return isUpdated;
            }
            catch (Exception ex)
            {
                // Any failure, including a save error, is logged and reported as false, not
                // thrown.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }
        #endregion

        #region Sorting XPath.

        /// <summary>
        /// This function gets the sorted List in the form of XPathNodeRecord for the given FileName and the given sortExpression. 
        /// </summary>
        /// <param name="FileName">Name of the XML file in which the data is present.</param>
        /// <param name="SortExpression">Sorting string(1,2,3,10)</param>
        /// <returns>returns sorted data as XPathNodeRecord.</returns>
        public XPathNodeIterator GetSortedList(string FileName, string SortExpression, XmlSortOrder SortOrder, XmlDataType DataType)
        {
            try
            {

                // Reads the file directly rather than through LoadXMLFile, so a missing file is
                // not created. The error ends in the catch, which returns null.
                XPathDocument myXPathDoc = new XPathDocument(FileName);
                XPathNavigator navigator = myXPathDoc.CreateNavigator();
                XPathExpression xpath = null;

                // FileName is compared as a full path string against the static paths, so it must
                // be exactly NotesFile, ListFile, EventsFile or EventTypeFile. Any other string
                // leaves xpath null, the calls below throw, and the method returns null.
                if (FileName == NotesFile)
                {
                    xpath = navigator.Compile("DataRoot/Note");
                }
                else if (FileName == ListFile)
                {
                    xpath = navigator.Compile("DataRoot/List");
                }
                else if (FileName == EventsFile)
                {
                    xpath = navigator.Compile("DataRoot/Event");
                }
                else if (FileName == EventTypeFile)
                {
                    xpath = navigator.Compile("DataRoot/EventType");
                }

                // An empty SortExpression keeps document order. Otherwise the expression is
                // evaluated against each selected node to get its sort key.
                if (SortExpression != string.Empty)
                {
                    // DataType decides how the keys compare. The keys 1, 2, 3 and 10 sort as 1,
                    // 10, 2, 3 with XmlDataType.Text and as 1, 2, 3, 10 with XmlDataType.Number.
                    xpath.AddSort(SortExpression, SortOrder, XmlCaseOrder.None, "", DataType);
                }

                // Select applies the sort added above and returns the nodes in that order.
                return navigator.Select(xpath);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                // Failure is signalled by null, not by an empty iterator, so callers must check
                // for it.
                return null;
            }
        }

        /// <summary>
        /// This function gets the sorted List in the form of XmlDocument for the given FileName and the given sortExpression. 
        /// </summary>
        /// <param name="FileName">Name of the XML file in which the data is present.</param>
        /// <param name="SortExpression">Sorting string(1,2,3,10)</param>
        /// <returns>returns sorted data as XmlDocument.</returns>
        public XmlDocument GetSortedXMLData(string FileName, string SortExpression, XmlSortOrder SortOrder, XmlDataType DataType, DateTime StartDate, DateTime EndDate)
        {
            // Returned even after an error; in that case it may have no root element at all.
            XmlDocument xdoc = new XmlDocument();
            try
            {
                // Like GetSortedList, this reads the file directly, so a missing file is not
                // created; the error is caught below.
                XPathDocument myXPathDoc = new XPathDocument(FileName);
                XPathNavigator navigator = myXPathDoc.CreateNavigator();
                XPathExpression xpath = null;

                // EventTypeFile has no branch here, unlike in GetSortedList. For it, and for any
                // other file, xpath stays null, and the method returns an XmlDocument with no root
                // element.
                if (FileName == NotesFile)
                {
                    xpath = navigator.Compile("DataRoot/Note");
                }
                else if (FileName == ListFile)
                {
                    xpath = navigator.Compile("DataRoot/List");
                }
                else if (FileName == EventsFile)
                {
                    // translate strips '-', ' ' and ':' from the stored dates, so "yyyy-MM-dd
                    // HH:mm" becomes a 12-digit number comparable with the bounds formatted as
                    // "yyyyMMddHHmm"; a time of "14:30" contributes "1430". Stored text must have
                    // exactly those fields, since seconds would make the number a hundred times
                    // larger. Both bounds are strict: an event is kept only if it starts after
                    // StartDate and ends before EndDate.
                    xpath = navigator.Compile("DataRoot/Event" +
                                                            "[(number(translate(translate(translate(EventDateFrom,'-',''),' ',''),':',''))  >'" +
                                                                Convert.ToInt64(StartDate.ToString("yyyyMMddHHmm")) + "'" +
                                                                " and number(translate(translate(translate(EventDateTo,'-',''),' ',''),':','')) <'" +
                                                                Convert.ToInt64(EndDate.ToString("yyyyMMddHHmm")) + "'" +
                                                            ")]");
                }

                // Same sorting rule as in GetSortedList. For events the sort applies only to the
                // nodes that passed the date filter.
                if (SortExpression != string.Empty)
                {
                    xpath.AddSort(SortExpression, SortOrder, XmlCaseOrder.None, "", DataType);
                }

                // The iterator yields the matches already in sorted order.
                XPathNodeIterator SortedIterator = navigator.Select(xpath);
                // A synthetic Document root collects the matches, so the result's root is
                // Document, not DataRoot.
                xdoc.InnerXml = "<Document></Document>";
                XmlElement rootElement = xdoc.DocumentElement;
                while (SortedIterator.MoveNext())
                {
                    if (SortedIterator != null && SortedIterator.Current != null)
                    {
                        // Each match is copied as OuterXml text, so the returned nodes belong to
                        // xdoc, and editing them does not change the file.
                        rootElement.InnerXml += SortedIterator.Current.OuterXml;
                    }
                }
            }
            catch (Exception ex)
            {
                // After an error, the partly built or empty document is still returned; the log is
                // the only sign of the failure.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            return xdoc;
        }
        #endregion

        #region Modify String.

        /// <summary>
        /// Check if inner value has special chars.
        /// </summary>
        /// <param name="str">Inner text.</param>
        /// <returns>Modified string.</returns>
        public static string ModifyString(string str)
        {
            // Null and empty strings are returned as they are.
            if (str != string.Empty && str != null)
            {
                //NOTE: don't change the order of calls to replace
                str = str.Replace("&", "&amp;");
                // The ampersand is escaped before these because each later replacement inserts an
                // '&'. If it were escaped last, "<" would become "&lt;" and then "&amp;lt;". Input
                // must therefore be raw text: an existing "&amp;" turns into "&amp;amp;".
                str = str.Replace("<", "&lt;");
                str = str.Replace(">", "&gt;");
                str = str.Replace("'", "&apos;");
                // Together the replacements cover the five characters XML reserves, so the result
                // can sit in element text or in an attribute quoted with either kind of quote.
                str = str.Replace("\"", "&quot;");
            }

            // The input is never null-checked beyond the test above, so null comes back as null.
            return str;
        }
        #endregion

        #region Event GUID.

        /// <summary>
        /// Generates a new Id for an event from the current date and time.
        /// </summary>
        /// <returns>string new Event Id.</returns>
        public string GetNewEventId()
        {
            // The 2 ms pause means that back-to-back calls read the clock at least 2 ms apart.
            System.Threading.Thread.Sleep(new TimeSpan(0, 0, 0, 0, 2));
            string rtrn;
            // Concatenates three parts: the 14 digits of "yyyyMMddHHmmss", the millisecond without
            // zero padding (1 to 3 digits), and the tick count. They come from three separate
            // reads of DateTime.Now, and the padding-free millisecond means ids can differ in
            // length.
            rtrn = DateTime.Now.ToString("yyyyMMddHHmmss") + DateTime.Now.Millisecond.ToString() + DateTime.Now.Ticks.ToString();
            // The three Replace calls strip any '-', time separator or space that could appear in
            // the text, leaving only the digits of the parts above.
            rtrn = rtrn.Replace("-", "");
            rtrn = rtrn.Replace(System.Globalization.DateTimeFormatInfo.CurrentInfo.TimeSeparator, "");
            rtrn = rtrn.Replace(" ", "");
            // The id is a digit string, not a Guid, and it is only as distinct as the clock
            // readings it is built from.
            return rtrn;
        }
        #endregion

        #region Check if Value is null.

        /// <summary>
        /// Validate the EventObject property passed.
        /// </summary>
        /// <param name="Property">Event property.</param>
        /// <returns>Returns True if EventObject property is not null and not equal to 'None' otherwise returns false.</returns>
        public bool ValidateEventObjectProperty(string Property)
        {
            // "None" is what strDefaultValue stores for a missing value. The test ignores case, so
            // "NONE" and "none" return false, as do null and the empty string.
            if (!string.IsNullOrEmpty(Property) && Property.ToLower() != "none")
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Check Tag Exists or has value.

        /// <summary>
        /// Check whether a given tag exists in a given XmlElementEx or not. 
        /// </summary>
        /// <param name="TagName">Tag value to be checked.</param>
        /// <param name="xeleNode">XmlElementEx value.</param>
        /// <returns>Returns True if specified tag exist in XmlElementEx; returns False otherwise.</returns>
        public bool CheckTagExists(string TagName, XmlElementEx xeleNode)
        {
            // Both branches make the same call; the result comes entirely from
            // XmlElementEx.CheckTagExists.
            if (xeleNode != null)
            {
                return xeleNode.CheckTagExists(TagName);
            }

            return xeleNode.CheckTagExists(TagName);
        }

        /// <summary>
        /// Check whether a given tag exists in a given XmlElementEx or not.
        /// </summary>
        /// <param name="TagName">Tag value to be checked.</param>
        /// <param name="xeleNode">XmlElementEx value.</param>
        /// <returns>Returns True if specified tag exist in XmlElementEx; returns False otherwise.</returns>
        public static bool CheckIFTagIsEmpty(string TagName, XmlElementEx xeleNode)
        {
            // Returns the same result as CheckTagExists, through the same call to
            // XmlElementEx.CheckTagExists: whether the tag is present, not whether it is empty.
            if (xeleNode != null)
            {
                return xeleNode.CheckTagExists(TagName);
            }

            return xeleNode.CheckTagExists(TagName);
        }
        #endregion

        #region Get XML Node.

        /// <summary>
        /// Gets the Id of the family group that has to share the events with this user
        /// </summary>
        /// <returns>FamilyGroupId</returns>
        public int GetFamilyID()
        {
            // The result when the users file has no "Everyone" user or when anything fails. It is
            // not the static familyID default.
            int nFamilyGroupId = 0;
            try
            {
                // Goes through LoadXMLFile, so a missing Users.xml is created empty and yields an
                // empty list.
                XmlNodeList userList = GetXMLNodeList(UsersFile, "/DataRoot/User");
                if (userList != null)
                {
                    int nCount = userList.Count;
                    // An empty list skips the loop and returns 0.
                    if (nCount > 0)
                    {
                        for (int i = 0; i < nCount; i++)
                        {
                            XmlElement nodeUser = (XmlElement)userList.Item(i);
                            // The match is exact and case-sensitive on the first UserName child. A
                            // User without one makes Item(0) null, and the resulting exception
                            // ends in the catch with a result of 0.
                            if (nodeUser.GetElementsByTagName("UserName").Item(0).InnerText == "Everyone")
                            {
                                // A non-numeric Id throws before the assignment, so the result
                                // stays 0; the first "Everyone" user ends the search.
                                nFamilyGroupId = Convert.ToInt32(nodeUser.GetAttribute("Id"));
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            // 0 doubles as "not found" and "failed"; the log tells the two apart.
            return nFamilyGroupId;
        }

        /// <summary>
        /// Gets the node list from given XML and its path
        /// </summary>
        /// <param name="strXMLFileName">XML filename</param>
        /// <param name="strNodePath">path of the node in the Xml</param>
        /// <returns>returns the XmlNodeList present in the given XML and its path</returns>
        public XmlNodeList GetXMLNodeList(string strXMLFileName, string strNodePath)
        {
            // Any read error from LoadXMLFile reaches the caller, because nothing in this method
            // catches it.
            XmlDocument objXMLDoc = LoadXMLFile(strXMLFileName);
            if (objXMLDoc != null)
            {
                XmlNodeList objXMLNodeList;
                XmlElement idxNodeElement = objXMLDoc.DocumentElement;
                // An absolute path such as "/DataRoot/User" is evaluated from the document root,
                // whichever node it is called on. A document without a root element, which
                // LoadXMLFile returns for empty theme files, leaves DocumentElement null and makes
                // this call throw.
                objXMLNodeList = idxNodeElement.SelectNodes(strNodePath);
                // No matching nodes gives an empty list, not null.
                return objXMLNodeList;
            }

            return null;
        }
        #endregion

        #region Process Check.

        /// <summary>
        /// Checks whether a process with the given name is running.
        /// </summary>
        /// <param name="processName">Name of the process.</param>
        /// <returns>Returns True if at least one such process is running; returns False otherwise.</returns>
        public static bool IsProcessRunning(string processName)
        {
            // GetProcessesByName takes the friendly process name, without the ".exe" extension,
            // for example "notepad".
            string strProcessName = processName.ToLower();
            bool isRunning = false;
            Process[] processes = Process.GetProcessesByName(strProcessName);
            // Any count of one or more returns true.
            if (processes.Length >= 1)
            {
                isRunning = true;
            }

            return isRunning;
        }
        #endregion

        #region Convert to DateTime/String.

        /// <summary>
        /// Converts the date from a string to DateTime format.
        /// </summary>
        /// <param name="Date">Date to be converted</param>
        /// <returns>Returns Converted DateTime value.</returns>
        public DateTime ConvertStringToDate(string Date)
        {
            // Returned when the insert below fails, for example for null or for a string shorter
            // than 8 characters. Parse failures inside ConvertToDateTimeFormat are caught there
            // and return default(DateTime) instead.
            DateTime dtConvertedValue = DateTime.Now;

            try
            {
                // Turns ConvertDateToString's "yyyyMMddHHmmss" into "yyyyMMddTHHmmss", the shape
                // that ConvertToDateTimeFormat splits on 'T'.
                Date = Date.Insert(8, "T");
                dtConvertedValue = ConvertToDateTimeFormat(Date);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            return dtConvertedValue;
        }

        /// <summary>
        /// Converts the date from a string to DateTime format.
        /// </summary>
        /// <param name="Date">Date to be converted</param>
        /// <returns>Returns Converted DateTime value.</returns>
        public static DateTime ConvertToDate(string Date)
        {
            // Parses with en-US whatever the current culture, so in a numeric date the month comes
            // before the day. Failures throw to the caller.
            return DateTime.Parse(Date, new System.Globalization.CultureInfo("en-US"));
        }

        /// <summary>
        /// Converts the DateTime to a string.
        /// </summary>
        /// <param name="Date">DateTime to be converted.</param>
        /// <returns>Returns converted string value.</returns>
        public string ConvertDateToString(DateTime Date)
        {
            // No separators are written, so 14:30:05 becomes the last six characters "143005".
            // ConvertStringToDate reverses the format.
            return Date.ToString(_strDateFormat);
        }

        /// <summary>
        /// Converts the given string to DateTime format which accepts Hour,Minute and second.
        /// </summary>
        /// <param name="Date">string date to be converted to date time format</param>
        /// <returns>DateTime</returns>
        public DateTime ConvertToDateTimeFormat(string Date)
        {
            DateTime dtFinalDate;
            // default(DateTime) is the result whenever any step below fails.
            dtFinalDate = default(DateTime);
            try
            {
                // Expects "yyyyMMdd", optionally followed by "T" and "HHmmss", as produced by
                // ConvertStringToDate and ConvertToWCalDateFormat.
                string[] strDate = Date.Split('T');
                string strMainDate = strDate[0];
                // Two inserts turn "yyyyMMdd" into "yyyy-MM-dd". The second index is 7 because the
                // first dash has already shifted the text by one.
                strMainDate = strMainDate.Insert(4, "-");
                strMainDate = strMainDate.Insert(7, "-");
                // A non-numeric year throws here and ends in the catch.
                int yyyy = Convert.ToInt32(strMainDate.Split('-')[0]);

                // Without a time part, the culture's minimum date text is used. It parses back to
                // midnight, so the result has a time of 00:00:00.
                string strTime = System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime.ToString();
                if (strDate.Length > 1)
                {
                    strTime = strDate[1];
                    // Same shift rule as for the date: "143005" becomes "14:30:05".
                    strTime = strTime.Insert(2, ":");
                    strTime = strTime.Insert(5, ":");
                }

                // Date and time are parsed separately, both with the current culture, and then
                // recombined, so only the date fields of one and the time fields of the other are
                // kept.
                DateTime date = Convert.ToDateTime(strMainDate);
                DateTime time = Convert.ToDateTime(strTime);
                // Milliseconds come from the parsed time and are 0 for the "HH:mm:ss" text built
                // above.
                dtFinalDate = Convert.ToDateTime(new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second, time.Millisecond));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            // Callers cannot tell a failed parse from a real minimum date, since both come back as
            // default(DateTime).
            return dtFinalDate;
        }

        /// <summary>
        /// Converts string date a format that is acceptable for google calendar events.
        /// </summary>
        /// <param name="Date">Date to be converted</param>
        /// <returns>Returns converted date.</returns>
        public string ConvertToGCalDateFormat(string Date)
        {
            // en-US supplies the separators inserted below, "/" for dates and ":" for times. The
            // parses further down use the current culture, not this provider.
            System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.GetCultureInfo("en-US");

            // Date must have at least 12 characters in the "yyyyMMddHHmm[ss]" shape: the first 8
            // are the date and the rest the time. Shorter input throws from Substring or Insert,
            // and nothing here catches it.
            string strDate = Date.Substring(0, 8);
            string strTime = Date.Substring(8);

            string strDateSeparator = provider.DateTimeFormat.DateSeparator;
            string strTimeSeparator = provider.DateTimeFormat.TimeSeparator;

            // "yyyyMMdd" becomes "yyyy/MM/dd"; index 7 accounts for the first inserted separator.
            strDate = strDate.Insert(4, strDateSeparator);
            strDate = strDate.Insert(7, strDateSeparator);
            // "143005" becomes "14:30:05"; a four-digit time such as "1430" becomes "14:30".
            strTime = strTime.Insert(2, strTimeSeparator);
            strTime = strTime.Insert(5, strTimeSeparator);

            // DateTime.Parse uses the current culture here.
            DateTime date = DateTime.Parse(strDate);
            DateTime time = DateTime.Parse(strTime);

            // Combines the date fields of the first parse with the time fields of the second.
            DateTime dtTemp = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second, time.Millisecond);
            // ToString() gives the current culture's short date, a space and the long time.
            string strFormattedDate = dtTemp.ToString();
            // The 'T' goes in at the length of the short date string, right after the date and
            // before the space. The result is the short date, "T", a space, then the long time,
            // all in the current culture's formats.
            return strFormattedDate.Insert(dtTemp.ToShortDateString().Length, "T");
        }

        /// <summary>
        /// Converts string date in a format that is acceptable for Windows calendar events.
        /// </summary>
        /// <param name="Date">Date to be converted</param>
        /// <returns>Returns converted date.</returns>
        public string ConvertToWCalDateFormat(string Date)
        {
            // "yyyyMMddHHmmss" becomes "yyyyMMddTHHmmss". Input shorter than 8 characters, or
            // null, throws.
            Date = Date.Insert(8, "T");
            return Date;
        }
        #endregion

        #region Event Type Values.

        /// <summary>
        /// Gets event type object
        /// </summary>
        /// <param name="TypeId">event type id</param>
        /// <returns>Event Type object</returns>
        public EventTypeObject GetEventTypeObject(string TypeId)
        {
            // EventTypeObjectList has no initializer, so it is null until a caller assigns it, and
            // the foreach throws in that case.
            foreach (EventTypeObject item in EventTypeObjectList)
            {
                // Both sides are trimmed, so " 3" matches "3". The comparison stays
                // case-sensitive, and the first match is returned.
                if (item.Id.Trim().Equals(TypeId.Trim()))
                {
                    return item;
                }
            }

            // null means no event type has that Id.
            return null;
        }
        #endregion

        #region Timezone Related.

        /// <summary>
        /// Loads time zone information
        /// </summary>
        /// <param name="timeZone">time zone offset or name of the place</param>
        /// <param name="timeZoneType">whether to take the timezone name of local or remote system</param>
        /// <returns>timezone name according to windows standards</returns>
        public string LoadTimeZoneName(string timeZone, TimeZoneType timeZoneType)
        {
            try
            {
                // Loads TimeZoneFile through LoadXMLFile, so a missing or empty file is first
                // rebuilt from GetTimeZoneData.
                XmlDocument xmlDoc = LoadXMLFile(CommonDataFunctions.TimeZoneFile);
                string strTimeZoneInfo;
                XmlElement xmlTimeZone;
                if (timeZoneType == TimeZoneType.Remote)
                {
                    // Remote looks up by the text of the value child, so "Asia/Tokyo" matches only
                    // an entry with exactly that text.
                    xmlTimeZone = (XmlElement)xmlDoc.SelectSingleNode("/DataRoot/TZID[value='" + timeZone + "']");
                }
                else if (timeZoneType == TimeZoneType.RemoteOffset || timeZoneType == TimeZoneType.LocalOffset)
                {
                    // Offset input has its '+' removed and, if it is shorter than six characters,
                    // "00" appended. "+0530" becomes "053000" and "-0500" becomes "-050000", the
                    // form the Offset attributes use.
                    timeZone = timeZone.Replace("+", null);
                    timeZone = (timeZone.Length < 6) ? timeZone + "00" : timeZone;
                    // String equality on the attribute; the first TZID in table order with that
                    // offset wins.
                    xmlTimeZone = (XmlElement)xmlDoc.SelectSingleNode("/DataRoot/TZID[@Offset='" + timeZone + "']");
                }
                else
                {
                    // Local, the only remaining type, matches the TimeZone attribute text, such as
                    // "Tokyo Standard Time".
                    xmlTimeZone = (XmlElement)xmlDoc.SelectSingleNode("/DataRoot/TZID[@TimeZone='" + timeZone + "']");
                }

                if (xmlTimeZone != null)
                {
                    // A TZID's only text is inside its value element, so InnerText returns that
                    // value, such as "Asia/Tokyo".
                    strTimeZoneInfo = xmlTimeZone.InnerText;
                }
                else
                {
                    // No match gives null, the same result as a failed load.
                    strTimeZoneInfo = null;
                }

                return strTimeZoneInfo;
            }
            catch (Exception ex)
            {
                // Load and XPath errors are logged and end in the null below.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            return null;
        }

        /// <summary>
        /// Loads time zone information
        /// </summary>
        /// <param name="timeZone">time zone offset or name of the place</param>
        /// <param name="timeZoneType">whether to take the timezone name of local or remote system</param>
        /// <returns>timezone info as TimeZoneInfo</returns>
        public TimeZoneInfo LoadTimeZone(string timeZone, TimeZoneType timeZoneType)
        {
            try
            {
                // Clears TimeZoneInfo's cached data, so the lookup below reads the system's
                // current time zone definitions.
                TimeZoneInfo.ClearCachedData();
                // The name is relative, so the file is resolved against the process's current
                // directory, not TimeZoneFile. LoadXMLFile creates it there from GetTimeZoneData
                // if it is missing.
                XmlDocument xmlDoc = LoadXMLFile(@"TimeZone.xml");
                XmlElement xmlTimeZone;
                // Selection follows the same three cases as LoadTimeZoneName.
                if (timeZoneType == TimeZoneType.Remote)
                {
                    xmlTimeZone = (XmlElement)xmlDoc.SelectSingleNode("/DataRoot/TZID[value='" + timeZone + "']");
                }
                else if (timeZoneType == TimeZoneType.RemoteOffset || timeZoneType == TimeZoneType.LocalOffset)
                {
                    timeZone = timeZone.Replace("+", null);
                    // Same padding as in LoadTimeZoneName: "+0100" becomes "010000".
                    timeZone = (timeZone.Length < 6) ? timeZone + "00" : timeZone;
                    xmlTimeZone = (XmlElement)xmlDoc.SelectSingleNode("/DataRoot/TZID[@Offset='" + timeZone + "']");
                }
                else
                {
                    xmlTimeZone = (XmlElement)xmlDoc.SelectSingleNode("/DataRoot/TZID[@TimeZone='" + timeZone + "']");
                }

                TimeZoneInfo tzi;
                if (xmlTimeZone != null)
                {
                    // FindSystemTimeZoneById throws TimeZoneNotFoundException when the TimeZone
                    // attribute is not a system ID. Such an entry ends in the catch, and the
                    // method returns null.
                    tzi = TimeZoneInfo.FindSystemTimeZoneById(xmlTimeZone.GetAttribute("TimeZone"));
                }
                else
                {
                    tzi = null;
                }

                return tzi;
            }
            catch (Exception ex)
            {
                // Every failure, whether in the lookup or from an unknown system ID, is logged and
                // collapses to null.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            return null;
        }
        #endregion

        #region Extended property names and placeholder values.
        /// <summary>
        /// Names of the extended properties that carry the application's event fields in a
        /// calendar entry.
        /// </summary>
        public const string C_EventID = "EventId";
        public const string C_VistaCalendarId = "VistaCalendarId";
        public const string C_EventType = "EventType";
        public const string C_EventTypeId = "EventTypeId";
        public const string C_EventColor = "EventColor";
        public const string C_AlarmId = "AlarmId";
        public const string C_EmailsWithAttachment = "EmailsWithAttachment";
        public const string C_EventSynGCal = "SyncToGCalNeeded";
        public const string C_EventSynWCal = "SyncToWinCalNeeded";
        public const string C_EventSynACal = "SyncToAppCalNeeded";

        /// <summary>
        /// Stored for a field that has no value, such as an event never sent to Google.
        /// </summary>
        public static string strDefaultValue = "None";

        /// <summary>
        /// Recurrence of an event that doesn't repeat.
        /// </summary>
        public static string strRecurrenceNone = "None";

        /// <summary>
        /// Reminder texts after the count, e.g. "1 day before", "2 hours before".
        /// </summary>
        public static string strDayBefore = " day before";
        /// <summary>
        /// Each text starts with a space, so it can be appended directly after the count.
        /// </summary>
        public static string strDaysBefore = " days before";
        public static string strHourBefore = " hour before";
        public static string strHoursBefore = " hours before";
        #endregion

        #region Settings and file browser
        /// <summary>
        /// Version of the program's assembly, shown in About and written into new calendar files.
        /// </summary>
        public static Version ApplicationAssemblyVersion
        {
            // Read from the assembly metadata on every access, so it can differ from the
            // hard-coded strVersion string.
            get { return typeof(CommonDataFunctions).Assembly.GetName().Version; }
        }
        #endregion

        #region Calendar sync watcher and temporary files

        /// <summary>
        /// File name filter of the watcher on Calendars.xml
        /// </summary>
        public static string CalendarsFileForWatcher = "Calendars.xml";

        /// <summary>
        /// Gets the date of the last sync with the calendar.
        /// </summary>
        /// <param name="CalendarName">The calendar name(Google / Windows)</param>
        /// <returns>The last sync date; MinSupportedDateTime when the calendar was never synced.</returns>
        public DateTime GetCalendarLastSyncDate(string CalendarName)
        {
            try
            {
                // The same value as GetCalendarLastUpdatedDate, the provider's LastCalUpdated
                // text; this method only adds error handling.
                return GetCalendarLastUpdatedDate(CalendarName);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                // Any failure, such as stored text that cannot be parsed or a missing element,
                // gives the calendar's minimum date instead of an exception.
                return System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
            }
        }

        /// <summary>
        /// Deletes the temporary files the application leaves, the .ics attachments of sent e-mails.
        /// </summary>
        public static void DeleteTempFile()
        {
            try
            {
                // ImagesPath is the data folder itself, and GetFiles searches only its top level,
                // so subfolders such as XML and Videos are not searched.
                if (Directory.Exists(ImagesPath))
                {
                    // "Event*.ics" matches every .ics file whose name starts with "Event".
                    foreach (string strFile in Directory.GetFiles(ImagesPath, "Event*.ics"))
                    {
                        // The whole loop sits in one try, so the first file that cannot be deleted
                        // stops the rest; those stay until the next call.
                        File.Delete(strFile);
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion
    }
}
