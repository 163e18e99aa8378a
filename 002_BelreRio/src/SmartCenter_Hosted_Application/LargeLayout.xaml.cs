/*
 * Runs the large calendar screen. It keeps year, month, week and day views in grdContainer and
 * shows one at a time, with an event-details panel (uc_Events) and an events-and-weather side
 * panel (uc_Event_n_Weather) in grdOnTopLayer. It also starts "sync now" runs on worker threads
 * and builds the pages for printing. The Loaded handler creates the child controls and then calls
 * SetHandles(true); Unloaded calls SetHandles(false), so handlers are attached only while the
 * control is in the tree. Most shared state lives in static members of
 * BelreRio.CommonControls.Common, such as CurrentLoadedView, CurrentNavDate, CurrentEditEventDate,
 * EventInEditMode and EventsPrintSettings, which this class reads and writes as it switches views.
 * Printing follows a fixed path: the printer check, the PrintEventsSettings screen, Next, then
 * PrintView queued on the dispatcher, which hands its page visuals to uc_PrintUserControl.
 */
using BelreRio.CommonControls;
using BelreRio.Controls;
using BelreRio.DAL.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Xml;
using BelreRio.Classes;
using EvlaRix.Objects;
using System.Windows.Shell;
using MivoNo.UserControls.WPF.Print.Progress;
using System.Collections;
using System.Windows.Xps.Packaging;
using System.IO.Packaging;
using System.Management;
using System.Printing;
using LorvoVan.BLL;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Markup;

namespace SmartCenter_Hosted_Application {
    /// <summary>
    /// LargeLayout
    /// </summary>
    public partial class LargeLayout : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #region Fields
        /// <summary>
        /// The events-and-weather side panel, created once on first load and placed in column 2 of
        /// grdOnTopLayer. It is public, and several handlers hide it, show it or re-add it to
        /// grdOnTopLayer, so code that uses it must not assume it is still a child of that grid.
        /// </summary>
        public BelreRio.Controls.Events_n_Weather uc_Event_n_Weather;
        /// <summary>
        /// The event-details panel (the "kiosk"). It is created hidden with Show false, spans three
        /// columns of grdOnTopLayer, and is opened through ShowEventKiosk, LoadEventKioskIfRequired
        /// or UnLoadSettingScreen.
        /// </summary>
        public BelreRio.Controls.Events uc_Events;

        /// <summary>
        /// The four views below live in row 3 of grdContainer. They are created once and then
        /// refreshed or made visible again. Their LoadTransition flags mark which one is active,
        /// and ControlCleanUp1 reads and clears them.
        /// </summary>
        private BelreRio.Controls.YearView uc_Year;
        private BelreRio.Controls.MonthView uc_Month;
        private BelreRio.Controls.DayView uc_Day;
        private BelreRio.Controls.WeekView uc_Week;

        /// <summary>
        /// The shared CommonDataFunctions singleton. It supplies the last-sync dates, the time
        /// format and the application culture used when switching back from the medium view.
        /// </summary>
        BelreRio.DAL.Common.CommonDataFunctions objCommonDataFunc = BelreRio.DAL.Common.CommonDataFunctions.Instance;

        /// <summary>
        /// Set to true by ShowDayView and to false by the week and settings paths.
        /// btnAddEvent_Click reads it to decide whether a new event takes the day view's active
        /// date instead of today.
        /// </summary>
        bool isDayViewLoaded = false;

        /// <summary>
        /// Backing field only. Writes must go through boolShowEventKiosk so that
        /// Common.IsEventKioskOpen stays in step.
        /// </summary>
        bool _boolShowEventKiosk = false;

        /// <summary>
        /// Stops WindowMain_Loaded from rebuilding the screen when Loaded is raised again.
        /// LargeLayout_Unloaded sets it back to false, so the next Loaded attaches the handlers
        /// again.
        /// </summary>
        private bool hasLoaded = false;

        /// <summary>
        /// Holds the last value passed to HighLightTopButton ("Day", "Week", "Month", "Year" or
        /// "Settings"). RefreshView switches on it after a sync, so "Year" and "Settings" refresh
        /// nothing.
        /// </summary>
        private string _strViewLoaded = "Week";
       
        /// <summary>
        /// Set to true when the settings screen is opened from the event panel's email control. The
        /// settings Done and Cancel handlers read it and reset it to false, as does
        /// MediumToLargeView.
        /// </summary>
        private bool _IsSettingLoadedFromEmail = false;
        /// <summary>
        /// Records whether the email request that opened settings should send mail once settings
        /// are done.
        /// </summary>
        private bool _IsMailToBeSendFromSetting = false;
        /// <summary>
        /// When true, closing settings also closes the event panel and brings the weather panel
        /// back.
        /// </summary>
        private bool _IsDayViewToBeRefreshed = false;
        /// <summary>
        /// Stays true while the settings screen is open. uc_Events_EnabledWeatherControl_Clicked
        /// reads it to keep the weather panel hidden during that time.
        /// </summary>
        public bool _IsSettingClicked = false;
        /// <summary>
        /// The status passed in with the email request. After settings close it decides whether the
        /// event is deleted or which kind of mail is sent, and it is then reset to Unknown.
        /// </summary>
        BelreRio.Classes.SendMail.ObjectStatus eventStatus = BelreRio.Classes.SendMail.ObjectStatus.Unknown;

        /// <summary>
        /// The time pattern AddItems formats with before splitting at the space. Only "h:mm tt" and
        /// "tt h:mm" get the designator handling there.
        /// </summary>
        string timeformat = "h:mm tt";

        //Added for printing...
        public EvlaRix.PrintLayout prntLayoutWeek;
        /// <summary>
        /// Set by ControlCleanUp1 to the view that was active when another view or the settings
        /// screen replaced it. UnLoadSettingScreen switches on it to restore that view. It starts
        /// as "Week" because LoadWeekView shows the week view first.
        /// </summary>
        private string _strLoadedView = "Week";

        /// <summary>
        /// The event model last handed to the details panel. ShowEventKiosk opens it, and
        /// btnAddEvent_Click replaces it with a newly created event.
        /// </summary>
        private BelreRio.Objects.EventObject objEvent = null;
        /// <summary>
        /// True while the details panel is expected to open or be open. LoadEventKioskIfRequired
        /// opens the panel when it is true, and ShowEventInEditModeToolBar refuses to show the
        /// toolbar. uc_Events_onCloseEventKiosk clears it.
        /// </summary>
        private bool IsEventKisokLoaded = false;
        /// <summary>
        /// Backing delegate for CallMediumViewRefresh. Handlers here invoke it directly, including
        /// from the sync worker thread, so subscribers can run off the UI thread.
        /// </summary>
        private RefreshMediumView _callMediumViewRefresh;
        /// <summary>
        /// objUser and objUserClass are filled on the UI thread when the sync button is released.
        /// The worker thread then reads them in GoogleCalendarSynchronization.
        /// </summary>
        private BelreRio.Objects.UserObject objUser = null;
        private BelreRio.Classes.UserClass objUserClass = null;
        /// <summary>
        /// A new thread is created for each sync click. Its Name ("GCalSync" or "WCAlSync") selects
        /// which busy flag SyncNow clears when the run ends.
        /// </summary>
        private Thread SyncNowThread;
        ProviderSettingsClass objProviderClass = new ProviderSettingsClass();
        /// <summary>
        /// Holds the height last measured by the two print height callbacks.
        /// </summary>
        private double desiredSize;

        /// <summary>
        /// Shows whether the event kiosk is open and shares the state with the common controls
        /// </summary>
        private bool boolShowEventKiosk
        {
            get
            {
                return _boolShowEventKiosk;
            }
            set
            {
                _boolShowEventKiosk = value;
                // Copies the value to Common.IsEventKioskOpen on every write, so other controls
                // reading that static flag see the same open or closed state as this layout.
                BelreRio.CommonControls.Common.IsEventKioskOpen = value;
            }
        }

        /// <summary>
        /// Event delegate for refresing the medium view
        /// </summary>
        public event RefreshMediumView CallMediumViewRefresh
        {
            // Lock-free subscribe. The combined delegate is stored only if _callMediumViewRefresh still
            // holds the value it was built from. If another thread changed _callMediumViewRefresh in
            // between, CompareExchange returns that newer value and the loop rebuilds from it, so no
            // subscription is lost.
            add
            {
                RefreshMediumView oldHandler;                
                RefreshMediumView temp = _callMediumViewRefresh;

                do
                {
                    oldHandler = temp;
                    RefreshMediumView newHandler = (RefreshMediumView)Delegate.Combine(oldHandler, value);
                    temp = Interlocked.CompareExchange<RefreshMediumView>(ref _callMediumViewRefresh, newHandler, oldHandler);
                } while (temp != oldHandler);
            }
            // Uses the same compare-exchange loop as add, with Delegate.Remove in place of
            // Combine. Removing a handler that was never added leaves the stored list unchanged,
            // and removing the last one stores null.
            remove
            {
                RefreshMediumView oldHandler;
                RefreshMediumView temp = _callMediumViewRefresh;

                do
                {
                    oldHandler = temp;
                    RefreshMediumView newHandler = (RefreshMediumView)
                    Delegate.Remove(oldHandler, value);
                    temp = Interlocked.CompareExchange<RefreshMediumView>(ref _callMediumViewRefresh, newHandler, oldHandler);
                } while (temp != oldHandler);
            }
        }

        /// <summary>
        /// Raised, with no arguments, after a sync, after a save or delete in the side panel, and
        /// when the weather panel is reopened.
        /// </summary>
        public delegate void RefreshMediumView();
        private delegate void RefreshViews(BelreRio.Objects.EventObject Event);
        private delegate void UpdatefanView(DateTime Date);
        /// <summary>
        /// Lets a method that takes a DateTime be marshalled onto the UI thread with
        /// Dispatcher.Invoke. RefreshMonthView and RefreshDayView use it for
        /// UpdateTodaybuttonState, the view refreshes and LoadEventKioskIfRequired.
        /// </summary>
        private delegate void refershView(DateTime NewDate);
        /// <summary>
        /// Paginators for the printed event lists: one for timed and merged events, one for all-day
        /// events. They are rebuilt on every PrintView run and call back into
        /// GetEventHeightForPrint to measure each entry.
        /// </summary>
        private EvlaRix.Objects.PrintEventPerDate printEventPerDate;
        private EvlaRix.Objects.PrintEventPerDate printEventPerDateAllDay;

        #region Multi-Touch Changes
        /// <summary>
        /// Used by AddItems to read the events of a date range through GetDayView.
        /// </summary>
        LorvoVan.BLL.CalendarDesign objCalendarDesign = new LorvoVan.BLL.CalendarDesign();
        
        #endregion

        /// <summary>
        /// Signature for OpenXPSPrintDoc. It receives the string the print control places in
        /// OriginalSource when it asks for a document to be launched.
        /// </summary>
        public delegate void OpenXPSDoc(string URL);

        /// <summary>
        /// Event delegate triggered on Opening the Xml document
        /// </summary>
        public event OpenXPSDoc OpenXPSPrintDoc;

        /// <summary>
        /// The print wizard. It is created on load and again before a print if it is null.
        /// ClosePrintControl removes it from grdMain and sets it to null, so each print after the
        /// first starts with a fresh control.
        /// </summary>
        public MivoNo.UserControls.WPF.Print.PrintUserControl uc_PrintUserControl;
        /// <summary>
        /// Printer name passed to EventPrinting in PrintView to get the printable area that sizes
        /// every page.
        /// </summary>
        string strSelectedPrinterName = string.Empty;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public LargeLayout() {
            // InitializeComponent must run first so that the named XAML elements exist before any
            // handler touches them.
            InitializeComponent();
            // Child views and side panels are built in the Loaded handler, not here, so the view
            // fields stay null until the control is first loaded.
            Loaded += new System.Windows.RoutedEventHandler(WindowMain_Loaded);
            Unloaded += new RoutedEventHandler(LargeLayout_Unloaded);
        }
        #endregion
        #region Private Function

        /// <summary>
        /// Loads the controls and attach the event handlers on Loading of the Window
        /// </summary>
        private void WindowMain_Loaded(object sender, System.Windows.RoutedEventArgs e) {

            try {
                    // Once loaded, later Loaded events skip all of this until Unloaded resets
                    // hasLoaded.
                    if (!hasLoaded) {
                        // Fills the last-sync banner from the provider settings before the views
                        // are built.
                        LoadSynchronizationDetails();
                        // The side panels are created only when null, so a load after an unload
                        // reuses the existing instances.
                        if (uc_Event_n_Weather == null) {
                            uc_Event_n_Weather = new BelreRio.Controls.Events_n_Weather();
                            grdOnTopLayer.Children.Add(uc_Event_n_Weather);
                            Grid.SetColumn(uc_Event_n_Weather, 2);
                            uc_Event_n_Weather.Visibility = Visibility.Visible;
                        }
                        if (uc_Events == null) {
                            uc_Events = new BelreRio.Controls.Events();
                            grdOnTopLayer.Children.Add(uc_Events);
                            Grid.SetColumnSpan(uc_Events, 3);
                            // The details panel starts closed and hidden. It opens only when an
                            // event is chosen or added.
                            uc_Events.Show = false;
                            uc_Events.Visibility = Visibility.Hidden;
                        }
                        // Builds the footer text from resource strings and the application
                        // assembly version.
                        tblCopyRight.Text = ((string)FindResource("SC_Version")) + " " + BelreRio.DAL.Common.CommonDataFunctions.ApplicationAssemblyVersion.ToString() + "; " + ((string)FindResource("SC_tblCopyright"));
                        // Order matters: the year and month views are created hidden, the week
                        // view is created visible as the default, and the day view is created
                        // hidden. All four must exist before SetHandles, which subscribes to
                        // uc_Day without a null check.
                        LoadYearViewHidden();
                        LoadMonthViewHidden();
                        LoadWeekView();
                        LoadDayViewHidden();

                        // Must come after the side panels and views exist. SetHandles subscribes
                        // to several of them directly, and an exception there is logged and skips
                        // every later subscription in the same call.
                        SetHandles(true);
                        // Both shared dates start at the current moment, so the first day-view
                        // switch or new event uses today.
                        BelreRio.CommonControls.Common.CurrentEditEventDate = DateTime.Now;
                        BelreRio.CommonControls.Common.CurrentNavDate = DateTime.Now;
                        // Set only after the setup above succeeds. If an earlier line throws, the
                        // next Loaded tries the whole setup again.
                        hasLoaded = true;

                        EnableDisableSyncNowButton();

                        // Adds the Calendars file watcher only if the data folder exists.
                        // Otherwise a later Common.OnAddWatcherForCalendarXml raise adds it.
                        AddWatcherForCalendarsxml();

                        // Created here with its handlers so it is ready before the first print.
                        uc_PrintUserControl = new MivoNo.UserControls.WPF.Print.PrintUserControl(CultureInfo.CurrentUICulture, "EvlaRix", "4b7a8f7c-aea9-4472-8d30-f1af2a99f94a", Visibility.Visible);
                        SetHandlesForPrintUserControl(true);
                    }
                }
            catch (Exception ex) {
                // Any failure during setup is logged and the load stops at that point. Controls
                // created before the failure stay in place.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to set handlers for PrintUserControl
        /// </summary>
        /// <param name="ToSetHandle"></param>
        private void SetHandlesForPrintUserControl(bool ToSetHandle)
        {
            // Removal uses new delegate instances. This works because delegate equality compares
            // target and method, so -= finds the handler added by +=. If the control is null,
            // nothing is attached or detached.
            if (uc_PrintUserControl != null)
            {
                if (ToSetHandle)
                {
                    uc_PrintUserControl.PreviousButtonClicked += new RoutedEventHandler(uc_PrintUserControl_PreviousButtonClicked);
                    uc_PrintUserControl.ApplicationPrintingCancelled += new RoutedEventHandler(uc_PrintUserControl_ApplicationPrintingCancelled);
                    uc_PrintUserControl.ApplicationPrintingCompleted += new RoutedEventHandler(uc_PrintUserControl_ApplicationPrintingCompleted);
                    uc_PrintUserControl.ApplicationLaunchXPSDoc += new RoutedEventHandler(uc_PrintUserControl_ApplicationLaunchXPSDoc);
                }
                else
                {
                    uc_PrintUserControl.PreviousButtonClicked -= new RoutedEventHandler(uc_PrintUserControl_PreviousButtonClicked);
                    uc_PrintUserControl.ApplicationPrintingCancelled -= new RoutedEventHandler(uc_PrintUserControl_ApplicationPrintingCancelled);
                    uc_PrintUserControl.ApplicationPrintingCompleted -= new RoutedEventHandler(uc_PrintUserControl_ApplicationPrintingCompleted);
                    uc_PrintUserControl.ApplicationLaunchXPSDoc -= new RoutedEventHandler(uc_PrintUserControl_ApplicationLaunchXPSDoc);
                }
            }
        }

        /// <summary>
        /// Function for invoking the events handler on opening the XPS Doc.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uc_PrintUserControl_ApplicationLaunchXPSDoc(object sender, RoutedEventArgs e)
        {
            // The print control passes the document location as OriginalSource. The cast expects a
            // string there.
            string strEventName = (string)e.OriginalSource;
            if (strEventName != System.String.Empty)
            {
                // Raised only when the string is not empty and there is at least one subscriber.
                if (OpenXPSPrintDoc != null)
                {
                    OpenXPSPrintDoc(strEventName);
                }
            }
        }
        private System.IO.FileSystemWatcher fileWatcherCal = null;
        /// <summary>
        /// This function adds file watcher for calendars.xml
        /// </summary>
        private void AddWatcherForCalendarsxml()
        {
            // The watcher is only set up if the data folder already exists, and only once: later
            // calls, such as each Common.OnAddWatcherForCalendarXml event, keep the one there is.
            if (fileWatcherCal == null && System.IO.Directory.Exists(BelreRio.DAL.Common.CommonDataFunctions.strXMLPath))
            {
                // Watches the data folder for the calendars file name. Because
                // IncludeSubdirectories is set, a matching file in any subfolder also triggers a
                // reload.
                fileWatcherCal = new System.IO.FileSystemWatcher(BelreRio.DAL.Common.CommonDataFunctions.strXMLPath, BelreRio.DAL.Common.CommonDataFunctions.CalendarsFileForWatcher);
                fileWatcherCal.IncludeSubdirectories = true;
                fileWatcherCal.EnableRaisingEvents = true;
                // Both creation and change lead to the same reload. These events arrive on a
                // thread-pool thread, which is why the handlers marshal through the Dispatcher.
                fileWatcherCal.Created += new FileSystemEventHandler(chkXmlCalendarFiles_Created);
                fileWatcherCal.Changed += new FileSystemEventHandler(chkXmlCalendarFiles_Changed);
            }
        }

        /// <summary>
        /// Event hadler on Changed event of FileSystemWatcher.
        /// Check whether Calendars.xml file changed.
        /// Invoke the function to load Synchronization details.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkXmlCalendarFiles_Changed(object sender, FileSystemEventArgs e)
        {
            // Invoke blocks the watcher thread until LoadSynchronizationDetails has run on the UI
            // thread at DataBind priority. One save can raise several Changed events, and each one
            // causes a reload.
            this.Dispatcher.Invoke(DispatcherPriority.DataBind, new ThreadStart(LoadSynchronizationDetails));
        }

        /// <summary>
        /// Event hadler on Created event of FileSystemWatcher.
        /// Check whether Calendars.xml file created.
        /// Invoke the function to load Synchronization details.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkXmlCalendarFiles_Created(object sender, FileSystemEventArgs e)
        {
            // Same reload as the Changed handler, for when the calendars file first appears.
            this.Dispatcher.Invoke(DispatcherPriority.DataBind, new ThreadStart(LoadSynchronizationDetails));
        }

        /// <summary>
        ///  Load Last sync information at the top of the screen
        /// </summary>
        private void LoadSynchronizationDetails()
        {
            try
            {
                string strSyncCalendarName = string.Empty;
                List<ProviderSettingsObject> lstProviderSettings = new List<ProviderSettingsObject>();
                // A null list counts as no provider in use, and the banner is cleared.
                lstProviderSettings = objProviderClass.GetProviderSettings();
                bool boolIsSettingsInUse = false;

                if (lstProviderSettings != null)
                {
                    // Every provider with IsSynchUse writes its name into the label, so the last
                    // one wins. For example, with A and B both in use, the banner shows B.
                    for (int intProvider = 0; intProvider < lstProviderSettings.Count; intProvider++)
                    {
                        ProviderSettingsObject objProvider = new ProviderSettingsObject();
                        objProvider = lstProviderSettings[intProvider];
                        if (lstProviderSettings[intProvider].IsSynchUse)
                        {
                            tblSyncWith.Text = objProvider.ProviderName;
                            boolIsSettingsInUse = true;
                        }
                    }
                    // The name is read back from the label. It only matters when a provider is in
                    // use, and then it holds the last in-use provider's name.
                    strSyncCalendarName = tblSyncWith.Text;
                }

                if (boolIsSettingsInUse)
                {

                    brdLastSync.Visibility = Visibility.Visible;

                    // For the "File" provider, the last-sync date is stored under "Windows", and
                    // the label shows the localized ICS file text instead of the raw provider
                    // name.
                    if (strSyncCalendarName == "File")
                    {
                        strSyncCalendarName = "Windows";
                        tblSyncWith.Text = ((string)FindResource("LL_ICSFile")).ToString();
                    };

                    DateTime dtLastCalendarSyncDate = objCommonDataFunc.GetCalendarLastSyncDate(strSyncCalendarName);

                    // A date equal to the current calendar's MinSupportedDateTime means the
                    // calendar has not been synced yet. In that case the banner is cleared instead
                    // of showing that date.
                    if (DateTime.Compare(dtLastCalendarSyncDate, System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime) == 0)
                    {
                        ClearSyncInformation();
                    }
                    else
                    {
                        // With no custom time format, the culture's short time is used. Otherwise
                        // the stored pattern is used, for example "h:mm tt" gives "2:05 PM" for
                        // 14:05.
                        if (objCommonDataFunc.timeformat == null)
                        {
                            tblLastSyncTime.Text = dtLastCalendarSyncDate.ToLongDateString() + " " + dtLastCalendarSyncDate.ToShortTimeString();
                        }
                        else
                        {
                            tblLastSyncTime.Text = dtLastCalendarSyncDate.ToLongDateString() + " " + dtLastCalendarSyncDate.ToString(objCommonDataFunc.timeformat);
                        }

                        tblSyncHeading.Text = ((string)FindResource("LL_LastSyncWith")).ToString();
                        tblSyncTime.Text = ((string)FindResource("LL_Time")).ToString();
                    }

                }
                else
                {
                    ClearSyncInformation();
                }

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Clear date if not synchronised with any calendar
        /// </summary>
        private void ClearSyncInformation()
        {
            // Hides the banner and empties all four labels. This runs both when no provider is in
            // use and when the provider has never synced.
            brdLastSync.Visibility = Visibility.Hidden;
            tblSyncWith.Text = "";
            tblLastSyncTime.Text = "";
            tblSyncHeading.Text = "";
            tblSyncTime.Text = "";
        }

        /// <summary>
        /// Enable sync button only if it is configured in setting screen.
        /// </summary>
        private void EnableDisableSyncNowButton()
        {
            try
            {
                // The sync button is always enabled or disabled from fresh user details, not from
                // cached state.
                if (btnGoogleSynch != null)
                {
                    BelreRio.Classes.UserClass objUserTemp = new BelreRio.Classes.UserClass();
                    BelreRio.Objects.UserObject userObj = objUserTemp.GetUserDetails(BelreRio.DAL.Common.CommonDataFunctions.familyID);
                    // If no user record is found, the button keeps whatever state it had.
                    if (userObj != null)
                    {
                        if (userObj.CalendarsToSyncWith != null && userObj.CalendarsToSyncWith.Count > 0)
                        {
                            // A Windows or File entry enables the button on its own, with no
                            // credential check.
                            if ((userObj.CalendarsToSyncWith.Contains("Windows")) || (userObj.CalendarsToSyncWith.Contains("File")))
                            {
                                btnGoogleSynch.IsEnabled = true;
                            }
                            else if ((userObj.CalendarsToSyncWith.Contains("Google")) && ((userObj.IsSameAsInternetCalendar) || (!userObj.IsSameAsInternetCalendar && !string.IsNullOrEmpty(userObj.InternetCalPassword) && !string.IsNullOrEmpty(userObj.InternetCalUserName))))
                            {
                                // A Google entry enables the button only if the mail credentials
                                // are shared, or if the separate internet user name and password
                                // are both set. With separate credentials and an empty password,
                                // the button stays disabled.
                                btnGoogleSynch.IsEnabled = true;
                            }
                            else
                            {
                                btnGoogleSynch.IsEnabled = false;
                            }
                        }
                        else
                        {
                            // A null or empty list of calendars disables the button.
                            btnGoogleSynch.IsEnabled = false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

        }

        /// <summary>
        /// Function to change the start mode of a service
        /// </summary>
        /// <param name="strServiceName">Name of the Service</param>
        /// <param name="strStartMode">Start mode of service, Manual or Automatic</param>
        /// <returns></returns>
        private bool ServiceStartModeUpdate(string strServiceName, string strStartMode)
        {
            // Return code from Win32 api 
            // Success
            uint SuccessCode = 0;

            //Return result
            uint ReturnValue = 1;

            // Escapes backslashes and single quotes so the name fits inside the quoted WQL
            // literal, and a null name becomes empty. For example, a'b becomes a\'b.
            string strSafeServiceName = (strServiceName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            string strQuery = string.Format("SELECT * FROM Win32_Service WHERE Name = '{0}'",
               strSafeServiceName);
            ManagementObjectSearcher objSearch = new ManagementObjectSearcher(strQuery);
            if (objSearch == null)
            {
                return false;
            }

            try
            {
                // Runs ChangeStartMode on every service the query matches. ReturnValue keeps the
                // result of the last one.
                ManagementObjectCollection objCollection = objSearch.Get();

                foreach (ManagementObject mgmtObj in objCollection)
                {

                    // Input parameters
                    ManagementBaseObject inputArgs = mgmtObj.GetMethodParameters("ChangeStartMode");
                    inputArgs["startmode"] = strStartMode;
                    // Invoke method
                    ManagementBaseObject result = mgmtObj.InvokeMethod("ChangeStartMode", inputArgs, null);
                    //Return result
                    ReturnValue = Convert.ToUInt16(result.Properties["ReturnValue"].Value);
                }
            }
            catch (Exception ex)
            {
                // ReturnValue starts at 1. So when no service matches, or when the query or the
                // call throws, the method returns false. Only a final return code of 0 gives true.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            //Return value
            return ReturnValue == SuccessCode;
        }

        public void ShowEventInEditModeToolBar(bool ShowToolbar)
        {
            if (ShowToolbar)
            {
                // The toolbar opens only if it is collapsed, an event is being edited inline, and
                // the details panel is not loaded. In any other case this call does nothing.
                if (grdEventInEditModeToolBar.Visibility == Visibility.Collapsed && BelreRio.CommonControls.Common.EventInEditMode != null && !IsEventKisokLoaded)
                {
                    // The entry storyboard is started before the grid is made visible. Begin with
                    // true makes the storyboard controllable on that grid.
                    System.Windows.Media.Animation.Storyboard stbrd = (System.Windows.Media.Animation.Storyboard)FindResource("OnLoadedEditEventBorder");
                    stbrd.Begin(grdEventInEditModeToolBar, true);
                    grdEventInEditModeToolBar.Visibility = Visibility.Visible;

                    // Copies the edited event's colour, title and start date into the toolbar.
                    // EventInEditMode is expected to be an EventObjectUI here.
                    rectEventInEditModeToolBar.Fill = (BelreRio.CommonControls.Common.EventInEditMode as BelreRio.Controls.EventObjectUI).Background;
                    tblEventName.Text = (BelreRio.CommonControls.Common.EventInEditMode as BelreRio.Controls.EventObjectUI)._Title;
                    DateTime dtEventStartDate = (BelreRio.CommonControls.Common.EventInEditMode as BelreRio.Controls.EventObjectUI).Event.Date_From;
                    tblEventDate.Text = Convert.ToDateTime(dtEventStartDate, System.Globalization.CultureInfo.CurrentCulture).ToShortDateString();
                    if (tblEventTime != null)
                    {
                        // If the culture's long time pattern has no AM/PM designator, the time is
                        // forced to 24-hour "HH:mm", for example "14:05". Otherwise the culture's
                        // short time is used, for example "2:05 PM".
                        if (!System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
                        {
                            tblEventTime.Text = dtEventStartDate.ToString("HH:mm");
                        }
                        else
                        {
                            tblEventTime.Text = Convert.ToDateTime(dtEventStartDate, System.Globalization.CultureInfo.CurrentCulture).ToShortTimeString();
                        }
                    }
                }
            }
            else
            {
                // Plays the exit storyboard and collapses the toolbar, but only if it is currently
                // visible.
                if (grdEventInEditModeToolBar.Visibility == Visibility.Visible)
                {
                    System.Windows.Media.Animation.Storyboard stbrd = (System.Windows.Media.Animation.Storyboard)FindResource("OnLoadedEditEventBorderOnExit");
                    stbrd.Begin(grdEventInEditModeToolBar, true);
                    grdEventInEditModeToolBar.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void LargeLayout_Unloaded(object sender, RoutedEventArgs e) {

            try {
                // Detaches every handler, including those on static Common events that would
                // otherwise keep this control alive and make it handle events while unloaded.
                // hasLoaded is reset so the next Loaded attaches them again.
                SetHandles(false);
                SetHandlesForPrintUserControl(false);
                hasLoaded = false;
            }
            catch (Exception exc) {
                LorvoVan.Common.ExceptionLogger.AppendToLog(exc);
            }
        }

        /// <summary>
        /// Sets the handlers for Handling the various control and chance to avoid handling the not needed controls
        /// </summary>
        /// <param name="ToSetHandle"></param>
        private void SetHandles(bool ToSetHandle) {
            try {
                // Both branches must list the same subscriptions. A Common event that is added
                // here but not removed below would fire twice after the next load, because
                // Common's events are static.
                if (ToSetHandle) {
                    rdbtnSettings.Click += new RoutedEventHandler(rdbtnSettings_Click);
                    rdbtnDayView.Click += new RoutedEventHandler(rdbtnDayView_Click);
                    rdbtnMonthView.Click += new RoutedEventHandler(rdbtnMonthView_Click);
                    rdbtnWeekView.Click += new RoutedEventHandler(rdbtnWeekView_Click);
                    rdbtnYearView.Click += new RoutedEventHandler(rdbtnYearView_Click);
                    btnAddEvent.Click += new RoutedEventHandler(btnAddEvent_Click);
                    btnShowToday.Click += new RoutedEventHandler(btnShowToday_Click);
                    btnPrint.Click += new RoutedEventHandler(btnPrint_Click);
                    
                    // These side-panel and details-panel events assume both panels exist, which
                    // WindowMain_Loaded ensures before calling here.
                    uc_Event_n_Weather.LoadEventKioskInEditMode += new Events_n_Weather.LoadEventKiosk(uc_Event_n_Weather_LoadEventKioskInEditMode);
                    uc_Events.EnabledWeatherControl_Clicked += new BelreRio.Controls.Events.EnabledWeatherControl(uc_Events_EnabledWeatherControl_Clicked);
                    uc_Events.onCloseEventKiosk += new BelreRio.Controls.Events.CloseEventKiosk(uc_Events_onCloseEventKiosk);
                    uc_Events.onTitleOutOfFocus += new BelreRio.Controls.Events.TitleOutOfFocus(uc_Events_onTitleOutOfFocus);
                    uc_Events.onCancelClick += new Events.CancelClick(uc_Events_onCancelClick);
                    uc_Events.onEventDateChanged += new Events.EventDateChanged(uc_Events_onEventDateChanged);
                    //Added for reload mediumview on EventSave or Delete
                    uc_Event_n_Weather.OnRefreshMediumView += new BelreRio.Controls.Events_n_Weather.RefreshMediumView(uc_Event_n_Weather_OnRefreshMediumView);
                    // Subscriptions to static Common events. Other controls raise these to open
                    // the details panel, report inline edits, show errors, print one event or
                    // refresh the side list.
                    BelreRio.CommonControls.Common.OnEventKioskEventChanged += new BelreRio.CommonControls.Common.EventKioskEventChanged(Common_OnEventKioskEventChanged);
                    BelreRio.CommonControls.Common.OnInlineEvent_Changed += new BelreRio.CommonControls.Common.InlineEventChange(Common_OnInlineEvent_Changed);
                    uc_Events.DisableButtons_OnLargeLayout += new BelreRio.Controls.Events.DisableButtonsOnLargeLayout(uc_Events_DisableButtons_OnLargeLayout);
                    BelreRio.CommonControls.Common.RaiseError += new BelreRio.CommonControls.Common.raiseError(Common_RaiseError);
                    BelreRio.CommonControls.Common.OnPrintSingleDayEvent += new BelreRio.CommonControls.Common.PrintSingleDayOfEvent(Common_OnPrintSingleDayEvent);
                    BelreRio.CommonControls.Common.OnRefreshEventList += new BelreRio.CommonControls.Common.RefreshEventList(Common_OnRefreshEventList);
                    // uc_Day is subscribed without the null check that the year, week and month
                    // views get, so the day view must already be created.
                    uc_Day.onCurrentDateNotCentered += new BelreRio.Controls.DayView.CurrentDateNotCentered(uc_Day_onCurrentDateNotCentered);
                    if (uc_Year != null) {
                        uc_Year.MonthClicked += new YearView.monthClicked(uc_Year_MonthClicked);
                    }
                    if (uc_Week != null) {
                        uc_Week.DayClicked += new WeekView.WeekDayClicked(uc_Week_DayClicked);
                    }
                    if (uc_Month != null) {
                        uc_Month.DayClicked += new MonthView.dayClicked(uc_Month_DayClicked);
                    }
                    uc_Events.onEmailControlClicked += new BelreRio.Controls.Events.EmailControlClicked(uc_Events_onEmailControlClicked);

                    // uc_Setting, uc_PrintSettings and uc_PrintEventsSettings come from the XAML
                    // and exist from InitializeComponent on.
                    uc_Setting.SettingDone_Clicked += new SettingsControl.SettingDone(uc_Setting_SettingDone_Clicked);
                    uc_Setting.SettingCancel_Clicked += new SettingsControl.SettingCancel(uc_Setting_SettingCancel_Clicked);
                    BelreRio.CommonControls.Common.OnShowEventInEditModeToolBox += new BelreRio.CommonControls.Common.ShowEventInEditModeToolBox(Common_OnShowEventInEditModeToolBox);
                    // The sync button is handled on PreviewMouseLeftButtonUp, not on Click.
                    btnGoogleSynch.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(btnGoogleSynch_PreviewMouseLeftButtonUp);
                    btnSaveEventInEdit.Click += new RoutedEventHandler(btnSaveEventInEdit_Click);
                    btnCancelEventInEdit.Click += new RoutedEventHandler(btnCancelEventInEdit_Click);
                    grdEventInEditModeToolBar.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(grdEventInEditModeToolBar_PreviewMouseLeftButtonUp);
                    uc_PrintSettings.onPrintSettingsCancelClicked += new PrintSettings.PrintSettingsCancelClicked(uc_PrintSettings_onPrintSettingsCancelClicked);
                    // A raise adds the file watcher if it isn't there yet (see AddWatcherForCalendarsxml).
                    BelreRio.CommonControls.Common.OnAddWatcherForCalendarXml += new BelreRio.CommonControls.Common.AddWatcherForCalendarXml(Common_OnAddWatcherForCalendarXml);
                    uc_PrintEventsSettings.onPrintSettingsCancelClicked += new PrintEventsSettings.PrintSettingsCancelClicked(uc_PrintEventsSettings_onPrintSettingsCancelClicked);
                    uc_PrintEventsSettings.onPrintEventsSettingsNextClicked += new PrintEventsSettings.PrintEventsSettingsNextClicked(uc_PrintEventsSettings_onPrintEventsSettingsNextClicked);
                    BelreRio.CommonControls.Common.HandleOkOnError += new BelreRio.CommonControls.Common.handleOkOnError(Common_HandleOkOnError);
                } else {
                    // Each removal mirrors one addition above. The view events are guarded with
                    // null checks, uc_Day's included.
                    uc_PrintEventsSettings.onPrintSettingsCancelClicked -= new PrintEventsSettings.PrintSettingsCancelClicked(uc_PrintEventsSettings_onPrintSettingsCancelClicked);
                    uc_PrintEventsSettings.onPrintEventsSettingsNextClicked -= new PrintEventsSettings.PrintEventsSettingsNextClicked(uc_PrintEventsSettings_onPrintEventsSettingsNextClicked);
                    uc_PrintSettings.onPrintSettingsCancelClicked -= new PrintSettings.PrintSettingsCancelClicked(uc_PrintSettings_onPrintSettingsCancelClicked);
                    rdbtnSettings.Click -= new RoutedEventHandler(rdbtnSettings_Click);
                    rdbtnDayView.Click -= new RoutedEventHandler(rdbtnDayView_Click);
                    rdbtnMonthView.Click -= new RoutedEventHandler(rdbtnMonthView_Click);
                    rdbtnWeekView.Click -= new RoutedEventHandler(rdbtnWeekView_Click);
                    rdbtnYearView.Click -= new RoutedEventHandler(rdbtnYearView_Click);
                    btnAddEvent.Click -= new RoutedEventHandler(btnAddEvent_Click);
                    btnShowToday.Click -= new RoutedEventHandler(btnShowToday_Click);
                    uc_Event_n_Weather.LoadEventKioskInEditMode -= new Events_n_Weather.LoadEventKiosk(uc_Event_n_Weather_LoadEventKioskInEditMode);
                    uc_Events.EnabledWeatherControl_Clicked -= new BelreRio.Controls.Events.EnabledWeatherControl(uc_Events_EnabledWeatherControl_Clicked);
                    uc_Events.onCloseEventKiosk -= new BelreRio.Controls.Events.CloseEventKiosk(uc_Events_onCloseEventKiosk);
                    uc_Events.onTitleOutOfFocus -= new BelreRio.Controls.Events.TitleOutOfFocus(uc_Events_onTitleOutOfFocus);
                    uc_Events.onCancelClick -= new Events.CancelClick(uc_Events_onCancelClick);
                    uc_Events.onEventDateChanged -= new Events.EventDateChanged(uc_Events_onEventDateChanged);
                    uc_Event_n_Weather.OnRefreshMediumView -= new BelreRio.Controls.Events_n_Weather.RefreshMediumView(uc_Event_n_Weather_OnRefreshMediumView);
                    uc_Events.DisableButtons_OnLargeLayout -= new BelreRio.Controls.Events.DisableButtonsOnLargeLayout(uc_Events_DisableButtons_OnLargeLayout);
                    BelreRio.CommonControls.Common.OnEventKioskEventChanged -= new BelreRio.CommonControls.Common.EventKioskEventChanged(Common_OnEventKioskEventChanged);
                    BelreRio.CommonControls.Common.RaiseError -= new BelreRio.CommonControls.Common.raiseError(Common_RaiseError);
                    BelreRio.CommonControls.Common.OnPrintSingleDayEvent -= new BelreRio.CommonControls.Common.PrintSingleDayOfEvent(Common_OnPrintSingleDayEvent);
                    BelreRio.CommonControls.Common.OnRefreshEventList -= new BelreRio.CommonControls.Common.RefreshEventList(Common_OnRefreshEventList);
                    if (uc_Day != null) {
                        uc_Day.onCurrentDateNotCentered -= new BelreRio.Controls.DayView.CurrentDateNotCentered(uc_Day_onCurrentDateNotCentered);
                    }
                    if (uc_Year != null) {
                        uc_Year.MonthClicked -= new YearView.monthClicked(uc_Year_MonthClicked);
                    }
                    if (uc_Week != null) {
                        uc_Week.DayClicked -= new WeekView.WeekDayClicked(uc_Week_DayClicked);
                    }
                    if (uc_Month != null) {
                        uc_Month.DayClicked -= new MonthView.dayClicked(uc_Month_DayClicked);
                    }
                    uc_Events.onEmailControlClicked -= new BelreRio.Controls.Events.EmailControlClicked(uc_Events_onEmailControlClicked);

                    uc_Setting.SettingDone_Clicked -= new SettingsControl.SettingDone(uc_Setting_SettingDone_Clicked);
                    uc_Setting.SettingCancel_Clicked -= new SettingsControl.SettingCancel(uc_Setting_SettingCancel_Clicked);
                    BelreRio.CommonControls.Common.OnInlineEvent_Changed -= new BelreRio.CommonControls.Common.InlineEventChange(Common_OnInlineEvent_Changed);
                    BelreRio.CommonControls.Common.OnShowEventInEditModeToolBox -= new BelreRio.CommonControls.Common.ShowEventInEditModeToolBox(Common_OnShowEventInEditModeToolBox);
                    btnGoogleSynch.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(btnGoogleSynch_PreviewMouseLeftButtonUp);
                    btnSaveEventInEdit.Click -= new RoutedEventHandler(btnSaveEventInEdit_Click);
                    btnCancelEventInEdit.Click -= new RoutedEventHandler(btnCancelEventInEdit_Click);
                    btnPrint.Click -= new RoutedEventHandler(btnPrint_Click);
                    grdEventInEditModeToolBar.PreviewMouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(grdEventInEditModeToolBar_PreviewMouseLeftButtonUp);
                    BelreRio.CommonControls.Common.OnAddWatcherForCalendarXml -= new BelreRio.CommonControls.Common.AddWatcherForCalendarXml(Common_OnAddWatcherForCalendarXml);
                    BelreRio.CommonControls.Common.HandleOkOnError -= new BelreRio.CommonControls.Common.handleOkOnError(Common_HandleOkOnError);
                }
            }
            catch (Exception ex) {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Event Handler for on Close of the PrintSettings Screen
        /// </summary>
        private void Common_HandleOkOnError(object sender)
        {
            // An error box's OK closes the print wizard and the print settings screen together,
            // returning the layout to its normal button state.
            ClosePrintControl();
            ClosePrint();
        }


        /// <summary>
        /// Event Handler for EventPrintSettings
        /// </summary>
        private void uc_PrintEventsSettings_onPrintEventsSettingsNextClicked()
        {
            try
            {
                // The settings screen is hidden before printing starts.
                uc_PrintEventsSettings.Visibility = Visibility.Collapsed;
                // Hidden, not collapsed: PrintView measures the printed events in the list that
                // PrintSettings holds inside this grid.
                grdPrintSettingsBackgroundFader.Visibility = Visibility.Hidden;

                // ClosePrintControl sets the field to null after each print, so a new wizard is
                // built and wired here when needed.
                if (uc_PrintUserControl == null)
                {
                    uc_PrintUserControl = new MivoNo.UserControls.WPF.Print.PrintUserControl(CultureInfo.CurrentUICulture, "EvlaRix", "4b7a8f7c-aea9-4472-8d30-f1af2a99f94a", Visibility.Visible);
                    SetHandlesForPrintUserControl(true);
                }
                if (uc_PrintUserControl != null)
                {
                    // The wizard is added only once. It covers rows 0 to 5 at z-index 100, and
                    // UpdateLayout measures it before PrintView fills it.
                    if (!grdMain.Children.Contains(uc_PrintUserControl))
                    {
                        Grid.SetRow(uc_PrintUserControl, 0);
                        Grid.SetRowSpan(uc_PrintUserControl, 6);
                        Canvas.SetZIndex(uc_PrintUserControl, 100);
                        grdMain.Children.Add(uc_PrintUserControl);
                        grdMain.UpdateLayout();
                    }
                }

                // PrintView is queued at DataBind priority, so it runs after this handler returns
                // and after the settings screen has been hidden.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new ThreadStart(PrintView));

                // With the details panel open, the transparent cover stays in place. Otherwise the
                // fader returns.
                if (uc_Events != null && boolShowEventKiosk)
                {
                    uc_Events_DisableButtons_OnLargeLayout(true);
                }
                else
                {
                    uc_Events_DisableButtons_OnLargeLayout(false);
                }
                // Queued at Background priority, which is lower than DataBind, so the info overlay
                // is hidden after PrintView has run.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(GridVisibility));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Event Handler for PrintEventsSettings Screen
        /// </summary>
        private void uc_PrintEventsSettings_onPrintSettingsCancelClicked()
        {
            try
            {
                ClosePrint();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        public void ClosePrint()
        {
            // Hides the print-events settings and its fader. Then the button state is restored
            // from the edit state.
            uc_PrintEventsSettings.Visibility = Visibility.Collapsed;
            grdPrintSettingsBackgroundFader.Visibility = Visibility.Collapsed;
            // While an event is being edited inline, the toolbar buttons stay mostly disabled.
            // EnableDisableButtons still enables Print and, away from today, Today.
            if (BelreRio.CommonControls.Common.EventInEditMode != null)
            {
                EnableDisableButtons(false);
            }
            else
            {
                EnableDisableButtons(true);
            }
            // Restores the cover that matches the details panel's state: the transparent
            // background while it is open, the fader otherwise.
            if (uc_Events != null && boolShowEventKiosk)
            {
                uc_Events_DisableButtons_OnLargeLayout(true);
            }
            else
            {
                uc_Events_DisableButtons_OnLargeLayout(false);
            }
        }

        /// <summary>
        /// Function to close the PrintControl
        /// </summary>
        public void ClosePrintControl()
        {
            if (uc_PrintUserControl != null)
            {
                // Close runs whenever the wizard exists. It is detached, unwired and set to null
                // only if it is a child of grdMain.
                uc_PrintUserControl.Close();
                if (grdMain.Children.Contains(uc_PrintUserControl))
                {
                    grdMain.Children.Remove(uc_PrintUserControl);
                    SetHandlesForPrintUserControl(false);
                    uc_PrintUserControl = null;
                    grdMain.UpdateLayout();
                }
            }
        }


        /// <summary>
        /// Event Handler for PreviousButtonClick event from PrintUserControl
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uc_PrintUserControl_PreviousButtonClicked(object sender, RoutedEventArgs e)
        {
            // Steps back from the wizard: the wizard is discarded, the toolbar buttons are
            // disabled, and the settings screen reappears with its earlier choices.
            ClosePrintControl();
            DisableAllButtons();
            ShowPrintEventsSettingScreenOnPreviousClick();

        }

        /// <summary>
        /// Function to show the PrintEventSettings on Previous Button Click
        /// </summary>
        private void ShowPrintEventsSettingScreenOnPreviousClick()
        {
            // Unlike ShowPrintEventsSettingScreen, this does not call FillDetails or InsertDate,
            // so the values the user entered before pressing Next are kept.
            BelreRio.CommonControls.Common.IsPrinterSettingVisible = true;
            uc_Events_DisableButtons_OnLargeLayout(true);
            uc_PrintEventsSettings.Visibility = Visibility.Visible;
            grdPrintSettingsBackgroundFader.Visibility = Visibility.Visible;
            uc_PrintEventsSettings.setDefaultFocus();
        }


        /// <summary>
        /// Event Handler for ApplicationPrintingCompleted event from PrintUserControl
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uc_PrintUserControl_ApplicationPrintingCompleted(object sender, RoutedEventArgs e)
        {
            // A finished print gets the same cleanup as a cancelled one: the wizard is closed and
            // the settings screen is hidden.
            ClosePrintControl();
            ClosePrint();
        }
        /// <summary>
        /// Event Handler for ApplicationPrintingCancelled event from PrintUserControl
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uc_PrintUserControl_ApplicationPrintingCancelled(object sender, RoutedEventArgs e)
        {
            ClosePrintControl();
            ClosePrint();
        }

        /// <summary>
        /// Event handler for AddWatcherForCalendarsxml event
        /// </summary>
        private void Common_OnAddWatcherForCalendarXml()
        {
            // AddWatcherForCalendarsxml does nothing if the watcher already exists or the data
            // folder is still missing.
            AddWatcherForCalendarsxml();
        }

        private void Common_OnRefreshEventList() {
            try {
                // The reload is queued on the application dispatcher, so this can be raised from
                // any thread. Failures here are ignored without logging.
                if (uc_Event_n_Weather != null) {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(uc_Event_n_Weather.DisplayEvents));
                }
            }
            catch { }
        }

        private void uc_Events_onCancelClick(BelreRio.Controls.EventObjectUI EventObjectUI) {
            try {
                // Lets the day view put the event back as it was before the details panel edited
                // it.
                uc_Day.UpdateEventonCancel(EventObjectUI);
            }
            catch (Exception ex) {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void uc_Event_n_Weather_OnRefreshMediumView() {
            // Forwards the side panel's request to this control's CallMediumViewRefresh
            // subscribers.
            if (_callMediumViewRefresh != null) {
                _callMediumViewRefresh.Invoke();
            }
        }

        private void Common_OnPrintSingleDayEvent(BelreRio.Objects.EventObject objEvent) {
            // The same printer check as the Print button. With no usable printer, an error with
            // only an OK button is shown instead.
            bool boolPrinterInstalled = CheckIfPrinterInstalled();
            if (!boolPrinterInstalled)
            {
                BelreRio.CommonControls.Common.HandleError(new Exception(Application.Current.FindResource("ERR_PrinterNotAvailable").ToString()), "", new object(), true, false, false);
            }
            else
            {

                BelreRio.CommonControls.Common.IsPrinterSettingVisible = false;
                    // Printing one event always uses the event-details layout, whatever view is
                    // loaded. The settings screen then opens with the toolbar buttons disabled.
                    BelreRio.CommonControls.Common.EventsPrintSettings = BelreRio.CommonControls.Common.EventPrintSettings.PrintEventDetails;
                    DisableAllButtons();
                    ShowPrintEventsSettingScreen();

            }
        }

        /// <summary>
        /// This function checks whether printer is installed (So that on click of Print button user gets either print screen or an error message on the basis of the status of printing devices)
        /// </summary>
        /// <returns></returns>
        private bool CheckIfPrinterInstalled()
        {
            bool boolPrinterInstalled = false;

            // Counts the queues that can produce paper. A queue is skipped if it is an XPS device,
            // if its name or description contains "PDF" or "XPS", or if its name matches a fax
            // queue.
            LocalPrintServer printServer = new LocalPrintServer();
            EnumeratedPrintQueueTypes[] enumerationFlagsForFax = { EnumeratedPrintQueueTypes.Fax };
            // Fax queues are listed separately so they can be matched by full name and left out of
            // the count.
            PrintQueueCollection pqcFaxes = printServer.GetPrintQueues(enumerationFlagsForFax);

            // Looks at both local queues and connected network queues.
            PrintQueueCollection pqcLocalOrConnectionPrintQueue = printServer.GetPrintQueues(new EnumeratedPrintQueueTypes[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });

            IEnumerator<PrintQueue> pqei = pqcLocalOrConnectionPrintQueue.GetEnumerator();

            bool boolIsFaxPrinter = false;
            bool boolIsDefault = false;

            int intPrinterCount = 0;

            while (pqei.MoveNext())
            {
                boolIsFaxPrinter = false;

                // File-writing queues are recognised by the XpsDevice flag or by "PDF" or "XPS"
                // anywhere in the upper-cased name or description. Such queues are never counted.
                if (pqei.Current.IsXpsDevice || pqei.Current.FullName.ToUpperInvariant().Contains("PDF") || pqei.Current.Description.ToUpperInvariant().Contains("PDF") || pqei.Current.FullName.ToUpperInvariant().Contains("XPS") || pqei.Current.Description.ToUpperInvariant().Contains("XPS") )
                {
                   if (pqei.Current.FullName.ToUpperInvariant().Equals(printServer.DefaultPrintQueue.FullName.ToUpperInvariant()))
                   {
                       boolIsDefault = true;
                   }
                }
                else
                {
                    // Names are compared case-insensitively against every fax queue. The first
                    // match marks this queue as a fax.
                    foreach (PrintQueue pqFax in pqcFaxes)
                    {
                        if (pqei.Current.FullName.ToUpperInvariant().Equals(pqFax.FullName.ToUpperInvariant()))
                        {
                            boolIsFaxPrinter = true;
                            break;
                        }
                    }

                    if (!boolIsFaxPrinter)
                    {
                        if (boolIsDefault)
                        {
                            boolIsDefault = false;
                        }
                        // Any other queue counts. For example, a PDF writer, a fax and one laser
                        // printer give a count of 1, so the method returns true.
                        intPrinterCount = intPrinterCount + 1;
                    }
                }
            }

            // Both enumerated collections are disposed before returning.
            pqcFaxes.Dispose();
            pqcLocalOrConnectionPrintQueue.Dispose();

            // At least one counted queue means a printer is installed.
            if (intPrinterCount > 0)
            {
                boolPrinterInstalled = true;
            }
            else
            {
                boolPrinterInstalled = false;
            }

            return boolPrinterInstalled;
        }

        private void grdEventInEditModeToolBar_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Only an OriginalSource whose exact type is Button is excluded, so the Save and
                // Cancel buttons keep their Click behaviour. A click on any other part of the
                // toolbar counts as a request to go to the edited event.
                if (e.OriginalSource.GetType().FullName != "System.Windows.Controls.Button")
                {
                    // If the day view is not on the edited event's date, or another view is
                    // loaded, the day view opens at the event's date. Otherwise the event is
                    // scrolled into view.
                    if ((uc_Day.CurrentActiveDate.Date != BelreRio.CommonControls.Common.CurrentEditEventDate.Date) || (BelreRio.CommonControls.Common.CurrentLoadedView != "DayView"))
                    {
                        ShowDayView(Convert.ToDateTime((BelreRio.CommonControls.Common.EventInEditMode as BelreRio.Controls.EventObjectUI).EventDate));
                    }
                    else
                    {
                        (BelreRio.CommonControls.Common.EventInEditMode as BelreRio.Controls.EventObjectUI).BringIntoView();
                    }
                    // The toolbar is hidden once the user has gone to the event.
                    ShowEventInEditModeToolBar(false);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void Common_OnShowEventInEditModeToolBox(bool ShowToolBar)
        {
            try
            {
                // Common raises this to show or hide the toolbar. ShowEventInEditModeToolBar
                // applies its own checks before showing it.
                ShowEventInEditModeToolBar(ShowToolBar);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

        }

        private void btnCancelEventInEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (BelreRio.CommonControls.Common.EventInEditMode != null)
                {
                    // Reports a Cancel for the edited event through Common. This must happen
                    // before EventInEditMode is cleared, because the call reads that event.
                    BelreRio.CommonControls.Common.UpdateEventInline(BelreRio.CommonControls.Common.EventInEditMode, (BelreRio.CommonControls.Common.EventInEditMode as BelreRio.Controls.EventObjectUI).Event, "Cancel", true);
                    System.Windows.Media.Animation.Storyboard stbrd = (System.Windows.Media.Animation.Storyboard)FindResource("OnLoadedEditEventBorderOnExit");
                    stbrd.Begin(grdEventInEditModeToolBar, true);
                    // Clearing the shared reference ends inline edit mode for every control that
                    // reads it.
                    BelreRio.CommonControls.Common.EventInEditMode = null;
                    BelreRio.CommonControls.Common.CallEventKioskClosed();
                    ShowEventInEditModeToolBar(false);
                    if (uc_Day != null)
                    {
                        // All three day panels are refreshed, because the cancelled event may
                        // appear on the previous, current or next one.
                        uc_Day.current.refreshDayview();
                        uc_Day.previous.refreshDayview();
                        uc_Day.next.refreshDayview();
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void btnSaveEventInEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (uc_Day != null && uc_Day.current != null)
                {
                    // Only the current day panel is asked to save. The toolbar is hidden whether
                    // or not a panel exists.
                    uc_Day.current.SaveInlineEvent();
                }
                ShowEventInEditModeToolBar(false);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void uc_Events_onEmailControlClicked(bool _IsMailBeSend, BelreRio.Classes.SendMail.ObjectStatus status, bool boolRefreshDayView)
        {
            try
            {
                // Records why settings are being opened. The settings Done and Cancel handlers act
                // on these values and then reset them.
                _IsSettingLoadedFromEmail = true;
                _IsMailToBeSendFromSetting = _IsMailBeSend;
                _IsDayViewToBeRefreshed = boolRefreshDayView;
                eventStatus = status;
                LoadSettingScreen();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

        }

        private void btnGoogleSynch_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // User details are reloaded on every click. The worker thread reads these fields
            // later, and GetUserDetails can leave objUser null.
            objUser = new BelreRio.Objects.UserObject();
            objUserClass = new BelreRio.Classes.UserClass();

            objUser = objUserClass.GetUserDetails(BelreRio.DAL.Common.CommonDataFunctions.familyID);
            // The "sync in progress" overlay is shown before the worker starts. GridVisibility
            // hides it once the sync has finished.
            grdMainOuterMost.Visibility = Visibility.Visible;
            grdPrintInfoBox.Visibility = Visibility.Visible;
            tblInformationDialog.Text = (string)FindResource("EK_SyncInProgress");
            // The thread name chosen below selects the sync. A Google entry wins over Windows or
            // File when both are listed, so ["Windows", "Google"] gives "GCalSync".
            SyncNowThread = new Thread(SyncNow);
            if (objUser != null)
            {
                if (objUser.CalendarsToSyncWith != null && objUser.CalendarsToSyncWith.Contains("Google"))
                {
                    SyncNowThread.Name = "GCalSync";
                }
                else if (objUser.CalendarsToSyncWith != null)
                {
                    if ((objUser.CalendarsToSyncWith.Contains("Windows")) || (objUser.CalendarsToSyncWith.Contains("File")))
                    {
                        SyncNowThread.Name = "WCAlSync";
                    }
                }
            }
            if (SyncNowThread.Name == null)
            {
                // No calendar is set to sync with: take the overlay down again.
                grdMainOuterMost.Visibility = Visibility.Hidden;
                grdPrintInfoBox.Visibility = Visibility.Hidden;
            }
            else if (SyncNowThread.Name.ToLowerInvariant() == "GCalSync".ToLowerInvariant() && (!BelreRio.CommonControls.Common.IsGoogleSyncOn))
            {
                // A Google sync starts only if none is already marked as running. If one is
                // running, nothing starts here, and the overlay is hidden when the running sync
                // finishes.
                BelreRio.CommonControls.Common.IsGoogleSyncOn = true;
                // The apartment state has to be set before Start, as SetApartmentState requires.
                SyncNowThread.SetApartmentState(ApartmentState.STA);
                SyncNowThread.Start();
            }
            else if (SyncNowThread.Name.ToLowerInvariant() == "WCAlSync".ToLowerInvariant())
            {
                // A Windows or File sync starts whether or not IsWindowsSyncOn is already set.
                BelreRio.CommonControls.Common.IsWindowsSyncOn = true;
                SyncNowThread.SetApartmentState(ApartmentState.STA);
                SyncNowThread.Start();
            }
        }

        private void SyncNow()
        {
            try
            {
                // Runs the whole sync, including the cache update, the wait and the side-panel
                // refresh, on this worker thread.
                GoogleCalendarSynchronization();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            finally
            {
                // Clears only the flag that matches this thread's name, compared in lower case
                // (for example "gcalsync").
                if (Thread.CurrentThread.Name.ToLowerInvariant() == "GCalSync".ToLowerInvariant() && BelreRio.CommonControls.Common.IsGoogleSyncOn)
                {
                    BelreRio.CommonControls.Common.IsGoogleSyncOn = false;
                }
                else if (Thread.CurrentThread.Name.ToLowerInvariant() == "WCAlSync".ToLowerInvariant() && BelreRio.CommonControls.Common.IsWindowsSyncOn)
                {
                    BelreRio.CommonControls.Common.IsWindowsSyncOn = false;
                }
            }

            // The view refresh runs on a further thread and is not waited for. The medium view
            // refresh is invoked here on the sync thread.
            Thread tRefreshDayView = new Thread(RefreshView);
            tRefreshDayView.Start();
            if (_callMediumViewRefresh != null)
            {
                _callMediumViewRefresh.Invoke();
            }


        }

        private void GoogleCalendarSynchronization()
        {
            string userName = string.Empty;
            string password = string.Empty;
            // Either the mail credentials or the separate internet calendar credentials are used,
            // depending on the user's setting.
            if (objUser.IsSameAsInternetCalendar)
            {
                userName = objUser.CalendarUserNameforMail;
                password = objUser.CalendarUserPassword;
            }
            else
            {
                userName = objUser.InternetCalUserName;
                password = objUser.InternetCalPassword;
            }

            // The Google path needs a non-empty user name, a non-empty password and a Google
            // entry. Otherwise the Windows or File path is tried, so a Google entry with an empty
            // password plus a Windows entry runs the Windows sync.
            if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password) && objUser.CalendarsToSyncWith != null && objUser.CalendarsToSyncWith.Contains("Google"))
            {
                SyncWithGoogle();
            }
            else if (objUser.CalendarsToSyncWith != null)
            {
                if ((objUser.CalendarsToSyncWith.Contains("Windows")) || (objUser.CalendarsToSyncWith.Contains("File")))
                {
                    try
                    {
                        // After a settings change, the next sync is marked as a first sync, and
                        // the changed flag is cleared both in storage and in memory so later syncs
                        // are not treated as first ones.
                        if (objUser.IsSettingsChanged)
                        {
                            BelreRio.CommonControls.Common.isFirstSync = true;
                            if (objUserClass == null)
                            {
                                objUserClass = new BelreRio.Classes.UserClass();
                            }
                            objUserClass.SetSettingsChangedParameter(false);
                            objUser.IsSettingsChanged = false;
                        }
                        // Failures of the Windows or File sync are logged here, and the cache
                        // update below still runs.
                        LorvoVan.BLL.WCalServiceClass objWindowsCalendarService = new LorvoVan.BLL.WCalServiceClass();
                        objWindowsCalendarService.WindowsCalendarSynch();
                    }
                    catch (Exception ex)
                    {
                        LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                    }
                }
            }

            // Starts the cache update, then polls every 3 ms until EventsCache reports it is no
            // longer running, so the side list is refreshed from the new data.
            BelreRio.CommonControls.Common.UpdateCacheForService();
            while (BelreRio.CommonControl.EventsCache.IsCacheRunning)
            {
                Thread.Sleep(3);
            }

            // The overlay is hidden at Input priority, while DisplayEvents is invoked at the
            // higher Normal priority and waited for. When both are queued, the list is refreshed
            // before the overlay goes away.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new ThreadStart(GridVisibility));

            this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(uc_Event_n_Weather.DisplayEvents));
        }

        /// <summary>
        ///Sychronize the data from google calendar.
        /// </summary>
        private void SyncWithGoogle()
        {
            bool mutexExisted = false;
            Mutex mutexGoogleCalendarSync = null;

            try
            {
                try
                {
                    // The named system mutex coordinates Google syncs across threads and
                    // processes. If the mutex already exists, another sync is in progress.
                    mutexGoogleCalendarSync = Mutex.OpenExisting("LCCalendarMutex");
                    mutexExisted = true;
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    // No holder was found, so this call creates the mutex, owns it and runs the
                    // sync itself.
                    mutexGoogleCalendarSync = new Mutex(true, "LCCalendarMutex");
                }

                if (mutexExisted)
                {
                    // Waits until the other sync releases the mutex, then releases it at once
                    // without syncing again.
                    mutexGoogleCalendarSync.WaitOne();
                    mutexGoogleCalendarSync.ReleaseMutex();
                }
                else
                {
                    LorvoVan.BLL.GCalServiceClass objGoogleCalendarService = new LorvoVan.BLL.GCalServiceClass();
                    // The Google sync runs while this call holds the mutex.
                    objGoogleCalendarService.GoogleCalendarSynch();
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Only the creator releases ownership. Both paths close their handle.
                if (!mutexExisted && (mutexGoogleCalendarSync != null))
                {
                    mutexGoogleCalendarSync.ReleaseMutex();
                }

                if (mutexGoogleCalendarSync != null)
                {
                    mutexGoogleCalendarSync.Close();
                }
            }
        }

        private void RefreshView()
        {
            try
            {
                // Switches on the value last passed to HighLightTopButton. Year and Settings have
                // no case, so nothing is refreshed for them.
                switch (_strViewLoaded)
                {
                    case "Day":
                        uc_Day.RefreshDayViewEvents();
                        break;

                    case "Week":
                        uc_Week.RefreshWeekViewEvents();
                        break;

                    case "Month":
                        uc_Month.RefreshMonthViewEvents();
                        break;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }


        private void GridVisibility()
        {
            // Hides the dim overlay and its info box. It is queued after a sync and after a print.
            grdMainOuterMost.Visibility = Visibility.Hidden;
            grdPrintInfoBox.Visibility = Visibility.Hidden;
        }

        private void Common_RaiseError(Exception ex, string except, object sender, bool showOkay, bool showYes, bool showNo)
        {
            try
            {
                // Error text, buttons and sender go to the shared error control. Focus moves to OK
                // when OK is shown, and otherwise to No.
                uc_ErrorControl.Focus();
                uc_ErrorControl.Open(ex.Message, except, sender, showOkay, showNo, showYes);
                if (showOkay)
                {
                    uc_ErrorControl.SetFocusToOkButton();
                }
                else
                {
                    uc_ErrorControl.SetFocusToNoButton();
                }
            }
            catch (Exception ex1)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex1);
            }
        }

        private void uc_Events_onEventDateChanged(BelreRio.Controls.EventObjectUI objEventToMove)
        {
            try
            {
                // The day view moves the event's UI to match the date chosen in the details panel.
                uc_Day.MoveEventOnDateChange(objEventToMove);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void Common_OnInlineEvent_Changed(object EventUI, BelreRio.Objects.EventObject objEvent, string strOperation, bool IsMailToBeSent)
        {
            // An empty operation changes nothing.
            if (!string.IsNullOrEmpty(strOperation))
            {
                // Operations are compared in lower case. "add" and "edit" disable the toolbar
                // buttons and give the details panel the event and its UI element.
                if ((strOperation.ToLowerInvariant() == "add") || (strOperation.ToLowerInvariant() == "edit"))
                {
                    EnableDisableButtons(false);
                    if (objEvent != null)
                    {
                        uc_Events.EventForEdit = objEvent;
                    }
                    if (EventUI != null)
                    {
                        uc_Events.EventElement = (BelreRio.Controls.EventObjectUI)EventUI;
                    }
                }
                else if ((strOperation.ToLowerInvariant() == "save") || (strOperation.ToLowerInvariant() == "delete") || (strOperation.ToLowerInvariant() == "cancel"))
                {

                    // "save", "delete" and "cancel" re-enable the buttons. The side list is
                    // refreshed only for save and delete, because a cancel changes no data.
                    EnableDisableButtons(true);
                    if (strOperation.ToLowerInvariant() != "cancel")
                    {
                        BelreRio.CommonControls.Common.CallRefreshEventList();
                    }
                }
                // Any non-empty operation closes the edit toolbar if it is showing.
                if (grdEventInEditModeToolBar.Visibility == Visibility.Visible)
                {
                    System.Windows.Media.Animation.Storyboard stbrd = (System.Windows.Media.Animation.Storyboard)FindResource("OnLoadedEditEventBorderOnExit");
                    stbrd.Begin(grdEventInEditModeToolBar, true);
                    grdEventInEditModeToolBar.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void uc_Events_DisableButtons_OnLargeLayout(bool boolEnable)
        {
            try
            {
                // True puts up the transparent background and removes the fader. False restores
                // the fader, but only while the settings screen is not visible, because settings
                // keep their own background.
                if (boolEnable)
                {
                    TransparentBG.Visibility = Visibility.Visible;
                    Fadder.Visibility = Visibility.Collapsed;

                }
                else
                {
                    if (uc_Setting.Visibility != Visibility.Visible)
                    {
                        Fadder.Visibility = Visibility.Visible;
                        TransparentBG.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void uc_Events_onTitleOutOfFocus()
        {
            try
            {
                // Copies the title typed in the details panel onto the event's element in the day
                // view.
                uc_Day.UpdateEventObjectUIText(uc_Events.EventElement);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void uc_Day_onCurrentDateNotCentered(bool Show)
        {
            try
            {
                // The Today button follows the day view's report of whether today is centred, and
                // is changed only when its state differs.
                if ((!btnShowToday.IsEnabled) && (Show != false))
                {
                    btnShowToday.IsEnabled = true;
                }
                else if (btnShowToday.IsEnabled && (!Show))
                {
                    btnShowToday.IsEnabled = false;
                }

                // While an event is edited inline, moving the day view to a date other than the
                // event's date shows the toolbar, unless the details panel is showing.
                if (BelreRio.CommonControls.Common.EventInEditMode != null)
                {
                    if ((uc_Day.CurrentActiveDate != BelreRio.CommonControls.Common.CurrentEditEventDate) && BelreRio.CommonControls.Common.EventInEditMode != null)
                    {
                        // If the event was just saved from the panel, the first such move only
                        // clears IsEventSavedFromEventPanel, and a later move shows the toolbar.
                        // Returning to the event's own date also clears the flag.
                        if ((uc_Day.CurrentActiveDate.Date != Convert.ToDateTime((BelreRio.CommonControls.Common.EventInEditMode as BelreRio.Controls.EventObjectUI).EventDate).Date) && !BelreRio.CommonControls.Common.IsEventSavedFromEventPanel)
                        {
                            if (!uc_Events.Show)
                            {
                                ShowEventInEditModeToolBar(true);
                            }
                        }
                        else
                        {
                            BelreRio.CommonControls.Common.IsEventSavedFromEventPanel = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void uc_Events_onCloseEventKiosk()
        {
            try
            {
                // Closing the details panel re-enables the toolbar buttons and clears the loaded
                // flag, so LoadEventKioskIfRequired stops reopening it.
                EnableDisableButtons(true);
                IsEventKisokLoaded = false;
                if (brdLeftBackgroundForEventKiosk.Visibility == Visibility.Visible)
                {
                    brdLeftBackgroundForEventKiosk.Visibility = Visibility.Collapsed;
                }
                // The weather panel's border is hidden only if it exists and is visible.
                if ((uc_Event_n_Weather._brdWeatherPanel != null) && (uc_Event_n_Weather._brdWeatherPanel.Visibility == Visibility.Visible))
                {
                    uc_Event_n_Weather._brdWeatherPanel.Visibility = Visibility.Collapsed;
                }
                uc_Events_DisableButtons_OnLargeLayout(false);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void uc_Event_n_Weather_LoadEventKioskInEditMode(BelreRio.Objects.EventObject objEvent)
        {
            OpenEventKioskInEditMode(objEvent);
        }

        public void OpenEventKioskInEditMode(BelreRio.Objects.EventObject objEvent)
        {
            try
            {
                // The side panel is hidden only if it is still in grdOnTopLayer.
                if (grdOnTopLayer.Children.Contains(uc_Event_n_Weather))
                {
                    uc_Event_n_Weather.Show = false;
                    uc_Event_n_Weather.Visibility = Visibility.Collapsed;
                }
                // The event is put into details-edit state, wrapped in a new UI element, and
                // shared as the edited event and as the panel's element.
                objEvent.EventState = BelreRio.Objects.EventObject.EventStates.DetailsEdit;
                BelreRio.Controls.EventObjectUI objEventUI = new BelreRio.Controls.EventObjectUI(objEvent);
                objEventUI.IsInEditMode = true;
                BelreRio.CommonControls.Common.EventInEditMode = objEventUI;
                uc_Events.EventElement = objEventUI;
                // Both flags are set before ShowDayView, whose worker refresh then calls
                // LoadEventKioskIfRequired. That opens the panel with the "WeatherControl" origin.
                boolShowEventKiosk = true;
                IsEventKisokLoaded = true;
                uc_Events.EventOrignatedSource = "WeatherControl";
                ShowDayView(objEvent.Date_From);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

        }

        private void uc_Events_EnabledWeatherControl_Clicked()
        {
            try
            {
                // The details panel is closed first. The side panel is re-added to grdOnTopLayer
                // if another handler removed it.
                CloseEventPanel();
                //..Refresh the grdOnTopLayer as it also contains the EventControl and after closing the EventControl refresh the view
                if (!grdOnTopLayer.Children.Contains(uc_Event_n_Weather))
                {
                    grdOnTopLayer.Children.Add(uc_Event_n_Weather);
                    Grid.SetColumn(uc_Event_n_Weather, 2);
                }

                // The side panel is shown and refreshed only while settings are closed. The medium
                // view refresh is raised in either case.
                if (!_IsSettingClicked)
                {
                    uc_Event_n_Weather.DisplayEvents();
                    uc_Event_n_Weather.Visibility = Visibility.Visible;
                    uc_Event_n_Weather.Show = true;
                    uc_Event_n_Weather.Focus();
                }
                if (_callMediumViewRefresh != null)
                {
                    _callMediumViewRefresh.Invoke();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// closes the user control for event details and when user clicks 
        /// cancel button
        /// </summary>
        public void CloseEventPanel()
        {
            // Hides the panel, clears its fields and marks it closed. The setter also updates
            // Common.IsEventKioskOpen.
            uc_Events.Show = false;
            uc_Events.Visibility = Visibility.Hidden;
            uc_Events.ClearControls();
            boolShowEventKiosk = false;
        }

        private void ShowPrintSettingScreen()
        {
            try
            {
                // The print settings need the date on screen. In the day view, one of three panels
                // (previous, current, next) is centred, and that panel's date is used.
                BelreRio.CommonControls.Common.IsPrinterSettingVisible = true;
                uc_Events_DisableButtons_OnLargeLayout(true);
                uc_PrintSettings.FillDetails();
                DateTime dtDayDate = DateTime.Now;
                if (BelreRio.CommonControls.Common.CurrentLoadedView.ToLowerInvariant() == "dayview")
                {
                    if (uc_Day.current.IsCentered)
                    {
                        dtDayDate = uc_Day.current.DayDate;
                    }
                    else if (uc_Day.previous.IsCentered)
                    {
                        dtDayDate = uc_Day.previous.DayDate;
                    }
                    else
                    {
                        dtDayDate = uc_Day.next.DayDate;
                    }
                    // The navigation date follows the centred day panel, so later print steps use
                    // the day the user is looking at.
                    if (dtDayDate != BelreRio.CommonControls.Common.CurrentNavDate)
                    {
                        BelreRio.CommonControls.Common.CurrentNavDate = dtDayDate;
                    }
                    uc_PrintSettings.InsertDate(BelreRio.CommonControls.Common.CurrentNavDate);
                }
                else if (uc_Week != null)
                {
                    // In the week view, the centred week's start date is inserted. Other views
                    // insert no date.
                    if (uc_Week.current.IsCentered)
                    {
                        uc_PrintSettings.InsertDate(uc_Week.current.WeekDate);
                    }
                    else if (uc_Week.previous.IsCentered)
                    {
                        uc_PrintSettings.InsertDate(uc_Week.previous.WeekDate);
                    }
                    else
                    {
                        uc_PrintSettings.InsertDate(uc_Week.next.WeekDate);
                    }
                }
                uc_PrintSettings.Visibility = Visibility.Visible;
                grdPrintSettingsBackgroundFader.Visibility = Visibility.Visible;
                uc_PrintSettings.cmbPrintOptions.Focus();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void DisableAllButtons()
        {
            // Turns off Print, Add, Today and Sync together. Closing print settings restores them
            // through EnableDisableButtons.
            btnPrint.IsEnabled = false;
            btnAddEvent.IsEnabled = false;
            btnShowToday.IsEnabled = false;
            btnGoogleSynch.IsEnabled = false;
        }

        private void btnPrint_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The printer check runs before anything else, so with no usable printer the
                // settings screen never opens.
                bool boolPrinterInstalled = CheckIfPrinterInstalled();
                if (!boolPrinterInstalled)
                {
                    BelreRio.CommonControls.Common.HandleError(new Exception(Application.Current.FindResource("ERR_PrinterNotAvailable").ToString()), "", new object(), true, false, false);
                }
                else
                {

                    BelreRio.CommonControls.Common.IsPrinterSettingVisible = false;
                    // Day and week views print with descriptions. Any other view prints event
                    // details.
                    if (BelreRio.CommonControls.Common.CurrentLoadedView == "DayView" || BelreRio.CommonControls.Common.CurrentLoadedView == "WeekView") {
                        BelreRio.CommonControls.Common.EventsPrintSettings = BelreRio.CommonControls.Common.EventPrintSettings.PrintWithDescription;
                    } else {
                        BelreRio.CommonControls.Common.EventsPrintSettings = BelreRio.CommonControls.Common.EventPrintSettings.PrintEventDetails;
                    }

                    // The click time becomes the print start time. PrintView turns it into a
                    // scroll offset and into the hour range for the arrows.
                    DateTime dtPrintEventStartTime = DateTime.Now;
                    BelreRio.CommonControls.Common.printEventStartTime = dtPrintEventStartTime;
                    DisableAllButtons();
                    ShowPrintEventsSettingScreen();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void ShowPrintEventsSettingScreen()
        {

            try
            {
                // Marks the printer settings as visible and puts up the cover. The screen is then
                // filled with fresh defaults and the date shown on screen.
                BelreRio.CommonControls.Common.IsPrinterSettingVisible = true;
                uc_Events_DisableButtons_OnLargeLayout(true);
                uc_PrintEventsSettings.FillDetails();
                DateTime dtDayDate = DateTime.Now;
                // In the day view, whichever of the three panels is centred gives the date, and
                // the navigation date is moved to it.
                if (BelreRio.CommonControls.Common.CurrentLoadedView.ToLowerInvariant() == "dayview")
                {
                    if (uc_Day.current.IsCentered)
                    {
                        dtDayDate = uc_Day.current.DayDate;
                    }
                    else if (uc_Day.previous.IsCentered)
                    {
                        dtDayDate = uc_Day.previous.DayDate;
                    }
                    else
                    {
                        dtDayDate = uc_Day.next.DayDate;
                    }
                    if (dtDayDate != BelreRio.CommonControls.Common.CurrentNavDate)
                    {
                        BelreRio.CommonControls.Common.CurrentNavDate = dtDayDate;
                    }
                    uc_PrintEventsSettings.InsertDate(BelreRio.CommonControls.Common.CurrentNavDate);
                }
                else if (uc_Week != null)
                {
                    if (uc_Week.current.IsCentered)
                    {
                        uc_PrintEventsSettings.InsertDate(uc_Week.current.WeekDate);
                    }
                    else if (uc_Week.previous.IsCentered)
                    {
                        uc_PrintEventsSettings.InsertDate(uc_Week.previous.WeekDate);
                    }
                    else
                    {
                        uc_PrintEventsSettings.InsertDate(uc_Week.next.WeekDate);
                    }
                }
                uc_PrintEventsSettings.Visibility = Visibility.Visible;
                grdPrintSettingsBackgroundFader.Visibility = Visibility.Visible;
                uc_PrintEventsSettings.setDefaultFocus();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void uc_PrintSettings_onPrintSettingsCancelClicked()
        {
            try
            {
                // Closes the older print-settings screen. Buttons and cover are restored exactly
                // as ClosePrint restores them.
                uc_PrintSettings.Visibility = Visibility.Collapsed;
                grdPrintSettingsBackgroundFader.Visibility = Visibility.Collapsed;
                if (BelreRio.CommonControls.Common.EventInEditMode != null)
                {
                    EnableDisableButtons(false);
                }
                else
                {
                    EnableDisableButtons(true);
                }
                if (uc_Events != null && boolShowEventKiosk)
                {
                    uc_Events_DisableButtons_OnLargeLayout(true);
                }
                else
                {
                    uc_Events_DisableButtons_OnLargeLayout(false);
                }

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }



        private void PrintView()
        {
            try
            {
                Thread.CurrentThread.TrySetApartmentState(ApartmentState.STA);

                // These totals and lists are filled by the week or day branch below and then
                // paginated into page visuals.
                int eventCount = 0;
                EventPerDateEx allDayEventListDateObj = null;
                EventPerDateEx dailyCountEventListDateObj = null;
                EventPerDateEx evntList = null;

                int pageCount = 0;

                EventPerDateEx dateObjForMultiDayEvent = null;
                EventPerDateEx objRepeatEvents = null;
                EventPerDateEx objWeeklyRepeatEvents = null;

                DateTime dtTempDate = DateTime.Now;

                // A new print layout is built on every run. Wrapped in a Viewbox, it becomes page
                // one of ListVisual.
                prntLayoutWeek = new EvlaRix.PrintLayout();

                BelreRio.Classes.EventPrinting objPrint;

                try
                {
                    // If the printer cannot be opened, the printable area is 0 by 0, and every
                    // page size below follows from that.
                    objPrint = new BelreRio.Classes.EventPrinting(strSelectedPrinterName);
                }
                catch
                {
                    objPrint = null;
                }

                Size area;

                if (objPrint != null)
                {
                    area = objPrint.PrintableArea;
                }
                else
                {
                    area = new Size(0, 0);
                }

                // Collects the page visuals in print order. Page one is inserted at the front at
                // the end of this method.
                List<Visual> ListVisual = new List<Visual>();

                prntLayoutWeek.Visibility = Visibility.Visible;
                prntLayoutWeek.Opacity = 1;

                // Week print: the week view is loaded and the setting is not event details.
                if ((BelreRio.CommonControls.Common.CurrentLoadedView == "WeekView") && (BelreRio.CommonControls.Common.EventsPrintSettings != BelreRio.CommonControls.Common.EventPrintSettings.PrintEventDetails))
                {
                    prntLayoutWeek.pthArrow.Visibility = Visibility.Collapsed;
                    prntLayoutWeek.pthArrowUp.Visibility = Visibility.Collapsed;

                    // Set while the print-only controls are built, and reset at the end of the
                    // branch.
                    BelreRio.CommonControls.Common.IsLayoutForPrinting = true;
                    if (uc_Week != null)
                    {
                        // The centred week panel gives the start date. The heading shows start to
                        // start plus 6 days, and the date pickers show this month and the next.
                        if (uc_Week.current.IsCentered)
                        {
                            BelreRio.CommonControls.Common.CurrentWeekStartDate = uc_Week.current.WeekDate;
                        }
                        else if (uc_Week.previous.IsCentered)
                        {
                            BelreRio.CommonControls.Common.CurrentWeekStartDate = uc_Week.previous.WeekDate;
                        }
                        else
                        {
                            BelreRio.CommonControls.Common.CurrentWeekStartDate = uc_Week.next.WeekDate;
                        }

                        prntLayoutWeek.tblDateTimeForPrint.Text = GetDateInSystemFormat(BelreRio.CommonControls.Common.CurrentWeekStartDate, false) + " - " + GetDateInSystemFormat(BelreRio.CommonControls.Common.CurrentWeekStartDate.AddDays(6), false);
                        prntLayoutWeek.CurrentMonth.LoadDateSelectorForPrinting(BelreRio.CommonControls.Common.CurrentWeekStartDate);
                        prntLayoutWeek.NextMonth.LoadDateSelectorForPrinting(BelreRio.CommonControls.Common.CurrentWeekStartDate.AddMonths(1));
                    }
                    // The week grid itself is built from the week that contains CurrentNavDate.
                    DateTime dt = BelreRio.CommonControls.Common.CurrentNavDate;
                    DateTime dtStartDate = LorvoVan.BLL.CalendarDesign.GetStartDate(dt, LorvoVan.BLL.CalendarDesign.CalendarViews.WeekView);
                    DateTime dtEndDate = dtStartDate.AddDays(6);
                    BelreRio.Controls.CurrentWeekView cvWeek = new BelreRio.Controls.CurrentWeekView(dtStartDate, dtEndDate);
                    cvWeek.Style = (Style)FindResource("CurrentWeekViewPrintKey");

                    cvWeek.Width = 500;
                    cvWeek.Margin = new Thickness(0, 0, 0, 0);
                    cvWeek.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    cvWeek.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    prntLayoutWeek.PrintLayoutContainer.Child = cvWeek;
                    ((BelreRio.Controls.CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child).RefreshWeekViewForPrint();

                    prntLayoutWeek.tblEventsForDay.Text = ((string)FindResource("str_Print_MyEventsForWeek")).ToString();
                    DateTime dtForScrollingView = Convert.ToDateTime(BelreRio.CommonControls.Common.printEventStartTime);

                    // The start time as a number: 9:30 gives 930, 14:05 gives 1405.
                    int scrollStartTime = Convert.ToInt32(dtForScrollingView.ToString("HHmm"));

                    double verticalScrollOffset = 0;

                    if (scrollStartTime > 0)
                    {
                        // Each hour row is 68 units tall, and the hundreds give the hour by
                        // integer division. For 930: 9 × 68 = 612, plus 30/60 × 68 = 34, gives
                        // 646. Since 930 is below 1000, 0.5 is added, giving 646.5.
                        verticalScrollOffset = scrollStartTime / 100 * 68 + (scrollStartTime % 100) / 60.0 * 68;

                        // Small corrections by time band: +2.5 before 4:00, +1.5 before 8:00, +0.5
                        // before 10:00. A start at midnight uses a fixed offset of 3 instead.
                        if (scrollStartTime < 400)
                        {
                            verticalScrollOffset = verticalScrollOffset + 2.5;
                        }
                        else if (scrollStartTime < 800)
                        {
                            verticalScrollOffset = verticalScrollOffset + 1.5;
                        }
                        else if (scrollStartTime < 1000)
                        {
                            verticalScrollOffset = verticalScrollOffset + 0.5;
                        }
                        ((BelreRio.Controls.CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child).SetScrollPosition(verticalScrollOffset);
                    }
                    else
                    {
                        ((BelreRio.Controls.CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child).SetScrollPosition(3);
                    }


                    if (((BelreRio.Controls.CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child).objDateEvent.Events != null)
                    {
                        {
                            try
                            {
                                // Each converter builds one section of the printed list from the
                                // week's events: timed events, all-day events, multi-day events,
                                // daily repeats and weekly repeats.
                                evntList = BelreRio.CommonControls.Common.EventListConvertorForWeekView(((BelreRio.Controls.CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child).objDateEvent.Events);
                                allDayEventListDateObj = BelreRio.CommonControls.Common.AllDayEventListConvertorForWeek(((BelreRio.Controls.CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child).objDateEvent.Events);
                                dateObjForMultiDayEvent = BelreRio.CommonControls.Common.MultiDayEventListConvertor(((BelreRio.Controls.CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child).objDateEvent.Events);
                                objRepeatEvents = BelreRio.CommonControls.Common.DailyRepeatedEventListConvertor(((BelreRio.Controls.CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child).objDateEvent.Events);
                                objWeeklyRepeatEvents = BelreRio.CommonControls.Common.WeeklyRepeatedEventListConvertor(((BelreRio.Controls.CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child).objDateEvent.Events);

                            }
                            catch (Exception exc)
                            {
                                LorvoVan.Common.ExceptionLogger.AppendToLog(exc);
                            }

                            eventCount = ((BelreRio.Controls.CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child).objDateEvent.Events.Count;
                            // The total covers the raw events plus every section, and decides
                            // later whether the week list border is shown.
                            eventCount = eventCount + allDayEventListDateObj.EventList.Count + dateObjForMultiDayEvent.EventList.Count + objRepeatEvents.EventList.Count + objWeeklyRepeatEvents.EventList.Count;

                            // The event grid is 850 high when all-day or multi-day sections exist,
                            // and 820 otherwise.
                            if (allDayEventListDateObj.EventList.Count > 0 || dateObjForMultiDayEvent.EventList.Count > 0)
                            {
                                CurrentWeekView objCurrentWeekView = (CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child;
                                if (objCurrentWeekView != null)
                                {
                                    Grid objGrdContainer = objCurrentWeekView.Template.FindName("grdEventandDate", objCurrentWeekView) as Grid;
                                    if (objGrdContainer != null)
                                    {
                                        objGrdContainer.Height = 850;
                                    }
                                }
                            }
                            else
                            {
                                CurrentWeekView objCurrentWeekView = (CurrentWeekView)prntLayoutWeek.PrintLayoutContainer.Child;
                                if (objCurrentWeekView != null)
                                {
                                    Grid objGrdContainer = objCurrentWeekView.Template.FindName("grdEventandDate", objCurrentWeekView) as Grid;
                                    if (objGrdContainer != null)
                                    {
                                        objGrdContainer.Height = 820;
                                    }
                                }
                            }
                        }
                    }
                    prntLayoutWeek.tblTodayEvents.Text = ((string)FindResource("str_Print_EventsThisWeek")).ToString();
                    prntLayoutWeek.tblEventsForDay.Text = ((string)FindResource("str_Print_MyEventsForWeek")).ToString();

                    // The notes area is hidden, and the week list replaces the day list on page
                    // one.
                    prntLayoutWeek.spnlNotes.Margin = new Thickness(12, 0, 0, 10);
                    prntLayoutWeek.spnlNotesContainer.Visibility = Visibility.Collapsed;
                    prntLayoutWeek.brdTodayEvents.Visibility = Visibility.Collapsed;
                    prntLayoutWeek.brdEventsForWeekView.Visibility = Visibility.Visible;

                    BelreRio.CommonControls.Common.IsLayoutForPrinting = false;
                }
                // Day print: the day view is loaded, or the setting is event details. The latter
                // also covers month and year views and single-event prints.
                if (BelreRio.CommonControls.Common.CurrentLoadedView == "DayView" || BelreRio.CommonControls.Common.EventsPrintSettings == BelreRio.CommonControls.Common.EventPrintSettings.PrintEventDetails)
                {
                    prntLayoutWeek.tblTodayEvents.Text = ((string)FindResource("str_Print_TodayEvents")).ToString();
                    BelreRio.Controls.CurrentDayView cdvDay = new BelreRio.Controls.CurrentDayView(BelreRio.CommonControls.Common.CurrentNavDate);
                    cdvDay.Style = (Style)FindResource("CurrentDayViewPrintKey");
                    // The day grid is fixed at 510 wide and styled for print.
                    cdvDay.Width = 510;
                    cdvDay.Margin = new Thickness(0, 0, 0, 0);
                    cdvDay.UpdateLayout();
                    cdvDay.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    cdvDay.VerticalAlignment = System.Windows.VerticalAlignment.Top;

                    prntLayoutWeek.PrintLayoutContainer.Child = cdvDay;
                    prntLayoutWeek.tblPrintWeekHeading.Text = "";
                    prntLayoutWeek.tblPrintWeekHeading.Text = ((string)FindResource("Print_HeadingDay")).ToString();

                    prntLayoutWeek.brdTodayEvents.Visibility = Visibility.Visible;
                    prntLayoutWeek.brdEventsForWeekView.Visibility = Visibility.Collapsed;

                    BelreRio.CommonControls.Common.IsLayoutForPrinting = true;

                    // With no edited event, or with a description setting, the normal day list is
                    // shown without notes.
                    if (BelreRio.CommonControls.Common.EventInEditMode == null || BelreRio.CommonControls.Common.EventsPrintSettings == BelreRio.CommonControls.Common.EventPrintSettings.PrintWithDescription || BelreRio.CommonControls.Common.EventsPrintSettings == BelreRio.CommonControls.Common.EventPrintSettings.PrintWithDescriptionAndSwimLane)
                    {
                        prntLayoutWeek.tblEventsForDay.Text = ((string)FindResource("str_Print_MyEventsForDay")).ToString();
                        prntLayoutWeek.spnlNotesContainer.Visibility = Visibility.Collapsed;
                        prntLayoutWeek.spnlNotes.Margin = new Thickness(12, 0, 0, 10);
                    }
                    else if (BelreRio.CommonControls.Common.EventsPrintSettings == BelreRio.CommonControls.Common.EventPrintSettings.PrintEventDetails)
                    {
                        // The details setting shows the notes. The negative top margin of 200
                        // pulls them up over the list area.
                        prntLayoutWeek.tblEventsForDay.Text = ((string)FindResource("str_Print_MyEventDetails")).ToString();
                        prntLayoutWeek.spnlNotesContainer.Visibility = Visibility.Visible;
                        prntLayoutWeek.spnlNotes.Margin = new Thickness(12, -200, 0, 10);

                        // The navigation date is saved here and restored after pagination. While
                        // the panel is closed, it temporarily becomes the edited event's start
                        // date so that the printed day is the event's day.
                        dtTempDate = BelreRio.CommonControls.Common.CurrentNavDate;

                        if (!boolShowEventKiosk)
                        {
                            BelreRio.CommonControls.Common.CurrentNavDate = (BelreRio.CommonControls.Common.EventInEditMode as BelreRio.Controls.EventObjectUI).Event.Date_From;
                        }
                    }
                    prntLayoutWeek.pthArrowUp.Visibility = Visibility.Collapsed;
                    prntLayoutWeek.pthArrow.Visibility = Visibility.Collapsed;

                    // The heading uses the day format "DayName | date".
                    prntLayoutWeek.tblDateTimeForPrint.Text = GetDateInSystemFormat(BelreRio.CommonControls.Common.CurrentNavDate, true);

                    ((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).Refresh();

                    try
                    {
                        // The all-day and multi-day events are listed apart, so the main list
                        // leaves them out.
                        evntList = BelreRio.CommonControls.Common.EventListConvertor(((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).lstEventForPrint.FindAll(objEvent => !objEvent.IsAllDay && !BelreRio.CommonControls.Common.IsMultiDayEventForPrint(objEvent)));

                        // The same layout list is converted twice, giving one object for multi-day
                        // events and one that collects the repeat entries added later.
                        dateObjForMultiDayEvent = BelreRio.CommonControls.Common.EventListConvertor(((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).lstEventForPrintLayout);
                        dailyCountEventListDateObj = BelreRio.CommonControls.Common.EventListConvertor(((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).lstEventForPrintLayout);

                        allDayEventListDateObj = BelreRio.CommonControls.Common.AllDayEventListConvertor(((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).lstEventForPrint);
                        // pageCount holds the number of all-day events. Below it is only tested
                        // for zero or non-zero.
                        pageCount = allDayEventListDateObj.ListEventCount;
                        objRepeatEvents = BelreRio.CommonControls.Common.DailyRepeatedEventListConvertor(((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).lstEventForPrint);
                        objWeeklyRepeatEvents = BelreRio.CommonControls.Common.WeeklyRepeatedEventListConvertor(((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).lstEventForPrint);

                        // The grid is 899 high when there are all-day events, and 863 otherwise.
                        if (pageCount != 0)
                        {
                            prntLayoutWeek.PrintLayoutContainer.Height = 899;
                        }
                        else
                        {
                            prntLayoutWeek.PrintLayoutContainer.Height = 863;
                        }
                        // Starts after noon are clamped to 12:00 PM so that twelve hours from the
                        // start still fit the page. For example, 1430 becomes 12:00.
                        if (Convert.ToInt32(BelreRio.CommonControls.Common.printEventStartTime.ToString("HHmm")) > 1200)
                        {
                            if (!System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
                            {
                                BelreRio.CommonControls.Common.printEventStartTime = Convert.ToDateTime("12:00 PM");
                            }
                            else
                            {
                                BelreRio.CommonControls.Common.printEventStartTime = Convert.ToDateTime("12:00 " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator);
                            }
                        }

                        int scrollStartTime = Convert.ToInt32(BelreRio.CommonControls.Common.printEventStartTime.ToString("HHmm"));

                        double rowHeight = 0;

                        // The scroll offset is set only when the setting is not event details.
                        if (BelreRio.CommonControls.Common.EventsPrintSettings != BelreRio.CommonControls.Common.EventPrintSettings.PrintEventDetails)
                        {

                            if (scrollStartTime > 0)
                            {
                                // Each hour row is 71 units tall here. For 930: 9 × 71 = 639, plus
                                // 30/60 × 71 = 35.5, gives 674.5 before corrections.
                                rowHeight = scrollStartTime / 100 * 71 + (scrollStartTime % 100) / 60.0 * 71;

                                //offset modifications
                                if (pageCount != 0 && dailyCountEventListDateObj.ListEventCount != 0)
                                {
                                    // With both all-day and timed events, fixed offsets are
                                    // applied for exact times. For 930 that is +0.2, giving 674.7.
                                    // Other times after 4:00 get −1, earlier ones −1.7, and 7:45
                                    // to 8:15 get a further −2.
                                    if (scrollStartTime == 1000)
                                    {
                                        rowHeight = rowHeight - 0.65;
                                    }
                                    else if (scrollStartTime == 1030)
                                    {
                                        rowHeight = rowHeight - 0.1;
                                    }
                                    else if (scrollStartTime == 1100)
                                    {
                                        rowHeight = rowHeight - 2;
                                    }
                                    else if (scrollStartTime == 800 && scrollStartTime == 830)
                                    {
                                        rowHeight = rowHeight - 0.5;
                                    }
                                    else if (scrollStartTime == 930)
                                    {
                                        rowHeight = rowHeight + 0.2;
                                    }
                                    else if (scrollStartTime > 400)
                                    {
                                        rowHeight = rowHeight - 1;
                                    }
                                    else
                                    {
                                        rowHeight = rowHeight - 1.7;
                                    }

                                    if (scrollStartTime >= 745 && scrollStartTime <= 815)
                                    {
                                        rowHeight = rowHeight - 2;
                                    }
                                }
                                else if (pageCount != 0 && dailyCountEventListDateObj.ListEventCount == 0)
                                {
                                    // With all-day events but no timed ones, the offset grows
                                    // instead: +2.2 at 1000, +3.5 at 800, +2 after 4:00, +0.5
                                    // before. Then −2 for 7:45 to 8:15.
                                    if (scrollStartTime == 1000)
                                    {
                                        rowHeight = rowHeight + 2.2;
                                    }
                                    else if (scrollStartTime == 800)
                                    {
                                        rowHeight = rowHeight + 3.5;
                                    }
                                    else if (scrollStartTime > 400)
                                    {
                                        rowHeight = rowHeight + 2;
                                    }
                                    else
                                    {
                                        rowHeight = rowHeight + 0.5;
                                    }

                                    if (scrollStartTime >= 745 && scrollStartTime <= 815)
                                    {
                                        rowHeight = rowHeight - 2;
                                    }
                                }
                                else if (dailyCountEventListDateObj.ListEventCount != 0)
                                {
                                    // With timed events and no all-day events, 1000 gets +0.8 and
                                    // 800 gets −1.6. Then the half hours and noon get their own
                                    // values, and other times −1, or −2 before 4:00.
                                    if (scrollStartTime == 1000)
                                    {
                                        rowHeight = rowHeight + 0.8;
                                    }
                                    else if (scrollStartTime == 800)
                                    {
                                        rowHeight = rowHeight - 1.6;
                                    }

                                    if (scrollStartTime == 830)
                                    {
                                        rowHeight = rowHeight + 0;
                                    }
                                    else if (scrollStartTime == 930)
                                    {
                                        rowHeight = rowHeight + .5;
                                    }
                                    else if (scrollStartTime == 1030)
                                    {
                                        rowHeight = rowHeight + .7;
                                    }
                                    else if (scrollStartTime == 1130)
                                    {
                                        rowHeight = rowHeight + 1;
                                    }
                                    else if (scrollStartTime == 1200)
                                    {
                                        rowHeight = rowHeight + .5;
                                    }
                                    else if (scrollStartTime >= 400 && scrollStartTime < 600)
                                    {
                                        rowHeight = rowHeight - 1;
                                    }
                                    else if (scrollStartTime >= 600)
                                    {
                                        rowHeight = rowHeight - 1;
                                    }
                                    else
                                    {
                                        rowHeight = rowHeight - 2;
                                    }
                                }
                                else
                                {
                                    // With no events at all, 1000 gets +0.8. Then +2 or +3 by
                                    // band, −1 for 7:45 to 10:00, and small cuts for 1030, 1100
                                    // and 1130.
                                    if (scrollStartTime == 1000)
                                    {
                                        rowHeight = rowHeight + 0.8;
                                    }

                                    if (scrollStartTime >= 400 && scrollStartTime < 600)
                                    {
                                        rowHeight = rowHeight + 2;
                                    }
                                    else if (scrollStartTime >= 600)
                                    {
                                        rowHeight = rowHeight + 3;
                                    }
                                    else
                                    {
                                        rowHeight = rowHeight + 2;
                                    }
                                    if (scrollStartTime >= 745 && scrollStartTime <= 1000)
                                    {
                                        rowHeight = rowHeight - 1;
                                    }
                                    if (scrollStartTime == 1100)
                                    {
                                        rowHeight = rowHeight - 0.2;
                                    }
                                    else if (scrollStartTime == 1030)
                                    {
                                        rowHeight = rowHeight - 0.5;
                                    }
                                    else if (scrollStartTime == 1130)
                                    {
                                        rowHeight = rowHeight - 0.1;
                                    }
                                }
                                ((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).SetScrollPosition(rowHeight);
                                ((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).Height = 1125;
                                // The grid height and notes margin are the same whether or not the
                                // start time is midnight.
                                prntLayoutWeek.spnlNotes.Margin = new Thickness(12, 0, 0, 10);
                            }
                            else
                            {
                                ((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).SetScrollPosition(0.5);
                                ((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).Height = 1125;
                                // A midnight start uses 0.5 as both the scroll offset and the
                                // arrow margin.
                                rowHeight = 0.5;
                                prntLayoutWeek.spnlNotes.Margin = new Thickness(12, 0, 0, 10);
                            }

                            // Arrows are considered only when the timed list has at least
                            // EventCountForPrint entries. Each event that starts and ends on the
                            // same date is checked.
                            if (evntList.ListEventCount >= ((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).EventCountForPrint)
                            {
                                foreach (BelreRio.Objects.EventObject obj in ((BelreRio.Controls.CurrentDayView)prntLayoutWeek.PrintLayoutContainer.Child).lstEventForPrint)
                                {
                                    if (obj.Date_From.Date == obj.Date_To.Date)
                                    {
                                        // An event starting in an earlier hour than the print
                                        // start gets the up arrow. Its top margin is 25 without
                                        // all-day events and 75 with them.
                                        if (Convert.ToDateTime(obj.Time_From).Hour < BelreRio.CommonControls.Common.printEventStartTime.Hour)
                                        {
                                            prntLayoutWeek.pthArrowUp.Visibility = Visibility.Visible;
                                            prntLayoutWeek.pthArrowUp.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                                            if (allDayEventListDateObj.ListEventCount == 0)
                                            {
                                                prntLayoutWeek.pthArrowUp.Margin = new Thickness(0, 25, 0, rowHeight);
                                            }
                                            else
                                            {
                                                prntLayoutWeek.pthArrowUp.Margin = new Thickness(0, 75, 0, rowHeight);
                                            }
                                            prntLayoutWeek.UpdateLayout();
                                        }

                                        // The end of the printed range is the hour of start plus
                                        // 11.59 hours. From 8:00 that is 19:35, so an event at
                                        // 20:00 gets the down arrow.
                                        if (Convert.ToDateTime(obj.Time_From).Hour > BelreRio.CommonControls.Common.printEventStartTime.AddHours(11.59).Hour)
                                        {
                                            prntLayoutWeek.pthArrow.Visibility = Visibility.Visible;
                                            prntLayoutWeek.pthArrow.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                                            prntLayoutWeek.pthArrow.Margin = new Thickness(0, rowHeight, 0, 20);
                                            prntLayoutWeek.UpdateLayout();
                                        }
                                    }
                                }
                            }
                        }

                        // The swim-lane setting never shows the arrows.
                        if (BelreRio.CommonControls.Common.EventsPrintSettings == BelreRio.CommonControls.Common.EventPrintSettings.PrintWithDescriptionAndSwimLane)
                        {
                            prntLayoutWeek.pthArrow.Visibility = Visibility.Collapsed;
                            prntLayoutWeek.pthArrowUp.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                    }
                    // The day total adds all-day, timed, daily-repeat and weekly-repeat counts.
                    // When it is 0, the day list border is hidden.
                    eventCount = pageCount + dailyCountEventListDateObj.ListEventCount + objRepeatEvents.ListEventCount + objWeeklyRepeatEvents.ListEventCount;
                    prntLayoutWeek.tblPrintWeekHeading.Text = "";
                    prntLayoutWeek.tblPrintWeekHeading.Text = ((string)FindResource("Print_HeadingDay")).ToString();
                    // The two date pickers show the printed day's month and the month after it.
                    prntLayoutWeek.CurrentMonth.LoadDateSelectorForPrinting(BelreRio.CommonControls.Common.CurrentNavDate);
                    prntLayoutWeek.NextMonth.LoadDateSelectorForPrinting(BelreRio.CommonControls.Common.CurrentNavDate.AddMonths(1));

                    BelreRio.CommonControls.Common.IsLayoutForPrinting = false;
                }

                // isEventPrintingStarted puts the all-day header on the first multi-day entry only
                // when there are no all-day entries. halfClosedRepeatedEvent puts the repeat
                // header on the first weekly repeat only when there are no daily repeats.
                bool isEventPrintingStarted = true;
                bool halfClosedRepeatedEvent = true;
                List<Visual> viewToVisualAllDayEvents = null;

                // If the page label contains "number", that word is replaced by the page number,
                // so "Page number" gives "Page 2". Otherwise the bare number goes into tblPageNo.
                string string1 = ((string)FindResource("str_Print_Page")).ToString();

                if (BelreRio.CommonControls.Common.CurrentLoadedView == "DayView" || BelreRio.CommonControls.Common.EventsPrintSettings == BelreRio.CommonControls.Common.EventPrintSettings.PrintEventDetails)
                {
                    if (eventCount == 0)
                    {
                        prntLayoutWeek.brdTodayEvents.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        prntLayoutWeek.brdTodayEvents.Visibility = Visibility.Visible;
                    }
                    prntLayoutWeek.brdMultiDayEvents.Visibility = Visibility.Collapsed;
                    prntLayoutWeek.brdRepeatedEvents.Visibility = Visibility.Collapsed;
                    
                    double height = 0;
                    double allDayEventsHeight = 0;

                    // All-day events are rebound from scratch, paginated against the full
                    // printable height, and only the entries that fit stay on page one. The rest
                    // become separate page visuals.
                    if (allDayEventListDateObj != null && allDayEventListDateObj.ListEventCount != 0)
                    {
                        prntLayoutWeek.tblAllDay.Visibility = Visibility.Visible;
                        prntLayoutWeek.lbxAllDayEvents.Visibility = Visibility.Visible;

                        prntLayoutWeek.lbxAllDayEvents.DataContext = null;
                        prntLayoutWeek.lbxAllDayEvents.ItemsSource = null;
                        prntLayoutWeek.lbxAllDayEvents.Items.Clear();
                        prntLayoutWeek.lbxAllDayEvents.DataContext = allDayEventListDateObj.EventList;
                        prntLayoutWeek.lbxAllDayEvents.ItemsSource = allDayEventListDateObj.EventList;
                        //..Call for EventDetails tmeplate for allday events.
                        prntLayoutWeek.lbxAllDayEvents.UpdateLayout();
                        // The all-day pagination starts from the whole printable height.
                        height = area.Height;

                        //..Fetch the number of events that can be displayed on first Page
                        printEventPerDateAllDay = new EvlaRix.Objects.PrintEventPerDate(allDayEventListDateObj, new System.Windows.Size(area.Width, height));
                        printEventPerDateAllDay.onGetEventHeight += new EvlaRix.Objects.PrintEventPerDate.GetExactEventHeightForPrint(printEventPerDateAllDay_onGetEventHeight);

                        //..Pass the events that can be displayed on first Page
                        prntLayoutWeek.lbxAllDayEvents.ItemsSource = printEventPerDateAllDay.GetEventForPage(0, height);
                        prntLayoutWeek.lbxAllDayEvents.UpdateLayout();

                        //..Create remaining pages template of all day events to be displayed 
                        viewToVisualAllDayEvents = printEventPerDateAllDay.GetPrintVisual();
                        prntLayoutWeek.lbxAllDayEvents.Arrange(new System.Windows.Rect(200, 200, 200, 200));
                        //Where 200 is the available space requested as no good enough work is done
                        Size allDayEventsDesiredHeight = prntLayoutWeek.lbxAllDayEvents.DesiredSize;
                        allDayEventsHeight = allDayEventsDesiredHeight.Height;
                    }
                    else
                    {
                        // With no all-day events, their heading, list and separator are hidden,
                        // and timed events get the full height.
                        prntLayoutWeek.tblAllDay.Visibility = Visibility.Collapsed;
                        prntLayoutWeek.lbxAllDayEvents.Visibility = Visibility.Collapsed;
                        prntLayoutWeek.brdLstBxSeperator.Visibility = Visibility.Collapsed;


                        height = area.Height;
                    }



                    //For the Day View Page with all day events but no single day events load the separator too
                    if (dailyCountEventListDateObj != null && allDayEventListDateObj != null && dailyCountEventListDateObj.ListEventCount==0 && allDayEventListDateObj.ListEventCount != 0)
                    {
                        prntLayoutWeek.brdLstBxSeperator.Visibility = Visibility.Collapsed;
                    }

                    prntLayoutWeek.lbxSingleDayEvents.DataContext = null;
                    prntLayoutWeek.lbxSingleDayEvents.ItemsSource = null;

                    // Daily repeats are appended after the timed entries. Weekly repeats follow,
                    // and the first weekly one carries the repeat header if no daily repeats were
                    // added.
                    if (objRepeatEvents != null && objRepeatEvents.EventList.Count > 0)
                    {
                        halfClosedRepeatedEvent = false;
                        foreach (EventPerDates ind in objRepeatEvents.EventList)
                        {
                            dailyCountEventListDateObj.EventList.Add(ind);
                        }
                    }
                    if (objWeeklyRepeatEvents != null && objWeeklyRepeatEvents.EventList.Count > 0)
                    {
                        foreach (EventPerDates ind in objWeeklyRepeatEvents.EventList)
                        {
                            if (halfClosedRepeatedEvent)
                            {
                                ind.lstEvents[0].ShowRepeatHeaderForPrint = true;
                                halfClosedRepeatedEvent = false;
                            }
                            dailyCountEventListDateObj.EventList.Add(ind);
                        }
                    }

                    if ((evntList != null && evntList.ListEventCount != 0) || dailyCountEventListDateObj.EventList.Count != 0)
                    {
                        // Timed events get what the all-day block leaves: with an area of 1000 and
                        // an all-day block of 180, that is 820.
                        if (allDayEventsHeight != 0)
                        {
                            height = area.Height - allDayEventsHeight;
                        }

                        printEventPerDate = new EvlaRix.Objects.PrintEventPerDate(dailyCountEventListDateObj, new System.Windows.Size(area.Width, height));
                    }

                    // The timed list is paginated with the measuring callback. Its first page
                    // fills the page-one list, and the overflow pages come back as visuals.
                    printEventPerDate = new EvlaRix.Objects.PrintEventPerDate(evntList, new System.Windows.Size(area.Width, height));
                    printEventPerDate.onGetEventHeight += new EvlaRix.Objects.PrintEventPerDate.GetExactEventHeightForPrint(printEventPerDate_onGetEventHeight);
                    prntLayoutWeek.lbxSingleDayEvents.ItemsSource = printEventPerDate.GetEventForPage(0, height);
                    prntLayoutWeek.lbxSingleDayEvents.UpdateLayout();
                    List<Visual> visuals = printEventPerDate.GetPrintVisual();
                    if (viewToVisualAllDayEvents != null)
                    {
                        // The all-day events that page one has no room for come first.
                        visuals.InsertRange(0, viewToVisualAllDayEvents);
                    }
                    ListBox lstBox = null;
                    TextBlock textBlock = (TextBlock)(prntLayoutWeek.spnlPageNo.FindName("tblPageNo"));
                    TextBlock textBlock1 = (TextBlock)(prntLayoutWeek.spnlPageNo.FindName("tblPage"));

                    // Page one is labelled 1 in whichever label form the resource uses.
                    if (!string.IsNullOrEmpty(string1) && string1.ToLowerInvariant().Contains("number"))
                    {
                        textBlock1.Text = string1.Replace("number", "1");
                    }
                    else
                    {
                        textBlock.Text = "1";
                    }

                    if (visuals.Count != 0)
                    {
                        for (int i = 0; i < visuals.Count; i++)
                        {
                            // Overflow pages are Canvases. Child 0 holds the header list box,
                            // whose date line is filled, and child 2 holds the footer, whose page
                            // label is set. Pages are numbered from 2 because the layout itself is
                            // page one, so i = 0 gives "2".
                            if (visuals[i] is Canvas)
                            {
                                ((visuals[i] as Canvas).Children[0] as ListBox).Tag = i + 2;

                                lstBox = (visuals[i] as Canvas).Children[0] as ListBox;
                                if (lstBox != null)
                                {
                                    textBlock = lstBox.Template.FindName("tblDateTimeForPrint", lstBox) as TextBlock;
                                    if (textBlock != null)
                                    {
                                        textBlock.Text = GetDateInSystemFormat(BelreRio.CommonControls.Common.CurrentNavDate, true);
                                    }
                                }
                                if (!string.IsNullOrEmpty(string1) && string1.ToLowerInvariant().Contains("number"))
                                {
                                    lstBox = (visuals[i] as Canvas).Children[2] as ListBox;
                                    if (lstBox != null)
                                    {
                                        textBlock1 = lstBox.Template.FindName("tblPage", lstBox) as TextBlock;
                                        if (textBlock1 != null)
                                        {
                                            textBlock1.Text = string1.Replace("number", Convert.ToString(i + 2));
                                        }
                                    }
                                }
                                else
                                {
                                    lstBox = (visuals[i] as Canvas).Children[2] as ListBox;
                                    if (lstBox != null)
                                    {
                                        textBlock = lstBox.Template.FindName("tblPageNo", lstBox) as TextBlock;
                                        if (textBlock != null)
                                        {
                                            textBlock.Text = Convert.ToString(i + 2);
                                        }
                                    }
                                }
                            }
                            ListVisual.Add(visuals[i]);
                        }
                    }
                    // Puts back the navigation date that the details print had borrowed.
                    if (BelreRio.CommonControls.Common.EventsPrintSettings == BelreRio.CommonControls.Common.EventPrintSettings.PrintEventDetails)
                    {
                        BelreRio.CommonControls.Common.CurrentNavDate = dtTempDate;
                    }
                }
                // Week print merges every section into one list in this order: timed events, daily
                // repeats, weekly repeats, all-day events, multi-day events.
                if ((BelreRio.CommonControls.Common.CurrentLoadedView == "WeekView") && (BelreRio.CommonControls.Common.EventsPrintSettings != BelreRio.CommonControls.Common.EventPrintSettings.PrintEventDetails))
                {
                    halfClosedRepeatedEvent = true;
                    if (eventCount == 0)
                    {
                        prntLayoutWeek.brdEventsForWeekView.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        prntLayoutWeek.brdEventsForWeekView.Visibility = Visibility.Visible;
                    }

                    prntLayoutWeek.brdRepeatedEvents.Visibility = Visibility.Collapsed;
                    prntLayoutWeek.brdMultiDayEvents.Visibility = Visibility.Collapsed;

                    // The week list box is cleared of its old bindings and items before the merged
                    // list is paginated into it.
                    prntLayoutWeek.UpdateLayout();
                    prntLayoutWeek.lbxEventsForWeekView.DataContext = null;
                    prntLayoutWeek.lbxEventsForWeekView.ItemsSource = null;
                    prntLayoutWeek.lbxEventsForWeekView.Items.Clear();

                    if (objRepeatEvents != null && objRepeatEvents.EventList.Count > 0)
                    {
                        halfClosedRepeatedEvent = false;
                        foreach (EventPerDates ind in objRepeatEvents.EventList)
                        {
                            evntList.EventList.Add(ind);
                        }
                    }
                    if (objWeeklyRepeatEvents != null && objWeeklyRepeatEvents.EventList.Count > 0)
                    {
                        foreach (EventPerDates ind in objWeeklyRepeatEvents.EventList)
                        {
                            if (halfClosedRepeatedEvent)
                            {
                                ind.lstEvents[0].ShowRepeatHeaderForPrint = true;
                                halfClosedRepeatedEvent = false;
                            }
                            evntList.EventList.Add(ind);
                        }
                    }

                    // If there are all-day entries, they carry their own header, and
                    // isEventPrintingStarted is cleared so no multi-day entry gets a second one.
                    if (allDayEventListDateObj != null && allDayEventListDateObj.EventList.Count > 0)
                    {
                        isEventPrintingStarted = false;
                        foreach (EventPerDates ind in allDayEventListDateObj.EventList)
                        {
                            evntList.EventList.Add(ind);
                        }
                    }
                    // Without all-day entries, the first multi-day entry is marked to show the
                    // all-day header.
                    if (dateObjForMultiDayEvent != null && dateObjForMultiDayEvent.EventList.Count > 0)
                    {
                        foreach (EventPerDates ind in dateObjForMultiDayEvent.EventList)
                        {
                            if (isEventPrintingStarted)
                            {
                                ind.lstEvents[0].ShowAllDayHeaderForPrint = true;
                                isEventPrintingStarted = false;
                            }
                            evntList.EventList.Add(ind);
                        }
                    }

                    // The week list always paginates against the full printable height.
                    double height = area.Height;

                    printEventPerDate = new EvlaRix.Objects.PrintEventPerDate(evntList, new System.Windows.Size(area.Width, height));
                    printEventPerDate.onGetEventHeight += new EvlaRix.Objects.PrintEventPerDate.GetExactEventHeightForPrint(printEventPerDate_onGetEventHeight);
                    prntLayoutWeek.lbxEventsForWeekView.ItemsSource = printEventPerDate.GetEventForPage(0, height);

                    prntLayoutWeek.lbxEventsForWeekView.UpdateLayout();
                    List<Visual> visuals = printEventPerDate.GetPrintVisual();
                    ListBox ListBoxx = null;
                    TextBlock textBlock = (TextBlock)(prntLayoutWeek.spnlPageNo.FindName("tblPageNo"));
                    TextBlock textBlock1 = (TextBlock)(prntLayoutWeek.spnlPageNo.FindName("tblPage"));

                    if (!string.IsNullOrEmpty(string1) && string1.ToLowerInvariant().Contains("number"))
                    {
                        textBlock1.Text = string1.Replace("number", "1");
                    }
                    else
                    {
                        textBlock.Text = "1";
                    }

                    if (visuals.Count != 0)
                    {
                        for (int i = 0; i < visuals.Count; i++)
                        {
                            if (visuals[i] is Canvas)
                            {
                                ((visuals[i] as Canvas).Children[0] as ListBox).Tag = i + 2;
                                // On each overflow page, the header list box gets the week's date
                                // range and the "my events for week" title.
                                ListBoxx = (visuals[i] as Canvas).Children[0] as ListBox;

                                if (ListBoxx != null)
                                {
                                    textBlock = ListBoxx.Template.FindName("tblDateTimeForPrint", ListBoxx) as TextBlock;
                                    if (textBlock != null)
                                    {
                                        textBlock.Text = GetDateInSystemFormat(BelreRio.CommonControls.Common.CurrentWeekStartDate, false) + " - " + GetDateInSystemFormat(BelreRio.CommonControls.Common.CurrentWeekStartDate.AddDays(6), false);
                                    }
                                    TextBlock textBlock2 = ListBoxx.Template.FindName("tblEventsForDay", ListBoxx) as TextBlock;

                                    if (textBlock2 != null)
                                    {
                                        textBlock2.Text = ((string)FindResource("str_Print_MyEventsForWeek")).ToString();
                                    }
                                }
                                // Page labels work as in day print, numbered from 2.
                                if (!string.IsNullOrEmpty(string1) && string1.ToLowerInvariant().Contains("number"))
                                {
                                    ListBoxx = (visuals[i] as Canvas).Children[2] as ListBox;
                                    if (ListBoxx != null)
                                    {
                                        textBlock1 = ListBoxx.Template.FindName("tblPage", ListBoxx) as TextBlock;
                                        if (textBlock1 != null)
                                        {
                                            textBlock1.Text = string1.Replace("number", Convert.ToString(i + 2));
                                        }
                                    }
                                }
                                else
                                {
                                    ListBoxx = (visuals[i] as Canvas).Children[2] as ListBox;
                                    if (ListBoxx != null)
                                    {
                                        textBlock = ListBoxx.Template.FindName("tblPageNo", ListBoxx) as TextBlock;
                                        if (textBlock != null)
                                        {
                                            textBlock.Text = Convert.ToString(i + 2);
                                        }
                                    }
                                }

                                // Child 1 is a StackPanel whose first list box carries the "events
                                // this week" heading.
                                ListBoxx = ((visuals[i] as Canvas).Children[1] as StackPanel).Children[0] as ListBox;

                                if (ListBoxx != null)
                                {
                                    textBlock = ListBoxx.Template.FindName("tblTodayEvents", ListBoxx) as TextBlock;
                                    if (textBlock != null)
                                    {
                                        textBlock.Text = ((string)FindResource("str_Print_EventsThisWeek")).ToString();
                                    }
                                }
                            }
                            ListVisual.Add(visuals[i]);
                        }
                    }
                }

                prntLayoutWeek.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                prntLayoutWeek.VerticalAlignment = System.Windows.VerticalAlignment.Top;

                try
                {
                    // Page one is placed in a Grid measured and arranged at the printable width by
                    // 1200, and then in a Viewbox of the same size. The Viewbox scales it to fit,
                    // and it goes first in the page list.
                    Grid grdTemp = new Grid();
                    grdTemp.Measure(new System.Windows.Size(area.Width, 1200));
                    grdTemp.Arrange(new System.Windows.Rect(0, 0, area.Width, 1200));
                    grdTemp.Children.Add(prntLayoutWeek);

                    grdTemp.UpdateLayout();
                    Viewbox vb = new Viewbox();
                    vb.Measure(new System.Windows.Size(area.Width, 1200));
                    vb.Arrange(new System.Windows.Rect(0, 0, area.Width, 1200));
                    vb.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    vb.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    vb.UpdateLayout();
                    vb.Child = grdTemp;
                    ListVisual.Insert(0, vb);
                }
                catch (Exception ex)
                {
                    LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                }

                if (uc_PrintUserControl != null)
                {

                    // Pages go to the wizard with two paper sizes in 1/96-inch units: Letter at
                    // 816 × 1056 (8.5 × 11 inches) and A4 at about 793.7 × 1122.5 (210 × 297 mm).
                    // Then the wizard is shown.
                    uc_PrintUserControl.SetPrintContent(ListVisual, new List<PageMediaSize>() { new PageMediaSize(PageMediaSizeName.NorthAmericaLetter, 816, 1056), new PageMediaSize(PageMediaSizeName.ISOA4, 793.7007874015748, 1122.5196850393702) });
                    uc_PrintUserControl.Show();
                  
                }
            }
            catch (Exception exc)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(exc);
                // The error control is made visible before it is opened.
                uc_ErrorControl.Visibility = Visibility.Visible;
                // On failure the error box opens with the message.
                uc_ErrorControl.Open(exc.Message, this, true, false);
            }
        }

        private double GetEventHeightForPrint(BelreRio.Objects.EventObject eventObject)
        {
            double height = 0;
            try
            {
                // In the week view, every entry is measured with the week template.
                if (BelreRio.CommonControls.Common.CurrentLoadedView == "WeekView")
                {
                    uc_PrintSettings.lbxTempListContainer.ItemTemplate = (DataTemplate)Application.Current.FindResource("eventDetailsTemplateForWeekView");
                }
                else
                {
                    //Dermined the kind of the event 
                    if (eventObject.IsAllDay || (eventObject.Date_From != eventObject.Date_To && ((eventObject.Date_To.Subtract(eventObject.Date_From).Days == 1 && !eventObject.IsAllDay && eventObject.Date_To.ToString("HHmm") != "0000") || (eventObject.Date_To.Subtract(eventObject.Date_From).Days > 1))))
                    {
                        // All-day and multi-day events use the details template. Events that start
                        // and end on different dates count as multi-day only if they span at least
                        // a whole day. So 10:00 to 11:00 the next day is multi-day, 10:00 to 9:00
                        // the next day is single-day, and midnight to the next midnight is
                        // single-day.
                        uc_PrintSettings.lbxTempListContainer.ItemTemplate = (DataTemplate)Application.Current.FindResource("EventDetailsTemplate");
                    }
                    else
                    {
                        uc_PrintSettings.lbxTempListContainer.ItemTemplate = (DataTemplate)Application.Current.FindResource("SingleDayEventDetailsTemplate");
                    }

                }

                // The event is measured by adding it to a hidden list box in the print settings,
                // forcing layout, reading DesiredSize, and then clearing the list box.
                uc_PrintSettings.lbxTempListContainer.Items.Add(eventObject);
                uc_PrintSettings.lbxTempListContainer.UpdateLayout();

                height = uc_PrintSettings.lbxTempListContainer.DesiredSize.Height; ;

                // Each header shown above the entry adds 42, and being first in a list adds 30. A
                // 60-high entry with an all-day header that is also first measures 60 + 42 + 30 =
                // 132.
                if (eventObject.IsInAllDayListForPrinting && eventObject.ShowHeaderTextForPrint)
                {
                    height += 42;
                }
                if (eventObject.IsInDailyRepeatListForPrinting && eventObject.ShowHeaderTextForPrint)
                {
                    height += 42;
                }
                if (eventObject.IsInWeeklyRepeatListForPrining && eventObject.ShowHeaderTextForPrint)
                {
                    height += 42;
                }
                if (eventObject.IsInMultiDayListForPrining && eventObject.ShowHeaderTextForPrint)
                {
                    height += 42;
                }
                if (eventObject.IsFirstEventInList)
                {
                    height += 30;
                }
                uc_PrintSettings.lbxTempListContainer.Items.Clear();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            // If measuring fails before the height is read, the method returns 0.
            return height;

        }

        private double printEventPerDateAllDay_onGetEventHeight(BelreRio.Objects.EventObject eventObject)
        {
            // Both paginators measure through the same method. desiredSize holds the last result.
            desiredSize = GetEventHeightForPrint(eventObject);
            return desiredSize;
        }
        private double printEventPerDate_onGetEventHeight(BelreRio.Objects.EventObject eventObject)
        {
            desiredSize = GetEventHeightForPrint(eventObject);
            return desiredSize;
        }

        private string GetDateInSystemFormat(DateTime tempDateTime, bool IsDayView)
        {
            string strBoldDate = string.Empty;
            try
            {
                // Day format: the day name, " | ", then the long date with the day name removed.
                // The character at either end of the remainder is stripped when
                // Common.CheckAlphaNumeric returns true for it.
                if (IsDayView)
                {
                    string day = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek).ToString();
                    strBoldDate = tempDateTime.ToLongDateString().Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek), "").Trim();
                    if (tempDateTime.ToLongDateString().Contains(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek)))
                    {
                        if (strBoldDate.Length > 0)
                        {
                            if (BelreRio.CommonControls.Common.CheckAlphaNumeric(strBoldDate.Substring(0, 1)))
                            {
                                strBoldDate = strBoldDate.Substring(1, strBoldDate.Length - 1).Trim();
                            }
                            if (BelreRio.CommonControls.Common.CheckAlphaNumeric(strBoldDate.Substring(strBoldDate.Length - 1, 1)))
                            {
                                strBoldDate = strBoldDate.Substring(0, strBoldDate.Length - 1).Trim();
                            }
                        }
                    }
                    else
                    {
                        strBoldDate = tempDateTime.ToLongDateString();
                    }
                    // If a comma is still left at either end, every comma in the text is removed.
                    if (strBoldDate.StartsWith(",") || strBoldDate.EndsWith(","))
                    {
                        strBoldDate = strBoldDate.Replace(",", "");
                    }
                    strBoldDate = day + " | " + strBoldDate;

                }
                else
                {
                    // Week format: the long date with the month name abbreviated and the day name
                    // removed, trimmed in the same way.
                    if (tempDateTime.ToLongDateString().Contains(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek)))
                    {
                        strBoldDate = tempDateTime.ToLongDateString().Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(tempDateTime.Month), System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(tempDateTime.Month)).Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek), "").Trim();
                        if (strBoldDate.Length > 0)
                        {
                            if (BelreRio.CommonControls.Common.CheckAlphaNumeric(strBoldDate.Substring(0, 1)))
                            {
                                strBoldDate = strBoldDate.Substring(1, strBoldDate.Length - 1).Trim();
                            }
                            if (BelreRio.CommonControls.Common.CheckAlphaNumeric(strBoldDate.Substring(strBoldDate.Length - 1, 1)))
                            {
                                strBoldDate = strBoldDate.Substring(0, strBoldDate.Length - 1).Trim();
                            }
                        }
                    }
                    else
                    {
                        strBoldDate = tempDateTime.ToLongDateString().Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(tempDateTime.Month), System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(tempDateTime.Month)).Trim();
                    }
                    // For Chinese, Korean and Japanese cultures, the week format is replaced by
                    // the long date with the day name and all commas removed, keeping the full
                    // month name.
                    if (System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLowerInvariant() == "zh" || System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLowerInvariant() == "ko" || System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLowerInvariant() == "ja")
                    {
                        strBoldDate = tempDateTime.ToLongDateString().Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek), "").Replace(",", "").Trim();
                    }
                }
                // On failure, the text built so far is returned, which may be empty.
                return strBoldDate;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return strBoldDate;
            }
        }

        public void AddItems(DateTime startdate, DateTime enddate, ListBox lstbox)
        {
            try
            {
                string start;
                string end;
                string shours;
                string smins;


                EvlaRix.Objects.DateEventsObject objectEvent = new EvlaRix.Objects.DateEventsObject();

                // Reads the events for the range through CalendarDesign with -1 as its third
                // argument.
                objectEvent = objCalendarDesign.GetDayView(startdate, enddate, -1);

                BelreRio.Objects.EventObject gi = new BelreRio.Objects.EventObject();

                int count = objectEvent.Events.Count;

                // Walks backwards so that removing an item does not skip the next one. An event
                // that spans dates and ends exactly at midnight on the start date is dropped,
                // because it does not occupy that day.
                for (int i = (count - 1); i >= 0; i--)
                {
                    gi = objectEvent.Events[i];
                    if (gi.Date_To.Date > gi.Date_From.Date)
                    {
                        if (gi.Date_To.Date == startdate.Date)
                        {
                            if (gi.Date_To.ToString("HHmm") == "0000")
                            {
                                objectEvent.Events.Remove(gi);
                            }
                        }
                    }
                }

                if (lstbox != null)
                {
                    lstbox.Items.Clear();
                }
                if (objectEvent.Events.Count > 0)
                {
                    foreach (BelreRio.Objects.EventObject glist in objectEvent.Events)
                    {
                        start = string.Empty;
                        end = string.Empty;
                        shours = string.Empty;
                        // The formatted time is split at the space. With "h:mm tt", 2:05 PM gives
                        // start "2:05" and shours "PM".
                        start = glist.Date_From.ToString(timeformat).Split(' ')[0];
                        end = glist.Date_To.ToString(timeformat).Split(' ')[0];
                        glist.Title.ToString();

                        //Added condition to check the format for date start time.

                        if (timeformat.CompareTo("h:mm tt") == 0)
                        {
                            smins = string.Empty;
                            shours = glist.Date_From.ToString(timeformat).Split(' ')[1];
                        }
                        else if (timeformat.CompareTo("tt h:mm") == 0)
                        {
                            // With "tt h:mm", the designator comes first, so the parts are read in
                            // the opposite order.
                            shours = glist.Date_From.ToString(timeformat).Split(' ')[1];
                            smins = string.Empty;
                            start = glist.Date_From.ToString(timeformat).Split(' ')[0];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// To refresh back to today.
        /// </summary>
        private void btnShowToday_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The Today button is disabled at once. The shared dates move to today only while
                // no event is being edited, so an edit keeps its date.
                btnShowToday.IsEnabled = false;
                if (BelreRio.CommonControls.Common.EventInEditMode == null)
                {
                    BelreRio.CommonControls.Common.CurrentEditEventDate = DateTime.Now.Date;
                    BelreRio.CommonControls.Common.CurrentNavDate = DateTime.Now.Date;
                }
                ShowDayView(DateTime.Now.Date);

                // After switching, the side panel scrolls to today's entries.
                if (uc_Event_n_Weather != null)
                {
                    uc_Event_n_Weather.BringItemInViewForToday();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void ShowEventKiosk()
        {
            try
            {
                //..Refresh the grdOnTopLayer as it also contains the EventControl and after closing the EventControl refresh the view
                if (grdOnTopLayer.Children.Contains(uc_Event_n_Weather))
                {
                    uc_Event_n_Weather.Visibility = Visibility.Visible;
                    uc_Event_n_Weather.Show = false;
                }

                // If the details panel was hidden, it is shown along with its left background and
                // the weather border.
                if (uc_Events.Visibility != Visibility.Visible)
                {
                    uc_Events.Visibility = Visibility.Visible;
                    brdLeftBackgroundForEventKiosk.Visibility = Visibility.Visible;
                    if (uc_Event_n_Weather._brdWeatherPanel != null)
                    {
                        uc_Event_n_Weather._brdWeatherPanel.Visibility = Visibility.Visible;
                    }
                }
                uc_Events_DisableButtons_OnLargeLayout(true);
                uc_Events.Show = true;
                uc_Events.Focus();
                // Opens the event stored by the caller, if any, in the details panel.
                if (objEvent != null)
                {
                    uc_Events.OpenEventKiosk(objEvent);
                }
                // EnableDisableButtons reads boolShowEventKiosk. Calls coming from
                // Common_OnEventKioskEventChanged have already set it to true at this point.
                EnableDisableButtons(false);
                boolShowEventKiosk = true;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void EnableDisableButtons(bool IsButtonsEnabled)
        {
            try
            {
                // Print stays available while an event is edited inline with the panel closed, and
                // also after a save from the panel, even when other buttons are disabled.
                if (BelreRio.CommonControls.Common.EventInEditMode != null && !boolShowEventKiosk)
                {
                    btnPrint.IsEnabled = true;
                }
                else
                {
                    btnPrint.IsEnabled = IsButtonsEnabled;
                }

                if (BelreRio.CommonControls.Common.IsEventSavedFromEventPanel)
                {
                    btnPrint.IsEnabled = true;
                }

                // Enabling re-runs the sync button rules. Disabling turns Sync and Today off.
                if (IsButtonsEnabled)
                {
                    EnableDisableSyncNowButton();
                }
                else
                {
                    btnGoogleSynch.IsEnabled = false;
                    btnShowToday.IsEnabled = false;
                }

                // When enabling, Today follows UpdateTodaybuttonState. When disabling, an inline
                // edit still enables Today, but only if the navigation date is not today.
                if (IsButtonsEnabled)
                {
                    UpdateTodaybuttonState(BelreRio.CommonControls.Common.CurrentNavDate);
                }
                else
                {
                    if (BelreRio.CommonControls.Common.EventInEditMode != null && !boolShowEventKiosk)
                    {
                        if (BelreRio.CommonControls.Common.CurrentNavDate.Date != DateTime.Now.Date)
                        {
                            btnShowToday.IsEnabled = true;
                        }
                        else
                        {
                            btnShowToday.IsEnabled = false;
                        }
                    }
                    else
                    {
                        btnShowToday.IsEnabled = false;
                    }
                }
                // Add follows the flag directly. For example, disabling during an inline edit away
                // from today leaves Print and Today on, and Sync and Add off.
                btnAddEvent.IsEnabled = IsButtonsEnabled;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

        }
        private void Common_OnEventKioskEventChanged(BelreRio.CommonControls.Common.EventKioskChangeArgs e)
        {
            try
            {
                // The panel is marked open before the source is checked, so an unmatched source
                // still leaves the flag set.
                boolShowEventKiosk = true;
                if (e.Source.ToString() == "BelreRio.Controls.CurrentDayView")
                {
                    // Source from the day view: the panel gets the element, its event and its
                    // start and end times, and is marked as not started from the Add button.
                    BelreRio.Controls.EventObjectUI objEventUI = (BelreRio.Controls.EventObjectUI)e.EventElement;
                    //..set the properties of the uc_EventControl
                    uc_Events.EventElement = objEventUI;
                    uc_Events.IsButtonOrginated = false;
                    uc_Events.EventForEdit = uc_Events.EventElement.Event;
                    uc_Events.EventStartTime = uc_Events.EventElement.Event.Date_From;
                    uc_Events.EventEndTime = uc_Events.EventElement.Event.Date_To;
                    objEvent = objEventUI.Event;
                    //..open the Event kiosk
                    ShowEventKiosk();
                }
                else if (e.Source.ToString() == "WeatherControl")
                {
                    BelreRio.Controls.EventObjectUI objEventUI = (BelreRio.Controls.EventObjectUI)e.EventElement;
                    // Source from the weather panel: the event is put in details-edit state before
                    // the panel opens it.
                    objEventUI.Event.EventState = BelreRio.Objects.EventObject.EventStates.DetailsEdit;
                    uc_Events.EventElement = objEventUI;
                    objEvent = objEventUI.Event;
                    ShowEventKiosk();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        public void btnAddEvent_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                BelreRio.Classes.EventClass objEventClass = new BelreRio.Classes.EventClass();
                DateTime dateStart = DateTime.Now;
                DateTime dateEnd = dateStart.AddHours(1);
                IsEventKisokLoaded = true;
                DateTime dateTemp;
                bool boolForceAddEventOnNavigationPanel = false;
                // Marks the new event as started from this layout, which the details panel
                // receives as its origin.
                uc_Events.EventOrignatedSource = "SmartCenter_Hosted_Application.LargeLayout";

                // Three cases. With the day view loaded and the sender not "wideinteractive", the
                // event goes on the day view's active date at the current time. With the sender
                // "wideinteractive", it goes on CurrentEditEventDate, and the day view switches
                // there. Otherwise (another view, or no sender) it starts now and the day view
                // switches to today.
                if (isDayViewLoaded && sender!=null && sender.ToString().ToLowerInvariant().CompareTo("wideinteractive".ToLowerInvariant()) != 0)
                {
                    // The active date is combined with the current time. If the clock reads 10:20,
                    // the event is 10:20 to 11:20 on that date.
                    dateTemp = new DateTime(uc_Day.CurrentActiveDate.Year, uc_Day.CurrentActiveDate.Month, uc_Day.CurrentActiveDate.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                    dateStart = dateTemp;
                    dateEnd = dateStart.AddHours(1);
                    boolForceAddEventOnNavigationPanel = true;
                }
                else if (sender != null && sender.ToString().ToLowerInvariant().CompareTo("wideinteractive".ToLowerInvariant()) == 0)
                {
                    dateTemp = new DateTime(BelreRio.CommonControls.Common.CurrentEditEventDate.Date.Year, BelreRio.CommonControls.Common.CurrentEditEventDate.Date.Month, BelreRio.CommonControls.Common.CurrentEditEventDate.Date.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                    dateStart = dateTemp;
                    dateEnd = dateStart.AddHours(1);
                    boolForceAddEventOnNavigationPanel = true;

                    ShowDayView(BelreRio.CommonControls.Common.CurrentEditEventDate.Date);
                    HighLightTopButton("Day");
                }

                else
                {
                    boolForceAddEventOnNavigationPanel = false;
                    ShowDayView(DateTime.Now.Date);
                    HighLightTopButton("Day");
                }
                // From 23:45 on, the end is the start plus 15 minutes, so 23:50 ends at 00:05 the
                // next day.
                if (dateStart.Hour >= 23 && dateStart.Minute >= 45)
                {
                    dateEnd = new DateTime(dateStart.Year, dateStart.Month, dateStart.Day, 23, 30, 0);
                    dateEnd = dateStart.AddMinutes(15);
                }
                else if (dateStart.Hour >= 23)
                {
                    // Other 23:xx starts are rounded by RoundOffEventTime to 15-minute steps, and
                    // the end is one hour later. If that end is past the hour, it is cut back to
                    // midnight of the end date, so a rounded 23:15 start ends at 00:00.
                    dateStart = BelreRio.CommonControls.Common.RoundOffEventTime(15, dateStart);
                    dateEnd = dateStart.AddMinutes(60);
                    if (dateEnd.Minute > 0)
                    {
                        dateEnd = new DateTime(dateEnd.Year, dateEnd.Month, dateEnd.Day, DateTime.MinValue.Hour, DateTime.MinValue.Minute, 0);
                    }
                }

                objEvent = objEventClass.CreateNewEvent(dateStart, dateEnd);
                objEvent.Title = ((string)FindResource("Common_EventTittle")).ToString();
                // ShowDayView refreshes on a worker thread that calls back through
                // Dispatcher.Invoke. Those calls wait until this handler returns, so
                // LoadEventKioskIfRequired sees the element set here.
                uc_Events.EventElement = new BelreRio.Controls.EventObjectUI(objEvent);

                // In the two forced cases, the panel is opened at once through Common. In the last
                // case, it opens later from LoadEventKioskIfRequired, because IsEventKisokLoaded
                // was set above.
                if (boolForceAddEventOnNavigationPanel)
                {
                    boolForceAddEventOnNavigationPanel = false;
                    if (uc_Events != null && uc_Events.EventElement != null && objEvent != null)
                    {
                        BelreRio.CommonControls.Common.UpdateEventKioskEvent(uc_Events.EventElement, objEvent, this);
                    }
                    uc_Events.IsButtonOrginated = true;
                    boolShowEventKiosk = true;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void uc_Setting_SettingCancel_Clicked()
        {
            try
            {

                // If settings were opened with a day view refresh pending, the panel is closed and
                // the weather panel returns before settings unload.
                if (_IsDayViewToBeRefreshed)
                {
                    BelreRio.CommonControls.Common.CallEventKioskClosed();
                    uc_Events_onCloseEventKiosk();
                    uc_Events_EnabledWeatherControl_Clicked();
                }

                UnLoadSettingScreen();

                // Cancelling settings for a cancelled event deletes it with false passed to
                // DeleteEventFromXML. All email-related state is then reset.
                if (eventStatus == BelreRio.Classes.SendMail.ObjectStatus.EventStatusCancelled)
                {
                    uc_Events.DeleteEventFromXML(false);
                }

                eventStatus = BelreRio.Classes.SendMail.ObjectStatus.Unknown;
                _IsMailToBeSendFromSetting = false;
                _IsSettingLoadedFromEmail = false;
                _IsDayViewToBeRefreshed = false;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void uc_Setting_SettingDone_Clicked()
        {
            try
            {
                // Opened from the Settings tab, the sync button is re-evaluated, because the
                // calendar choices may have changed.
                if (!_IsSettingLoadedFromEmail)
                {
                    EnableDisableSyncNowButton();
                }

                if (_IsDayViewToBeRefreshed)
                {
                    BelreRio.CommonControls.Common.CallEventKioskClosed();
                    uc_Events_onCloseEventKiosk();
                    uc_Events_EnabledWeatherControl_Clicked();
                }

                UnLoadSettingScreen();

                // When opened for email and the calendar settings are set up, a request without
                // mail returns to the email control. A request with mail deletes a cancelled event
                // with mail (true), or sends a change or generic mail.
                if (_IsSettingLoadedFromEmail && BelreRio.CommonControls.Common.IsSettingSetForCal && !_IsMailToBeSendFromSetting)
                {
                    uc_Events.ShowEmailControl();
                }
                else if (_IsSettingLoadedFromEmail && BelreRio.CommonControls.Common.IsSettingSetForCal && _IsMailToBeSendFromSetting)
                {

                    if (eventStatus == BelreRio.Classes.SendMail.ObjectStatus.EventStatusCancelled)
                    {
                        uc_Events.DeleteEventFromXML(true);
                    }
                    else if (eventStatus == BelreRio.Classes.SendMail.ObjectStatus.EventStatusChange)
                    {
                        uc_Events.SendEMail(BelreRio.Classes.SendMail.ObjectStatus.EventStatusChange);
                    }
                    else
                    {
                        uc_Events.SendEMail(BelreRio.Classes.SendMail.ObjectStatus.Unknown);
                    }
                }
                else if (_IsSettingLoadedFromEmail && _IsMailToBeSendFromSetting && eventStatus == BelreRio.Classes.SendMail.ObjectStatus.EventStatusCancelled)
                {
                    uc_Events.DeleteEventFromXML(false);
                }

                eventStatus = BelreRio.Classes.SendMail.ObjectStatus.Unknown;
                _IsMailToBeSendFromSetting = false;
                _IsSettingLoadedFromEmail = false;
                _IsDayViewToBeRefreshed = false;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void rdbtnSettings_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The toolbar is shown when the current day panel has no inline edit and the edit
                // date differs from the navigation date, or when the toolbar is already up.
                // ShowEventInEditModeToolBar still requires an edited event.
                BelreRio.CommonControls.Common.IsSettingsOpened = true;
                if (uc_Day != null)
                {
                    if ((uc_Day.current.EventInEditMode == null && BelreRio.CommonControls.Common.CurrentEditEventDate.Date.ToString() != BelreRio.CommonControls.Common.CurrentNavDate.Date.ToString()) || grdEventInEditModeToolBar.Visibility == Visibility.Visible)
                    {
                        ShowEventInEditModeToolBar(true);
                    }
                    else
                    {
                        ShowEventInEditModeToolBar(false);
                    }
                }

                // A hidden side panel means the details panel had replaced it. That case is
                // remembered so UnLoadSettingScreen reopens the details panel.
                if (uc_Event_n_Weather.Visibility != Visibility.Visible)
                {
                    boolShowEventKiosk = true;
                }
                else
                {
                    boolShowEventKiosk = false;
                }
                LoadSettingScreen();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void rdbtnYearView_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Leaving the day view shows the edit toolbar if an event is being edited.
                // Clicking the year view while it is already loaded does nothing more.
                ShowEventInEditModeToolBar(true);
                if (BelreRio.CommonControls.Common.CurrentLoadedView != "YearView")
                {
                    BelreRio.CommonControls.Common.CurrentLoadedView = "YearView";
                    // ControlCleanUp1 records the outgoing view before the year view becomes
                    // active.
                    ControlCleanUp1();
                    if (uc_Year == null)
                    {
                        uc_Year = new BelreRio.Controls.YearView(BelreRio.CommonControls.Common.CurrentEditEventDate.Year);
                        grdContainer.Children.Add(uc_Year);
                        Grid.SetRow(uc_Year, 3);
                    }
                    else
                    {
                        uc_Year.Visibility = Visibility.Visible;
                        // An existing year view is reset to the edit date's year, not rebuilt.
                        uc_Year.ResetToYear(BelreRio.CommonControls.Common.CurrentEditEventDate);
                    }
                    // LoadTransition marks the active view. HighLightTopButton("Year") does not
                    // set CurrentLoadedView, which is why it is set above.
                    uc_Year.LoadTransition = true;
                    HighLightTopButton("Year");
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void LoadYearViewHidden()
        {
            try
            {
                // Created once and hidden, so later view switches only need to show and reset it.
                if (uc_Year == null)
                {
                    uc_Year = new BelreRio.Controls.YearView(BelreRio.CommonControls.Common.CurrentEditEventDate.Year);
                    grdContainer.Children.Add(uc_Year);
                    Grid.SetRow(uc_Year, 3);
                    uc_Year.Visibility = Visibility.Hidden;
                }

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        private void LoadWeekView()
        {
            try
            {
                if (uc_Week == null)
                {
                    // The first week view shows the week that contains today, with its start day
                    // from CalendarDesign and seven days in all.
                    DateTime startDate = LorvoVan.BLL.CalendarDesign.GetStartDate(DateTime.Now, LorvoVan.BLL.CalendarDesign.CalendarViews.WeekView);
                    DateTime endDate = startDate.AddDays(6);
                    uc_Week = new BelreRio.Controls.WeekView(startDate, endDate);
                    grdContainer.Children.Add(uc_Week);
                    Grid.SetRow(uc_Week, 3);
                    uc_Week.LoadTransition = true;
                    // If the details panel is open, it is closed, and the side panel is put back
                    // in column 2. This happens only when the week view is first created.
                    if (uc_Events != null)
                    {
                        if (uc_Events.Visibility == Visibility.Visible)
                        {
                            uc_Events.Show = false;
                            uc_Events.ClearControls();
                            uc_Events.Visibility = Visibility.Hidden;
                        }
                    }
                    if (!grdOnTopLayer.Children.Contains(uc_Event_n_Weather))
                    {
                        if (uc_Event_n_Weather != null)
                        {
                            grdOnTopLayer.Children.Add(uc_Event_n_Weather);
                            Grid.SetColumn(uc_Event_n_Weather, 2);
                            uc_Event_n_Weather.Visibility = Visibility.Visible;
                        }
                    }
                    boolShowEventKiosk = false;
                    HighLightTopButton("Week");
                    isDayViewLoaded = false;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void LoadDayViewHidden()
        {
            try
            {
                // Created once and hidden at the edit date, so uc_Day exists before SetHandles
                // subscribes to it.
                if (uc_Day == null)
                {
                    uc_Day = new BelreRio.Controls.DayView(BelreRio.CommonControls.Common.CurrentEditEventDate);
                    grdContainer.Children.Add(uc_Day);
                    Grid.SetRow(uc_Day, 3);
                    uc_Day.Visibility = Visibility.Hidden;
                }

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }


        private void LoadMonthViewHidden()
        {
            try
            {

                if (uc_Month == null)
                {
                    uc_Month = new BelreRio.Controls.MonthView(BelreRio.CommonControls.Common.CurrentEditEventDate.Year, BelreRio.CommonControls.Common.CurrentEditEventDate.Month);
                    // The month view is created in its non-interactive mode and kept hidden until
                    // chosen.
                    uc_Month.IsInteractiveLayout = false;
                    grdContainer.Children.Add(uc_Month);
                    Grid.SetRow(uc_Month, 3);
                    uc_Month.Visibility = Visibility.Hidden;
                }

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void uc_Year_MonthClicked(int Year, int Month)
        {
            try
            {
                // The outgoing view is recorded, and the month view becomes the loaded view.
                ControlCleanUp1();
                BelreRio.CommonControls.Common.CurrentLoadedView = "MonthView";
                if (uc_Month == null)
                {
                    uc_Month = new BelreRio.Controls.MonthView(BelreRio.CommonControls.Common.CurrentEditEventDate.Year, BelreRio.CommonControls.Common.CurrentEditEventDate.Month);
                    grdContainer.Children.Add(uc_Month);
                    Grid.SetRow(uc_Month, 3);
                }
                else
                {
                    uc_Month.Visibility = Visibility.Visible;
                    // An existing month view is refreshed to the first of the clicked month on an
                    // STA worker thread, which calls back into the UI thread through
                    // RefreshMonthView.
                    ParameterizedThreadStart ts = new ParameterizedThreadStart(RefreshMonthView);
                    Thread mTh = new Thread(ts);
                    mTh.SetApartmentState(ApartmentState.STA);
                    mTh.Start(new DateTime(Year, Month, 1));
                    // The navigation day is clamped to the month's length. Day 31 moved into a
                    // 30-day month becomes day 30.
                    int monthTotalDays = DateTime.DaysInMonth(Year, Month);
                    int currentDate = BelreRio.CommonControls.Common.CurrentNavDate.Day;
                    if (currentDate > monthTotalDays)
                    {
                        BelreRio.CommonControls.Common.UpdateCurrentNavigationDate("Month", new DateTime(Year, Month, monthTotalDays));
                    }
                    else
                    {
                        BelreRio.CommonControls.Common.UpdateCurrentNavigationDate("Month", new DateTime(Year, Month, currentDate));
                    }
                }
                HighLightTopButton("Month");
                // Marks the month view active. HighLightTopButton has already set
                // CurrentLoadedView to "MonthView".
                uc_Month.LoadTransition = true;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void rdbtnWeekView_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Leaving the day view shows the edit toolbar if an event is being edited.
                // Re-clicking the week view does nothing more.
                ShowEventInEditModeToolBar(true);
                if (BelreRio.CommonControls.Common.CurrentLoadedView != "WeekView")
                {
                    BelreRio.CommonControls.Common.CurrentLoadedView = "WeekView";
                    ShowWeekView();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void uc_Week_DayClicked(DateTime Date)
        {
            // A day clicked in the week view opens the day view at that date.
            ShowDayView(Date);
        }

        private void rdbtnMonthView_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ShowEventInEditModeToolBar(true);
                if (BelreRio.CommonControls.Common.CurrentLoadedView != "MonthView")
                {
                    BelreRio.CommonControls.Common.CurrentLoadedView = "MonthView";
                    ControlCleanUp1();
                    if (uc_Month == null)
                    {
                        uc_Month = new BelreRio.Controls.MonthView(BelreRio.CommonControls.Common.CurrentEditEventDate.Year, BelreRio.CommonControls.Common.CurrentEditEventDate.Month);
                        grdContainer.Children.Add(uc_Month);
                        Grid.SetRow(uc_Month, 3);
                    }
                    else
                    {
                        // An existing month view is refreshed to the edit date on an STA worker
                        // thread. Then the navigation date is moved to that month.
                        ParameterizedThreadStart ts = new ParameterizedThreadStart(RefreshMonthView);
                        Thread mTh = new Thread(ts);
                        mTh.SetApartmentState(ApartmentState.STA);
                        mTh.Start(BelreRio.CommonControls.Common.CurrentEditEventDate);
                        uc_Month.Visibility = Visibility.Visible;
                    }
                    BelreRio.CommonControls.Common.UpdateCurrentNavigationDate("Month", BelreRio.CommonControls.Common.CurrentEditEventDate);
                    uc_Month.LoadTransition = true;
                    HighLightTopButton("Month");
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to refersh the month view on calling from different tasks, so that date selector can be highlighted with today's date.
        /// </summary>
        /// <param name="NewDate"></param>
        private void RefreshMonthView(object NewDate)
        {
            try
            {
                // Runs on the worker thread. Invoke blocks it until the month view has refreshed
                // to NewDate on the UI thread, and NewDate must be a DateTime for that call.
                this.Dispatcher.Invoke(DispatcherPriority.DataBind, new refershView(uc_Month.RefreshMonthView), NewDate);

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

        }

        private void uc_Month_DayClicked(DateTime Date)
        {
            // A day clicked in the month view opens that day in the day view.
            BelreRio.CommonControls.Common.CurrentLoadedView = "DayView";
            ShowDayView(Date);
        }

        private void rdbtnDayView_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The day view opens at CurrentEditEventDate, which stays on the event's date
                // while an event is being edited.
                if (BelreRio.CommonControls.Common.CurrentLoadedView != "DayView")
                {
                    BelreRio.CommonControls.Common.CurrentLoadedView = "DayView";
                    ShowDayView(BelreRio.CommonControls.Common.CurrentEditEventDate);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void LoadSettingScreen()
        {
            try
            {
                // All four toolbar buttons are disabled while settings are open. _IsSettingClicked
                // keeps the weather panel from being reopened in the meantime.
                btnPrint.IsEnabled = false;
                btnAddEvent.IsEnabled = false;
                btnShowToday.IsEnabled = false;
                btnGoogleSynch.IsEnabled = false;
                _IsSettingClicked = true;
                TransparentBG.Visibility = Visibility.Visible;
                // ControlCleanUp1 records the view to come back to in _strLoadedView.
                ControlCleanUp1();
                if (grdOnTopLayer.Children.Contains(uc_Events))
                {
                    uc_Events.Show = false;
                    uc_Events.Visibility = Visibility.Collapsed;
                }
                if (grdOnTopLayer.Children.Contains(uc_Event_n_Weather))
                {
                    uc_Event_n_Weather.Visibility = Visibility.Collapsed;
                    uc_Event_n_Weather.Show = false;
                }
                isDayViewLoaded = false;
                // Settings are cleared and refilled every time the screen opens.
                uc_Setting.ClearControls();
                uc_Setting.FillDetails();
                uc_Setting.Visibility = Visibility.Visible;
                HighLightTopButton("Settings");
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void UnLoadSettingScreen()
        {
            try
            {
                // The sync banner is reloaded because the settings may have changed the sync
                // provider.
                LoadSynchronizationDetails();
                if (BelreRio.CommonControls.Common.EventInEditMode == null)
                {
                    ShowEventInEditModeToolBar(false);
                }
                // The buttons are restored according to whether an event is still being edited
                // inline.
                if (BelreRio.CommonControls.Common.EventInEditMode != null)
                {
                    EnableDisableButtons(false);
                }
                else
                {
                    EnableDisableButtons(true);
                }
                _IsSettingClicked = false;
                // Open sub-dialogs in settings (file browser, error box) are hidden along with the
                // screen.
                if (uc_Setting.Visibility == Visibility.Visible)
                {
                    if (uc_Setting.uc_FileBrowser.Visibility == Visibility.Visible)
                    {
                        uc_Setting.uc_FileBrowser.Visibility = Visibility.Hidden;
                    }
                    if (uc_Setting._uc_ErrorControl.Visibility == Visibility.Visible)
                    {
                        uc_Setting._uc_ErrorControl.Visibility = Visibility.Hidden;
                    }
                }
                uc_Setting.Visibility = Visibility.Hidden;
                TransparentBG.Visibility = Visibility.Collapsed;
                // If the details panel was open when settings were opened, it comes back with its
                // cover.
                if (boolShowEventKiosk && uc_Events.Visibility != Visibility.Visible)
                {
                    uc_Events.Show = true;
                    uc_Events.Visibility = Visibility.Visible;
                    uc_Events_DisableButtons_OnLargeLayout(true);
                }
                uc_Event_n_Weather.Visibility = Visibility.Visible;
                uc_Event_n_Weather.DisplayEvents();
                uc_Event_n_Weather.Show = true;
                // The view recorded by ControlCleanUp1 is made active again and focused.
                // isDayViewLoaded is set only for the day view.
                switch (_strLoadedView)
                {
                    case "Day":
                        uc_Day.LoadTransition = true;
                        isDayViewLoaded = true;
                        uc_Day.Focus();
                        break;
                    case "Week":
                        uc_Week.LoadTransition = true;
                        uc_Week.Focus();
                        break;
                    case "Month":
                        uc_Month.LoadTransition = true;
                        uc_Month.Focus();
                        break;
                    case "Year":
                        uc_Year.LoadTransition = true;
                        uc_Year.Focus();
                        break;
                }
                HighLightTopButton(_strLoadedView);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

        }

        private void ControlCleanUp1()
        {
            try
            {
                // Polls every 2 ms until EventsCache reports it is no longer running. This runs on
                // the UI thread, so the screen waits meanwhile.
                while (BelreRio.CommonControl.EventsCache.IsCacheRunning)
                {
                    Thread.Sleep(2);
                }
                foreach (UIElement ui in grdContainer.Children)
                {
                    // The type name must start with "BelreRio". The
                    // third dot-separated part is the view name, e.g.
                    // "BelreRio.Controls.DayView" gives "DayView".
                    if (ui.GetType().ToString().StartsWith("BelreRio"))
                    {
                        string[] s1 = ui.GetType().FullName.Split('.');
                        switch (s1[2].ToString())
                        {
                            case "DayView":
                                // The view whose LoadTransition is on is the active one. Its name
                                // goes into _strLoadedView and the flag is turned off, and the
                                // caller then turns it on for the view it shows.
                                if (uc_Day.LoadTransition)
                                {
                                    _strLoadedView = "Day";
                                    uc_Day.LoadTransition = false;
                                    isDayViewLoaded = false;
                                }
                                break;
                            case "WeekView":
                                if (uc_Week.LoadTransition)
                                {
                                    _strLoadedView = "Week";
                                    uc_Week.LoadTransition = false;
                                }
                                break;
                            case "MonthView":
                                if (uc_Month.LoadTransition)
                                {
                                    _strLoadedView = "Month";
                                    uc_Month.LoadTransition = false;
                                }
                                break;
                            case "YearView":
                                if (uc_Year.LoadTransition)
                                {
                                    _strLoadedView = "Year";
                                    uc_Year.LoadTransition = false;
                                }
                                break;
                        }
                    }
                }
                // The settings screen and its background are hidden if visible, since any view
                // switch replaces it.
                if (uc_Setting.Visibility == Visibility.Visible)
                {
                    uc_Setting.Visibility = Visibility.Hidden;
                    TransparentBG.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void ShowDayView(DateTime dateToShow)
        {
            try
            {
                // The day view becomes the loaded view before cleanup, so HighLightTopButton and
                // other readers agree.
                BelreRio.CommonControls.Common.CurrentLoadedView = "DayView";
                ControlCleanUp1();

                // The edit date moves only when no event is being edited. The navigation date
                // always follows the shown date.
                if (BelreRio.CommonControls.Common.EventInEditMode == null)
                {
                    BelreRio.CommonControls.Common.CurrentEditEventDate = dateToShow;
                }
                BelreRio.CommonControls.Common.CurrentNavDate = dateToShow;

                if (uc_Day == null)
                {
                    uc_Day = new BelreRio.Controls.DayView(dateToShow);
                    grdContainer.Children.Add(uc_Day);
                    Grid.SetRow(uc_Day, 3);
                }
                else
                {
                    // An existing day view is refreshed on an STA worker, which runs three
                    // UI-thread calls through RefreshDayView.
                    ParameterizedThreadStart refreshDayViewThreadStart = new ParameterizedThreadStart(RefreshDayView);
                    Thread refreshDayViewThread = new Thread(refreshDayViewThreadStart);
                    refreshDayViewThread.SetApartmentState(ApartmentState.STA);
                    refreshDayViewThread.Start(dateToShow);
                    uc_Day.Visibility = Visibility.Visible;
                }
                uc_Day.LoadTransition = true;
                // The active date is set at once, before the worker's refresh has run.
                uc_Day.CurrentActiveDate = dateToShow;
                isDayViewLoaded = true;
                HighLightTopButton("Day");
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to refersh the all relevant views when called from different tasks
        /// </summary>
        /// <param name="NewDate"></param>
        public void RefreshDayView(object NewDate)
        {
            try
            {
                // Runs on the worker thread. Each Invoke waits for the UI thread, so the Today
                // state is set first, then the day view refreshes, and then the details panel
                // opens if pending.
                this.Dispatcher.Invoke(DispatcherPriority.DataBind, new refershView(UpdateTodaybuttonState), NewDate);
                this.Dispatcher.Invoke(DispatcherPriority.DataBind, new refershView(uc_Day.RefreshDayView), NewDate);
                this.Dispatcher.Invoke(DispatcherPriority.DataBind, new refershView(LoadEventKioskIfRequired), NewDate);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void UpdateTodaybuttonState(DateTime dateToShow)
        {
            try
            {
                // Today is disabled only when the date is today and the day view is loaded. Any
                // other date or view enables it.
                if (dateToShow.Date == DateTime.Now.Date)
                {
                    if (BelreRio.CommonControls.Common.CurrentLoadedView == "DayView")
                    {
                        btnShowToday.IsEnabled = false;
                    }
                    else
                    {
                        btnShowToday.IsEnabled = true;
                    }
                }
                else
                {
                    btnShowToday.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

        }

        private void LoadEventKioskIfRequired(DateTime dateToShow)
        {
            try
            {
                // Opens the pending details panel after a day view refresh. This happens only when
                // a panel is marked loaded, has an element with an event, and is not already
                // showing.
                if (IsEventKisokLoaded)
                {
                    if (uc_Events != null && uc_Events.EventElement != null && uc_Events.EventElement.Event != null)
                    {
                        // A panel with no recorded origin is treated as coming from the day view.
                        if (uc_Events.EventOrignatedSource == null)
                        {
                            uc_Events.EventOrignatedSource = "DayView";
                        }
                        if (!uc_Events.Show)
                        {
                            // The edit date moves to the refreshed date before Common opens the
                            // panel with the event.
                            BelreRio.CommonControls.Common.CurrentEditEventDate = dateToShow;
                            BelreRio.CommonControls.Common.UpdateEventKioskEvent(uc_Events.EventElement, uc_Events.EventElement.Event, uc_Events.EventOrignatedSource);
                            if (uc_Events.Visibility != Visibility.Visible)
                            {
                                uc_Events.Visibility = Visibility.Visible;
                            }
                            uc_Events.Show = true;
                            uc_Events.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        public void MediumToLargeView()
        {
            try
            {
                // Coming from the medium view, all email and settings state is reset.
                _IsSettingClicked = false;
                _IsSettingLoadedFromEmail = false;
                _IsMailToBeSendFromSetting = false;
                _IsDayViewToBeRefreshed = false;

                // Cached culture data is cleared so that settings changed while away are picked
                // up.
                System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();

                // != compares CultureInfo references, so a different instance counts as a change.
                // In that case every view is set to force a refresh, the time format is reloaded
                // and the sync banner is refilled.
                if (objCommonDataFunc.ApplicationCulture != System.Globalization.CultureInfo.CurrentCulture)
                {
                    objCommonDataFunc.boolForceRefreshDayView = true;
                    objCommonDataFunc.boolForceRefreshMonthView = true;
                    objCommonDataFunc.boolForceRefreshYearView = true;
                    objCommonDataFunc.boolForceRefreshCalendarView = true;
                    objCommonDataFunc.SetTimeFormat();
                    LoadSynchronizationDetails();
                }

                // The side panel is redisplayed on a culture change or whenever it is hidden.
                if ((uc_Event_n_Weather != null) &&(objCommonDataFunc.ApplicationCulture != System.Globalization.CultureInfo.CurrentCulture || uc_Event_n_Weather.Visibility != Visibility.Visible))
                {
                    {
                        uc_Event_n_Weather.Visibility = Visibility.Visible;
                        uc_Event_n_Weather.DisplayEvents();
                        uc_Event_n_Weather.Show = true;
                    }
                }

                // If settings were open, the error box, the settings screen and its advanced and
                // about panes are closed.
                if (uc_Setting.Visibility == Visibility.Visible)
                {
                    if (uc_ErrorControl.Visibility == Visibility.Visible)
                    {
                        uc_ErrorControl.Visibility = Visibility.Hidden;
                    }
                    UnLoadSettingScreen();
                    if (uc_Setting._conAdvanceSetting.Visibility == Visibility.Visible)
                    {
                        uc_Setting._TransparentBGAdvance.Visibility = Visibility.Hidden;
                        uc_Setting._conAdvanceSetting.Visibility = Visibility.Hidden;
                    }
                    if (uc_Setting._grdContainerAbouts.Visibility == Visibility.Visible)
                    {
                        uc_Setting._TransparentBG.Visibility = Visibility.Hidden;
                        uc_Setting._grdContainerAbouts.Visibility = Visibility.Hidden;
                        uc_Setting._conAbout.Visibility = Visibility.Hidden;
                    }
                }
                objCommonDataFunc.ApplicationUICulture = System.Globalization.CultureInfo.CurrentUICulture;

                // With an inline edit or an open details panel, the day view opens at the edit
                // date. A panel that was open is reshown, and focus goes to the title or, when a
                // message grid is up, to its No button.
                if (BelreRio.CommonControls.Common.EventInEditMode != null || boolShowEventKiosk)
                {
                    if (uc_Day != null)
                    {
                        if (boolShowEventKiosk)
                        {
                            uc_Events.Visibility = Visibility.Visible;
                           
                            uc_Events_DisableButtons_OnLargeLayout(true);
                            uc_Events.EnableDisableKeyboardNavigation();

                            ControlTemplate objTemplate = uc_Events.Template;
                            if (objTemplate != null)
                            {
                                Grid objTemp = (Grid)objTemplate.FindName("grdMessage", uc_Events);

                                if (objTemp.Visibility != Visibility.Visible)
                                {
                                    ((TextBox)objTemplate.FindName("txtTitle", uc_Events)).Focus();
                                }
                                else
                                {
                                    ((Button)objTemplate.FindName("btnNo", uc_Events)).Focus();
                                }
                            }
                        }
                        ShowDayView(BelreRio.CommonControls.Common.CurrentEditEventDate);
                    }
                    else
                    {
                        LoadDayViewHidden();
                        ShowDayView(BelreRio.CommonControls.Common.CurrentEditEventDate);
                    }
                }
                else
                {
                    // Otherwise the week view shows. The shared dates are reset to now unless an
                    // event is being edited.
                    if (uc_Week != null)
                    {
                        if (BelreRio.CommonControls.Common.EventInEditMode == null)
                        {
                            BelreRio.CommonControls.Common.CurrentEditEventDate = DateTime.Now;
                            BelreRio.CommonControls.Common.CurrentNavDate = DateTime.Now;
                        }
                        ShowWeekView();
                    }
                    else
                    {
                        LoadWeekView();
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        public void SetEventWeatherTimeChange()
        {
            try
            {
                if (uc_Event_n_Weather != null)
                {
                    // Restarts the side panel's timer and redraws its events after a time change.
                    uc_Event_n_Weather.SetTimer();
                    uc_Event_n_Weather.DisplayEvents();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void HighLightTopButton(string strbtnClick)
        {
            try
            {
                // Every view button is unchecked and then one is checked. Print is visible only
                // for day and week. Today is enabled for week, month and year. CurrentLoadedView
                // is set for day, week and month, but not for year or settings.
                _strViewLoaded = strbtnClick;
                rdbtnDayView.IsChecked = false;
                rdbtnWeekView.IsChecked = false;
                rdbtnMonthView.IsChecked = false;
                rdbtnYearView.IsChecked = false;
                rdbtnSettings.IsChecked = false;
                if (strbtnClick == "Day")
                {
                    rdbtnDayView.IsChecked = true;
                    btnPrint.Visibility = Visibility.Visible;
                    BelreRio.CommonControls.Common.CurrentLoadedView = "DayView";
                }
                else if (strbtnClick == "Week")
                {
                    rdbtnWeekView.IsChecked = true;
                    btnShowToday.IsEnabled = true;
                    btnPrint.Visibility = Visibility.Visible;
                    BelreRio.CommonControls.Common.CurrentLoadedView = "WeekView";
                }
                else if (strbtnClick == "Month")
                {
                    btnShowToday.IsEnabled = true;
                    rdbtnMonthView.IsChecked = true;
                    btnPrint.Visibility = Visibility.Collapsed;
                    BelreRio.CommonControls.Common.CurrentLoadedView = "MonthView";
                }
                else if (strbtnClick == "Year")
                {
                    btnShowToday.IsEnabled = true;
                    rdbtnYearView.IsChecked = true;
                    btnPrint.Visibility = Visibility.Collapsed;
                }
                else if (strbtnClick == "Settings")
                {
                    rdbtnSettings.IsChecked = true;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void ShowWeekView()
        {
            try
            {
                BelreRio.CommonControls.Common.CurrentLoadedView = "WeekView";
                ControlCleanUp1();
                if (uc_Week == null)
                {
                    // A new week view starts from today moved back by (day of year − (week − 1) ×
                    // 7 − first day number). With week 10, day 66 and Sunday (0) as first day,
                    // that is 66 − 63 − 0 = 3 days back.
                    int weekNo = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(BelreRio.CommonControls.Common.CurrentEditEventDate, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
                    int weekStartDayCount = (weekNo - 1) * 7;
                    int dayCountForYear = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetDayOfYear(BelreRio.CommonControls.Common.CurrentEditEventDate);
                    int numberValue = Convert.ToInt32(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
                    DateTime dtTemp = DateTime.Now.AddDays(-(dayCountForYear - weekStartDayCount - numberValue));
                    DateTime dtEnd = dtTemp.AddDays(6);
                    uc_Week = new BelreRio.Controls.WeekView(dtTemp, dtEnd);
                    grdContainer.Children.Add(uc_Week);
                    Grid.SetRow(uc_Week, 3);
                }
                else
                {
                    // An existing week view is refreshed to the week of the edit date.
                    uc_Week.RefreshWeekView(BelreRio.CommonControls.Common.CurrentEditEventDate);
                    uc_Week.Visibility = Visibility.Visible;
                }
                // Marks the week view active and clears isDayViewLoaded, so Add no longer takes
                // the day view's date.
                uc_Week.LoadTransition = true;
                HighLightTopButton("Week");
                isDayViewLoaded = false;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Function to hide the image spinner in PrintProgress
        /// </summary>
        public void HidePrintSpinner()
        {
            if (uc_PrintUserControl != null)
            {
                // Stops the wizard's spinner animation, if the wizard exists.
                uc_PrintUserControl.CloseAnimation();
            }
        }

        /// <summary>
        /// Function to hide the image spinner depending on the situation, used on the cancel button click
        /// </summary>
        public void HideSpinner()
        {
            // The shared spinner flag is off while every open time spinner is closed, and back on
            // afterwards.
            BelreRio.CommonControls.Common.ShowTimeSpinnerAnimation = false;
            if (uc_Events != null)
            {
                if (uc_Events.objTimeSpinnerStart != null)
                {
                    uc_Events.objTimeSpinnerStart.CloseAnimation();
                }
                if (uc_Events.objTimeSpinnerEnd != null)
                {
                    uc_Events.objTimeSpinnerEnd.CloseAnimation();
                }
            }
            if (uc_PrintSettings != null)
            {
                uc_PrintSettings.CloseTimeSpinner();
            }
            if (uc_PrintEventsSettings != null)
            {
                uc_PrintEventsSettings.CloseTimeSpinner();
            }
            BelreRio.CommonControls.Common.ShowTimeSpinnerAnimation = true;
        }

        #region MultiTouch
        public void MultiTouchScaling(System.Windows.Point firstPt, System.Windows.Point secondPt, double diff, object objMultiTouch)
        {
            try {
                // The pinch is forwarded only to the centred day panel, and only if that panel has
                // an event in inline edit.
                if (uc_Day != null) {
                    if (uc_Day.current.IsCentered) {
                        if (uc_Day.current.EventInEditMode != null) {
                            uc_Day.current.MultiTouchScaling(firstPt, secondPt, diff, objMultiTouch);
                        }
                    }
                    else if (uc_Day.previous.IsCentered) {
                        if (uc_Day.previous.EventInEditMode != null) {
                            uc_Day.previous.MultiTouchScaling(firstPt, secondPt, diff, objMultiTouch);
                        }
                    }
                    else {
                        if (uc_Day.next.EventInEditMode != null) {
                            uc_Day.next.MultiTouchScaling(firstPt, secondPt, diff, objMultiTouch);
                        }
                    }
                }
            }
            catch (Exception ex) {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion
        #endregion
    }
}
