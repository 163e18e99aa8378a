/*
 * Main window of a calendar application hosted by a SmartCenter host. It allows one running copy
 * per Windows user, builds the large layout on load, and chooses which of the small, medium, large
 * and wide-interactive layouts to show whenever the host reports a layout change. Refresh work is
 * started on short-lived STA threads that only queue layout methods back onto this window's
 * dispatcher, so the layouts still update on the UI thread. Two-finger input arrives either as
 * host touch events or as WPF stylus events; doMultitouch orders and smooths the points and passes
 * them to the large layout to resize the event being edited. A file watcher on the weather folder
 * and a hook for system time changes keep the weather panel and the current date up to date, and
 * each theme change adds a new set of brushes to the application resources.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Threading;
using IXVEVO.PelnoRex.Library;
using IXVEVO.PelnoRex.Library.SCHelpers;
using TouchEventArgs = IXVEVO.PelnoRex.Library.SCHelpers.TouchEventArgs;
using System.Runtime.InteropServices;
using BelreRio.CommonControl;
using System.Windows.Interop;
using BelreRio.DAL.Common;
using BelreRio.CommonControls;
using BelreRio.Controls;
using System.Windows.Controls.Primitives;
using SmartCenter_Hosted_Application;
using System.Collections;
using BelreRio.Classes;
using BelreRio.Objects;
using System.ComponentModel;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Diagnostics;
using System.IO;
using System.Printing;
using System.Management;
using System.Security.AccessControl;

namespace EvlaRix
{
    /// <summary>
    /// Interaction logic for WindowMain.xaml
    /// </summary>
    public partial class WindowMain : InfoviewWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// SetProp from user32 attaches a named value to a window handle; checkMultiTouchDispatcher
        /// uses it once, on this window's handle, when the stylus path is chosen.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SetProp(IntPtr hWnd, string lpString, IntPtr hData);

        /// <summary>
        /// Backing fields for the four bindable scroller properties near the end of the class; they
        /// hold these defaults until a setter changes them, and each setter notifies listeners only
        /// on a real change.
        /// </summary>
        private double _mainScrollerFrictionAfterRelease = 0.075;
        private double _mainScrollerVerticalMotionThreshold = 40;
        private Size _mainScrollerChildSize = new Size(530, 560);
        private bool _mainCenterUponSelection = true;

        /// <summary>
        /// Windows message sent to top-level windows when the system time is changed; WndProc
        /// reacts to it by comparing the stored date with today.
        /// </summary>
        private const int WM_TIMECHANGE = 0x1E;
        /// <summary>
        /// Shared RestoreData instance for the calendar file filter; WindowMain_Loaded asks it to
        /// check all data files, and subscribes to medium-view refresh events only when that check
        /// passes.
        /// </summary>
        BelreRio.CommonControls.RestoreData restoreDataFiles = BelreRio.CommonControls.RestoreData.GetInstance(BelreRio.CommonControls.RestoreData.fileFilter.Calendar);
        /// <summary>
        /// Shared CommonDataFunctions singleton; the constructor fills its event type list, and the
        /// layout change handler reads its force-refresh flag.
        /// </summary>
        BelreRio.DAL.Common.CommonDataFunctions objCommonDataFunc = BelreRio.DAL.Common.CommonDataFunctions.Instance;

        /// <summary>
        /// Stylus device ids of the two tracked fingers. Zero marks a free slot;
        /// WindowMain_StylusDown fills the slots, and both are cleared together when either tracked
        /// finger lifts.
        /// </summary>
        int Touch1ID;
        int Touch2ID;
        /// <summary>
        /// Latest window-relative positions of the two tracked fingers, updated on stylus down and
        /// stylus move.
        /// </summary>
        Point Touch1;
        Point Touch2;
        /// <summary>
        /// Finger positions at the last two-finger packet that was sent; move events are forwarded
        /// only when a finger's Y has moved more than 20 from these.
        /// </summary>
        Point PreviousTouch1;
        Point PreviousTouch2;

        /// <summary>
        /// Most recent touch packet built by the stylus handlers. A new instance is made for each
        /// packet, so a thread started earlier still holds the object it was given.
        /// </summary>
        TouchClass objTouchClass;
        /// <summary>
        /// Host connection created in the constructor; its TouchEvent is used only when the
        /// digitizer check routes touch through the host.
        /// </summary>
        SmartCenter TheSmartCenter = null;
        /// <summary>
        /// Watches the weather XML folder; created in WindowMain_Loaded once that folder exists.
        /// </summary>
        FileSystemWatcher FSW_WeatherXml = null;
        /// <summary>
        /// Multi-touch state kept across doMultitouch calls: the current and previous locations of
        /// both points and the distances used for smoothing. WindowMain_Loaded creates it before
        /// the digitizer check attaches any touch handler.
        /// </summary>
        MultiTouch objMultiTouch;
        /// <summary>
        /// Y of the upper and lower point at the previous processed frame; doMultitouch measures
        /// movement against these before it adjusts a point.
        /// </summary>
        double firstTouchPoint, secondTouchPoint;
        /// <summary>
        /// Count of consecutive frames in which each point stayed within 15 of its previous raw Y;
        /// at 10 or more, doMultitouch switches that point from one-unit steps to damped movement.
        /// </summary>
        int CusioncounterFirstPoint = 0;
        int CusioncounterSecondPoint = 0;
        /// <summary>
        /// Raw Y of each point on the previous frame, before any smoothing; it is the centre of the
        /// ±15 band used by the counters above.
        /// </summary>
        double PreviousOriginalFirstTouchPt = 0;
        double PreviousOriginalSecondTouchPt = 0;

        /// <summary>
        /// Large layout, created once by LoadLargeView and added to grdMainContainer; most handlers
        /// below dereference it, so it has to exist before they run.
        /// </summary>
        LargeLayout objLargeLayout;
        /// <summary>
        /// Time recorded on load and renewed when the calendar day changes; WndProc compares its
        /// date with today on each time-change message.
        /// </summary>
        DateTime dateTimeInitialDate;

        /// <summary>
        /// Guards the one-time setup in WindowMain_Loaded so that a repeated Loaded event does not
        /// subscribe the handlers twice; WindowMain_Unloaded clears it.
        /// </summary>
        bool hasLoaded = false;

        /// <summary>
        /// Connects the window to the host and to shared data before it is shown. Any exception is
        /// logged and swallowed, so the window is still created, with only the steps completed
        /// before the failure.
        /// </summary>
        public WindowMain()
        {
            try
            {

                // Runs first so that the named XAML elements exist before any handler below can
                // use them.
                InitializeComponent();
                // The service-running flag is reset each time the window is constructed.
                BelreRio.CommonControls.Common.boolIsServiceRunning = false;
                // Runs before the host connection is created, so a second copy of the app asks the
                // application to shut down before it attaches to the host; the same method also
                // reads the command-line switches.
                CheckApplicationInstances();
                // The flags ask the host for layout and dictionary (theme) notifications, which
                // arrive through SmartCenterSupport.LayoutChanged and DictionaryChanged.
                TheSmartCenter = new SmartCenter(this, ResourceEvents.Layout | ResourceEvents.Dictionary);
                SmartCenterSupport.LayoutChanged += SmartCenterSupport_LayoutChanged;

                //Handled the unhandled exception
                this.Dispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler(Dispatcher_UnhandledException);
                // Work that needs the window handle and the XAML children in place is done in
                // Loaded, not here.
                this.Loaded += new RoutedEventHandler(WindowMain_Loaded);
                this.Unloaded += new RoutedEventHandler(WindowMain_Unloaded);
                SmartCenterSupport.DictionaryChanged += new System.EventHandler<ThemeChangedArgs>(SmartCenterSupport_DictionaryChanged);

                // To refresh the event type list
                EventClass objEventClass = new EventClass();
                // Loaded now so that layouts created later can read the event type list from the
                // shared CommonDataFunctions.
                objCommonDataFunc.EventTypeObjectList = objEventClass.RefreshEventTypeList();

                // To load the events cache
                BelreRio.CommonControl.EventsCache objEvCache = BelreRio.CommonControl.EventsCache.Instance;
                // The shared events cache is filled once, at startup.
                objEvCache.InitializeEventsCache();

                //Handling the InteractiveLayout Event to navigate to Large Layout
                SmartCenter_Hosted_Application.InteractiveLayout.OnNavigateToLargeView
                    += new SmartCenter_Hosted_Application.InteractiveLayout.NavigateToLargeView(InteractiveLayout_OnNavigateToLargeView);
            }
            catch (Exception ex)
            {
                // Logging is the only recovery; the constructor does not rethrow.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Marking every dispatcher exception handled keeps the UI thread running after any
        /// uncaught exception raised on it; nothing is logged here.
        /// </summary>
        void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Counts running processes with this process's name that are owned by the current Windows
        /// user, and shuts the application down if there are two or more; copies run by other users
        /// are not counted. Example: one user with two copies open gets a count of 2, so Shutdown
        /// is requested. It then scans the command line for the "memory" and "debug" switches.
        /// </summary>
        private void CheckApplicationInstances()
        {
            int CountInstances = 0;
            // The current process is in this list, so a length of 1 means no other copy is running
            // and the owner lookup is skipped.
            Process[] allProcesses = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);

            if (allProcesses.Length > 1)
            {
                foreach (Process process in allProcesses)
                {
                    int processId = process.Id;
                    try
                    {
                        // Get the current process
                        ObjectQuery query = new ObjectQuery("Select * from Win32_Process Where ProcessID = '" + processId + "'");
                        // WMI query for this one process id; GetOwner is then invoked on the
                        // result to read the account name that owns the process.
                        ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);

                        // There should only be *one* result, if no result then skip to next level inner loop
                        if (searcher.Get().Count > 0)
                        {
                            // Where should only be one process returned in the collection
                            foreach (ManagementObject mo in searcher.Get())
                            {
                                // the out parameters:
                                String[] owner = new String[1];
                                // Invoke the method and populate the owner array with the userName
                                mo.InvokeMethod("GetOwner", owner);
                                // GetOwner fills the out-parameter array with the user name at
                                // index 0; it is compared with Environment.UserName, the user
                                // running this copy.
                                string OwnerToString = owner[0];
                                // Check that the current process user is you?
                                if (OwnerToString == Environment.UserName)
                                {
                                    // you are looking at your processes!
                                    CountInstances++;
                                    // Stops after the first matching result for this process id,
                                    // so each process adds at most one to the count.
                                    break; // the inner loop for processes that match me (its what I want really)
                                }
                            }
                        }
                    }
                    catch { } // ignore any errors
                    // Once two owned copies are found, the outer loop stops and the remaining
                    // processes are not checked.
                    if (CountInstances > 1)
                    {
                        break; // the outer loop
                    }
                }
                if (CountInstances > 1)
                {
                    // The rest of the constructor still runs after this call returns.
                    Application.Current.Shutdown();
                }
            }
            // Every argument, including the executable path in the first element, is checked
            // against both switches.
            foreach (string s in Environment.GetCommandLineArgs())
            {
                // CompareTo returns 0 only for an equal string, so "memory" has to be written
                // exactly in lowercase, while "debug" below matches in any case because the
                // argument is lowered first. This switch turns on working-set trimming after each
                // layout change.
                if (s.CompareTo("memory") == 0)
                {
                    BelreRio.CommonControls.Common.IsMemoryFlushOn = true;
                }
                if (s.ToLowerInvariant().CompareTo("debug") == 0)
                {
                    // Turns on informational logging in the shared Common class.
                    BelreRio.CommonControls.Common.IsInformationBeLogged = true;
                }
            }
        }

        /// <summary>
        /// This is the Event handler for the request of Calling Large View from the Interactive view
        /// </summary>
        /// <param name="IsEventPanelNeedsToOpen"></param>
        /// <param name="objEvent"></param>
        void InteractiveLayout_OnNavigateToLargeView(bool IsEventPanelNeedsToOpen, EventObject objEvent)
        {
            // Switches from the interactive view to the large layout. It first closes every
            // overlay the large layout may still show (print preview, print settings, error panel,
            // edit toolbar, event panel), then opens either a new-event panel or the given event
            // in edit mode.
            try
            {
                // Relies on objLargeLayout already existing; LoadLargeView creates it during load.
                interactiveLayout.Visibility = Visibility.Hidden;
                objLargeLayout.Visibility = Visibility.Visible;
                // The print controls are checked for null before their visibility is read;
                // uc_ErrorControl is read without a null check.
                if (objLargeLayout.uc_PrintUserControl != null && objLargeLayout.uc_PrintUserControl.Visibility == Visibility.Visible)
                {
                    objLargeLayout.ClosePrintControl();
                    objLargeLayout.ClosePrint();
                }
                if (objLargeLayout.uc_PrintEventsSettings != null && objLargeLayout.uc_PrintEventsSettings.Visibility == Visibility.Visible)
                {
                    objLargeLayout.uc_PrintEventsSettings.ClosePrintEventSettings();
                }
                if (objLargeLayout.uc_ErrorControl.Visibility == Visibility.Visible)
                {
                    objLargeLayout.uc_ErrorControl.Visibility = Visibility.Hidden;
                }
                objLargeLayout.ShowEventInEditModeToolBar(false);
                objLargeLayout.CloseEventPanel();

                //Before each navigation, hide the Events display if the events are not refreshed on the calendar.
                ControlTemplate CusTemplate = objLargeLayout.uc_Events.Template;
                // The message grid lives inside the uc_Events control template, so it is found by
                // name through that template. If the name is missing, FindName returns null and
                // reading Visibility throws; the catch logs it and the remaining steps are
                // skipped.
                if (CusTemplate != null)
                {
                    Grid grdMessage = CusTemplate.FindName("grdMessage", objLargeLayout.uc_Events) as Grid;
                    if (grdMessage.Visibility == Visibility.Visible)
                    {
                        grdMessage.Visibility = Visibility.Collapsed;
                    }
                }
                // True asks for a new event: btnAddEvent_Click is called directly, with the string
                // "wideinteractive" as sender and no event args. False opens objEvent for editing,
                // so objEvent is used only in that branch.
                if (IsEventPanelNeedsToOpen)
                {
                    objLargeLayout.btnAddEvent_Click("wideinteractive", null);
                }
                else
                {
                    objLargeLayout.OpenEventKioskInEditMode(objEvent);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        void SmartCenterSupport_LayoutChanged(object sender, LayoutChangedArgs e)
        {
            // Reacts to the host's layout change: it makes sure the large layout exists, hides its
            // spinners, shows the control that matches the new state, and starts a refresh. Medium
            // and Small hide both the large and the interactive control, Large shows only the
            // large layout, and WideInteractive shows only the interactive one and records
            // MonthView as the loaded view.
            try
            {
                if (objLargeLayout == null)
                {
                    // Dispatcher.Invoke waits until LoadLargeView has run, so objLargeLayout is
                    // set before the next lines use it; on the UI thread it runs straight away.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(LoadLargeView));
                }

                objLargeLayout.HidePrintSpinner();
                objLargeLayout.HideSpinner();

                // The interactive animation is stopped for every state except WideInteractive.
                if (e.Layout.State != LayoutState.WideInteractive)
                {
                    interactiveLayout.HideAnimation();
                }

                if (e.Layout.State == LayoutState.Medium)
                {
                    interactiveLayout.Visibility = Visibility.Hidden;
                    objLargeLayout.Visibility = Visibility.Hidden;
                    BelreRio.CommonControls.Common.IsInteractiveViewLoaded = false;

                    // Each refresh thread only queues a layout method back onto this dispatcher at
                    // Render priority and then ends, so the layout work itself runs on the UI
                    // thread. The apartment is set to STA before Start, the only point at which it
                    // can be set.
                    Thread myThread;
                    myThread = new Thread(new ThreadStart(DisplayEvents));
                    myThread.SetApartmentState(ApartmentState.STA);
                    myThread.Start();
                }
                else if (e.Layout.State == LayoutState.WideInteractive)
                {
                    objLargeLayout.Visibility = Visibility.Hidden;
                    interactiveLayout.Visibility = Visibility.Visible;
                    BelreRio.CommonControls.Common.IsInteractiveViewLoaded = true;
                    BelreRio.CommonControls.Common.CurrentLoadedView = "MonthView";

                    Thread myThread;
                    myThread = new Thread(new ThreadStart(RefreshInteractiveView));
                    myThread.SetApartmentState(ApartmentState.STA);
                    myThread.Start();
                }
                else if (e.Layout.State == LayoutState.Large)
                {
                    interactiveLayout.Visibility = Visibility.Hidden;
                    objLargeLayout.Visibility = Visibility.Visible;

                    BelreRio.CommonControls.Common.IsInteractiveViewLoaded = false;
                    Thread myThread;
                    myThread = new Thread(new ThreadStart(MediumToLargeView));
                    myThread.SetApartmentState(ApartmentState.STA);
                    myThread.Start();
                }
                else if (e.Layout.State == LayoutState.Small || objCommonDataFunc.boolForceRefreshCalendarView)
                {
                    // This branch also runs, for any other state, when the shared force-refresh
                    // flag is set, but only if none of the three states above matched.
                    interactiveLayout.Visibility = Visibility.Hidden;
                    objLargeLayout.Visibility = Visibility.Hidden;
                    BelreRio.CommonControls.Common.IsInteractiveViewLoaded = false;

                    Thread myThread;
                    myThread = new Thread(new ThreadStart(RefreshSmallView));
                    myThread.SetApartmentState(ApartmentState.STA);
                    myThread.Start();
                }

                // Set by the "memory" command-line switch; the working set is trimmed after every
                // layout change.
                if (BelreRio.CommonControls.Common.IsMemoryFlushOn)
                {
                    MemoryManagement.FlushMemory();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        void SmartCenterSupport_DictionaryChanged(object sender, ThemeChangedArgs e)
        {
            // Rebuilds the theme brushes from the host's secondary background colour. Each colour
            // below is a blend of that HSL value, and the brushes are stored under fixed keys in a
            // new dictionary that is merged into the application resources. Every theme change
            // adds one more merged dictionary; WPF resolves a key from the last merged dictionary
            // that has it, so lookups after this call find the newest brushes.
            ColorUtilities.HSLColor hsl = ColorUtilities.ToHSL(e.Theme.SecondaryBackgroundColor);

            //set up the resources
            var ListBoxBrush = ColorUtilities.Blend(hsl, 255, 86);

            // The stroke gradient always starts at opaque black (#FF000000) and only its end
            // follows the theme; ConvertFromString returns object, hence the Color cast where it
            // is used.
            var StokeGradientBeginColor = ColorConverter.ConvertFromString("#FF000000");
            var StokeGradientEndColor = ColorUtilities.Blend(hsl, 255, 35);

            var ButtonMouseOverGradientStart = ColorUtilities.Blend(hsl, 255, 86);
            var ButtonMouseOverGradientEnd = ColorUtilities.Blend(hsl, 220, 29);

            var ButtonMouseDownGradientStart = ColorUtilities.Blend(hsl, 255, 72);
            var ButtonMouseDownGradientEnd = ColorUtilities.Blend(hsl, 182, 90);

            var RadioMouseDownGradientCenter = ColorUtilities.Blend(hsl, 255, 88);
            var RadioMouseDownGradientEnd = ColorUtilities.Blend(hsl, 237, 43);

            var ListBoxSelectedStrokeGradientStart = ColorUtilities.Blend(hsl, 157, 70);
            var ListBoxSelectedStrokeGradientEnd = ColorUtilities.Blend(hsl, 151, 118);

            var ListBoxBackgroundGradientStart = ColorUtilities.Blend(hsl, 250, 50);
            var ListBoxBackgroundGradientEnd = ColorUtilities.Blend(hsl, 255, 86);

            var NoirResources = new ResourceDictionary();
            // BeginInit and EndInit bracket the whole batch of additions to the new dictionary.
            NoirResources.BeginInit();
            NoirResources.Add("NoirThemeBrush", new SolidColorBrush(ListBoxBrush));

            // Four stops: the start colour holds from 0 to 0.4, blends into the end colour between
            // 0.4 and 0.6, and the end colour holds to 1. This gives two flat bands along the
            // diagonal from top-left (0,0) to bottom-right (1,1). The stops take the
            // ButtonMouseDown blends.
            var NoirButtonFocusStrokeStopStart = new GradientStop(ButtonMouseDownGradientStart, 0.0);
            var NoirButtonFocusStrokeStopStart2 = new GradientStop(ButtonMouseDownGradientStart, 0.4);
            var NoirButtonFocusStrokeStopEnd = new GradientStop(ButtonMouseDownGradientEnd, 0.6);
            var NoirButtonFocusStrokeStopEnd2 = new GradientStop(ButtonMouseDownGradientEnd, 1.0);
            var NoirButtonFocusStrokeStops = new GradientStopCollection();
            NoirButtonFocusStrokeStops.Add(NoirButtonFocusStrokeStopStart);
            NoirButtonFocusStrokeStops.Add(NoirButtonFocusStrokeStopStart2);
            NoirButtonFocusStrokeStops.Add(NoirButtonFocusStrokeStopEnd);
            NoirButtonFocusStrokeStops.Add(NoirButtonFocusStrokeStopEnd2);
            var NoirButtonFocusStroke = new LinearGradientBrush(NoirButtonFocusStrokeStops, new Point(0, 0), new Point(1, 1));
            NoirResources.Add("NoirButtonFocusBrush", NoirButtonFocusStroke);

            var NoirButtonMouseOverStrokeStopStart = new GradientStop((Color)StokeGradientBeginColor, 0.0);
            var NoirButtonMouseOverStrokeStopEnd = new GradientStop(StokeGradientEndColor, 1.0);
            var NoirButtonMouseOverStrokeStops = new GradientStopCollection();
            NoirButtonMouseOverStrokeStops.Add(NoirButtonMouseOverStrokeStopStart);
            NoirButtonMouseOverStrokeStops.Add(NoirButtonMouseOverStrokeStopEnd);
            // The NoirButtonFocusStroke variable is reused for the next brushes; the earlier brush
            // is already stored in the dictionary, so reassigning the variable does not change
            // that entry. This gradient runs top to bottom, from (0,0) to (0,1).
            NoirButtonFocusStroke = new LinearGradientBrush(NoirButtonMouseOverStrokeStops, new Point(0, 0), new Point(0, 1));
            NoirResources.Add("NoirButtonMouseOverGradient", NoirButtonFocusStroke);

            // These stops take the ButtonMouseOver blends, and the brush is stored under the key
            // NoirButtonMouseDownGradient.
            var NoirButtonMouseDownGradientStart = new GradientStop(ButtonMouseOverGradientStart, 0.0);
            var NoirButtonMouseDownGradientEnd = new GradientStop(ButtonMouseOverGradientEnd, 1.0);
            var NoirButtonMouseDownStops = new GradientStopCollection();
            NoirButtonMouseDownStops.Add(NoirButtonMouseDownGradientStart);
            NoirButtonMouseDownStops.Add(NoirButtonMouseDownGradientEnd);
            NoirButtonFocusStroke = new LinearGradientBrush(NoirButtonMouseDownStops, new Point(0, 0), new Point(0, 1));
            NoirResources.Add("NoirButtonMouseDownGradient", NoirButtonFocusStroke);

            // With the first stop at offset 0.5, the inner half of the radius is solid centre
            // colour and the blend to the end colour covers only the outer half.
            var rbMouseDownStrokeStart = new GradientStop(RadioMouseDownGradientCenter, 0.5);
            var rbMouseDownStrokeEnd = new GradientStop(RadioMouseDownGradientEnd, 1.0);
            var rbMouseDownStroke = new GradientStopCollection();
            rbMouseDownStroke.Add(rbMouseDownStrokeStart);
            rbMouseDownStroke.Add(rbMouseDownStrokeEnd);
            var rbMouseDown = new RadialGradientBrush(rbMouseDownStroke);
            NoirResources.Add("NoirRadioMouseDownGradient", rbMouseDown);

            var ListBoxSelectedStrokeGradientStart1 = new GradientStop(ListBoxSelectedStrokeGradientStart, 0.0);
            var ListBoxSelectedStrokeGradientEnd1 = new GradientStop(ListBoxSelectedStrokeGradientEnd, 1.0);
            var ListBoxSelectedStrokeGradientStops = new GradientStopCollection();
            ListBoxSelectedStrokeGradientStops.Add(ListBoxSelectedStrokeGradientStart1);
            ListBoxSelectedStrokeGradientStops.Add(ListBoxSelectedStrokeGradientEnd1);
            // The start and end points lie slightly outside 0 and 1 on the vertical axis, so both
            // ends of the gradient fall just beyond the element's top and bottom edges.
            var ListBoxSelectedStrokeGradient = new LinearGradientBrush(ListBoxSelectedStrokeGradientStops, new Point(0.5, -0.065), new Point(0.5, 1.097));
            NoirResources.Add("NoirListBoxSelectedStrokeGradient", ListBoxSelectedStrokeGradient);

            var ListBoxSelectedBackgroundGradientStart1 = new GradientStop(ListBoxBackgroundGradientStart, 0.0);
            var ListBoxSelectedBackgroundGradientEnd1 = new GradientStop(ListBoxBackgroundGradientEnd, 1.0);
            var ListBoxSelectedBackgroundGradientStops = new GradientStopCollection();
            ListBoxSelectedBackgroundGradientStops.Add(ListBoxSelectedBackgroundGradientStart1);
            ListBoxSelectedBackgroundGradientStops.Add(ListBoxSelectedBackgroundGradientEnd1);
            var ListBoxSelectedBackgroundGradient = new LinearGradientBrush(ListBoxSelectedBackgroundGradientStops, new Point(0.5, -0.065), new Point(0.5, 1.097));
            NoirResources.Add("NoirListBoxSelectedBackgroundGradient", ListBoxSelectedBackgroundGradient);
            NoirResources.EndInit();
            // Merged into the whole application's resources, so every window of the application
            // can resolve these keys, not only this one.
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(NoirResources);
        }

        /// <summary>
        /// This will release the handle that the Resizing touch is made
        /// This is done to ensure that the touch performed to stop the scaling by the user is not performing other operation
        /// </summary>
        private void ReleaseEventResizeingHandle()
        {
            // Clears the two flags that the touch handlers set during a two-finger resize.
            BelreRio.CommonControls.Common.IsMultiTouchUsed = false;
            BelreRio.CommonControls.Common.IsEventResizingActive = false;
        }

        private void DispatcherforReleasingEventResizeHandler()
        {
            // Background priority runs after input and render work that is already queued, so
            // touches queued before the lift still see the flags set. It is called from worker
            // threads, hence BeginInvoke rather than a direct call.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(ReleaseEventResizeingHandle));
        }

        /// <summary>
        /// Assigning event handler on month or day selection
        /// </summary>
        void largeLayout_CallMediumViewRefresh()
        {
            // Handler for the large layout's CallMediumViewRefresh event, subscribed in
            // WindowMain_Loaded.
            RefreshViews();
        }

        /// <summary>
        /// Queues refreshes of the medium events display, the small view's date-dependent view and
        /// the interactive layout, each from its own STA thread. The three threads race, so the
        /// order in which their work reaches the dispatcher is not fixed; all of it runs at Render
        /// priority.
        /// </summary>
        private void RefreshViews()
        {
            try
            {


                Thread myThread;
                myThread = new Thread(new ThreadStart(DisplayEvents));
                myThread.SetApartmentState(ApartmentState.STA);
                myThread.Start();
                Thread myThread1;
                myThread1 = new Thread(new ThreadStart(RefreshSmallViewOnDateChange));
                myThread1.SetApartmentState(ApartmentState.STA);
                myThread1.Start();

                Thread myThread2;
                myThread2 = new Thread(new ThreadStart(InteractiveToLargeView));
                myThread2.SetApartmentState(ApartmentState.STA);
                myThread2.Start();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        #region Application Events

        /// <summary>
        /// This method is the handler for the Window unloaded event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void WindowMain_Unloaded(object sender, RoutedEventArgs e)
        {

            // Removes the subscriptions made in the constructor and on load, then shuts down this
            // window's dispatcher. Removing with a new delegate instance works because delegates
            // are equal when their target and method match. The host TouchEvent was added only
            // when the digitizer check chose host touch, so it is removed only under the same
            // flag.
            try
            {
                //Remove the Event
                BelreRio.CommonControls.Common.OnRaiseMediumViewRefreshEvent -= new BelreRio.CommonControls.Common.RaiseMediumViewRefreshEvent(Common_OnRaiseMediumViewRefreshEvent);

                if (TheSmartCenter != null && BelreRio.CommonControls.Common.IsHPTSDigitizerInUse)
                {
                    TheSmartCenter.TouchEvent -= new EventHandler<TouchEventArgs>(TheSmartCenter_TouchEvent);
                }
                SmartCenterSupport.LayoutChanged -= this.SmartCenterSupport_LayoutChanged;
                SmartCenterSupport.DictionaryChanged -= SmartCenterSupport_DictionaryChanged;
                SmartCenter_Hosted_Application.InteractiveLayout.OnNavigateToLargeView -= new SmartCenter_Hosted_Application.InteractiveLayout.NavigateToLargeView(InteractiveLayout_OnNavigateToLargeView);

                // If objLargeLayout is null here, the exception is logged and the remaining
                // unsubscribes, the dispatcher shutdown and the hasLoaded reset are skipped.
                objLargeLayout.CallMediumViewRefresh -= new LargeLayout.RefreshMediumView(largeLayout_CallMediumViewRefresh);
                objLargeLayout.OpenXPSPrintDoc -= new LargeLayout.OpenXPSDoc(largeLayout_OpenXPSPrintDoc);
                BelreRio.CommonControls.Common.OnRefreshInteractiveLayout -= new BelreRio.CommonControls.Common.RefreshInteractiveLayout(Common_OnRefreshInteractiveLayout);
                // Stops this dispatcher; operations still queued on it, such as pending refreshes,
                // are aborted.
                this.Dispatcher.InvokeShutdown();
                hasLoaded = false;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This method is the handler for the Window loaded event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowMain_Loaded(object sender, RoutedEventArgs e)
        {
            ((App)App.Current).setWin();
            // Places the window at (100,100), sizes it to 70% of the primary screen and allows
            // only minimising. For a 1920×1080 screen that gives 1344×756, with the height capped
            // at 1080. The arithmetic is done in double, so nothing is rounded.
            Boolean boolFilesAreLoaded = false;
            this.Top = 100;
            this.Left = 100;
            this.MaxHeight = SystemParameters.PrimaryScreenHeight;
            this.Height = SystemParameters.PrimaryScreenHeight * 7 / 10;
            this.Width = SystemParameters.PrimaryScreenWidth * 7 / 10;
            this.ResizeMode = ResizeMode.CanMinimize;

            // Created before the digitizer check attaches any touch handler, because those
            // handlers use it. It is recreated on every Loaded event, even when hasLoaded skips
            // the rest of the setup.
            objMultiTouch = new MultiTouch(this);
            try
            {
                if (!hasLoaded)
                {
                    // Picks the touch source before the large layout is built.
                    checkMultiTouchDispatcher();

                    // Builds the large layout synchronously, because the event subscriptions
                    // further down need objLargeLayout.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(LoadLargeView));
                    // If the data files fail the check, the error is shown through HandleError and
                    // loading continues without medium-view refresh events.
                    boolFilesAreLoaded = restoreDataFiles.CheckAllDataFiles();
                    if (boolFilesAreLoaded)
                    {
                        BelreRio.CommonControls.Common.OnRaiseMediumViewRefreshEvent += new BelreRio.CommonControls.Common.RaiseMediumViewRefreshEvent(Common_OnRaiseMediumViewRefreshEvent);
                    }
                    else
                    {
                        Exception ex = new Exception(Application.Current.FindResource("ERR_UnableToStartApp").ToString());
                        BelreRio.CommonControls.Common.HandleError(ex, "", this, true, false, false);
                    }
                    // A missing weather folder is created and opened to everyone through
                    // AddDirectorySecurity. The second check then attaches the watcher whenever
                    // the folder exists, including right after it was created.
                    if (!Directory.Exists(CommonDataFunctions.strWeatherXmlPath))
                    {
                        Directory.CreateDirectory(CommonDataFunctions.strWeatherXmlPath);
                        AddDirectorySecurity(CommonDataFunctions.strWeatherXmlPath);
                    }
                    if (Directory.Exists(CommonDataFunctions.strWeatherXmlPath))
                    {
                        FSW_WeatherXml = new FileSystemWatcher(CommonDataFunctions.strWeatherXmlPath);
                        // Subdirectories are watched, so event names arrive relative to the
                        // watched path, for example weather\weather.xml, which is the form the
                        // three handlers compare against.
                        FSW_WeatherXml.IncludeSubdirectories = true;
                        FSW_WeatherXml.EnableRaisingEvents = true;
                        FSW_WeatherXml.Created += FSW_WeatherXml_Created;
                        FSW_WeatherXml.Changed += FSW_WeatherXml_Changed;
                        FSW_WeatherXml.Deleted += FSW_WeatherXml_Deleted;
                    }
                    objLargeLayout.CallMediumViewRefresh += new LargeLayout.RefreshMediumView(largeLayout_CallMediumViewRefresh);
                    objLargeLayout.OpenXPSPrintDoc += new LargeLayout.OpenXPSDoc(largeLayout_OpenXPSPrintDoc);
                    // Set before the remaining steps, so if one of them throws, a later Loaded
                    // event does not run the block again.
                    hasLoaded = true;
                    BelreRio.CommonControls.Common.SetDefaultCalendarSynchFilePath();
                    Thread myThread;
                    // Temporary files are deleted on a separate STA thread, so loading does not
                    // wait for it.
                    myThread = new Thread(new ThreadStart(BelreRio.DAL.Common.CommonDataFunctions.DeleteTempFile));
                    myThread.SetApartmentState(ApartmentState.STA);
                    myThread.Start();
                    BelreRio.CommonControls.Common.OnRefreshInteractiveLayout += new BelreRio.CommonControls.Common.RefreshInteractiveLayout(Common_OnRefreshInteractiveLayout);
                    // Records the load time so that WndProc can tell when the calendar date has
                    // rolled over.
                    dateTimeInitialDate = System.DateTime.Now;
                    IntPtr ptrHwnd = IntPtr.Zero;
                    WindowInteropHelper wih = new WindowInteropHelper(this);
                    // The hook lets this window receive WM_TIMECHANGE, which WPF does not expose
                    // as an event.
                    HwndSource hwndSource = HwndSource.FromHwnd(wih.Handle);
                    if (hwndSource != null)
                    {
                        IntPtr handle = hwndSource.Handle;
                        hwndSource.AddHook(WndProc);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors during load go to HandleError with this window, not only to the log.
                BelreRio.CommonControls.Common.HandleError(ex, string.Empty, this, true, false, false);
            }
        }

        /// <summary>
        /// Minimize the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonMinimize_Click(object sender, RoutedEventArgs e)
        {
            // Acts on Application.Current.MainWindow rather than on this instance.
            Application.Current.MainWindow.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// This method will maximize the window to large layout state
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonLarge_Click(object sender, RoutedEventArgs e)
        {
            // Maximises the window and swaps the two buttons so that only ButtonWideInteractive
            // shows; ButtonWideInteractive_Click restores the window and swaps them back.
            Application.Current.MainWindow.WindowState = System.Windows.WindowState.Maximized;
            this.ButtonWideInteractive.Visibility = Visibility.Visible;
            this.ButtonLarge.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// This method will restore the window to its normal size
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonWideInteractive_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.MainWindow.WindowState = System.Windows.WindowState.Normal;
            this.ButtonWideInteractive.Visibility = Visibility.Collapsed;
            this.ButtonLarge.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Close the application
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // Shuts down the whole application, not just this window.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// To Drag the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MoveWindow(object sender, MouseButtonEventArgs e)
        {
            // DragMove has to be called while the left mouse button is held down, so this is meant
            // to run from a mouse-down handler.
            Application.Current.MainWindow.DragMove();
        }

        /// <summary>
        /// Handler for the shared OnRefreshInteractiveLayout event; it runs the same three
        /// refreshes as a month or day selection.
        /// </summary>
        void Common_OnRefreshInteractiveLayout()
        {
            try
            {
                RefreshViews();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        /// <summary>
        /// Windows Proc.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam,
                                IntPtr lParam, ref bool handled)
        {
            // handled stays false, so WPF still processes every message after this hook; only
            // WM_TIMECHANGE gets extra work.
            handled = false;
            switch (msg)
            {
                case WM_TIMECHANGE:
                    {
                        // Only dates are compared. Example: loaded at 23:50, then the clock is set
                        // to 00:05 the next day; the dates differ, so all views are refreshed and
                        // the large layout is reloaded. A change within the same day skips the
                        // refresh but still updates the navigation date and the weather time.
                        DateTime dateTimeInitLoad = dateTimeInitialDate.Date;
                        if (dateTimeInitLoad.CompareTo(System.DateTime.Now.Date) != 0)
                        {
                            dateTimeInitialDate = System.DateTime.Now;
                            RefreshViews();
                            // Called here on the UI thread; MediumToLargeView still only queues
                            // the large layout's refresh rather than running it inline.
                            MediumToLargeView();

                            // To refresh the view in the instance
                        }
                        // The month navigation date is set to the recorded time on every time
                        // change, whether or not the day changed.
                        BelreRio.CommonControls.Common.UpdateCurrentNavigationDate("Month", this.dateTimeInitialDate);
                        SetEventWeatherTime();
                        break;
                    }
            }
            return IntPtr.Zero;
        }

        private void SetEventWeatherTime()
        {
            // The null check lets a time change arrive before the large layout exists.
            if (objLargeLayout != null)
            {
                objLargeLayout.SetEventWeatherTimeChange();
            }
        }

        /// <summary>
        /// This methos will initialize and load the Larg View
        /// </summary>
        private void LoadLargeView()
        {
            // Creates the large layout only once; later calls do nothing. It is added hidden, so
            // the layout change handler decides when it appears.
            try
            {
                if (objLargeLayout == null)
                {
                    objLargeLayout = new LargeLayout();

                    // If grdMainContainer is null, the layout is still created but is not placed
                    // in the window.
                    if (grdMainContainer != null)
                    {
                        grdMainContainer.Children.Add(objLargeLayout);
                    }
                    objLargeLayout.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        void largeLayout_OpenXPSPrintDoc(string URL)
        {
            try
            {
                // Asks the host to open the given document: the URL becomes an absolute URI string
                // sent as a valid request action. If URL cannot be parsed, oUri stays null; if it
                // is relative, AbsoluteUri throws. In both cases the exception is logged and
                // nothing is sent.
                RequestEventArgs Evt = new RequestEventArgs();
                Evt.Message = new RequestClass();
                Uri oUri;
                Uri.TryCreate(URL, UriKind.RelativeOrAbsolute, out oUri);
                Evt.Message.Action = oUri.AbsoluteUri;
                Evt.Message.Valid = true;
                SmartCenterSupport.Request(this, Evt);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Runs the same digitizer check and touch wiring as WindowMain_Loaded.
        /// </summary>
        private void checkMultiTouch()
        {
            //This code here is for Testing MultiTouch
            checkMultiTouchDispatcher();
        }

        private void checkMultiTouchDispatcher()
        {
            // Chooses one of two touch sources. When checkDigitizer returns false, touch comes
            // from the host's TouchEvent, and IsHPTSDigitizerInUse turns on the smoothing in
            // doMultitouch. Otherwise the three preview stylus handlers on this window track the
            // fingers themselves.
            try
            {
                EvlaRix.Controls.MultiTouch.CheckMultitouch objDigitizerCheck = new EvlaRix.Controls.MultiTouch.CheckMultitouch();
                if (!objDigitizerCheck.checkDigitizer())
                {
                    BelreRio.CommonControls.Common.IsHPTSDigitizerInUse = true;
                    if (TheSmartCenter != null)
                    {
                        TheSmartCenter.TouchEvent += new EventHandler<TouchEventArgs>(TheSmartCenter_TouchEvent);
                    }
                }
                else
                {
                    BelreRio.CommonControls.Common.IsHPTSDigitizerInUse = false;
                    WindowInteropHelper wih = new WindowInteropHelper(this);
                    // Sets a named property on this window's handle, with the value as given,
                    // before the stylus handlers are attached.
                    SetProp(wih.Handle, "MicrosoftTabletPenServiceProperty", new IntPtr(0x01000000));
                    this.PreviewStylusDown += new StylusDownEventHandler(WindowMain_StylusDown);
                    this.PreviewStylusMove += new StylusEventHandler(WindowMain_PreviewStylusMove);
                    this.PreviewStylusUp += new StylusEventHandler(WindowMain_StylusUp);
                }
            }
            catch (Exception ex)
            {
                BelreRio.CommonControls.Common.HandleError(ex, String.Empty, this, true, false, false);
            }
        }

        /// <summary>
        /// Updates the position of whichever tracked finger moved. When both are down, it sends a
        /// Move packet once either finger's Y has changed by more than 20 since the last packet.
        /// Example: previous Y values 100 and 300, new 115 and 290; both changes are under 20, so
        /// nothing is sent. At 125 the first finger has moved 25, a packet goes out, and the stored
        /// values become 125 and 290.
        /// </summary>
        private void WindowMain_PreviewStylusMove(object sender, StylusEventArgs e)
        {
            try
            {
                Point eStylusPosition = e.GetPosition(this);
                if (Touch1ID == e.StylusDevice.Id)
                {
                    Touch1 = eStylusPosition;
                }
                else if (Touch2ID == e.StylusDevice.Id)
                {
                    Touch2 = eStylusPosition;
                }
                if (Touch1ID != 0 && Touch2ID != 0)
                {
                    // A new packet for each move, so a thread started earlier keeps the values it
                    // was given.
                    objTouchClass = new TouchClass();
                    objTouchClass.FirstPoint = Touch1; ;
                    objTouchClass.SecondPoint = Touch2;
                    objTouchClass.State = TouchState.Move;
                    objTouchClass.Valid = true;
                    if (Math.Abs(PreviousTouch1.Y - Touch1.Y) > 20 || Math.Abs(PreviousTouch2.Y - Touch2.Y) > 20)
                    {
                        Thread myThread;
                        // The packet reaches doMultitouch through callMultitouchDespatcher, which
                        // uses Dispatcher.Invoke from the new thread; this handler returns without
                        // waiting for it.
                        myThread = new Thread(new ParameterizedThreadStart(callMultitouchDespatcher));
                        myThread.SetApartmentState(ApartmentState.STA);
                        myThread.Start(objTouchClass);
                        PreviousTouch1 = Touch1;
                        PreviousTouch2 = Touch2;
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Puts the finger into the first free slot and records its position. A third finger, or a
        /// repeated id that already fills slot 1, gets no slot. Example: ids 5 then 7 fill slots 1
        /// and 2, and a later id 9 is not tracked. Any down while both slots are filled sets the
        /// resize flags, hides the large layout's edit toolbar and sends a Down packet with the two
        /// tracked positions.
        /// </summary>
        private void WindowMain_StylusDown(object sender, StylusDownEventArgs e)
        {
            Point eStylusPosition;
            try
            {
                eStylusPosition = e.GetPosition(this);
                if (Touch1ID == 0)
                {
                    Touch1ID = e.StylusDevice.Id;
                }
                else if (Touch2ID == 0 && Touch1ID != e.StylusDevice.Id)
                {
                    Touch2ID = e.StylusDevice.Id;
                }

                if (Touch1ID == e.StylusDevice.Id)
                {
                    Touch1 = eStylusPosition;
                }
                else if (Touch2ID == e.StylusDevice.Id)
                {
                    Touch2 = eStylusPosition;
                }

                if (Touch1ID != 0 && Touch2ID != 0)
                {
                    BelreRio.CommonControls.Common.IsEventResizingActive = true;
                    BelreRio.CommonControls.Common.IsMultiTouchUsed = true;
                    if (objLargeLayout != null)
                    {
                        objLargeLayout.ShowEventInEditModeToolBar(false);
                    }
                    objTouchClass = new TouchClass();
                    objTouchClass.FirstPoint = Touch1; ;
                    objTouchClass.SecondPoint = Touch2;
                    objTouchClass.State = TouchState.Down;
                    objTouchClass.Valid = true;
                    Thread myThread;
                    myThread = new Thread(new ParameterizedThreadStart(callMultitouchDespatcher));
                    myThread.SetApartmentState(ApartmentState.STA);
                    myThread.Start(objTouchClass);
                    // Resets the move baseline, so the 20-unit threshold is measured from the Down
                    // positions.
                    PreviousTouch1 = Touch1;
                    PreviousTouch2 = Touch2;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Lifting either tracked finger clears both slots and sends an Up packet straight to
        /// doMultitouch on this thread; that packet carries no point values. Lifting an untracked
        /// finger leaves the slots unchanged.
        /// </summary>
        private void WindowMain_StylusUp(object sender, StylusEventArgs e)
        {
            objTouchClass = new TouchClass();
            objTouchClass.State = TouchState.Up;
            objTouchClass.Valid = true;
            if (e.StylusDevice.Id == Touch1ID)
            {
                Touch1ID = 0;
                Touch2ID = 0;
                doMultitouch(objTouchClass);
            }
            else if (e.StylusDevice.Id == Touch2ID)
            {
                Touch1ID = 0;
                Touch2ID = 0;
                doMultitouch(objTouchClass);
            }
            // Runs whenever a slot is free after the lift, even if the lifted finger was not
            // tracked; the flags are cleared later at Background priority through a new thread.
            if (Touch1ID == 0 || Touch2ID == 0)
            {
                Thread myScalingThread;
                myScalingThread = new Thread(new ThreadStart(DispatcherforReleasingEventResizeHandler));
                myScalingThread.Start();
            }
        }
        #region "TouchMovements"

        /// <summary>
        /// Host touch path: stores the touch state on objMultiTouch and forwards the touch to
        /// doMultitouch through the dispatcher. e.Touch is passed as object, and doMultitouch casts
        /// it to TouchClass.
        /// </summary>
        private void TheSmartCenter_TouchEvent(object sender, TouchEventArgs e)
        {
            objMultiTouch.TouchState = e.Touch.State;
            Thread myThread;
            myThread = new Thread(new ParameterizedThreadStart(callMultitouchDespatcher));
            myThread.SetApartmentState(ApartmentState.STA);
            myThread.Start(e.Touch);
        }

        // Thread Method to set place the Multitouch Despatcher to the Queue
        private void callMultitouchDespatcher(object State)
        {
            // Invoke blocks this worker thread until doMultitouch has run on the UI thread. Send
            // is the highest dispatcher priority, so the step runs ahead of other queued work.
            this.Dispatcher.Invoke(DispatcherPriority.Send, new DoMultitouch(doMultitouch), State);
        }

        /// <summary>
        /// Delegate type that lets doMultitouch be passed to Dispatcher.Invoke together with its
        /// state argument.
        /// </summary>
        private delegate void DoMultitouch(object State);
        /// <summary>
        /// The two-finger step, run on the UI thread. The points are ordered by Y into an upper
        /// (Min) and a lower (Max) point. Down resets the baselines, and Up sets the edited event's
        /// duration. Any other state smooths the points when host touch is in use, then passes them
        /// to the large layout's MultiTouchScaling. A failed cast or any other exception is logged
        /// and that step is dropped.
        /// </summary>
        private void doMultitouch(object Touch)
        {
            try
            {
                TouchClass objTouch = (TouchClass)Touch;

                objMultiTouch.FirstTouchLoc = objTouch.FirstPoint;
                objMultiTouch.SecondTouchLoc = objTouch.SecondPoint;
                MultiTouch.IsMultiTouchOn = true;
                objMultiTouch.TouchState = objTouch.State;
                // Distance between the raw points, before any smoothing; the Down case copies it
                // into PrevScaleDistForWin7.
                objMultiTouch.NewScaleDistForWin7 = objMultiTouch.FindDistance(objTouch.FirstPoint, objTouch.SecondPoint);
                double MinPointLocation, MaxPointLocation;
                Point MinTouchLocPoint, MaxTouchLocPoint;
                // When both Y values are equal, the else branch takes the second point as the
                // upper one.
                if (objMultiTouch.FirstTouchLoc.Y < objMultiTouch.SecondTouchLoc.Y)
                {
                    MinPointLocation = objMultiTouch.FirstTouchLoc.Y;
                    MaxPointLocation = objMultiTouch.SecondTouchLoc.Y;
                    MinTouchLocPoint = objMultiTouch.FirstTouchLoc;
                    MaxTouchLocPoint = objMultiTouch.SecondTouchLoc;
                }
                else
                {
                    MinPointLocation = objMultiTouch.SecondTouchLoc.Y;
                    MaxPointLocation = objMultiTouch.FirstTouchLoc.Y;
                    MinTouchLocPoint = objMultiTouch.SecondTouchLoc;
                    MaxTouchLocPoint = objMultiTouch.FirstTouchLoc;
                }
                // The hit-tested controls are recomputed only while one of them is null. The Down
                // case below clears both right after this, so in practice they are captured on the
                // first frame after Down and kept until Up clears them.
                if (MultiTouch.FirstTouchedControl == null || MultiTouch.SecondTouchedControl == null)
                {
                    MultiTouch.FirstTouchedControl = CheckValidControlsOnMultiTouch(this.InputHitTest(objTouch.FirstPoint) as UIElement);
                    MultiTouch.SecondTouchedControl = CheckValidControlsOnMultiTouch(this.InputHitTest(objTouch.SecondPoint) as UIElement);
                }
                double NewScaleDist = objMultiTouch.FindDistance(MinTouchLocPoint, MaxTouchLocPoint);
                // How far each ordered point is from its previous location; the one-unit smoothing
                // compares these with the values stored on the previous frame.
                double PrevfirstPointScaleDist = objMultiTouch.FindDistance(MinTouchLocPoint, objMultiTouch.PrevFirstTouchLoc);
                double PrevSecondPointScaleDist = objMultiTouch.FindDistance(MaxTouchLocPoint, objMultiTouch.PrevSecondTouchLoc);
                // The event being edited, or null when none is in edit mode or it is not an
                // EventObjectUI.
                EventObjectUI editableEvent = BelreRio.CommonControls.Common.EventInEditMode as EventObjectUI;
                switch (objMultiTouch.TouchState)
                {
                    // Down: records which finger is upper and which is lower as baselines, resets
                    // both cushion counters and stores the raw Y values. When the two Y values are
                    // equal, firstTouchPoint and secondTouchPoint keep their old values, while the
                    // previous locations are still updated.
                    case TouchState.Down:
                        {
                            BelreRio.CommonControls.Common.IsEventResizingActive = true;
                            BelreRio.CommonControls.Common.IsMultiTouch = true;
                            MultiTouch.FirstTouchedControl = null;
                            MultiTouch.SecondTouchedControl = null;
                            if (editableEvent != null)
                            {
                                // ReleaseMouseDown is called on the edited event before the pinch
                                // begins.
                                editableEvent.ReleaseMouseDown();
                            }
                            if (objMultiTouch.FirstTouchLoc.Y < objMultiTouch.SecondTouchLoc.Y)
                            {
                                this.firstTouchPoint = objMultiTouch.FirstTouchLoc.Y;
                                this.secondTouchPoint = objMultiTouch.SecondTouchLoc.Y;
                                objMultiTouch.PrevFirstTouchLoc = objMultiTouch.FirstTouchLoc;
                                objMultiTouch.PrevSecondTouchLoc = objMultiTouch.SecondTouchLoc;
                            }
                            else if (objMultiTouch.FirstTouchLoc.Y > objMultiTouch.SecondTouchLoc.Y)
                            {
                                this.firstTouchPoint = objMultiTouch.SecondTouchLoc.Y;
                                this.secondTouchPoint = objMultiTouch.FirstTouchLoc.Y;
                                objMultiTouch.PrevFirstTouchLoc = objMultiTouch.SecondTouchLoc;
                                objMultiTouch.PrevSecondTouchLoc = objMultiTouch.FirstTouchLoc;
                            }
                            else
                            {
                                objMultiTouch.PrevFirstTouchLoc = objMultiTouch.FirstTouchLoc;
                                objMultiTouch.PrevSecondTouchLoc = objMultiTouch.SecondTouchLoc;
                            }
                            CusioncounterFirstPoint = 0;
                            CusioncounterSecondPoint = 0;
                            PreviousOriginalFirstTouchPt = objTouch.FirstPoint.Y;
                            PreviousOriginalSecondTouchPt = objTouch.SecondPoint.Y;
                            objMultiTouch.PrevScaleDistForWin7 = objMultiTouch.NewScaleDistForWin7;
                            break;
                        }
                    // Up: the resize flag is cleared at once. For host touch, the multi-touch flag
                    // is cleared later at Background priority; the stylus path already queues that
                    // release from WindowMain_StylusUp. The edited event then gets its duration
                    // set for the pinch.
                    case TouchState.Up:
                        {
                            BelreRio.CommonControls.Common.IsEventResizingActive = false;
                            if (BelreRio.CommonControls.Common.IsHPTSDigitizerInUse)
                            {
                                Thread myScalingThread;
                                myScalingThread = new Thread(new ThreadStart(DispatcherforReleasingEventResizeHandler));
                                myScalingThread.Start();
                            }
                            if (editableEvent != null)
                            {
                                editableEvent.SetEventDurationForMultiTouch();
                                editableEvent.ReleaseMouseDown();
                            }
                            MultiTouch.FirstTouchedControl = null;
                            MultiTouch.SecondTouchedControl = null;
                            break;
                        }
                    // Any other state is treated as movement: it smooths the points on the host
                    // touch path, updates the baselines and scales the edited event.
                    default:
                        {
                            BelreRio.CommonControls.Common.IsMultiTouchUsed = true;
                            if (BelreRio.CommonControls.Common.IsHPTSDigitizerInUse)
                            {
                                #region Cushioning
                                // A point counts as steady when its raw Y lies strictly within 15
                                // of the previous raw Y. Each steady frame adds one to its
                                // counter, and any larger jump resets the counter to 0. Example:
                                // with a previous raw Y of 200, 214 counts as steady and 215
                                // resets.
                                if (objMultiTouch.FirstTouchLoc.Y > (this.PreviousOriginalFirstTouchPt - 15) && objMultiTouch.FirstTouchLoc.Y < (this.PreviousOriginalFirstTouchPt + 15))
                                {
                                    CusioncounterFirstPoint++;
                                }
                                else
                                {
                                    CusioncounterFirstPoint = 0;
                                }
                                if (objMultiTouch.SecondTouchLoc.Y > (this.PreviousOriginalSecondTouchPt - 15) && objMultiTouch.SecondTouchLoc.Y < (this.PreviousOriginalSecondTouchPt + 15))
                                {
                                    CusioncounterSecondPoint++;
                                }
                                else
                                {
                                    CusioncounterSecondPoint = 0;
                                }
                                // After 10 steady frames the upper point is damped. It is adjusted
                                // only when its Y has moved more than 10 from the previous frame's
                                // upper Y; it then moves 30% of the way from its previous location
                                // toward the new one. Example: previous 200, new 230 gives 200 +
                                // 0.3 × 30 = 209. A previous Y of 0 is treated as having no
                                // previous location, and the step is skipped.
                                if (CusioncounterFirstPoint >= 10)
                                {
                                    if (objMultiTouch.PrevFirstTouchLoc.Y != 0)
                                    {
                                        if (Math.Abs(this.firstTouchPoint - MinPointLocation) > 10)
                                        {
                                            if (objMultiTouch.PrevFirstTouchLoc.Y > objMultiTouch.FirstTouchLoc.Y)
                                            {
                                                objMultiTouch.FirstTouchLoc.Y = objMultiTouch.PrevFirstTouchLoc.Y - (0.3 * Math.Abs(objMultiTouch.PrevFirstTouchLoc.Y - objMultiTouch.FirstTouchLoc.Y));
                                            }
                                            else if (objMultiTouch.PrevFirstTouchLoc.Y < objMultiTouch.FirstTouchLoc.Y)
                                            {
                                                objMultiTouch.FirstTouchLoc.Y = objMultiTouch.PrevFirstTouchLoc.Y + (0.3 * Math.Abs(objMultiTouch.PrevFirstTouchLoc.Y - objMultiTouch.FirstTouchLoc.Y));
                                            }
                                            else
                                            {
                                                objMultiTouch.FirstTouchLoc = objMultiTouch.PrevFirstTouchLoc;
                                            }
                                            MinTouchLocPoint = objMultiTouch.FirstTouchLoc;
                                            MinPointLocation = objMultiTouch.FirstTouchLoc.Y;
                                            NewScaleDist = objMultiTouch.FindDistance(MinTouchLocPoint, MaxTouchLocPoint);
                                            objMultiTouch.PrevFirstTouchLoc = MinTouchLocPoint;
                                        }
                                        else
                                        {
                                            objMultiTouch.PrevFirstTouchLoc = MinTouchLocPoint;
                                        }
                                    }
                                }

                                // The same damping for the lower point, measured against the
                                // previous frame's lower Y.
                                if (CusioncounterSecondPoint >= 10)
                                {
                                    if (objMultiTouch.PrevSecondTouchLoc.Y != 0)
                                    {
                                        if (Math.Abs(this.secondTouchPoint - MaxPointLocation) > 10)
                                        {
                                            if (objMultiTouch.PrevSecondTouchLoc.Y > objMultiTouch.SecondTouchLoc.Y)
                                            {
                                                objMultiTouch.SecondTouchLoc.Y = objMultiTouch.PrevSecondTouchLoc.Y - (0.3 * Math.Abs(objMultiTouch.PrevSecondTouchLoc.Y - objMultiTouch.SecondTouchLoc.Y));
                                            }
                                            else if (objMultiTouch.PrevSecondTouchLoc.Y < objMultiTouch.SecondTouchLoc.Y)
                                            {
                                                objMultiTouch.SecondTouchLoc.Y = objMultiTouch.PrevSecondTouchLoc.Y + (0.3 * Math.Abs(objMultiTouch.PrevSecondTouchLoc.Y - objMultiTouch.SecondTouchLoc.Y));
                                            }
                                            else
                                            {
                                                objMultiTouch.SecondTouchLoc = objMultiTouch.PrevSecondTouchLoc;
                                            }
                                            MaxTouchLocPoint = objMultiTouch.SecondTouchLoc;
                                            MaxPointLocation = objMultiTouch.SecondTouchLoc.Y;
                                            NewScaleDist = objMultiTouch.FindDistance(MinTouchLocPoint, MaxTouchLocPoint);
                                            objMultiTouch.PrevSecondTouchLoc = MaxTouchLocPoint;
                                        }
                                        else
                                        {
                                            objMultiTouch.PrevSecondTouchLoc = MaxTouchLocPoint;
                                        }
                                    }
                                }
                                // Before 10 steady frames, a point moves by exactly one unit per
                                // frame instead of following the finger. For the upper point, a
                                // distance from its previous location larger than last frame's
                                // gives the previous Y minus 1, a smaller one gives plus 1, and an
                                // equal one keeps the previous location. Example: previous Y 200,
                                // distances 12 then 18, new Y 199. The counters do not change
                                // between these blocks, so each point goes through either this
                                // block or the damped one per frame.
                                if (CusioncounterFirstPoint < 10)
                                {
                                    if (objMultiTouch.PrevFirstTouchLoc.Y != 0)
                                    {
                                        if (Math.Abs(this.firstTouchPoint - MinPointLocation) > 10)
                                        {
                                            if (PrevfirstPointScaleDist > objMultiTouch.PrevScaleDistForFirstPoint)
                                            {
                                                objMultiTouch.FirstTouchLoc.Y = objMultiTouch.PrevFirstTouchLoc.Y - 1;
                                            }
                                            else if (PrevfirstPointScaleDist < objMultiTouch.PrevScaleDistForFirstPoint)
                                            {
                                                objMultiTouch.FirstTouchLoc.Y = objMultiTouch.PrevFirstTouchLoc.Y + 1;
                                            }
                                            else
                                            {
                                                objMultiTouch.FirstTouchLoc = objMultiTouch.PrevFirstTouchLoc;
                                            }
                                            MinPointLocation = objMultiTouch.FirstTouchLoc.Y;
                                            MinTouchLocPoint = objMultiTouch.FirstTouchLoc;
                                            NewScaleDist = objMultiTouch.FindDistance(MinTouchLocPoint, MaxTouchLocPoint);
                                            // Stores this frame's distance for the next
                                            // comparison, then recomputes the distance from the
                                            // adjusted point.
                                            objMultiTouch.PrevScaleDistForFirstPoint = PrevfirstPointScaleDist;
                                            PrevfirstPointScaleDist = objMultiTouch.FindDistance(MinTouchLocPoint, objMultiTouch.PrevFirstTouchLoc);
                                            objMultiTouch.PrevFirstTouchLoc = MinTouchLocPoint;
                                        }
                                        else
                                        {
                                            objMultiTouch.PrevFirstTouchLoc = MinTouchLocPoint;
                                        }
                                    }
                                }

                                // The lower point uses the opposite signs: a growing distance
                                // moves it by +1 and a shrinking one by −1.
                                if (CusioncounterSecondPoint < 10)
                                {
                                    if (objMultiTouch.PrevSecondTouchLoc.Y != 0)
                                    {
                                        if (Math.Abs(this.secondTouchPoint - MaxPointLocation) > 10)
                                        {
                                            if (PrevSecondPointScaleDist > objMultiTouch.PrevScaleDistForSecondPoint)
                                            {
                                                objMultiTouch.SecondTouchLoc.Y = objMultiTouch.PrevSecondTouchLoc.Y + 1;
                                            }
                                            else if (PrevSecondPointScaleDist < objMultiTouch.PrevScaleDistForSecondPoint)
                                            {
                                                objMultiTouch.SecondTouchLoc.Y = objMultiTouch.PrevSecondTouchLoc.Y - 1;
                                            }
                                            else
                                            {
                                                objMultiTouch.SecondTouchLoc = objMultiTouch.PrevSecondTouchLoc;
                                            }
                                            MaxTouchLocPoint = objMultiTouch.SecondTouchLoc;
                                            MaxPointLocation = objMultiTouch.SecondTouchLoc.Y;
                                            NewScaleDist = objMultiTouch.FindDistance(MinTouchLocPoint, MaxTouchLocPoint);
                                            objMultiTouch.PrevScaleDistForSecondPoint = PrevSecondPointScaleDist;
                                            PrevSecondPointScaleDist = objMultiTouch.FindDistance(MaxTouchLocPoint, objMultiTouch.PrevSecondTouchLoc);
                                            objMultiTouch.PrevSecondTouchLoc = MaxTouchLocPoint;
                                        }
                                        else
                                        {
                                            objMultiTouch.PrevSecondTouchLoc = MaxTouchLocPoint;
                                        }
                                    }
                                }
                                // Kept on objMultiTouch, which is passed to MultiTouchScaling
                                // below along with the smoothed point locations.
                                objMultiTouch.PrevScaleDist = NewScaleDist;
                                #endregion
                            }
                            BelreRio.CommonControls.Common.IsEventResizingActive = true;
                            // These become the baselines for the 10-unit checks on the next frame;
                            // on the stylus path no smoothing runs, so they are simply the ordered
                            // raw Y values.
                            firstTouchPoint = MinPointLocation;
                            secondTouchPoint = MaxPointLocation;
                            PreviousOriginalFirstTouchPt = objTouch.FirstPoint.Y;
                            PreviousOriginalSecondTouchPt = objTouch.SecondPoint.Y;
                            BelreRio.CommonControls.Common.IsMultiTouch = true;

                            if (editableEvent != null)
                            {
                                // The edited event is aligned to the top before scaling; top is
                                // this window's Top and is passed through to MultiTouchScaling.
                                editableEvent.VerticalAlignment = VerticalAlignment.Top;
                                double top = this.Top;
                                if (editableEvent != null && objLargeLayout != null)
                                {
                                    // The upper point is always passed first; when both points
                                    // have the same Y, nothing is scaled this frame.
                                    if (objMultiTouch.FirstTouchLoc.Y < objMultiTouch.SecondTouchLoc.Y)
                                    {
                                        objLargeLayout.MultiTouchScaling(objMultiTouch.FirstTouchLoc, objMultiTouch.SecondTouchLoc, top, objMultiTouch);
                                    }
                                    else if (objMultiTouch.FirstTouchLoc.Y > objMultiTouch.SecondTouchLoc.Y)
                                    {
                                        objLargeLayout.MultiTouchScaling(objMultiTouch.SecondTouchLoc, objMultiTouch.FirstTouchLoc, top, objMultiTouch);
                                    }
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Gets the Valid Control oninvoking Multitouch
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public static UIElement CheckValidControlsOnMultiTouch(UIElement control)
        {
            // Walks up the visual tree from the hit element until it reaches an Ellipse, a
            // Rectangle, a CurrentDayView, or an element whose type name is
            // System.Windows.Controls.TextBoxView (compared without regard to case). Reaching the
            // root returns null, and so do stopping at a CurrentDayView and an exception during
            // the walk. Example: a hit inside a CurrentDayView with no Ellipse or Rectangle in
            // between returns null.
            while (control != null && !(control is Ellipse) && !(control is Rectangle) && !(control is CurrentDayView) && control.GetType().ToString().ToLowerInvariant() != "System.Windows.Controls.TextBoxView".ToLowerInvariant())
            {
                try
                {
                    // Any exception from GetParent ends the walk with null.
                    control = VisualTreeHelper.GetParent(control) as UIElement;
                }
                catch
                {
                    return null;
                }
            }

            if (control is CurrentDayView)
            {
                return null;
            }
            return control;
        }

        /// <summary>
        /// Grants full control on the given directory to everyone
        /// </summary>
        /// <param name="DirectoryName"></param>
        private void AddDirectorySecurity(String DirectoryName)
        {
            try
            {
                // Adds an allow rule giving full control to the Everyone account on the directory.
                // The rule is added only when the existing rules are in canonical order; otherwise
                // the directory is left unchanged. Failures are logged and ignored, so
                // WindowMain_Loaded goes on to set up the watcher.
                string strAccount = "Everyone";
                FileSystemRights rights = FileSystemRights.FullControl;
                AccessControlType controlType = AccessControlType.Allow;
                DirectoryInfo dInfo = new DirectoryInfo(DirectoryName);
                DirectorySecurity dSecurity = dInfo.GetAccessControl();
                if (dSecurity.AreAccessRulesCanonical)
                {
                    dSecurity.AddAccessRule(new FileSystemAccessRule(strAccount, rights, controlType));
                    dInfo.SetAccessControl(dSecurity);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        #region events Properties

        /// <summary>
        /// Scroller friction exposed for binding; the setter below raises PropertyChanged with the
        /// property's own name.
        /// </summary>
        public double MainScrollerFrictionAfterRelease
        {
            get { return _mainScrollerFrictionAfterRelease; }
            // The setter compares first, so assigning the current value raises no PropertyChanged;
            // the other three properties follow the same pattern.
            set
            {
                if (_mainScrollerFrictionAfterRelease != value)
                {
                    _mainScrollerFrictionAfterRelease = value;
                    NotifyPropertyChanged("MainScrollerFrictionAfterRelease");
                }
            }
        }

        public double MainScrollerVerticalMotionThreshold
        {
            get { return _mainScrollerVerticalMotionThreshold; }
            set
            {
                if (_mainScrollerVerticalMotionThreshold != value)
                {
                    _mainScrollerVerticalMotionThreshold = value;
                    NotifyPropertyChanged("MainScrollerVerticalMotionThreshold");
                }
            }
        }

        public Size MainScrollerChildSize
        {
            get { return _mainScrollerChildSize; }
            set
            {
                // Size's != operator compares width and height by value.
                if (_mainScrollerChildSize != value)
                {
                    _mainScrollerChildSize = value;
                    NotifyPropertyChanged("MainScrollerChildSize");
                }
            }
        }

        public bool MainCenterUponSelection
        {
            get { return _mainCenterUponSelection; }
            set
            {
                if (_mainCenterUponSelection != value)
                {
                    _mainCenterUponSelection = value;
                    NotifyPropertyChanged("MainCenterUponSelection");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String property)
        {
            // The null check skips notification when no listener is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion


        /// <summary>
        /// Method to handle File Deletion update to get the Latest Weather Info
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FSW_WeatherXml_Deleted(object sender, FileSystemEventArgs e)
        {
            // Hides the weather panel when weather\weather.xml or the weather folder itself is
            // deleted; names are lowered first, so any letter case matches. Watcher events are
            // raised on a thread-pool thread, so the medium layout's ShowHideWeatherInfo is queued
            // on the UI dispatcher.
            try
            {
                if (e.Name.ToLowerInvariant() == "weather\\weather.xml" || e.Name.ToLowerInvariant() == "weather")
                {
                    BelreRio.CommonControls.Common.IsDisplayWhetherPanel = false;

                    if (mediumLayout != null)
                    {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(mediumLayout.ShowHideWeatherInfo));
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Method to handle the File changed update to get the lastest weather info
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FSW_WeatherXml_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Changed and Created both set the flag that shows the panel; only Deleted hides
                // it.
                if (e.Name.ToLowerInvariant() == "weather\\weather.xml" || e.Name.ToLowerInvariant() == "weather")
                {
                    BelreRio.CommonControls.Common.IsDisplayWhetherPanel = true;

                    if (mediumLayout != null)
                    {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(mediumLayout.ShowHideWeatherInfo));
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Method to handle the File created
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FSW_WeatherXml_Created(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Uses the same name match as the other two handlers; a newly created weather file
                // or folder shows the panel.
                if (e.Name.ToLowerInvariant() == "weather\\weather.xml" || e.Name.ToLowerInvariant() == "weather")
                {
                    BelreRio.CommonControls.Common.IsDisplayWhetherPanel = true;

                    if (mediumLayout != null)
                    {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(mediumLayout.ShowHideWeatherInfo));
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Assigning event handler on month or day selection
        /// </summary>
        void Common_OnRaiseMediumViewRefreshEvent()
        {
            // Refreshes only the medium view's event display; this handler is subscribed on load
            // only when the data files passed their check.
            try
            {
                Thread myThread;
                myThread = new Thread(new ThreadStart(DisplayEvents));
                myThread.SetApartmentState(ApartmentState.STA);
                myThread.Start();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        #region To Boost up the Calendar performance by calling in seperate Thread

        /// <summary>
        /// This method will call the Displayevents for medium view in seperate thread
        /// </summary>
        private void DisplayEvents()
        {
            // Runs on a worker thread and queues mediumLayout.DisplayEvents at Render priority.
            // The method is bound to its target when the delegate is built, so a null mediumLayout
            // throws here and is logged, instead of failing on the UI thread.
            try
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new ThreadStart(mediumLayout.DisplayEvents));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This method will call the LargeView from medium view in seperate thread
        /// </summary>
        private void MediumToLargeView()
        {
            try
            {
                // WndProc calls this directly on the UI thread, and the layout change handler
                // calls it from a thread; either way the large layout work is queued, not run
                // inline.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new ThreadStart(objLargeLayout.MediumToLargeView));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This method will call the Interactive LayoutRefresh in InteractiveView in seperate thread
        /// </summary>
        private void InteractiveToLargeView()
        {
            try
            {
                // Queues the interactive layout's RefreshInteractiveLayout; RefreshViews uses it
                // after a selection, a date change or a shared refresh request.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new ThreadStart(interactiveLayout.RefreshInteractiveLayout));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// This method will call the RefreshInteractiveLoadedView in InteractiveView in seperate thread
        /// </summary>
        private void RefreshInteractiveView()
        {
            try
            {
                // Used after a switch to the wide interactive state; it queues
                // RefreshInteractiveLoadedView, a different method from the one
                // InteractiveToLargeView queues.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new ThreadStart(interactiveLayout.RefreshInteractiveLoadedView));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This method will call thr Small view layout refresh in seperate thread
        /// </summary>
        private void RefreshSmallView()
        {
            try
            {
                // The small view's full refresh, used for the Small state and for forced calendar
                // refreshes.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new ThreadStart(smallLayout.RefreshSmallView));

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This method will call the Small view only on date change in seperate thread
        /// </summary>
        private void RefreshSmallViewOnDateChange()
        {
            try
            {
                // The small view's RefreshView, queued together with the other two refreshes by
                // RefreshViews.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new ThreadStart(smallLayout.RefreshView));

            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        /// <summary>
        /// Trims the working set of the process
        /// </summary>
        public class MemoryManagement
        {
            /// <summary>
            /// kernel32 SetProcessWorkingSetSize; passing -1 for both limits asks Windows to remove
            /// as many pages as it can from the process working set.
            /// </summary>
            [DllImport("kernel32.dll")]
            public static extern bool SetProcessWorkingSetSize(IntPtr proc, int min, int max);

            public static void FlushMemory()
            {
                // Waits for finalizers that are already queued and does not start a collection
                // itself; the trim is attempted only on Windows NT-family platforms.
                GC.WaitForPendingFinalizers();
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
                }
            }
        }
    }
}
