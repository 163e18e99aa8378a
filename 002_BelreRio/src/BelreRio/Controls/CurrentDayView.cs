/*
 * Shows one calendar day: timed events become blocks in a quarter-hour grid, all-day and multi-day
 * events become rows in a panel above it, and one block at a time is edited inline. A render
 * clears the old blocks and loads the day's events. It then files each timed event under its start
 * quarter, with a free slot, in xmlHourEventlist, derives widths into XMLWidthDoc, and builds the
 * blocks from both. The edited block is held here and in CommonControls.Common.EventInEditMode,
 * and each render re-attaches it. InitializeControls must find the template parts first; GetTime
 * then recomputes the visible range, hidden counts and toolbar place after scrolls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using LorvoVan.BLL;
using BelreRio.Objects;
using EvlaRix.Objects;
using System.Xml;
using BelreRio.CommonControls;
using BelreRio.DAL.Calendar;
using LorvoVan.Common;
using BelreRio.Classes;
using BelreRio.DAL.Common;

namespace BelreRio.Controls
{
    /// <summary>
    /// Class for DayView Control
    /// </summary>
    public partial class CurrentDayView : UserControl, IDisposable
    {
        #region Global Declarations

        /// <summary>
        /// Source of the day's events: FetchEvents asks it for the events of _dateDayMonthYear in
        /// the day view and works on clones of what it returns.
        /// </summary>
        LorvoVan.BLL.CalendarDesign objCalendarDesign = new CalendarDesign();
        /// <summary>
        /// Shared instance. Its boolForceRefreshDayView flag makes the DayDate setter re-render
        /// even when the day is unchanged. Its ValidateEventObjectProperty decides, together with
        /// the reminder text, whether a block shows a reminder.
        /// </summary>
        private CommonDataFunctions objCommon = CommonDataFunctions.Instance;
        /// <summary>
        /// Builds the event object for a block created by clicking an empty quarter hour in the
        /// timed grid.
        /// </summary>
        private EventClass objEventClass = new EventClass();
        /// <summary>
        /// Raised by the IsCentered setter with this view as argument, and only when the view
        /// becomes centered while the loaded view is the day view.
        /// </summary>
        public event ActiveDayViewChange onActiveDayViewChange;
        /// <summary>
        /// Raised by the IsInEditMode setter with the new value, and only when that value differs
        /// from the stored one.
        /// </summary>
        public event ShowFadders onShowFadders;
        /// <summary>
        /// Read once when the control is built. DisplayAllDayEvents formats end times with it to
        /// spot ends of 00:00 and 23:59 in the same notation the culture uses.
        /// </summary>
        private string chSeparator = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
        /// <summary>
        /// Day, month and year of _dateDayMonthYear, copied by UpdateDayViewHeader on each render.
        /// </summary>
        int _intMonth;
        int _intYear;
        int _intDay;
        /// <summary>
        /// The day shown, set by the dated constructor and by DayDate. In print layout FetchEvents
        /// replaces it with CommonControls.Common.CurrentNavDate before loading.
        /// </summary>
        DateTime _dateDayMonthYear;
        /// <summary>
        /// The template parts below stay null until InitializeControls finds them by name. Most
        /// render methods use them without a null check, so InitializeControls has to run before
        /// any render.
        /// </summary>
        StackPanel _spnlOuter;
        TextBlock _tblDate;
        TextBlock _tblDay;
        ScrollViewer _TimeScroller;
        Grid _grdSDayEventContainer;
        Grid _grdMDayEventContainer;
        /// <summary>
        /// Public grid from the template. In print layout DisplayAllDayEvents writes the count of
        /// all-day and spanning events into its tblEventCount text block.
        /// </summary>
        public Grid _grdEventStar;
        /// <summary>
        /// One-shot flag. AddEventObjectUI clears it so the next UpdateVisualWithdataThread leaves
        /// the scroll where the edited block is, and that method then sets it back to true.
        /// </summary>
        bool ScrollToDefaultPosition = true;
        /// <summary>
        /// While false, every UpdateDayViewHeader call runs InitializeControls again. The lookups
        /// there skip parts already found, so a repeat costs a layout pass but keeps the same
        /// references.
        /// </summary>
        public bool hasInitialized;
        /// <summary>
        /// Reset by FetchEvents and raised once per block placed in the all-day panel.
        /// AdjustVisuals shows that panel only when the value is above zero. On screen
        /// DisplayAllDayEvents stops adding once it exceeds ten, so at most eleven rows are placed.
        /// </summary>
        int intCountAllMultiDay = 0;
        /// <summary>
        /// Scratch reference to the block being built in DisplaySingleDayEvents and
        /// DisplayAllDayEvents. It is overwritten for each event and is not the block in edit.
        /// </summary>
        EventObjectUI _objEventObjectUI;
        /// <summary>
        /// Set in print layout to the size of lstEventForPrintLayout after each timed event is
        /// processed.
        /// </summary>
        public int EventCountForPrint = 0;
        /// <summary>
        /// Caches of the hour labels tblH0 to tblH23 and the designator labels tblM0 to tblM23,
        /// indexed by hour, so that InsertDate searches the template once per label.
        /// </summary>
        TextBlock[] TemplateObjectsforDateTime = new TextBlock[24];
        TextBlock[] TemplateObjectsforTimeMedian = new TextBlock[24];
        /// <summary>
        /// The dependency properties below are registered without metadata, so the bool ones read
        /// false and the string ones read null until they are set.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(CurrentDayView));
        public static readonly DependencyProperty IsCenteredProperty =
            DependencyProperty.Register("IsCentered", typeof(bool), typeof(CurrentDayView));
        /// <summary>
        /// Holds a count followed by the Common_Event or Common_Events resource text, written by
        /// GetTime for the events hidden above the visible range (Upper) or below it (Lower).
        /// </summary>
        public static readonly DependencyProperty UpperHiddenEventsProperty =
            DependencyProperty.Register("UpperHiddenEvents", typeof(string), typeof(CurrentDayView));
        public static readonly DependencyProperty LowerHiddenEventsProperty =
            DependencyProperty.Register("LowerHiddenEvents", typeof(string), typeof(CurrentDayView));
        /// <summary>
        /// GetTime sets these to whether the matching count is nonzero. GetTime and ScrollTime
        /// clear both first, so an old count is not left showing during a scroll.
        /// </summary>
        public static readonly DependencyProperty ShowUpperCountProperty =
            DependencyProperty.Register("ShowUpperCount", typeof(bool), typeof(CurrentDayView));
        public static readonly DependencyProperty ShowLowerCountProperty =
            DependencyProperty.Register("ShowLowerCount", typeof(bool), typeof(CurrentDayView));
        /// <summary>
        /// Turned on when the edited block is visible and its icons follow it. The EventInEditMode
        /// setter turns it off when the edit ends.
        /// </summary>
        public static readonly DependencyProperty ShowInlineEditingIconsProperty =
            DependencyProperty.Register("ShowInlineEditingIcons", typeof(bool), typeof(CurrentDayView));
        public static readonly DependencyProperty ShowDeleteButtonProperty =
            DependencyProperty.Register("ShowDeleteButton", typeof(bool), typeof(CurrentDayView));
        public static readonly DependencyProperty DisplayInlineEditingToolBarProperty =
            DependencyProperty.Register("DisplayInlineEditingToolBar", typeof(bool), typeof(CurrentDayView));
        /// <summary>
        /// Holds the typecasted EventObject
        /// </summary>
        EventObjectUI _EventInEditMode;
        /// <summary>
        /// True while the pointer is over the all-day panel, as tracked by the _spnlOuter mouse
        /// handlers.
        /// </summary>
        bool _IsFocusOnAllDay = false;
        /// <summary>
        /// Guards CurrentDayView_Loaded so the set-up runs once per load. The Unloaded handler
        /// clears it, so the next load attaches the handlers again.
        /// </summary>
        bool hasLoaded;
        /// <summary>
        /// Sign of the last vertical change from _TimeScroller_ScrollChanged: 1 when the offset
        /// grew, -1 when it shrank, 0 for no change. AdjustInlineEditingIcon keeps a clamped
        /// toolbar in place while the value is 1.
        /// </summary>
        int scrolldirection;
        #endregion

        /// <summary>
        /// Width and slot per event id for one arrangement pass, in the form DataRoot, then an
        /// Event element with ID and Slot attributes whose text is the width. ArrangeEvents fills
        /// it and DisplaySingleDayEvents reads it. It is then replaced by an empty document, so the
        /// next render starts clean.
        /// </summary>
        XmlDocument XMLWidthDoc = new XmlDocument();
        /// <summary>
        /// Quarter-hour occupancy map built by DisplayEvents. There is one EventHourHHmm element
        /// per occupied quarter, and each holds event elements whose Id attribute is the slot and
        /// whose text is the event id. FetchEvents resets it to an empty DataRoot before each load.
        /// </summary>
        public XmlDocument xmlHourEventlist = new XmlDocument();
        /// <summary>
        /// Inline toolbar canvas. Only its top margin is changed, which moves it down the view to
        /// follow the edited block.
        /// </summary>
        Canvas _cnvInlineToolbar;
        Border _brdTopGradient;
        /// <summary>
        /// Overlay grids shown while IsInEditMode is true. Renders and clicks move them to the end
        /// of their containers so they draw above the ordinary blocks.
        /// </summary>
        Grid _grdFaderlower;
        Grid _grdFaderupper;
        Grid _grdCurrentDayView;
        Grid _grdOuter;
        Image imgPthArrowUp;
        /// <summary>
        /// Title box from the template of the edited block. It is looked up again each time a block
        /// becomes the local edit.
        /// </summary>
        public TextBox txtInlineTitle;
        /// <summary>
        /// Bounds of the visible time range, written by GetTime in hour:minute form without
        /// padding, for example 5:0. The lower range always ends at 23:59.
        /// </summary>
        string _endTimeUpper;
        string _startTimeLower;
        string _endTimeLower;
        /// <summary>
        /// Start, end and title of the event when inline editing began. SaveInlineEvent compares
        /// the edited values with them to decide whether the change is passed on with the notify
        /// argument.
        /// </summary>
        DateTime dateInlineEditStartTime = new DateTime();
        DateTime dateInlineEditEndTime = new DateTime();
        string strInlineEditTitle = string.Empty;
        /// <summary>
        /// Scratch text for the reminder of the event whose block is currently being built.
        /// </summary>
        string strReminder = string.Empty;
        /// <summary>
        /// Pixel positions recorded by the mouse handlers while a block is resized. The start
        /// offset comes from the button-down, the end offset from each move, and the scroll offset
        /// is their difference.
        /// </summary>
        private double dblEditEventStartOffset;
        private double dblEditEventEndOffset;
        private double dblEditEventScrollOffset;
        /// <summary>
        /// True once InsertDate has written the hour labels. DayDate clears it on a forced refresh,
        /// so the labels are written again.
        /// </summary>
        bool isTimeSet = false;
        /// <summary>
        /// Print lists. lstEventForPrint holds the day's events with the unsaved edit applied.
        /// lstEventForPrintLayout holds the timed events kept for the printed grid.
        /// </summary>
        public List<EventObject> lstEventForPrint;
        public List<EventObject> lstEventForPrintLayout;
        public List<EventObject> lstEventForPrintLayoutDisplay;
        /// <summary>
        /// Clones of the events loaded for the shown day by FetchEvents. The count and display
        /// methods read it, and DisplayAllDayEvents may shift the end times of its spanning entries
        /// in place.
        /// </summary>
        List<EventObject> EventObjectsList;
        /// <summary>
        /// Reassigned in FetchEvents for each quarter hour, to the sorted events starting in that
        /// quarter.
        /// </summary>
        public List<EventObject> listEventObject;
        public DateEventsObject objDateEvent;
        #region Properties

        /// <summary>
        /// Text blocks of the printed details panel. ShowEventDetailsForPrint fills them, and
        /// FetchEvents clears them in print layout.
        /// </summary>
        TextBlock tblEventTitle;
        TextBlock tblStartDate;
        TextBlock tblStartTime;
        TextBlock tblEndDate;
        TextBlock tblEndTime;
        TextBlock tblEventType;
        TextBlock tblEventTypeHeading;
        TextBlock tblReccurence;
        TextBlock tblDescription;
        Border brdWithTitle;
        /// <summary>
        /// Print containers. grdCurrentDay shows the day grid and grdEventInEditModeDetails the
        /// details of one event; the print setting decides which is visible.
        /// </summary>
        Grid grdEventInEditModeDetails;
        Grid grdCurrentDay;

        /// <summary>
        /// Set by the print branches once an event of the loaded list matches the event in edit. A
        /// newly created event is appended to the print lists only while it is false.
        /// </summary>
        bool IsEventAlreadyInList = false;
        /// <summary>
        /// The block this view treats as being edited. It is kept next to
        /// CommonControls.Common.EventInEditMode, which all views share.
        /// </summary>
        public EventObjectUI EventInEditMode
        {
            get
            {
                return _EventInEditMode;
            }
            set
            {
                // Only a change from a block to null hides the icons and the toolbar. Setting null
                // when already null, or setting a block, leaves them as they are.
                if (_EventInEditMode != value && value == null)
                {
                    ShowInlineEditingIcons = false;
                    DisplayInlineEditingToolBar = false;
                }
                _EventInEditMode = value;
                if (_EventInEditMode != null)
                {
                    // The layout is updated after the edit flag is set, so the template is applied
                    // before FindName looks up the title box in it.
                    if (!_EventInEditMode.IsInEditMode)
                    {
                        _EventInEditMode.IsInEditMode = true;
                        _EventInEditMode.UpdateLayout();
                    }
                    EventInEditMode.UpdateLayout();
                    // The title box is looked up in the event's template each time. Its handlers
                    // are removed before they are attached, so assigning the same event again
                    // leaves each handler attached once.
                    txtInlineTitle = EventInEditMode.Template.FindName("txtInlineTitle", EventInEditMode) as TextBox;
                    if (txtInlineTitle != null)
                    {
                        txtInlineTitle.MouseDown -= new MouseButtonEventHandler(txtInlineTitle_MouseDown);
                        txtInlineTitle.PreviewMouseDown -= new MouseButtonEventHandler(txtInlineTitle_PreviewMouseDown);
                        txtInlineTitle.PreviewMouseUp -= new MouseButtonEventHandler(txtInlineTitle_PreviewMouseUp);
                        txtInlineTitle.TextChanged -= new TextChangedEventHandler(txtInlineTitle_TextChanged);
                        txtInlineTitle.KeyDown -= new KeyEventHandler(txtInlineTitle_KeyDown);
                        txtInlineTitle.MouseDown += new MouseButtonEventHandler(txtInlineTitle_MouseDown);
                        txtInlineTitle.PreviewMouseDown += new MouseButtonEventHandler(txtInlineTitle_PreviewMouseDown);
                        txtInlineTitle.PreviewMouseUp += new MouseButtonEventHandler(txtInlineTitle_PreviewMouseUp);
                        txtInlineTitle.TextChanged += new TextChangedEventHandler(txtInlineTitle_TextChanged);
                        txtInlineTitle.KeyDown += new KeyEventHandler(txtInlineTitle_KeyDown);
                    }  
                }
            }
        }

        /// <summary>
        /// Marks the day view that has focus. Many handlers return early or skip their work while
        /// it is false.
        /// </summary>
        public bool IsCentered
        {
            get { return (bool)GetValue(IsCenteredProperty); }
            set
            {
                // The value is stored first because GetTime reads IsCentered and returns at once
                // while it is false.
                SetValue(IsCenteredProperty, value);
                if (value==true)
                {
                    GetTime();
                }
                // The event is raised and the navigation date updated only while the loaded view
                // is the day view. Becoming centered under another view only recomputes the time
                // range.
                if (IsCentered == true && 
                    BelreRio.CommonControls.Common.CurrentLoadedView == "DayView")
                {
                    if (onActiveDayViewChange != null)
                    {
                        onActiveDayViewChange(this);
                    }
                    CommonControls.Common.UpdateCurrentNavigationDate("Day", DayDate);
                }
            }
        }

        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set
            {
                // The faders follow the value on every call, even an unchanged one, so such a call
                // still resets their visibility.
                if (value == false)
                {
                    if (_grdFaderlower != null)
                    {
                        _grdFaderlower.Visibility = Visibility.Collapsed;
                    }
                    if (_grdFaderupper != null)
                    {
                        _grdFaderupper.Visibility = Visibility.Collapsed;
                    }
                
                }
                else
                {
                    if (_grdFaderlower != null)
                    {
                        _grdFaderlower.Visibility = Visibility.Visible;
                    }
                    if (_grdFaderupper != null)
                    {
                        _grdFaderupper.Visibility = Visibility.Visible;
                    }
                }

                // The value is stored and onShowFadders raised only on a real change, so listeners
                // are not told twice.
                if (IsInEditMode != value)
                {
                    SetValue(IsInEditModeProperty, value);
                    if (onShowFadders != null)
                    {
                        onShowFadders(value);
                    }
                }
            }
        }

        public string UpperHiddenEvents
        {
            get { return (string)GetValue(UpperHiddenEventsProperty); }
            set { SetValue(UpperHiddenEventsProperty, value); }
        }

        public string LowerHiddenEvents
        {
            get { return (string)GetValue(LowerHiddenEventsProperty); }
            set { SetValue(LowerHiddenEventsProperty, value); }
        }

        public bool ShowUpperCount
        {
            get { return (bool)GetValue(ShowUpperCountProperty); }
            set
            {
                SetValue(ShowUpperCountProperty, value);
            }
        }

        public bool ShowLowerCount
        {
            get { return (bool)GetValue(ShowLowerCountProperty); }
            set
            {
                SetValue(ShowLowerCountProperty, value);
            }
        }

        public bool ShowInlineEditingIcons
        {
            get { return (bool)GetValue(ShowInlineEditingIconsProperty); }
            set
            {
                SetValue(ShowInlineEditingIconsProperty, value);
            }
        }

        /// <summary>
        /// Days are compared as short date strings, so only the calendar day counts; a new time on
        /// the same day is stored without a re-render.
        /// </summary>
        public DateTime DayDate
        {
            get { return _dateDayMonthYear; }
            set
            {
                if (value.ToShortDateString() != _dateDayMonthYear.ToShortDateString() ||
                    objCommon.boolForceRefreshDayView == true)
                {
                    // A forced refresh also clears isTimeSet, so InsertDate writes the hour labels
                    // again.
                    if (objCommon.boolForceRefreshDayView)
                    {
                        isTimeSet = false;
                    }
                    _dateDayMonthYear = value;
                    // The local edit reference is cleared before rendering, which also hides the
                    // inline icons and the toolbar.
                    EventInEditMode = null;
                    RenderDayView();
                }
                else
                {
                    _dateDayMonthYear = value;
                }
            }
        }

        /// <summary>
        /// Plain flag with no change notification, set by the all-day panel mouse handlers.
        /// </summary>
        public bool IsFocusOnAllDay
        {
            get { return _IsFocusOnAllDay; }
            set
            {
                _IsFocusOnAllDay = value;
            }
        }

        public bool ShowDeleteButton
        {
            get { return (bool)GetValue(ShowDeleteButtonProperty); }
            set { SetValue(ShowDeleteButtonProperty, value); }
        }

        public bool DisplayInlineEditingToolBar
        {
            get { return (bool)GetValue(DisplayInlineEditingToolBarProperty); }
            set { SetValue(DisplayInlineEditingToolBarProperty, value); }
        }

        #endregion
      
        /// <summary>
        /// Constructor
        /// </summary>
        public CurrentDayView()
        {
            // This constructor attaches no Loaded or Unloaded handler, so loading sets nothing up.
            // A caller has to use DayDate, Refresh or RenderDayView to show a day.
            InitializeComponent();

        }

        static CurrentDayView()
        {
            // Overrides the default style key with this type, so a style keyed by CurrentDayView
            // in the theme resources applies to every instance.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CurrentDayView), new FrameworkPropertyMetadata(typeof(CurrentDayView)));

        }

        public CurrentDayView(DateTime date)
        {
            InitializeComponent();
            // The day is stored without rendering. Rendering and handler set-up happen on the
            // first Loaded, and Unloaded detaches the handlers again.
            _dateDayMonthYear = date;
            this.Loaded += new RoutedEventHandler(CurrentDayView_Loaded);
            this.Unloaded += new RoutedEventHandler(CurrentDayView_Unloaded);

        }

        #region Common Control Events

        /// <summary>
        /// User initialized refresh of Day view
        /// </summary>
        void Common_OnRaiseDayViewRefereshEvent()
        {
            // Raised through a shared Common event. The re-render keeps the current scroll offset.
            refreshDayview();
        }

        /// <summary>
        /// Button return press in inline title editing
        /// </summary>
        void txtInlineTitle_KeyDown(object sender, KeyEventArgs e)
        {
            // Return saves the inline edit; other keys reach the text box as usual.
            if (e.Key == Key.Return)
            {
                SaveInlineEvent();
            }
        }

        /// <summary>
        /// Inline Title change e
        /// </summary>
        void txtInlineTitle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Both the raw title and the displayed title follow each keystroke, so a save reads
            // the typed text.
            if (EventInEditMode != null)
            {
                EventInEditMode._Title = txtInlineTitle.Text;
                EventInEditMode.EventTitle = txtInlineTitle.Text;
            }
        }

        /// <summary>
        /// Refreshing the current Day view
        /// </summary>
        public void refreshDayview()
        {
            // Passes false, so the current scroll offset is kept.
            RenderDayView(false);
        }

        /// <summary>
        /// Raised when onError event is autohandled with Yes
        /// </summary>
        void Common_HandleYesOnError(object sender)
        {     
            try
            {
                // Runs in every day view that subscribed. Only the centered view with an event in
                // edit acts on it.
                if (CommonControls.Common.EventInEditMode != null &&
                    IsCentered)
                {
                    // The trash button sets this flag before showing the confirmation prompt. When
                    // the flag is not set, confirming only ends the edit.
                    if (CommonControls.Common.boolIsDeleteClicked)
                    {
                        if (ShowInlineEditingIcons==true)
                        {
                            ShowInlineEditingIcons = false;
                        }
                        // The last argument is true only when the event has a non-empty
                        // UserEmailList.
                        if (!string.IsNullOrEmpty((CommonControls.Common.EventInEditMode as EventObjectUI).Event.UserEmailList))
                        {
                            CommonControls.Common.UpdateEventInline
                                (CommonControls.Common.EventInEditMode, 
                                (CommonControls.Common.EventInEditMode as EventObjectUI).Event, "Delete", true);
                        }
                        else
                        {
                            CommonControls.Common.UpdateEventInline
                                (CommonControls.Common.EventInEditMode,
                                (CommonControls.Common.EventInEditMode as EventObjectUI).Event, "Delete", false);
                        }
              
                        // Cleared so that a later prompt is not taken as a delete.
                        CommonControls.Common.boolIsDeleteClicked = false;
                    }
                    // Both references are cleared before the re-render; otherwise ArrangeEvents
                    // and ReloadLoader would put the block back into the grid.
                    CommonControls.Common.EventInEditMode = null;
                    EventInEditMode = null;
                    IsInEditMode = false;
                    refreshDayview();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            
        }

        /// <summary>
        /// Checks whether an event already exist in the current edit mode
        /// <param name="if="true if checking is for single day event"></param>
        /// <param name="EventObj Event object to be compared"></param>
        /// <returns>Returns Event object UI if exist or null</returns>
        /// </summary>
      
        public EventObjectUI CheckIfEventExists(bool IsEventSingleDay, EventObjectUI EventObj)
        {  
            // Looks for the block in this view that shows the same occurrence as EventObj. A match
            // needs the same event id, an Event.Date_From on the date of EventObj's
            // _orignalStartTime, and the same EventDate text. IsEventSingleDay picks which
            // container is searched: the timed grid or the all-day panel. The first match is
            // returned, and null means this view has no such block.
            EventObjectUI _EventObjectUI;
                int Counter = 0;
            if (IsEventSingleDay)
            {
                for (Counter = 0; Counter < _grdSDayEventContainer.Children.Count; Counter++)
                {
                    if (_grdSDayEventContainer.Children[Counter] is EventObjectUI)
                    {
                        _EventObjectUI = (EventObjectUI)_grdSDayEventContainer.Children[Counter];
                        if (_EventObjectUI != null && _EventObjectUI.Event.Id == EventObj.Event.Id)
                        {
                            // The id alone is not enough; the start date and the EventDate text
                            // must match as well.
                            DateTime startDate = _EventObjectUI.Event.Date_From;
                            if (startDate.Date == EventObj._orignalStartTime.Date)
                            {
                                if (EventObj.EventDate == _EventObjectUI.EventDate)
                                 return _EventObjectUI;
                            }
                        }
                    }
                }
            }
            else
            {
                for (Counter = 0; Counter < _grdMDayEventContainer.Children.Count; Counter++)
                {
                    if (_grdMDayEventContainer.Children[Counter] is EventObjectUI)
                    {
                        _EventObjectUI = (EventObjectUI)_grdMDayEventContainer.Children[Counter];
                        if (_EventObjectUI != null && _EventObjectUI.Event.Id == EventObj.Event.Id)
                        {
                            if (_EventObjectUI.Event.Date_From.Date == EventObj._orignalStartTime.Date)
                            {
                                if (EventObj.EventDate == _EventObjectUI.EventDate)
                                    return _EventObjectUI;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Raised when user DayView form EventKiosk
        /// </summary>
        void Common_OnEventKioskEventChanged(CommonControls.Common.EventKioskChangeArgs e)
        {
            // Handles changes reported through OnEventKioskEventChanged. The source string picks
            // the path. On each path an existing block is looked up with CheckIfEventExists, and a
            // block is created with AddNewEvent only when the event starts on the shown day.
            if (e.Source.ToString() == "SmartCenter_Hosted_Application.LargeLayout")
            {
                if (e.EventElement != null)
                {
                    // Timed events that start and end on the same date are looked up in the timed
                    // grid; all-day and date-spanning events are looked up in the all-day panel.
                    if (!e.EventObject.IsAllDay && e.EventObject.Date_From.Date == e.EventObject.Date_To.Date)
                    {
                        EventObject EventObj = new EventObject();
                        EventObj = e.EventObject;
                        // e.EventElement must be an EventObjectUI; this cast throws for any other
                        // type.
                        EventObjectUI _objEventObjectUI = CheckIfEventExists(true, (EventObjectUI)e.EventElement);
                        if (_objEventObjectUI != null)
                        {
                            // Only this path makes the found block the local edit. The spanning
                            // path below sets only the shared reference.
                            EventInEditMode = _objEventObjectUI;
                            _objEventObjectUI.EventInEditOriginalDate = _objEventObjectUI.Event.Date_From;
                            CommonControls.Common.EventInEditMode = _objEventObjectUI;
                            CommonControls.Common.UpdateEventKioskEvent(_objEventObjectUI, EventObj, this);
                    
                        }
                        else
                        {
                             // The block created here is replaced when the event starts on the
                             // shown day. Otherwise nothing is added and the shared reference is
                             // left unchanged.
                             _objEventObjectUI = new EventObjectUI();
                             // Days are compared as short date strings, so only the calendar day
                             // matters.
                             if (EventObj.Date_From.ToShortDateString() == _dateDayMonthYear.ToShortDateString())
                             {
                                 _objEventObjectUI = AddNewEvent(EventObj);
                                 _objEventObjectUI.EventInEditOriginalDate = _objEventObjectUI.Event.Date_From;
                                 CommonControls.Common.EventInEditMode = _objEventObjectUI;
                                 CommonControls.Common.UpdateEventKioskEvent(_objEventObjectUI, EventObj, this);
                    
                             }
                        }
                    }
                    else
                    {
                        EventObject EventObj = new EventObject();
                        EventObj = e.EventObject;
                        EventObjectUI _objEventObjectUI = CheckIfEventExists(false, (EventObjectUI)e.EventElement);
                        if (_objEventObjectUI != null)
                        {
                            _objEventObjectUI.EventInEditOriginalDate = _objEventObjectUI.Event.Date_From;
                            CommonControls.Common.EventInEditMode = _objEventObjectUI;
                            CommonControls.Common.UpdateEventKioskEvent(_objEventObjectUI, EventObj, this);
                        }
                        else
                        {
                            _objEventObjectUI = new EventObjectUI();
                            if (EventObj.Date_From.ToShortDateString() == _dateDayMonthYear.ToShortDateString())
                            {
                                _objEventObjectUI = AddNewEvent(EventObj);
                                _objEventObjectUI.EventInEditOriginalDate = _objEventObjectUI.Event.Date_From;
                                CommonControls.Common.EventInEditMode = _objEventObjectUI;
                                CommonControls.Common.UpdateEventKioskEvent(_objEventObjectUI, EventObj, this);
                            }
                        }
                    }
                }
            }
            else if (e.Source.ToString() == "WeatherControl")
            {
                if (e.EventElement != null)
                {
                    EventObjectUI _objEventObjectUI = null;
                    // Spanning is judged one minute before the end. An event that ends exactly at
                    // the next midnight, such as 22:00 to 00:00, therefore counts as single-day
                    // and is looked up in the timed grid.
                    if (e.EventObject.EventUIType == EventObject.EventUITypes.AllDayEvent || e.EventObject.Date_From.Date != e.EventObject.Date_To.AddMinutes(-1).Date)
                    {
                        _objEventObjectUI = CheckIfEventExists(false, (EventObjectUI)e.EventElement);
                    }
                    else
                    {
                        _objEventObjectUI = CheckIfEventExists(true, (EventObjectUI)e.EventElement);
                    }

                    if (_objEventObjectUI != null)
                    {
                        _objEventObjectUI.EventInEditOriginalDate = _objEventObjectUI.Event.Date_From;
                        CommonControls.Common.EventInEditMode = _objEventObjectUI;
                        // The found block is brought into view, marked as edited, made the local
                        // edit, and moved to the top of its container through ReloadLoader.
                        _objEventObjectUI.BringIntoView();
                        _objEventObjectUI.IsInEditMode = true;
                        EventInEditMode = _objEventObjectUI;
                        CommonControls.Common.UpdateEventKioskEvent(_objEventObjectUI, _objEventObjectUI.Event, this);
                        ReloadLoader();
                    }
                    else
                    {
                        // This view has no block for the element, so only the shared reference is
                        // set. A later render can still find it through ReloadLoader or
                        // ArrangeEvents.
                        CommonControls.Common.EventInEditMode = e.EventElement;
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        private void UpdateDayViewHeader()
        {
            // Copies the day parts of the shown date. While hasInitialized is false it also looks
            // up the template parts before anything uses them.
            _intDay = _dateDayMonthYear.Day;
            _intMonth = _dateDayMonthYear.Month;
            _intYear = _dateDayMonthYear.Year;
            if (!hasInitialized) InitializeControls();
        }

        public void ReloadLoader()
        {
            // Restores the stacking of the faders and the edit block after a render. Nothing is
            // done in print layout.
            if (!BelreRio.CommonControls.Common.IsLayoutForPrinting)
            {
                // Removing and re-adding moves a child to the end of Children, and a Grid draws
                // later children above earlier ones of equal ZIndex. The faders therefore go over
                // the ordinary blocks.
                _grdSDayEventContainer.Children.Remove(_grdFaderlower);
                _grdSDayEventContainer.Children.Add(_grdFaderlower);
                _grdMDayEventContainer.Children.Remove(_grdFaderupper);
                _grdMDayEventContainer.Children.Add(_grdFaderupper);
                // When this view has no local edit, the shared event in edit is searched for here,
                // so the local reference points at this view's own block.
                if (EventInEditMode == null && CommonControls.Common.EventInEditMode != null)
                {
                    EventObjectUI _objEventUIToLoad = (EventObjectUI)CommonControls.Common.EventInEditMode;
                    if (_objEventUIToLoad.EventDate != null)
                    {
                        bool booleventnotFoundinCache = true;
                        //Check if the event is repeated and no event date is stored
                        if (_objEventUIToLoad.IsRepeated == true && _objEventUIToLoad.EventDate == null)
                        {
                            if (_objEventUIToLoad.Event != null)
                            {
                                _objEventUIToLoad.EventDate = _objEventUIToLoad.Event.Date_From.ToShortDateString();
                            }
                            else
                            {
                                _objEventUIToLoad.EventDate = DateTime.Now.ToShortDateString();
                            }
                        }
                        if (booleventnotFoundinCache == true)
                        {
                            // The UI type picks the container: SingleDayEvent searches the timed
                            // grid, and any other type searches the all-day panel.
                            bool isSingleDayEvent = false;

                            if (_objEventUIToLoad.EventUIType == EventObject.EventUITypes.SingleDayEvent)
                            {
                                isSingleDayEvent = true;
                            }

                            EventInEditMode = CheckIfEventExists(isSingleDayEvent, _objEventUIToLoad);

                        }
                    }
                }

                // The edit block is moved after the faders, so it is drawn above the fader
                // overlay.
                if (EventInEditMode != null)
                {
                    if (EventInEditMode.EventUIType == EventObject.EventUITypes.AllDayEvent ||
                        EventInEditMode.EventUIType == EventObject.EventUITypes.MUltiDayEvent)
                    {
                        _grdMDayEventContainer.Children.Remove(EventInEditMode);
                        _grdMDayEventContainer.Children.Add(EventInEditMode);
                    }
                    else
                    {
                        // After Remove, Parent is null only if the block was in the timed grid. A
                        // block that belongs to another panel is not added, because a WPF element
                        // can have only one logical parent.
                        _grdSDayEventContainer.Children.Remove(EventInEditMode);
                        if (EventInEditMode.Parent == null)
                        {
                            _grdSDayEventContainer.Children.Add(EventInEditMode);
                        }
                    }
                    EventInEditMode.BringIntoView();
                    // Turning edit mode on also shows both faders.
                    IsInEditMode = true;
                }
            }
            
        }

        
        public void LoadEventsForCurrentView()
        {
            try
            {
                // ClearPrevEvents runs through a synchronous Invoke, so the old blocks are gone
                // before the new ones are fetched on this thread.
                Dispatcher.Invoke(DispatcherPriority.Normal,
                 new ThreadStart(ClearPrevEvents)
                 );
                UpdateVisualWithdata();
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);

            }

        }

        public void RenderDayView()
        {
            // Full render for a date change: header values, date and hour labels, then a clear and
            // a fetch through LoadEventsForCurrentView. Exceptions are logged rather than thrown.
            try
            {
                UpdateDayViewHeader();
                // Invoke waits for InsertDate, so the labels are written before the events are
                // loaded.
                Dispatcher.Invoke(DispatcherPriority.DataBind,
               new ThreadStart(InsertDate)
              );
                LoadEventsForCurrentView();
              
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
            }
        }
        
        private void UpdateVisualWithdata()
        {
            UpdateVisualWithdataThread();
        }

        private void UpdateVisualWithdataThread()
        {
            // Loads and places the events at once; the scroll, the time range and ReloadLoader
            // come after.
            FetchEvents();

            //Check if Scrolling needs to done to the first event displayed
            if (ScrollToDefaultPosition)
            {
                // Queued rather than run, so the scroll happens after the current call chain has
                // returned.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                  new ThreadStart(SetDefaultScrollPosition)
                 );
            }
            else
            {
                ScrollToDefaultPosition = true;
            }
            // GetTime is queued behind the scroll at the same priority, and items of equal
            // priority run in order, so the counts use the new offset.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            new ThreadStart(GetTime)
             );
            // Runs immediately, before the queued scroll and GetTime.
            ReloadLoader();
        }
    
        /// <summary>
        /// Renders the DayView With event
        /// </summary>
        private void RenderDayView(bool ScrolltodefaultPosition)
        {
            // Re-render used by refreshDayview with false. The clear is synchronous, but
            // FetchEvents is only queued, so this method returns before the new blocks exist.
            try
            {
                UpdateDayViewHeader();
                // Background priority yields to other work, but Invoke still blocks until
                // InsertDate has run.
                Dispatcher.Invoke(DispatcherPriority.Background,
                    new ThreadStart(InsertDate)
                    );
                Dispatcher.Invoke(DispatcherPriority.Normal,
                    new ThreadStart(ClearPrevEvents)
                    );
                // FetchEvents is queued ahead of GetTime at the same priority, so GetTime counts
                // over the freshly loaded list.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new ThreadStart(FetchEvents)
                    );
                // The default scroll runs now, before the queued fetch.
                if (ScrolltodefaultPosition)
                {
                    SetDefaultScrollPosition();
                }
               
                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new ThreadStart(GetTime)
                 );
               
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
            }
        }

        /// <summary>
        /// Scrolls time Vertically
        /// </summary>
        /// <param name="Verticaldisplacement">Vertical displacement in pixels</param>
        public void ScrollTime(double Verticaldisplacement)
        {
            // Counts are hidden first. The grid moves only in the centered view, and GetTime then
            // recomputes the counts from the new offset.
            ShowUpperCount = false;
            ShowLowerCount = false;
            if (IsCentered)
            {
                _TimeScroller.ScrollToVerticalOffset(_TimeScroller.VerticalOffset + Verticaldisplacement);
            }
           
            GetTime();

        }


        /// <summary>
        /// Sets Scrolling to Default position
        /// </summary>
        public void SetDefaultScrollPosition()
        {
            // Fixed default offset in pixels. GetScrollPosition reports the same value while no
            // scroller has been found.
            _TimeScroller.ScrollToVerticalOffset(650);
            GetTime();

        }

        public void SetScrollPosition(double NewVerticalOffset)
        {
            _TimeScroller.ScrollToVerticalOffset(NewVerticalOffset);
        }

        public double GetScrollPosition()
        {
            // Returns the scroller's offset. Before the template part is found, it reports the
            // default offset used by SetDefaultScrollPosition.
            if (_TimeScroller != null)
                return _TimeScroller.VerticalOffset;
            return 650;
        }

        /// <summary>
        /// Clears Previous Events
        /// </summary>
        public void ClearPrevEvents()
        {
            //Clear the MultiDay events
            EventObjectUI _objEventObjectUI;
            // Removes only event blocks from both containers; other children, such as the faders,
            // stay. The index steps back after each removal because the next child shifts into the
            // freed position; without that, every second block would be skipped.
            for (int i = 0; i < _grdMDayEventContainer.Children.Count; i++)
            {
                if (_grdMDayEventContainer.Children[i] is EventObjectUI)
                {
                    _objEventObjectUI = (EventObjectUI)_grdMDayEventContainer.Children[i];
                    _grdMDayEventContainer.Children.Remove(_objEventObjectUI);
                    i--;
                }
            }

            //Clear all single day events
            for (int i = 0; i < _grdSDayEventContainer.Children.Count; i++)
            {
                if (_grdSDayEventContainer.Children[i] is EventObjectUI)
                {
                    _objEventObjectUI = (EventObjectUI)_grdSDayEventContainer.Children[i];
                    _grdSDayEventContainer.Children.Remove(_objEventObjectUI);
                    i--;
                }
            }
            
            
        }
        
        /// <summary>
        /// Called when the UserControl is laoded. Renders content.
        /// </summary>
        void CurrentDayView_Loaded(object sender, RoutedEventArgs e)
        {
            // Set-up runs once per load: find the template parts, attach the handlers, render the
            // day and scroll to the default offset.
            if (!hasLoaded)
            {
                InitializeControls();
                LoadDayViewForLargeLayout();
                SetDefaultScrollPosition();
                hasLoaded = true;
            }
        }

        public void Refresh()
        {
            // Repeats the find-and-render sequence without the hasLoaded guard and without the
            // default scroll.
            InitializeControls();
            LoadDayViewForLargeLayout();
            
        }

       
        void LoadDayViewForLargeLayout()
        {
            // All steps run in order on the calling thread. SetHandles needs the parts found by
            // InitializeControls, and FetchEvents needs the containers cleared first.
            SetHandles(true);
            UpdateDayViewHeader();
            InsertDate();
            ClearPrevEvents();
            FetchEvents();
            GetTime();
          
        }

        /// <summary>
        /// Called when the UserControl is unloaded. Cleans up handles
        /// </summary>
        void CurrentDayView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the handlers, including those on the static Common events, which would
            // otherwise keep this view reachable and reacting after it leaves the tree. hasLoaded
            // is cleared so the next load sets everything up again.
            SetHandles(false);
            hasLoaded = false;
        }

        /// <summary>
        /// Initializes Controls
        /// </summary>
        void InitializeControls()
        {
            //Initiating the size, to ensure that control is rendered and visual tree is created      
            Measure(new Size(2000, 2000));
            Arrange(new Rect(new Size(2000, 2000)));
            UpdateLayout();
            // Each part is looked up only while its field is null, so repeated calls keep the
            // first references. FindName returns null for a name the template lacks, and the as
            // cast gives null for a different type.
            if (_grdFaderlower == null)
            {
                _grdFaderlower = Template.FindName("grdLowerFader",this) as Grid;
            }
            if (_grdFaderupper == null)
            {
                _grdFaderupper = Template.FindName("grdUpperFader",this) as Grid;
            }
            if (_tblDate == null)
            {
                _tblDate = Template.FindName("tblDate",this) as TextBlock;
            }
            if (_tblDay == null)
            {
                _tblDay = Template.FindName("tblDay",this) as TextBlock;
            }
            if (_spnlOuter == null)
            {
                _spnlOuter = Template.FindName("spnlOuter",this) as StackPanel;
            }
            if (_grdMDayEventContainer == null)
            {
                _grdMDayEventContainer = Template.FindName("grdMDayEventContainer",this) as Grid;
            }
            if (_TimeScroller == null)
            {
                _TimeScroller = Template.FindName("TimeScroller",this) as ScrollViewer;
            }
            if (_grdSDayEventContainer == null)
            {
                _grdSDayEventContainer = Template.FindName("grdSDayEventContainer",this) as Grid;
            }
            if (_grdCurrentDayView == null)
            {
                _grdCurrentDayView = Template.FindName("grdCurrentDayView",this) as Grid;
            }
            if (_grdOuter == null)
            {
                _grdOuter = Template.FindName("grdOuter",this) as Grid;
            }

            if (imgPthArrowUp == null)
            {
                imgPthArrowUp = Template.FindName("pthArrowUP",this) as Image;
            }
            if (_cnvInlineToolbar == null)
            {
                _cnvInlineToolbar = Template.FindName("cnvInlineToolbar",this) as Canvas;
            }
            if (_grdEventStar == null)
            {
                _grdEventStar = Template.FindName("grdEventStar", this) as Grid;
            }
            if (_brdTopGradient == null)
            {
                _brdTopGradient = Template.FindName("brdTopGradient", this) as Border;
            }
            if (tblEventTitle == null)
            {
                tblEventTitle = Template.FindName("tblEventTitle", this) as TextBlock;
            }
            if (tblStartDate == null)
            {
                tblStartDate = Template.FindName("tblStartDate", this) as TextBlock;
            }
            if (tblStartTime == null)
            {
                tblStartTime = Template.FindName("tblStartTime", this) as TextBlock;
            }
            if (tblEndDate == null)
            {
                tblEndDate = Template.FindName("tblEndDate", this) as TextBlock;
            }
            if (tblEndTime == null)
            {
                tblEndTime = Template.FindName("tblEndTime", this) as TextBlock;
            }
            if (tblEventType == null)
            {
                tblEventType = Template.FindName("tblEventType", this) as TextBlock;
            }
            if (tblEventTypeHeading == null)
            {
                tblEventTypeHeading = Template.FindName("tblEventTypeHeading", this) as TextBlock;
            }
            if (tblReccurence == null)
            {
                tblReccurence = Template.FindName("tblReccurence", this) as TextBlock;
            }
            if (tblDescription == null)
            {
                tblDescription = Template.FindName("tblDescription", this) as TextBlock;
            }
            if (brdWithTitle == null)
            {
                brdWithTitle = Template.FindName("brdWithTitle", this) as Border;
            }
            if (this.grdEventInEditModeDetails == null)
            {
                grdEventInEditModeDetails = Template.FindName("grdEventInEditModeDetails", this) as Grid;
            }
            if (grdCurrentDay == null)
            {
                grdCurrentDay = Template.FindName("grdCurrentDay", this) as Grid;
            }
            
        }

        
        /// <summary>
        /// Sets Subscription/Unsubscirption for events of the control
        /// </summary>
        void SetHandles(bool ToSetHandle)
        {
            try
            {
                // True attaches and false detaches the same set of handlers. Attaching does not
                // remove earlier handlers first, so two calls with true and no false between them
                // attach every handler twice.
                if (ToSetHandle == true)
                {
                    // The all-day container and the scroller are used without a null check. If
                    // either is missing, the outer catch logs the exception and the later
                    // subscriptions are not made.
                    _grdMDayEventContainer.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(_grdMDayEventContainer_PreviewMouseLeftButtonUp);
                    _TimeScroller.ScrollChanged += new ScrollChangedEventHandler(_TimeScroller_ScrollChanged);
                    CommonControls.Common.OnEventKioskEventChanged += new CommonControls.Common.EventKioskEventChanged(Common_OnEventKioskEventChanged);
                    CommonControls.Common.OnRaiseDayViewRefereshEvent += new CommonControls.Common.RaiseDayViewRefereshEvent(Common_OnRaiseDayViewRefereshEvent);
                   

                    if (_grdSDayEventContainer != null)
                    {
                        _grdSDayEventContainer.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(_grdSDayEventContainer_PreviewMouseLeftButtonDown);
                        _grdSDayEventContainer.PreviewMouseUp += new MouseButtonEventHandler(_grdSDayEventContainer_PreviewMouseUp);
                        _grdSDayEventContainer.PreviewMouseMove += new MouseEventHandler(_grdSDayEventContainer_PreviewMouseMove);
                    }
                    if (_spnlOuter != null)
                    {
                        _spnlOuter.MouseMove += new MouseEventHandler(_spnlOuter_MouseMove);
                        _spnlOuter.MouseLeave += new MouseEventHandler(_spnlOuter_MouseLeave);
                    }
                    if (_grdCurrentDayView != null)
                    {
                        _grdCurrentDayView.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(_grdCurrentDayView_PreviewMouseLeftButtonUp);
                    }

                    CommonControls.Common.HandleYesOnError += new CommonControls.Common.handleYesOnError(Common_HandleYesOnError);
                    CommonControls.Common.HandleNoOnError += new CommonControls.Common.handleNoOnError(Common_HandleNoOnError);
                    CommonControls.Common.onEventDragStop += new CommonControls.Common.EventDragStop(Common_onEventDragStop);
                    MouseLeave += new MouseEventHandler(CurrentDayView_MouseLeave);
                    
                }
                else
                {
                    try
                    {
                        // Removal builds new delegates, which works because delegates compare
                        // equal when their target and method match. Each part is checked for null,
                        // and a failure is logged by the inner catch.
                        if (_grdMDayEventContainer != null)
                        {
                            _grdMDayEventContainer.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(_grdMDayEventContainer_PreviewMouseLeftButtonUp);
                        }
                        if (_TimeScroller != null)
                        {
                            _TimeScroller.ScrollChanged -= new ScrollChangedEventHandler(_TimeScroller_ScrollChanged);
                        }

                        // These events are static members of Common and outlive the view. Removing
                        // the handlers here is what stops an unloaded view from handling refreshes
                        // and panel changes.
                        CommonControls.Common.OnEventKioskEventChanged -= new CommonControls.Common.EventKioskEventChanged(Common_OnEventKioskEventChanged);
                        CommonControls.Common.OnRaiseDayViewRefereshEvent -= new CommonControls.Common.RaiseDayViewRefereshEvent(Common_OnRaiseDayViewRefereshEvent);
                        
                        if (_spnlOuter != null)
                        {
                            _spnlOuter.MouseMove -= new MouseEventHandler(_spnlOuter_MouseMove);
                            _spnlOuter.MouseLeave -= new MouseEventHandler(_spnlOuter_MouseLeave);
                        }

                        if (_grdSDayEventContainer != null)
                        {
                            _grdSDayEventContainer.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(_grdSDayEventContainer_PreviewMouseLeftButtonDown);
                            _grdSDayEventContainer.PreviewMouseUp -= new MouseButtonEventHandler(_grdSDayEventContainer_PreviewMouseUp);
                            _grdSDayEventContainer.PreviewMouseMove -= new MouseEventHandler(_grdSDayEventContainer_PreviewMouseMove);
                        }
                        if (_grdCurrentDayView != null)
                        {
                            _grdCurrentDayView.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(_grdCurrentDayView_PreviewMouseLeftButtonUp);
                        }

                        CommonControls.Common.HandleYesOnError -= new CommonControls.Common.handleYesOnError(Common_HandleYesOnError);
                        CommonControls.Common.HandleNoOnError -= new CommonControls.Common.handleNoOnError(Common_HandleNoOnError);
                        CommonControls.Common.onEventDragStop -= new CommonControls.Common.EventDragStop(Common_onEventDragStop);
                        this.MouseLeave -= new MouseEventHandler(CurrentDayView_MouseLeave);
                    }
                    catch (Exception e)
                    {
                        ExceptionLogger.AppendToLog(e);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.AppendToLog(e);
            }
        }

        /// <summary>
        /// Raised when mouse is removed from the HorizontalDayView UserControl
        /// </summary>
        void CurrentDayView_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // Leaving the view during an edit makes it the centered view again and recomputes
                // the toolbar place and the counts.
                if (EventInEditMode != null)
                {
                    IsCentered = true;
                    GetTime();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Raised when user drops the Eventl
        /// </summary>
        void Common_onEventDragStop(object EventUI)
        {
            try
            {
                // The dropped element may not be an EventObjectUI; the as cast then gives null,
                // and AdjustInlineEditingIcon does nothing.
                AdjustInlineEditingIcon(EventUI as EventObjectUI);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Repositions the inline editing icon
        /// </summary>
        void AdjustInlineEditingIcon(EventObjectUI EventUI)
        {
            try
            {
                if (EventUI != null)
                {
                    // Places the toolbar beside the block. The position is the block's row times
                    // 20.8 pixels, minus the scroll offset, plus the block's top margin, plus the
                    // all-day panel height when that counts. Example: row 38 with offset 650 and
                    // top margin 0 gives 790.4 - 650 = 140.4, so the toolbar top becomes 155.4.
                    int RowPosition = Grid.GetRow(EventUI);
                    double Transpose = RowPosition * 20.8 - GetScrollPosition();
                    Transpose += EventUI.Margin.Top;
                    if (!Double.IsNaN(_spnlOuter.Height))
                    {
                        // The all-day panel height is added only when the panel has a set height
                        // and the all-day container holds more than one child.
                        if (_grdMDayEventContainer.Children.Count > 1)
                        {
                            Transpose += _spnlOuter.Height;
                        }
                    }
                    if (_cnvInlineToolbar != null)
                    {
                        // The toolbar keeps its place while the last scroll had sign 1 and it
                        // already sits above the panel height plus 20. In every other case it
                        // follows the block.
                        if (!(_cnvInlineToolbar.Margin.Top < _spnlOuter.Height + 20) || scrolldirection != 1)
                        {
                            _cnvInlineToolbar.Margin = new Thickness(0, Transpose + 15, 30, 0);
                           
                        }
                        // A toolbar that would sit above the panel height plus 20 is clamped to
                        // that line while the icons are shown in the centered view.
                        if (_cnvInlineToolbar.Margin.Top < _spnlOuter.Height + 20)
                        {
                            if (ShowInlineEditingIcons && IsCentered)
                            {
                                _cnvInlineToolbar.Margin = new Thickness(0, _spnlOuter.Height + 20, 30, 0);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }


        }

        /// <summary>
        /// Raised when user presses edit button
        /// </summary>
        void _grdSDayEventContainer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            double dblStartPoint = 0;
            double dblEndPoint = 0;
            // Records where a resize or drag starts. For the resize ellipse, the pointer's Y in
            // _grdOuter minus its Y within the ellipse's parent gives the top of that parent in
            // _grdOuter coordinates. Types are matched by full name, so subclasses of Ellipse or
            // Border do not match.
            if (e.OriginalSource.GetType().FullName == "System.Windows.Shapes.Ellipse")
            {
                if (((Ellipse)e.OriginalSource).Name == "clickbutton_Copy")
                {
                    dblStartPoint = e.GetPosition((UIElement)((Ellipse)e.OriginalSource).Parent).Y;
                    dblEndPoint = e.GetPosition(_grdOuter).Y;
                    dblEditEventStartOffset = dblEndPoint - dblStartPoint;
                }
            }
            else if (e.OriginalSource.GetType().FullName == "System.Windows.Controls.Border")
            {
                if (((Border)e.OriginalSource).Name == "brdDragEvent")
                {
                    // For the drag border, the start is the pointer's Y inside the border.
                    dblEditEventStartOffset = e.GetPosition((Border)e.OriginalSource).Y;
                }
            }
        }


        /// <summary>
        /// Raised when user drops Event(while editing)
        /// </summary>
        void _grdSDayEventContainer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            double dblStartPoint = 0;
            double dblEndPoint = 0;

            // Multi-touch input is handled by MultiTouchScaling instead.
            if (CommonControls.Common.IsMultiTouchUsed)
                return;
            // Only a left-button drag over a block, while some event is in edit, is handled.
            if (e.Source is EventObjectUI &&  e.LeftButton == MouseButtonState.Pressed && CommonControls.Common.EventInEditMode != null)
            {
                bool booleventResizingtopandbottompoint = false;
                if (e.OriginalSource.GetType().FullName == "System.Windows.Shapes.Ellipse")
                {
                    if (((Ellipse)e.OriginalSource).Name == "clickbutton_Copy")
                    {
                        // The same geometry as on button-down gives the current top of the
                        // handle's parent, which becomes the end offset.
                        dblStartPoint = e.GetPosition((UIElement)((Ellipse)e.OriginalSource).Parent).Y;
                        dblEndPoint = e.GetPosition(_grdOuter).Y;
                        dblEditEventEndOffset = dblEndPoint - dblStartPoint;
                        booleventResizingtopandbottompoint = true;
                    }
                }
                else if (e.OriginalSource.GetType().FullName == "System.Windows.Controls.Border")
                {
                    if (((Border)e.OriginalSource).Name == "brdDragEvent")
                    {
                        GetTime();
                    }
                }
                if (booleventResizingtopandbottompoint)
                {
                  
                    // The distance moved since the recorded start. The toolbar moves only for
                    // distances above 5 pixels and below 26 times the height of row 1. With rows
                    // of 20.7 pixels, that window is 5 to 538.2.
                    double dblExtraScrolltoAdd = dblEditEventEndOffset - dblEditEventStartOffset;

                    /////////Disable scroll offset if it's more than the height of effective editing time
                    if (Math.Abs(dblExtraScrolltoAdd) < _grdSDayEventContainer.RowDefinitions[1].ActualHeight * 26 &&  Math.Abs(dblExtraScrolltoAdd) > 5)
                    {
                  
                        if (!ShowInlineEditingIcons)
                        {
                            ShowInlineEditingIcons = true;
                        }
                             dblEditEventScrollOffset = dblExtraScrolltoAdd;
                        if (Math.Sign(dblEditEventScrollOffset) != 0 && Math.Abs(dblEditEventScrollOffset) > 1)
                        {
                            // Moving up, the toolbar follows only while it is more than 25 pixels
                            // below the height of row 0 of _grdOuter. Moving down, it follows only
                            // while its top is within the viewport height. The start is then
                            // reset, so the next move is measured from here.
                            if (Math.Sign(dblEditEventScrollOffset) == -1)
                            {
                                if (_cnvInlineToolbar.Margin.Top > _grdOuter.RowDefinitions[0].ActualHeight + 25)
                                {
                                    _cnvInlineToolbar.Margin = new Thickness(0, dblEditEventEndOffset, 30, 0);
                                    dblEditEventStartOffset = dblEditEventEndOffset;
                                }
                            }
                            else if (Math.Sign(dblEditEventScrollOffset) != -1)
                            {
                                if (_cnvInlineToolbar.Margin.Top <= _TimeScroller.ViewportHeight)
                                {
                                    _cnvInlineToolbar.Margin = new Thickness(0, dblEditEventEndOffset, 30, 0);
                                    dblEditEventStartOffset = dblEditEventEndOffset;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised when user clicks on delete in the onerror prompt
        /// </summary>
        void Common_HandleNoOnError(object sender)
        {
            try
            {
                // The prompt was declined. The centered view clears the pending delete, and the
                // edit stays open.
                if (CommonControls.Common.EventInEditMode != null && IsCentered == true)
                {
                    if (CommonControls.Common.boolIsDeleteClicked)
                    {
                        CommonControls.Common.boolIsDeleteClicked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Raised when user clicks on either edit or delete buttons
        /// </summary>
        void _grdCurrentDayView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            try
            {
                // Cast of the shared reference; a shared element of another type makes it throw,
                // and the catch logs it.
                EventObjectUI TempEvntUI = (EventObjectUI)CommonControls.Common.EventInEditMode;
                if (TempEvntUI != null)
                {
                    // Cleared on every button-up in the view, before the button is identified.
                    TempEvntUI.IsMouseClicked = false;
                }

                if (e.OriginalSource.GetType().FullName == "System.Windows.Controls.Button")
                {
                    DateTime dateEditEvntStartTime;
                    DateTime dateEvntEndTime;

                    Button eventfirebutton = e.OriginalSource as Button;
                    // Buttons are told apart by name; a button with any other name does nothing
                    // here.
                    if (eventfirebutton.Name == "btnEditEvent")//Save event
                    {
                        // The typed title goes into the event, into the block's event and into the
                        // block's displayed title.
                        EventObject objEventObject = TempEvntUI.Event;
                        if (txtInlineTitle != null)
                        {
                            objEventObject.Title = txtInlineTitle.Text;
                            TempEvntUI.Event.Title = txtInlineTitle.Text;
                            TempEvntUI.EventTitle = txtInlineTitle.Text;
                        }

                        //Changes to event duration
                        if (objEventObject.EventState == EventObject.EventStates.Editing)
                        {
                            // When the block was not resized and the pre-edit copy in
                            // EventToDelete lasted 0 to 45 minutes, the end is rebuilt from the
                            // displayed start plus that duration. Example: a 30-minute event
                            // showing a start of 14:15 gets an end of 14:45.
                            if (TempEvntUI.HaveUserResizedtheEvent == false)
                            {
                                if (CommonControls.Common.EventToDelete != null)
                                {
                                    double dblEventActualDuration = CommonControls.Common.EventToDelete.Date_To.Subtract
                                        (CommonControls.Common.EventToDelete.Date_From).TotalMinutes;
                                    if (dblEventActualDuration >= 0 && dblEventActualDuration <= 45)
                                    {
                                        bool boolStillOnSameDate = true;
                                        dateEditEvntStartTime = DateTime.Parse(TempEvntUI.EventStartTime, DateTimeFormatInfo.CurrentInfo);

                                        // When the displayed start lies in hour 23 and is earlier
                                        // than the stored Time_From, the displayed start and end
                                        // are reset to the stored Time_From and Time_To instead.
                                        if (dateEditEvntStartTime.Hour >= 23)
                                        {
                                            if (DateTime.Parse(objEventObject.Time_From, DateTimeFormatInfo.CurrentInfo) > DateTime.Parse(TempEvntUI.EventStartTime, DateTimeFormatInfo.CurrentInfo))
                                            {
                                                boolStillOnSameDate = false;
                                            }
                                        }

                                        if (boolStillOnSameDate)
                                        {
                                            // The start's time of day is put on the shown date
                                            // before the duration is added, so an end that passes
                                            // midnight falls on the next date.
                                            DateTime datecurrentshowingdate = new DateTime(this.DayDate.Year, this.DayDate.Month, this.DayDate.Day, dateEditEvntStartTime.Hour, dateEditEvntStartTime.Minute, dateEditEvntStartTime.Second);
                                            dateEvntEndTime = DateTime.Parse(Convert.ToString(datecurrentshowingdate), DateTimeFormatInfo.CurrentInfo);
                                            dateEvntEndTime = dateEvntEndTime.AddMinutes(dblEventActualDuration);
                                            TempEvntUI.EventEndTime = dateEvntEndTime.ToString("HH:mm");
                                            objEventObject.Date_To = dateEvntEndTime;
                                            objEventObject.Time_To = dateEvntEndTime.ToString("HH:mm");
                                        }
                                        else
                                        {
                                            TempEvntUI.EventStartTime = objEventObject.Time_From;
                                            TempEvntUI.EventEndTime = objEventObject.Time_To;
                                        }
                                    }
                                }
                            }
                        }

                        // The edited event goes to the panel, and the external toolbar is hidden.
                        CommonControls.Common.UpdateEventKioskEvent(TempEvntUI, objEventObject, this);
                        CommonControls.Common.Show_EventInEditModeToolBar(false);
                    }
                    else if (eventfirebutton.Name == "btnTrash")//Delete Event
                    {
                        // This only flags the delete and raises the prompt; the deletion happens
                        // in Common_HandleYesOnError when the user confirms.
                        CommonControls.Common.boolIsDeleteClicked = true;
                        if (TempEvntUI != null)
                        {
                            // The prompt text is the ERR_DeleteEvent resource, and the prompt is
                            // raised only when an event is in edit.
                            Exception ex = new Exception(this.FindResource("ERR_DeleteEvent").ToString());
                            CommonControls.Common.HandleError(ex, string.Empty, this, false, true, true);
                        }
                    }
                    else if (eventfirebutton.Name == "btnSaveEvent")
                    {
                        //Save Event
                        SaveInlineEvent();
                    }

                    else if (eventfirebutton.Name == "btnCancelEvent")
                    {
                        // Cancel clears both references and edit mode, then rebuilds the grid from
                        // the loaded events.
                        CommonControls.Common.UpdateEventInline(null, null, "Cancel", false);
                        CommonControls.Common.EventInEditMode = null;
                        EventInEditMode = null;
                        IsInEditMode = false;
                        refreshDayview();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Invoke method to Save the inline event
        /// </summary>
        public void SaveInlineEvent()
        {
            // Saves the shared event in edit. It adjusts the times, moves a repeated event back
            // onto its series dates, and passes the event to UpdateEventInline with Save. Nothing
            // happens when no event is in edit.
            EventObjectUI _EvntUI = (EventObjectUI)CommonControls.Common.EventInEditMode;
            if (_EvntUI != null)
            {
                bool boolIsTimeChanged = false;
                // A change of title, or of start or end time of day, against the values captured
                // when editing began sets the flag. For events with an email list, the flag is
                // passed on as the last argument.
                if (_EvntUI._Title != strInlineEditTitle ||
                    _EvntUI._orignalStartTime.TimeOfDay.CompareTo(this.dateInlineEditStartTime.TimeOfDay) != 0 ||
                    _EvntUI._orignalEndTime.TimeOfDay.CompareTo(this.dateInlineEditEndTime.TimeOfDay) != 0)
                {
                    boolIsTimeChanged = true;
                }
                _EvntUI.Event.Title = _EvntUI._Title;
                _EvntUI.EventTitle = _EvntUI._Title;

                //Changes to event duration
                if (_EvntUI.Event.EventState == EventObject.EventStates.Editing)
                {
                    // Same duration rule as the Edit button. For a block that was not resized,
                    // with a pre-edit copy of 0 to 45 minutes, start and end are rebuilt on the
                    // shown date with that duration. Example: 20 minutes with the block at 09:10
                    // gives 09:10 to 09:30.
                    if (_EvntUI.HaveUserResizedtheEvent == false)
                    {
                        if (CommonControls.Common.EventToDelete != null)
                        {
                            double dblEventActualDuration = CommonControls.Common.EventToDelete.Date_To.Subtract
                                (CommonControls.Common.EventToDelete.Date_From).TotalMinutes;
                            if (dblEventActualDuration >= 0 && dblEventActualDuration <= 45)
                            {
                                DateTime dateEditEvntStartTime = (DateTime.Parse(_EvntUI.EventStartTime, DateTimeFormatInfo.CurrentInfo));
                                DateTime dateEvntEditStartTime = DateTime.Parse(_EvntUI.EventStartTime, DateTimeFormatInfo.CurrentInfo);
                                bool boolStillOnSameDate = true;

                                if (dateEditEvntStartTime.Hour >= 23)
                                {
                                    if (DateTime.Parse(_EvntUI.Event.Time_From, DateTimeFormatInfo.CurrentInfo) > DateTime.Parse(_EvntUI.EventStartTime, DateTimeFormatInfo.CurrentInfo))
                                    {
                                        boolStillOnSameDate = false;
                                    }
                                }

                                if (boolStillOnSameDate)
                                {
                                    DateTime datecurrentshowingdate = new DateTime(this.DayDate.Year, this.DayDate.Month, this.DayDate.Day, dateEditEvntStartTime.Hour, dateEditEvntStartTime.Minute, dateEditEvntStartTime.Second);
                                    DateTime dateEvntEndTime = DateTime.Parse(Convert.ToString(datecurrentshowingdate), DateTimeFormatInfo.CurrentInfo);
                                    dateEvntEndTime = dateEvntEndTime.AddMinutes(dblEventActualDuration);
                                    _EvntUI.EventEndTime = dateEvntEndTime.ToString("HH:mm");

                                    _EvntUI.Event.Date_To = dateEvntEndTime;
                                    _EvntUI.Event.Time_To = dateEvntEndTime.ToString("HH:mm");
                                    DateTime currentshowingdate = new DateTime(this.DayDate.Year, this.DayDate.Month, this.DayDate.Day, dateEvntEditStartTime.Hour, dateEvntEditStartTime.Minute, dateEvntEditStartTime.Second);
                                    DateTime dateEvntStartTime = DateTime.Parse(Convert.ToString(currentshowingdate), DateTimeFormatInfo.CurrentInfo);
                                    _EvntUI.EventStartTime = dateEvntStartTime.ToString("HH:mm");
                                    _EvntUI.Event.Date_From = dateEvntStartTime;
                                    _EvntUI.Event.Time_From = dateEvntStartTime.ToString("HH:mm");
                                }
                                else
                                {
                                    // Outside that rule, the displayed times go back to the stored
                                    // Time_From and Time_To.
                                    _EvntUI.EventStartTime = _EvntUI.Event.Time_From;
                                    _EvntUI.EventEndTime = _EvntUI.Event.Time_To;
                                }
                            }
                        }
                    }
                }
                // A repeated event is moved onto the date its series starts, loaded by id, keeping
                // each time of day and the day count. Example: an occurrence from 09:00 on day D
                // to 10:00 on D+2, in a series starting on day S, is saved as 09:00 on S to 10:00
                // on S+2.
                if (_EvntUI.Event.Repeat != EventObject.Repetition.NONE)
                {
                    BelreRio.DAL.Calendar.AppInteraction objAppInteraction;
                    objAppInteraction = BelreRio.DAL.Calendar.AppInteraction.Instance;
                    EventObject objChkEvent = objAppInteraction.GetEventById(_EvntUI.Event.Id);
                    int eventduration = _EvntUI.Event.Date_To.Date.Subtract(_EvntUI.Event.Date_From.Date).Days;
                    _EvntUI.Event.Date_From = objChkEvent.Date_From.Date + _EvntUI.Event.Date_From.TimeOfDay;
                    _EvntUI.Event.Date_To = objChkEvent.Date_From.Date.AddDays(eventduration)+_EvntUI.Event.Date_To.TimeOfDay;
                }
                // The last argument is true only for an event in the Editing state whose email
                // list is non-empty and not none, and only when the title or the times changed.
                // New events and unchanged events pass false.
                if (_EvntUI.Event.EventState == EventObject.EventStates.Editing)
                {
                    if (!String.IsNullOrEmpty(_EvntUI.Event.UserEmailList) && _EvntUI.Event.UserEmailList.ToLowerInvariant() != "none")
                    {
                        if (boolIsTimeChanged)
                        {
                            CommonControls.Common.UpdateEventInline(_EvntUI, _EvntUI.Event, "Save", true);
                        }
                        else
                        {
                            CommonControls.Common.UpdateEventInline(_EvntUI, _EvntUI.Event, "Save", false);
                        }
                  
                    }
                    else
                    {
                        CommonControls.Common.UpdateEventInline(_EvntUI, _EvntUI.Event, "Save", false);
                    }
                }
                else
                {
                    CommonControls.Common.UpdateEventInline(_EvntUI, _EvntUI.Event, "Save", false);
                }
            }
        }

        /// <summary>
        /// Raised when user clicks on an active time interval(This either setup the ineditmode event or creates new event in the selected time interval
        /// </summary>
        void _grdMDayEventContainer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            try
            {

                // Handles a click only when no event is in edit. The guards below also skip clicks
                // during touch scrolling, after a scroll, and in a view that is not centered.
                if (CommonControls.Common.EventInEditMode == null)
                {

                    if ((CommonDataFunctions.IsTouchScrollerScrolling == true) || (this.IsCentered == false))
                    
                    {// This is just to avoid dragging events in different views
                        return;
                    }

                    if (CommonDataFunctions.HasScrolled == true)
                    {
                        return;
                    }

                    if (e.Source is EventObjectUI)
                    {
                        EventObjectUI _EventUI = (EventObjectUI)e.Source;

                        // An all-day event ending at 23:59 is extended by one minute to end at the
                        // next midnight, and _orignalEndTime follows.
                        if (_EventUI != null && _EventUI.Event != null && _EventUI.Event.IsAllDay == true)
                        {
                            if (_EventUI.Event.Date_To.ToString("HHmm") == "2359")
                            {
                                _EventUI.Event.Date_To = _EventUI.Event.Date_To.AddMinutes(1);
                                _EventUI._orignalEndTime = _EventUI.Event.Date_To;
                            }
                        }
                        // New events keep their NewEvent state; all others become Editing.
                        if (_EventUI.Event.EventState != EventObject.EventStates.NewEvent)
                        {
                            _EventUI.Event.EventState = EventObject.EventStates.Editing;
                        }

                        // The faders are moved first and then the clicked block, so the block is
                        // drawn above the fader overlay while the other blocks stay under it.
                        _grdSDayEventContainer.Children.Remove(_grdFaderlower);
                        _grdSDayEventContainer.Children.Add(_grdFaderlower);
                        _grdMDayEventContainer.Children.Remove(_grdFaderupper);
                        _grdMDayEventContainer.Children.Add(_grdFaderupper);
                        _grdMDayEventContainer.Children.Remove(_EventUI);
                        _grdMDayEventContainer.Children.Add(_EventUI);
                        IsInEditMode = true;
                        EventInEditMode = _EventUI;
                        _EventUI.EventInEditOriginalDate = _EventUI.Event.Date_From;
                        // A clone is kept as the pre-edit copy; SaveInlineEvent and the Edit
                        // button read its duration.
                        CommonControls.Common.EventToDelete = _EventUI.Event.Clone() as EventObject;
                        CommonControls.Common.EventInEditMode = _EventUI;
                        // The panel receives the block and an empty event object.
                        CommonControls.Common.UpdateEventKioskEvent(e.Source, new EventObject(), this);
                    
                            
                    }                
                }


            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

        }

        /// <summary>
        /// Raised when user clicks on an active time interval(This either setup the ineditmode event or creates new event in the selected time interval
        /// </summary>
        void _grdSDayEventContainer_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A button-up on a block starts or toggles its edit; a button-up on an empty
                // quarter hour creates a new event there. Clicks during multi-touch, after a
                // scroll, or in a view that is not centered are ignored.
                if (CommonControls.Common.IsMultiTouchUsed)
                    return;
                if (CommonControls.Common.EventInEditMode != null && e.Source != CommonControls.Common.EventInEditMode && this.IsCentered == false)
                {
                    return;
                }
                // This returns for every click outside the centered view.
                if (CommonDataFunctions.HasScrolled == true || this.IsCentered == false)
                {
                    return;
                }
                if (e.Source is EventObjectUI)
                {
                    // A button-up that ends a drag of a block is not treated as a click, so it
                    // does not start an edit.
                    if (e.OriginalSource.GetType().FullName == "System.Windows.Controls.Border")
                    {
                        if (((Border)e.OriginalSource).Name == "brdDragEvent")
                        {
                            if (CommonControls.Common.EventInEditMode == null)
                            {
                                EventObjectUI objEventUIParent = e.Source as EventObjectUI;
                                if (objEventUIParent.IsDragged)
                                {
                                    return;
                                }

                            }
                        }
                    }
                    if (e.Source.GetType().FullName == "BelreRio.Controls.EventObjectUI")
                    {
                        // A block not in edit mode pulls the toolbar to the last recorded end
                        // offset. A click on the block already in edit toggles the external
                        // toolbar: it is hidden while the inline icons show, and shown otherwise.
                        if (((EventObjectUI)e.Source).IsInEditMode == false)
                        {
                            _cnvInlineToolbar.Margin = new Thickness(0, dblEditEventEndOffset, 30, 0);
                        }
                        else
                        {
                            if (CommonControls.Common.EventInEditMode != null)
                            {
                                if ((e.Source as EventObjectUI) == CommonControls.Common.EventInEditMode)
                                {
                                    if (ShowInlineEditingIcons == true)
                                    {
                                        CommonControls.Common.Show_EventInEditModeToolBar(false);
                                    }
                                    else
                                    {
                                        CommonControls.Common.Show_EventInEditModeToolBar(true);
                                    }
                                    GetTime();
                                }
                            }
                        }
                    }
                    // Starting an edit happens only in the centered view and only while no event
                    // is in edit.
                    if (CommonControls.Common.EventInEditMode == null && this.IsCentered == true)
                    {

                        EventObjectUI _EventUI = (EventObjectUI)e.Source;
                        EventObjectUI _EventUIEdit = _EventUI;
                        // The block gets a clone of its own event, so later edits change the
                        // clone; _EventUIEdit and _EventUI are the same block.
                        _EventUIEdit.Event = _EventUI.Event.Clone() as EventObject;
                        _EventUIEdit.EventTitle = _EventUIEdit.Event.Title;
                        _EventUIEdit.EventColor = _EventUIEdit.Event.EventColor;
                        _EventUIEdit.EventDescription = _EventUIEdit.Event.Description;

                        _grdSDayEventContainer.Children.Remove(_grdFaderlower);
                        _grdSDayEventContainer.Children.Add(_grdFaderlower);
                        _grdMDayEventContainer.Children.Remove(_grdFaderupper);
                        _grdMDayEventContainer.Children.Add(_grdFaderupper);
                        _grdSDayEventContainer.Children.Remove(_EventUIEdit);
                        _grdSDayEventContainer.Children.Add(_EventUIEdit);

                        // Start, end and title are captured here, so SaveInlineEvent can tell
                        // whether anything changed.
                        dateInlineEditStartTime = _EventUIEdit.Event.Date_From;
                        dateInlineEditEndTime = _EventUIEdit.Event.Date_To;
                        strInlineEditTitle = _EventUIEdit.Event.Title;

                        // The delete button is shown only for events that already exist.
                        if (_EventUIEdit.Event.EventState != EventObject.EventStates.NewEvent)
                        {
                            _EventUIEdit.Event.EventState = EventObject.EventStates.Editing;
                            ShowDeleteButton = true;
                        }

                        IsInEditMode = true;
                        _EventUIEdit.resetEventHeight = false;
                        EventInEditMode = _EventUIEdit;
                        _EventUIEdit.EventInEditOriginalDate = _EventUI.Event.Date_From;
                        CommonControls.Common.EventInEditMode = _EventUIEdit;                                             
                        CommonControls.Common.EventToDelete = _EventUIEdit.Event.Clone() as EventObject;
                        // Highlight the title content for editing
                        if (txtInlineTitle != null)
                        {
                            txtInlineTitle.Text = _EventUIEdit.Event.Title;
                            txtInlineTitle.SelectAll();
                        }
                        CommonControls.Common.UpdateEventInline(_EventUIEdit, _EventUIEdit.Event, "Edit", false);
                        // The display margin and size are stored before the block widens, so they
                        // can be restored when the edit ends; AddEventObjectUI copies them to a
                        // rebuilt block.
                        EventInEditMode.DisplayMargin = EventInEditMode.Margin;
                        EventInEditMode.Event.Width = EventInEditMode.Width;
                        EventInEditMode.Event.Height = EventInEditMode.Height;
                        EventInEditMode.Margin = new Thickness(0, EventInEditMode.Margin.Top, EventInEditMode.Margin.Right, EventInEditMode.Margin.Bottom);
                        // A block under 80 pixels is enlarged to 80 pixels over 4 rows. If
                        // _orignalStartTime is after 23:00, for example 23:30, the block moves to
                        // row 93, the row GetSDUIGridCell gives 23:00 (23 * 4 + 1), and shows
                        // 23:00 to 00:00.
                        EventInEditMode.Width = 638;
                        if (EventInEditMode.Height < 80)
                        {
                            string TimeSeparator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
                        if (Convert.ToInt32(EventInEditMode._orignalStartTime.ToString("HHmm")) > 2300)
                            {
                                Grid.SetRow(EventInEditMode, 93);
                                EventInEditMode.EventStartTime = EventInEditMode.Event.Date_From.Date.AddDays(1).AddHours(-1).ToString("HH:mm");
                                EventInEditMode.EventEndTime = "00" + TimeSeparator + "00";
                        }
                            EventInEditMode.Height = 80;
                            
                            Grid.SetRowSpan(EventInEditMode, 4);
                            this.VerticalAlignment = VerticalAlignment.Top;
                        }
                        // The title box gets focus with its text selected, so typing replaces the
                        // title.
                        if (txtInlineTitle != null)
                        {
                            txtInlineTitle.Focusable = true;
                            txtInlineTitle.Focus();
                            txtInlineTitle.SelectAll();
                        }
                            
                    }
                    else if (EventInEditMode != CommonControls.Common.EventInEditMode)
                    {
                        // The pane that began the edit keeps the times from before any drag, so
                        // the save sees a move; another pane takes them from the edited event.
                        dateInlineEditStartTime = (CommonControls.Common.EventInEditMode as EventObjectUI).Event.Date_From;
                        dateInlineEditEndTime = (CommonControls.Common.EventInEditMode as EventObjectUI).Event.Date_To;
                    }
                }
                else
                {
                    if (this.IsCentered == false)
                    {
                        // to prevent creating or setting up events in inactive views
                        return;
                    }

                    // A new event is created only when no event is in edit and the click did not
                    // land on a StackPanel.
                    if (CommonControls.Common.EventInEditMode == null && e.Source.ToString() != "System.Windows.Controls.StackPanel")
                    {
                        //Create New Event
                        UIElement _objEventUIElement = (UIElement)e.Source;
                        EventObject objNewEvent = new EventObject();
                        // The shown date at midnight; the quarter-hour offset is added below.
                        DateTime dateNewEventButtonPressed = Convert.ToDateTime(_dateDayMonthYear.ToShortDateString());
                        int CurrentCell = Grid.GetRow(_objEventUIElement);
                        // Rows start at 1 for 00:00, so a click resolving to row 0 on a Grid
                        // creates nothing.
                        if (CurrentCell <= 0 && e.Source.ToString() == "System.Windows.Controls.Grid")
                        {
                            return;
                        }
                        RowDefinition rdCurrentCell = _grdSDayEventContainer.RowDefinitions[CurrentCell];
                        Point pt = Mouse.GetPosition(_objEventUIElement);
                        // A pointer below the row's height means the click fell into the next row.
                        if (pt.Y > rdCurrentCell.ActualHeight)
                        {
                            CurrentCell++;
                        }
                        Point ptouter = Mouse.GetPosition(_grdOuter);
                        // The toolbar is placed 10 pixels below the pointer.
                        _cnvInlineToolbar.Margin = new Thickness(0, ptouter.Y + 10, 30, 0);
                        // Row r starts (r - 1) * 15 minutes after midnight. Example: row 38 gives
                        // 555 minutes, 09:15, and the new event runs to 10:15.
                        dateNewEventButtonPressed = dateNewEventButtonPressed.AddMinutes((CurrentCell - 1) * 15);

                        DateTime dateEventEndTime = dateNewEventButtonPressed.AddHours(1);

                        // A row beyond the last quarter, such as 97, lands on the next date, and
                        // then nothing is created.
                        if (dateNewEventButtonPressed.Date == _dateDayMonthYear.Date)
                        {
                            IsInEditMode = true;
                                 

                            // A click in hour 23 moves the start to 23:00, so the one-hour event
                            // ends at the next midnight; a click at 23:30 gives 23:00 to 00:00.
                            if (dateNewEventButtonPressed.Hour >= 23)
                            {
                                dateNewEventButtonPressed = Convert.ToDateTime(dateNewEventButtonPressed.ToShortDateString() + " " + "23:00");
                                dateEventEndTime = dateNewEventButtonPressed.AddHours(1);
                            }

                            objNewEvent = objEventClass.CreateNewEvent(dateNewEventButtonPressed, dateEventEndTime);

                            EventObjectUI _objEventObjectUI = AddNewEvent(objNewEvent);
                            // The title resource is set after AddNewEvent, so the block's
                            // displayed title is whatever CreateNewEvent gave. The title box below
                            // falls back to the resource when that title is empty.
                            objNewEvent.Title = this.FindResource("Common_EventTittle").ToString();
                            _objEventObjectUI.EventInEditOriginalDate = _objEventObjectUI.Event.Date_From;
                            if (dateNewEventButtonPressed.Hour >= 23)
                            {
                                // The stored start time follows the start moved to 23:00.
                                _objEventObjectUI.Event.Time_From = dateNewEventButtonPressed.ToString("HH:mm");
                            }
                            CommonControls.Common.EventInEditMode = _objEventObjectUI;
                            // A new event has nothing to delete, so the delete button is hidden.
                            ShowDeleteButton = false;
                            EventInEditMode = _objEventObjectUI;
                            if (!BelreRio.CommonControls.Common.IsLayoutForPrinting)
                            {
                                EventInEditMode.Style = this.FindResource("btnExpandableEvent") as Style;
                            }
                           
                            // The panel is told of the new event with Add.
                            CommonControls.Common.UpdateEventInline(_objEventObjectUI, _objEventObjectUI.Event, "Add", false);
                            // If no title box is known yet, the layout is updated so the new
                            // block's template is applied before the lookup.
                            if (txtInlineTitle == null)
                            {
                                EventInEditMode.UpdateLayout();
                                txtInlineTitle = EventInEditMode.Template.FindName("txtInlineTitle", EventInEditMode) as TextBox;
                            }

                            if (txtInlineTitle != null)
                            {
                                txtInlineTitle.Text = _objEventObjectUI.Event.Title;

                                if (string.IsNullOrEmpty(txtInlineTitle.Text))
                                {
                                    txtInlineTitle.Text = this.FindResource("Common_EventTittle").ToString();
                                }
                                txtInlineTitle.SelectAll();
                                // Auto focus on the title for quick new event creation
                                txtInlineTitle.Focusable = true;
                                txtInlineTitle.Focus();
                               
                                ShowInlineEditingIcons = true;
                            }
                        }
                    }
                    else if (e.Source.GetType().Name != "EventObjectUI" && this.IsCentered == false)
                    {
                        if (txtInlineTitle != null && !String.IsNullOrEmpty(txtInlineTitle.Text) && EventInEditMode.EventType.ToLowerInvariant() != txtInlineTitle.Text.ToLowerInvariant())
                        {
                            EventInEditMode.Event.Title = txtInlineTitle.Text;
                            EventInEditMode.EventTitle = txtInlineTitle.Text;
                        }

                        if (EventInEditMode != null)
                        {
                            EventInEditMode.Margin = EventInEditMode.DisplayMargin;
                            EventInEditMode.Width = EventInEditMode.Event.Width;
                        }
                        CommonControls.Common.UpdateEventInline(EventInEditMode, EventInEditMode.Event, "Save", false);
                        CommonControls.Common.EventInEditMode = null;
                        EventInEditMode = null;
                        IsInEditMode = false;
                        refreshDayview();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        
        /// <summary>
        /// The title box handlers set Common.IsEventResizingActive on a button-down or on focus,
        /// and the preview button-up clears it.
        /// </summary>
        void txtInlineTitle_GotFocus(object sender, RoutedEventArgs e)
        {
            CommonControls.Common.IsEventResizingActive = true;
        }

        void txtInlineTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            BelreRio.CommonControls.Common.IsEventResizingActive = true;
        }

        void txtInlineTitle_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            BelreRio.CommonControls.Common.IsEventResizingActive = true;
        }

        void txtInlineTitle_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            BelreRio.CommonControls.Common.IsEventResizingActive = false;
        }

        /// <summary>
        /// Puts an existing block, usually the one in edit, back into the timed grid with a row,
        /// span, size and toolbar position. A block whose event starts and ends on the same date is
        /// marked SingleDayEvent, and only blocks of that type are placed.
        /// </summary>
        private void AddEventObjectUI(EventObjectUI newEventObjectUI)
        {
            try
            {
                if (newEventObjectUI != null)
                {
                    if (newEventObjectUI.Event.Date_From.Date == newEventObjectUI.Event.Date_To.Date)
                    {
                        newEventObjectUI.EventUIType = EventObject.EventUITypes.SingleDayEvent;
                    }
                    if (newEventObjectUI.EventUIType == EventObject.EventUITypes.SingleDayEvent)
                    {
                        int intGridCell = 0;
                        int finalendgridcell = 0;
                        // Times are compared as HH.mm numbers: 10:15 gives 10.15 against 09:30 as
                        // 9.3, so the event's own times are used. When the end is not later, as
                        // for an event ending at 00:00, the block's _orignalStartTime and
                        // _orignalEndTime are used instead.
                        if (Convert.ToDouble(newEventObjectUI.Event.Date_To.ToString("HH.mm"),CultureInfo.InvariantCulture) > Convert.ToDouble(newEventObjectUI.Event.Date_From.ToString("HH.mm"),CultureInfo.InvariantCulture))
                        {
                            intGridCell = GetSDUIGridCell(newEventObjectUI.Event.Date_From, true);
                            finalendgridcell = GetSDUIGridCell(newEventObjectUI.Event.Date_To, false);
                        }
                        else
                        {
                            intGridCell = GetSDUIGridCell(newEventObjectUI._orignalStartTime, true);
                            finalendgridcell = GetSDUIGridCell(newEventObjectUI._orignalEndTime, false);
                        }
                        if(newEventObjectUI.Style == null || newEventObjectUI.Style.ToString()!= "btnExpandableEvent")
                        {
                            newEventObjectUI.Style = this.FindResource("btnExpandableEvent") as Style;
                        }
                        // Print layout switches the block to the print style whatever was set just
                        // before.
                        if (BelreRio.CommonControls.Common.IsLayoutForPrinting)
                        {
                            newEventObjectUI.Style = this.FindResource("EventObjectUIPrintKey") as Style;
                        }
                        newEventObjectUI.VerticalAlignment = VerticalAlignment.Top;
                        // The faders are moved to the end first; the block is added after them
                        // only when it has no parent.
                        _grdSDayEventContainer.Children.Remove(_grdFaderlower);
                        _grdSDayEventContainer.Children.Add(_grdFaderlower);
                        _grdMDayEventContainer.Children.Remove(_grdFaderupper);
                        _grdMDayEventContainer.Children.Add(_grdFaderupper);

                        if (newEventObjectUI.Parent == null)
                        {
                            _grdSDayEventContainer.Children.Add(newEventObjectUI);
                        }
                        // An end row before the start row means the end lies on a later date; the
                        // span then runs to row 97, the 00:00 end row.
                        if (finalendgridcell < intGridCell)//To handle the case for cross date event if Event To time is less than event from time
                        {
                            finalendgridcell = 97;
                        }
                        // A zero-length event spans one row.
                        if (newEventObjectUI.Event.Date_From == newEventObjectUI.Event.Date_To)//To handle the case for introd date event
                        {
                            finalendgridcell = intGridCell + 1;
                        }
       
                        int gridspan = finalendgridcell - intGridCell;
                        // When the span is below 1, it is taken from the current height in rows of
                        // 20.8 pixels, with at least 1. Example: a height of 83 gives 3.
                        if (gridspan < 1)
                        {
                            if (newEventObjectUI.Height >= 20.8)
                            {
                                gridspan = (int)(newEventObjectUI.Height / 20.8);
                            }
                            else
                            {
                                gridspan = 1;
                            }
                        }
                        Grid.SetRow(newEventObjectUI, intGridCell);
                        Grid.SetColumn(newEventObjectUI, 1);
                        // The block for the shared edit that is at most 80 pixels high and not
                        // resized gets the enlarged edit layout. It takes the stored display
                        // values from the shared block, becomes 80 pixels high over 4 rows and 638
                        // wide, and moves to row 93 when _orignalStartTime is after 23:00.
                        if (newEventObjectUI.Height <= 80 && newEventObjectUI.Event.Id == (CommonControls.Common.EventInEditMode as EventObjectUI).Event.Id&& newEventObjectUI.HaveUserResizedtheEvent==false)
                        {
                            newEventObjectUI.DisplayMargin = (CommonControls.Common.EventInEditMode as EventObjectUI).DisplayMargin;
                            newEventObjectUI.Event.Width = (CommonControls.Common.EventInEditMode as EventObjectUI).Event.Width;
                            newEventObjectUI.Event.Height = (CommonControls.Common.EventInEditMode as EventObjectUI).Event.Height;
                            newEventObjectUI.Margin = new Thickness(0, (CommonControls.Common.EventInEditMode as EventObjectUI).Margin.Top, (CommonControls.Common.EventInEditMode as EventObjectUI).Margin.Right, (CommonControls.Common.EventInEditMode as EventObjectUI).Margin.Bottom);
                            newEventObjectUI.Height = 80;
                            newEventObjectUI.Width = 638;
                            if (Convert.ToInt32(newEventObjectUI._orignalStartTime.ToString("HHmm")) > 2300)
                            {
                                Grid.SetRow(newEventObjectUI, 93);
                            }
                            Grid.SetRowSpan(newEventObjectUI, 4);
                        }
                        else
                        {
                            // Otherwise the span is one row more than computed, and the height is
                            // 20.7 pixels per computed row less 2. Example: 4 rows give a span of
                            // 5 and 80.8 pixels.
                            Grid.SetRowSpan(newEventObjectUI, gridspan + 1);
                            newEventObjectUI.Height = gridspan * 20.7;
                            newEventObjectUI.Height = newEventObjectUI.Height - 2;
                        }
                        // An unset (NaN) or zero width takes the event's stored width, or 639 when
                        // that is zero too.
                        if (newEventObjectUI.Width == 0 || newEventObjectUI.Width.ToString() == "NaN")
                        {
                            if (newEventObjectUI.Event.Width == 0)
                            {
                                newEventObjectUI.Width = 639;
                            }
                            else
                            {
                                newEventObjectUI.Width = newEventObjectUI.Event.Width;
                            }
                        }
                        // The left margin of 2 is applied last, so it is the margin the block
                        // keeps.
                        newEventObjectUI.Margin = new Thickness(2, 0, 0, 0);
                        //BringIntoView for core scroll
                        newEventObjectUI.BringIntoView();
                        // The block becomes the local edit, and the flag stops the next update
                        // from scrolling away from it.
                        EventInEditMode = newEventObjectUI;
                        ScrollToDefaultPosition = false;
                        // All-day events are not marked as single-day blocks.
                        if (newEventObjectUI.Event.IsAllDay == true)
                        {
                            newEventObjectUI.IsSingleDayEvent = false;
                        }
                        // Example: row 40 with offset 600 gives 832 - 600 = 232, so the toolbar
                        // top becomes 247.
                        double TransPt = intGridCell * 20.8 - GetScrollPosition();
                        // Position the inline edit toolbar
                        if (_cnvInlineToolbar != null)
                        {
                            _cnvInlineToolbar.Margin = new Thickness(0, TransPt + 15, 30, 0);
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Adds a Events Object UI in the Grid
        /// </summary> 
        private EventObjectUI AddNewEvent(EventObject objEvent)
        {
            // Builds a block for a new or panel-created event and puts it in the timed grid as the
            // local edit. It spans from the start row to the end row from GetSDUIGridCell, is
            // named E_ plus the id plus _0, and is drawn above the faders.
            int intGridCell = GetSDUIGridCell(objEvent.Date_From, true);
            int finalendgridcell = GetSDUIGridCell(objEvent.Date_To,false);
            EventObjectUI newEvent = new EventObjectUI(objEvent);
            newEvent.Style = this.FindResource("btnExpandableEvent") as Style;
            newEvent.Event = objEvent;
            // The name uses the same scheme as DisplaySingleDayEvents and DisplayAllDayEvents.
            newEvent.Name = "E_" + objEvent.Id + "_0";
            newEvent.EventColor = objEvent.EventColor;
            newEvent.EventView = BelreRio.Controls.EventObjectUI.EventParentUIView.DayView;
            newEvent.EventPlace = BelreRio.Controls.EventObjectUI.MultiRowEventUIPlace.None;
            newEvent.HorizontalAlignment = HorizontalAlignment.Left;
            newEvent.IsInEditMode = true;
            newEvent.EventTitle = objEvent.Title;
            // The displayed type reads as type - title, or as the type alone when there is no
            // title. ShowEventDetailsForPrint later splits such text at the hyphen.
            if (String.IsNullOrEmpty(objEvent.Title))
            {
                newEvent.EventType = objEvent.EventType;
            }
            else
            {
                newEvent.EventType = objEvent.EventType + " - " + objEvent.Title;
            }
            newEvent.EventDescription = objEvent.Description;
            newEvent.VerticalAlignment = VerticalAlignment.Top;
            _grdSDayEventContainer.Children.Remove(_grdFaderlower);
            _grdSDayEventContainer.Children.Add(_grdFaderlower);
            _grdMDayEventContainer.Children.Remove(_grdFaderupper);
            _grdMDayEventContainer.Children.Add(_grdFaderupper);
            _grdSDayEventContainer.Children.Add(newEvent);
            Grid.SetRow(newEvent, intGridCell);
            Grid.SetColumn(newEvent, 1);
            if (objEvent.Width != 0)
            {
                newEvent.Width = objEvent.Width;
            }
            else
            {
                newEvent.Width = 639;
            }
            // Left margin from the slot: (slot - 1) * event width + 2. Example: slot 1 gives 2,
            // and slot 2 with a width of 300 gives 302.
            newEvent.Margin = new Thickness((objEvent.Slot-1)*objEvent.Width + 2, 0, 0, 0);
            int gridspan = finalendgridcell - intGridCell;
            // With no positive span, the height in 20-pixel rows is used. A new block's height is
            // unset (NaN), which fails the > 0 test and gives 1.
            if (gridspan < 1)
            {
                if (newEvent.Height > 0)
                {
                    gridspan = (int)(newEvent.Height / 20);
                }
                else
                {
                    gridspan = 1;
                }
            }
            Grid.SetRowSpan(newEvent, gridspan);
            //BringIntoView for core scroll
            newEvent.BringIntoView();
            // Setting the local edit also attaches the title box handlers.
            EventInEditMode = newEvent;           
            return newEvent;
        }

        /// <summary>
        /// Raised when the mouse leaves the all day events area
        /// </summary>
        void _spnlOuter_MouseLeave(object sender, MouseEventArgs e)
        {
            IsFocusOnAllDay = false;
        }

        /// <summary>
        /// Raised when the mouse moves over the all day events area
        /// </summary>
        void _spnlOuter_MouseMove(object sender, MouseEventArgs e)
        {
            IsFocusOnAllDay = true;
        }

        /// <summary>
        /// Displays the day name, the date and the hour labels of the time grid
        /// </summary>
        private void InsertDate()
        {
            try
            {
                // Writes the day name, the date without the day name, and, once per isTimeSet
                // cycle, the 24 hour labels in the culture's clock format.
                string strDayName = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(_dateDayMonthYear.DayOfWeek);
                _tblDay.Text = strDayName;
                // The day name is cut out of the long date, and separators can remain at either
                // end of what is left.
                _tblDate.Text = _dateDayMonthYear.ToLongDateString().Replace(strDayName, "").Trim();
                if (_dateDayMonthYear.ToLongDateString().Contains(strDayName))
                {
                    if (_tblDate.Text.Length > 0)
                    {
                        // The first and the last character are each dropped when CheckAlphaNumeric
                        // accepts them.
                        if (CommonControls.Common.CheckAlphaNumeric(_tblDate.Text.Substring(0, 1)))
                        {
                            _tblDate.Text = _tblDate.Text.Substring(1, _tblDate.Text.Length - 1).Trim();
                        }
                        if (CommonControls.Common.CheckAlphaNumeric(_tblDate.Text.Substring(_tblDate.Text.Length - 1, 1)))
                        {
                            _tblDate.Text = _tblDate.Text.Substring(0, _tblDate.Text.Length - 1).Trim();
                        }
                    }
                }
                else
                {
                    // When the long date does not contain the day name, the whole long date is
                    // shown.
                    _tblDate.Text = _dateDayMonthYear.ToLongDateString();
                }
                // A comma left at either end removes every comma in the text.
                if (_tblDate.Text.StartsWith(",") || _tblDate.Text.EndsWith(","))
                {
                    _tblDate.Text = _tblDate.Text.Replace(",", "");
                }

                string strDesignator = string.Empty;
                if (!isTimeSet)
                {
                    isTimeSet = true;
                    string strLongTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                    // The pattern counts as 12-hour when it contains tt once the separators are
                    // removed. Otherwise the 24-hour labels are written and the designator labels
                    // hidden.
                    if (!strLongTimePattern.Replace(DateTimeFormatInfo.CurrentInfo.TimeSeparator, "").Contains("tt"))
                    {
                        //24 hour clock
                        for (int hour = 0; hour < 24; hour++)
                        {
                            TextBlock tblHour = TemplateObjectsforDateTime[hour];
                            if (tblHour == null)
                            {
                                tblHour = (TextBlock)Template.FindName(string.Format("tblH{0}", hour), this);
                                TemplateObjectsforDateTime[hour] = tblHour;
                            }
                            if (tblHour != null)
                            {
                                // A 24-hour label shows the hour number as it is, 0 to 23.
                                tblHour.Text = hour.ToString();
                            }

                            TextBlock tblMedian = TemplateObjectsforTimeMedian[hour];
                            if (tblMedian == null)
                            {
                                tblMedian = (TextBlock)Template.FindName(string.Format("tblM{0}", hour), this);
                                TemplateObjectsforTimeMedian[hour] = tblMedian;
                            }
                            if (tblMedian != null)
                            {
                                tblMedian.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                    else
                    {
                        //12 hour clock with AM/PM designator
                        bool boolDesignatorFirst = strLongTimePattern.Substring(0, 2) == "tt";
                        // Each label text block is looked up once and cached in its array; a
                        // failure on one hour is logged, and the loop goes on with the next hour.
                        for (int hour = 0; hour < 24; hour++)
                        {
                            try
                            {
                                // For a pattern starting with tt, the designator label is moved
                                // before the hour label with a right margin of 5. Removing it
                                // before inserting keeps the move repeatable when the labels are
                                // rewritten.
                                if (boolDesignatorFirst)
                                {
                                    StackPanel spnlHour = (StackPanel)Template.FindName(string.Format("spnl{0}", hour), this);
                                    TextBlock tblDesignator = Template.FindName(string.Format("tblM{0}", hour), this) as TextBlock;
                                    spnlHour.Children.Remove(tblDesignator);
                                    tblDesignator.Margin = new Thickness(0, 0, 5, 0);
                                    spnlHour.Children.Insert(0, tblDesignator);
                                }

                                TextBlock tblHour = TemplateObjectsforDateTime[hour];
                                if (tblHour == null)
                                {
                                    tblHour = (TextBlock)Template.FindName(string.Format("tblH{0}", hour), this);
                                    TemplateObjectsforDateTime[hour] = tblHour;
                                }
                                if (tblHour != null)
                                {
                                    // 12-hour mapping: hour 0 shows 12 AM, 1 to 11 show AM, 12
                                    // shows PM, and 13 to 23 show hour - 12 PM; hour 15 shows 3
                                    // with the PM designator.
                                    if (hour == 0)
                                    {
                                        tblHour.Text = "12";
                                        strDesignator = DateTimeFormatInfo.CurrentInfo.AMDesignator;
                                    }
                                    else if (hour < 12)
                                    {
                                        tblHour.Text = hour.ToString();
                                        strDesignator = DateTimeFormatInfo.CurrentInfo.AMDesignator;
                                    }
                                    else if (hour == 12)
                                    {
                                        tblHour.Text = hour.ToString();
                                        strDesignator = DateTimeFormatInfo.CurrentInfo.PMDesignator;
                                    }
                                    else
                                    {
                                        tblHour.Text = (hour - 12).ToString();
                                        strDesignator = DateTimeFormatInfo.CurrentInfo.PMDesignator;
                                    }
                                }

                                TextBlock tblMedian = TemplateObjectsforTimeMedian[hour];
                                if (tblMedian == null)
                                {
                                    tblMedian = (TextBlock)Template.FindName(string.Format("tblM{0}", hour), this);
                                    TemplateObjectsforTimeMedian[hour] = tblMedian;
                                }
                                if (tblMedian != null)
                                {
                                    tblMedian.Text = strDesignator;
                                    tblMedian.Visibility = Visibility.Visible;
                                }
                            }
                            catch (Exception ex)
                            {
                                ExceptionLogger.AppendToLog(ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Loads the events of the current day and renders them
        /// </summary>
        public void FetchEvents()
        {
            // Loads the day's events, files each timed event under its start quarter hour, then
            // builds the all-day panel and the timed grid. The callers clear old blocks first. A
            // null result returns early, leaving xmlHourEventlist empty and EventObjectsList as it
            // was.
            try
            {
                xmlHourEventlist.InnerXml = "<DataRoot></DataRoot>";
                intCountAllMultiDay = 0;
                if (CommonControls.Common.IsLayoutForPrinting)
                {
                    // Print layout renders the navigation date instead of the shown date.
                    _dateDayMonthYear = CommonControls.Common.CurrentNavDate;
                }
                List<EventPerDates> lstEventPerDates = objCalendarDesign.GetEventsCurrentDayView(_dateDayMonthYear, _dateDayMonthYear, BelreRio.CommonControl.EventsCache.CalendarView.DayView);
                if (lstEventPerDates == null)
                {
                    return;
                }
                EventObjectsList = new List<EventObject>();
                foreach (EventPerDates objEventPerDates in lstEventPerDates)
                {
                    foreach (EventObject objEvent in objEventPerDates.lstEvents)
                    {
                        // Each loaded event is cloned, so the changes made during this render land
                        // on the clones.
                        EventObjectsList.Add(objEvent.Clone() as EventObject);
                    }
                }

                EventObjectUI objEventUIInEdit = (EventObjectUI)CommonControls.Common.EventInEditMode;
                // In print layout, a new event in edit is added to the list, and the loaded copy
                // of the edited event takes the edited title, repeat, color, times and flags.
                if (CommonControls.Common.IsLayoutForPrinting && objEventUIInEdit != null && objEventUIInEdit.Event.EventState == EventObject.EventStates.NewEvent)
                {
                    EventObjectsList.Add(objEventUIInEdit.Event);
                }
                if (objEventUIInEdit != null && CommonControls.Common.IsLayoutForPrinting)
                {
                    EventObject eventObjectTemp = objEventUIInEdit.Event;
                    int intIndex = EventObjectsList.FindIndex(objectTemp => objectTemp.Id == eventObjectTemp.Id);
                    if (intIndex >= 0)
                    {
                        EventObjectsList[intIndex].Title = objEventUIInEdit.EventTitle;
                        EventObjectsList[intIndex].Repeat = objEventUIInEdit.Event.Repeat;
                        EventObjectsList[intIndex].EventColor = objEventUIInEdit.EventColor;
                        EventObjectsList[intIndex].Date_From = objEventUIInEdit._orignalStartTime;
                        EventObjectsList[intIndex].Date_To = objEventUIInEdit._orignalEndTime;
                        EventObjectsList[intIndex].Time_From = objEventUIInEdit._orignalStartTime.ToString("HH:mm");
                        EventObjectsList[intIndex].Time_To = objEventUIInEdit._orignalEndTime.ToString("HH:mm");
                        EventObjectsList[intIndex].IsRecurring = objEventUIInEdit.IsRepeated;
                        EventObjectsList[intIndex].IsAllDay = objEventUIInEdit.Event.IsAllDay;
                    }
                }

                string strTimeSeparator = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
                // Each event is filed under the quarter of its Time_From, read as a number without
                // the separator. For example 09:20 gives 920, which lies in 915 to 929, so the
                // event lands under 9:15. Quarters are visited in order, so xmlHourEventlist fills
                // by start time.
                for (int hour = 0; hour < 24; hour++)
                {
                    for (int minute = 0; minute < 60; minute += 15)
                    {
                        listEventObject = new List<EventObject>();
                        foreach (EventObject objEvent in EventObjectsList)
                        {
                            int intTimeFrom = Convert.ToInt32(objEvent.Time_From.Replace(strTimeSeparator, ""));
                            if (intTimeFrom >= hour * 100 + minute && intTimeFrom < hour * 100 + (minute + 15))
                            {
                                listEventObject.Add(objEvent);
                            }
                        }
                        // Within a quarter, events are ordered by start time and then by title,
                        // which sets the order in which slots are handed out.
                        listEventObject.Sort(CompareEventsByStartAndTitle);
                        if (listEventObject.Count > 0)
                        {
                            // The quarter key is hour:minute without padding, for example 9:15.
                            DisplayEvents(listEventObject, hour.ToString() + ":" + minute.ToString());
                        }
                    }
                }
                if (CommonControls.Common.IsLayoutForPrinting)
                {
                    // Print layout clears the detail texts, so they show only what
                    // ShowEventDetailsForPrint writes during this render.
                    tblEventTitle.Text = string.Empty;
                    tblStartDate.Text = string.Empty;
                    tblEndDate.Text = string.Empty;
                    tblDescription.Text = string.Empty;
                    tblEventType.Text = string.Empty;
                    tblReccurence.Text = string.Empty;
                }
                // The all-day panel is built first; AdjustVisuals then sizes it and arranges the
                // timed grid.
                DisplayAllDayEvents(EventObjectsList);
                AdjustVisuals();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Orders events by start time and then by title
        /// </summary>
        private static int CompareEventsByStartAndTitle(EventObject objEvent1, EventObject objEvent2)
        {
            // Ties on start time fall back to the title, and string.Compare sorts a null title
            // first.
            int intCompare = DateTime.Compare(objEvent1.Date_From, objEvent2.Date_From);
            return intCompare != 0 ? intCompare : string.Compare(objEvent1.Title, objEvent2.Title);
        }

        /// <summary>
        /// Sizes the all day area and arranges the single day events
        /// </summary>
        private void AdjustVisuals()
        {
            try
            {
                // The panel gets 23.9 pixels per child of the all-day container. When there is
                // more than one child, one is left out of the count, which matches the upper fader
                // that ReloadLoader and the click handlers keep in that container. Example: three
                // children give 47.8 pixels.
                if (_grdMDayEventContainer.Children.Count > 1)
                {
                    _spnlOuter.Height = (_grdMDayEventContainer.Children.Count - 1) * 23.9;
                }
                else
                {
                    _spnlOuter.Height = _grdMDayEventContainer.Children.Count * 23.9;
                }
                // The timed blocks are arranged even when the all-day panel ends up hidden.
                ArrangeEvents();
                if (intCountAllMultiDay > 0)
                {
                    _spnlOuter.Visibility = Visibility.Visible;
                }
                else
                {
                    _spnlOuter.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Converts a time to a date time on the current day
        /// </summary>
        private DateTime GetTimeOnDayDate(string strTime)
        {
            // The time is parsed in the current culture and put on the shown date with seconds
            // dropped, so times from different sources compare on one day.
            DateTime dateTime = DateTime.Parse(strTime, DateTimeFormatInfo.CurrentInfo);
            return new DateTime(DayDate.Year, DayDate.Month, DayDate.Day, dateTime.Hour, dateTime.Minute, 0);
        }

        /// <summary>
        /// Computes the visible time range, shows the counts of hidden events and positions the inline editing icons
        /// </summary>
        private void GetTime()
        {
            // Works out the visible time range from the scroll offset, decides whether the edited
            // block's icons or the external toolbar are shown, and writes the hidden-event counts.
            // Once the counts are hidden, an early return leaves them hidden.
            try
            {
                // Under multi-touch nothing is changed, not even the counts.
                if (CommonControls.Common.IsMultiTouchUsed)
                {
                    return;
                }
                int intVisibleHours = 0;
                int intVisibleMinutes = 0;
                if (CommonDataFunctions.IsTouchScrollerScrolling || !IsCentered)
                {
                    ShowUpperCount = false;
                    ShowLowerCount = false;
                    return;
                }
                if (_TimeScroller == null)
                {
                    return;
                }
                double dblRowHeight = 20.7;
                ShowUpperCount = false;
                ShowLowerCount = false;

                //Time at the top of the visible area
                double dblTopOffset = _TimeScroller.VerticalOffset - 21;
                // 21 pixels are taken off the offset before rows are counted, and a negative
                // result counts as zero.
                if (dblTopOffset < 0)
                {
                    dblTopOffset = 0;
                }
                // Rows are 20.7 pixels, four per hour, and leftover pixels become minutes at 15
                // per row. Example: an offset of 435 gives 414, exactly 20 rows, so the top of the
                // view is 5:0.
                int intRows = (int)(dblTopOffset / dblRowHeight);
                int intTopHour = intRows / 4;
                int intTopMinute = intRows % 4 * 15;
                intTopMinute += (int)(dblTopOffset % dblRowHeight * (15 / dblRowHeight));
                // The upper range always starts at midnight.
                string strStartTimeUpper = "00:00";
                if (intTopHour < 24)
                {
                    _endTimeUpper = intTopHour.ToString() + ":" + intTopMinute.ToString();
                }
                else
                {
                    _endTimeUpper = "23:59";
                }

                //Time at the bottom of the visible area
                double dblViewHeight = _TimeScroller.RenderSize.Height;
                // Near the top of the scroll, 24 pixels of the viewport are taken off before the
                // visible rows are counted.
                if (_TimeScroller.VerticalOffset < 10)
                {
                    dblViewHeight -= 24;
                }
                // Example: a viewport of 500 pixels gives 24 rows (6 hours) and 3.2 pixels left
                // over (2 minutes), so from a top of 5:0 the lower range starts at 11:2.
                intRows = (int)(dblViewHeight / dblRowHeight);
                intVisibleHours = intRows / 4;
                intVisibleMinutes = intRows % 4 * 15;
                intVisibleMinutes += (int)(dblViewHeight % dblRowHeight * (15 / dblRowHeight));
                intTopMinute += intVisibleMinutes;
                // Minutes that reach 60 roll over into the visible hours.
                if (intTopMinute >= 60)
                {
                    intVisibleHours++;
                    intTopMinute -= 60;
                }
                // Past the end of the day, the bounds stop at 23:59.
                if (intTopHour + intVisibleHours < 24)
                {
                    _startTimeLower = (intTopHour + intVisibleHours).ToString() + ":" + intTopMinute.ToString();
                }
                else
                {
                    _startTimeLower = "23:59";
                }
                _endTimeLower = "23:59";

                // While the event panel is open, or while no event is in edit, the inline icons
                // stay hidden.
                if (!CommonControls.Common.IsEventKioskOpen)
                {
                    if (CommonControls.Common.EventInEditMode != null)
                    {
                        EventObjectUI objEventUI = CommonControls.Common.EventInEditMode as EventObjectUI;
                        // Timed edits are same-day timed blocks and non-all-day events that end
                        // exactly at the next midnight, such as 22:00 to 00:00.
                        bool boolIsTimedEvent = (objEventUI.IsSingleDayEvent && !objEventUI.Event.IsAllDay) ||
                            (objEventUI.Event.Date_To.Date.Subtract(objEventUI.Event.Date_From.Date).Days == 1 &&
                             objEventUI.Event.Date_To.ToString("HHmm") == "0000" && !objEventUI.Event.IsAllDay);
                        if (boolIsTimedEvent)
                        {
                            DateTime dateEventEnd = DateTime.Parse(objEventUI.EventEndTime, DateTimeFormatInfo.CurrentInfo);
                            // For the visibility test, a same-day event under an hour long that
                            // was not resized counts as ending 59 minutes after its start, so
                            // 10:00 to 10:30 counts as 10:00 to 10:59.
                            if (!objEventUI.HaveUserResizedtheEvent &&
                                objEventUI.Event.Date_To.Date == objEventUI.Event.Date_From.Date &&
                                objEventUI.Event.Date_To.Subtract(objEventUI.Event.Date_From).Hours < 1)
                            {
                                dateEventEnd = objEventUI.Event.Date_From.AddMinutes(59);
                            }
                            // An end in hour 23 after 23:00, or a non-zero-length event ending at
                            // 00:00, counts as ending at 23:59.
                            if ((objEventUI.Event.Date_To.Hour == 23 && objEventUI.Event.Date_To.Minute > 0) ||
                                (objEventUI.Event.Date_To.Hour == 0 && objEventUI.Event.Date_To.Minute == 0 &&
                                 objEventUI.Event.Date_To.Subtract(objEventUI.Event.Date_From).TotalMinutes != 0))
                            {
                                dateEventEnd = objEventUI.Event.Date_To.AddDays(1).Date.AddMinutes(-1);
                            }

                            DateTime dateUpperEnd = GetTimeOnDayDate(_endTimeUpper);
                            DateTime dateEventStartOnDay = GetTimeOnDayDate(objEventUI.EventStartTime);
                            DateTime dateLowerStart = GetTimeOnDayDate(_startTimeLower);
                            DateTime dateEventEndOnDay = GetTimeOnDayDate(dateEventEnd.ToString("HH:mm"));
                            // A start later than the end returns before the counts are written, so
                            // they stay hidden.
                            if (dateEventStartOnDay > dateEventEndOnDay)
                            {
                                return;
                            }

                            // The block is visible when its start or its end lies in the visible
                            // range, or when it spans the whole range.
                            bool boolIsVisible = (dateEventStartOnDay >= dateUpperEnd && dateEventStartOnDay < dateLowerStart) ||
                                (dateEventEndOnDay >= dateUpperEnd && dateEventEndOnDay <= dateLowerStart) ||
                                (dateEventStartOnDay < dateUpperEnd && dateEventEndOnDay >= dateLowerStart);
                            // A visible block gets its inline icons placed beside it.
                            if (boolIsVisible && EventInEditMode != null)
                            {
                                ShowInlineEditingIcons = true;
                                AdjustInlineEditingIcon(objEventUI);
                            }
                            else if (EventInEditMode != null)
                            {
                                // For a block out of view, the external toolbar is shown and the
                                // inline icons hidden in two cases in the centered view. The event
                                // is same-day, or it is one day long and ends at 00:00 or after
                                // 23:45 with its start on the shown day. For a repeated event,
                                // _eventInEditOriginalDate must be on the shown day instead.
                                bool boolShowToolBar = false;
                                string strTimeSeparator = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
                                if (objEventUI.Event.Date_To.Date == objEventUI.Event.Date_From.Date && IsCentered)
                                {
                                    boolShowToolBar = true;
                                }
                                else if (objEventUI.Event.Date_To.Date >= objEventUI.Event.Date_From.Date &&
                                    objEventUI.Event.Date_To.Date.Subtract(objEventUI.Event.Date_From.Date).Days == 1 &&
                                    (objEventUI.EventEndTime == "00" + strTimeSeparator + "00" ||
                                     Convert.ToInt32(Convert.ToDateTime(objEventUI.EventEndTime).ToString("HHmm")) > 2345) &&
                                    IsCentered)
                                {
                                    string strRepeat = objEventUI.Event.Repeat.ToString().ToLowerInvariant();
                                    if (strRepeat == "none" && objEventUI.Event.Date_From.Date == DayDate.Date)
                                    {
                                        boolShowToolBar = true;
                                    }
                                    else if (strRepeat != "none" && objEventUI._eventInEditOriginalDate.Date == DayDate.Date)
                                    {
                                        boolShowToolBar = true;
                                    }
                                }

                                if (boolShowToolBar)
                                {
                                    // The saved-from-panel flag suppresses one showing of the
                                    // toolbar and is cleared here.
                                    if (!CommonControls.Common.IsEventSavedFromEventPanel)
                                    {
                                        ShowInlineEditingIcons = false;
                                        CommonControls.Common.Show_EventInEditModeToolBar(true);
                                    }
                                    else
                                    {
                                        CommonControls.Common.IsEventSavedFromEventPanel = false;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        ShowInlineEditingIcons = false;
                    }
                }
                else
                {
                    ShowInlineEditingIcons = false;
                }

                // The upper count uses end times from 00:00 to the top of the view; the lower
                // count uses start times from the bottom of the view to 23:59.
                int intUpperCount = GetEventCountBetweenTimePeriod(strStartTimeUpper, _endTimeUpper, false);
                int intLowerCount = GetEventCountBetweenTimePeriod(_startTimeLower, _endTimeLower, true);
                // The Common_Event resource is used for exactly one event and Common_Events
                // otherwise, so 0 and 2 both read as plural.
                UpperHiddenEvents = intUpperCount + " " + this.FindResource(intUpperCount == 1 ? "Common_Event" : "Common_Events").ToString();
                LowerHiddenEvents = intLowerCount + " " + this.FindResource(intLowerCount == 1 ? "Common_Event" : "Common_Events").ToString();
                ShowUpperCount = intUpperCount != 0;
                ShowLowerCount = intLowerCount != 0;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Counts the single day events that start (or end) within the given time period
        /// </summary>
        private int GetEventCountBetweenTimePeriod(string strStartTime, string strEndTime, bool boolMatchWithStartTime)
        {
            // Counts the events of EventObjectsList whose start time (when boolMatchWithStartTime
            // is true) or end time, as an HHmm number, lies in the range, with both bounds
            // included. The filter at the end leaves out all-day and longer spanning events. An
            // error is logged, and the count reached so far is returned.
            int intCount = 0;
            try
            {
                // The bounds become HHmm numbers: 11:2 gives 1102 and 23:59 gives 2359.
                int intStartTime = Convert.ToInt32(Convert.ToDateTime(strStartTime).ToString("HHmm"));
                int intEndTime = Convert.ToInt32(Convert.ToDateTime(strEndTime).ToString("HHmm"));
                string strEventTime = string.Empty;
                List<EventObject> lstEventsInPeriod = new List<EventObject>();
                if (boolMatchWithStartTime)
                {
                    foreach (EventObject objEvent in EventObjectsList)
                    {
                        strEventTime = objEvent.Date_From.ToString("HHmm");
                        // An edited event whose _orignalStartTime is after 23:00 is counted at its
                        // displayed start, the 23:00 set by the enlarged edit layout.
                        if (EventInEditMode != null && EventInEditMode.Event != null && EventInEditMode.Event.Id == objEvent.Id &&
                            Convert.ToInt32(EventInEditMode._orignalStartTime.ToString("HHmm")) > 2300)
                        {
                            strEventTime = EventInEditMode.EventStartTime;
                        }
                        int intEventTime = Convert.ToInt32(strEventTime.Replace(":", ""));
                        if (intEventTime >= intStartTime && intEventTime <= intEndTime)
                        {
                            lstEventsInPeriod.Add(objEvent);
                        }
                    }
                }
                else
                {
                    foreach (EventObject objEvent in EventObjectsList)
                    {
                        strEventTime = objEvent.Date_To.ToString("HHmm");
                        if (objEvent.Date_From.Date.CompareTo(objEvent.Date_To.Date) == 0)
                        {
                            bool boolIsEventInEdit = EventInEditMode != null && EventInEditMode.Event != null && EventInEditMode.Event.Id == objEvent.Id;
                            // A zero-length same-day event counts as ending 15 minutes later, so
                            // 10:00 counts as 1015. At 23:45 the result is 0000 on the next date,
                            // which becomes 2359.
                            if (objEvent.Date_To.ToString("HHmm").Equals(objEvent.Date_From.ToString("HHmm")))
                            {
                                strEventTime = objEvent.Date_To.AddMinutes(15).ToString("HHmm");
                                if (objEvent.Date_To.AddMinutes(15).Date != objEvent.Date_From.Date && strEventTime == "0000")
                                {
                                    strEventTime = "2359";
                                }
                                // For the event in edit, a zero-length or under-an-hour event
                                // counts as ending one hour after its start.
                                if (boolIsEventInEdit)
                                {
                                    strEventTime = objEvent.Date_From.AddHours(1).ToString("HHmm");
                                }
                            }
                            else if (objEvent.Date_To.Subtract(objEvent.Date_From).TotalMinutes < 60 && boolIsEventInEdit)
                            {
                                strEventTime = objEvent.Date_From.AddHours(1).ToString("HHmm");
                            }
                        }
                        int intEventTime = Convert.ToInt32(strEventTime);
                        if (intEventTime >= intStartTime && intEventTime <= intEndTime)
                        {
                            lstEventsInPeriod.Add(objEvent);
                        }
                    }
                }

                // The filter matches DisplaySingleDayEvents: all-day events, events over more than
                // one day that end at 00:00, and spanning events not ending at 00:00 are skipped.
                // The upper count also skips one-day events ending at the next 00:00, while the
                // lower count keeps them.
                foreach (EventObject objEvent in lstEventsInPeriod)
                {
                    if (objEvent.IsAllDay)
                    {
                        continue;
                    }
                    int intDays = objEvent.Date_To.Date.Subtract(objEvent.Date_From.Date).Days;
                    if (intDays > 1 && objEvent.Date_To.ToString("HHmm") == "0000")
                    {
                        continue;
                    }
                    if (intDays >= 1 && objEvent.Date_To.ToString("HHmm") != "0000")
                    {
                        continue;
                    }
                    if (!boolMatchWithStartTime && intDays == 1 && objEvent.Date_To.ToString("HHmm") == "0000")
                    {
                        continue;
                    }
                    intCount++;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            return intCount;
        }

        /// <summary>
        /// Sets the smallest width of the events in an hour node to all of them
        /// </summary>
        private void SetMinWidth(double MinWidth, string Hour)
        {
            try
            {
                // Gives every event in one quarter-hour node the smallest of the given width and
                // the widths already stored for those events. Example: a node with two events
                // offers 319, but if one of them already holds 213 from a busier quarter, both get
                // 213.
                XmlElement xmlHourNode = (XmlElement)xmlHourEventlist.SelectSingleNode("/DataRoot/" + Hour);
                for (int i = 0; i < xmlHourNode.ChildNodes.Count; i++)
                {
                    XmlElement xmlWidthNode = (XmlElement)XMLWidthDoc.SelectSingleNode("/DataRoot/Event[@ID='" + xmlHourNode.ChildNodes[i].InnerText + "']");
                    if (xmlWidthNode != null && xmlWidthNode.InnerXml != "" && Convert.ToDouble(xmlWidthNode.InnerXml) < MinWidth)
                    {
                        MinWidth = Convert.ToDouble(xmlWidthNode.InnerXml);
                    }
                }
                for (int i = 0; i < xmlHourNode.ChildNodes.Count; i++)
                {
                    try
                    {
                        UpdateWidthXml(xmlHourNode.ChildNodes[i].InnerText, MinWidth);
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.AppendToLog(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Finds the next occupied slot position of an hour node
        /// </summary>
        private int GetNextNode(bool forward, int CurrPos, int diffhour)
        {
            // Searches one quarter-hour node for the nearest occupied slot after CurrPos, up to
            // 10, or before it, down to 0. Returns -1 when there is none.
            int intNextPosition = -1;
            if (forward)
            {
                for (int position = CurrPos + 1; position <= 10; position++)
                {
                    if (xmlHourEventlist.SelectSingleNode("/DataRoot/EventHour" + diffhour + "/event[@Id=" + position + "]") != null)
                    {
                        intNextPosition = position;
                        break;
                    }
                }
            }
            else
            {
                for (int position = CurrPos - 1; position >= 0; position--)
                {
                    if (xmlHourEventlist.SelectSingleNode("/DataRoot/EventHour" + diffhour + "/event[@Id=" + position + "]") != null)
                    {
                        intNextPosition = position;
                        break;
                    }
                }
            }
            return intNextPosition;
        }

        /// <summary>
        /// Computes widths and slots of the single day events, displays them and restores the event in edit mode
        /// </summary>
        private void ArrangeEvents()
        {
            try
            {
                // Turns xmlHourEventlist into widths and slots in XMLWidthDoc, builds the timed
                // blocks from them, then puts the edit block back. Nodes are visited in the order
                // DisplayEvents created them.
                int intTotalWidth = 639;
                for (int i = 0; i < xmlHourEventlist.ChildNodes[0].ChildNodes.Count; i++)
                {
                    XmlNodeList xmlEvents = xmlHourEventlist.ChildNodes[0].ChildNodes[i].ChildNodes;
                    string strHour = xmlHourEventlist.ChildNodes[0].ChildNodes[i].Name;
                    // Integer division: 639 over 2 events gives 319, and over 3 gives 213.
                    double dblWidth = intTotalWidth / xmlEvents.Count;
                    for (int j = 0; j < xmlEvents.Count; j++)
                    {
                        // SetMinWidth runs once per event in the node with the same arguments; the
                        // slot comes from the entry's Id attribute.
                        SetMinWidth(dblWidth, strHour);
                        int intSlot = Convert.ToInt32(xmlEvents.Item(j).Attributes["Id"].Value);
                        UpdateSlotXml(xmlEvents.Item(j).InnerText, intSlot);
                    }
                }
                DisplaySingleDayEvents();
                // Replaced with an empty document, so the next arrangement starts without old
                // widths.
                XMLWidthDoc = new XmlDocument();

                // The edit block is put back after the grid is rebuilt: a new event on the shown
                // day, or, outside print layout, an edited event whose EventDate is the shown
                // date.
                EventObjectUI objEventUIInEdit = (EventObjectUI)CommonControls.Common.EventInEditMode;
                if (objEventUIInEdit != null)
                {
                    if (objEventUIInEdit.Event.EventState == EventObject.EventStates.NewEvent &&
                        _dateDayMonthYear.Date == objEventUIInEdit.Event.Date_From.Date)
                    {
                        // An orphaned new block is added again; one that still has a parent only
                        // gets its parent's layout updated.
                        if (objEventUIInEdit.Parent == null)
                        {
                            AddEventObjectUI(objEventUIInEdit);
                        }
                        else
                        {
                            try
                            {
                                Grid grdParent = objEventUIInEdit.Parent as Grid;
                                grdParent.UpdateLayout();
                            }
                            catch (Exception ex)
                            {
                                ExceptionLogger.AppendToLog(ex);
                            }
                        }
                        // The print setting decides what is shown. DayWithoutEvents hides the
                        // block, DayWithEvents shows the grid, and SelectedEventDetails shows only
                        // the details panel filled from this event.
                        if (CommonControls.Common.IsLayoutForPrinting)
                        {
                            if (CommonControls.Common.EventInEditMode != null)
                            {
                                if (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.DayWithoutEvents)
                                {
                                    grdCurrentDay.Visibility = Visibility.Visible;
                                    objEventUIInEdit.Visibility = Visibility.Collapsed;
                                    grdEventInEditModeDetails.Visibility = Visibility.Collapsed;
                                }
                                if (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.DayWithEvents)
                                {
                                    grdCurrentDay.Visibility = Visibility.Visible;
                                    grdEventInEditModeDetails.Visibility = Visibility.Collapsed;
                                }
                                if (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.SelectedEventDetails)
                                {
                                    grdCurrentDay.Visibility = Visibility.Collapsed;
                                    grdEventInEditModeDetails.Visibility = Visibility.Visible;
                                    objEventUIInEdit.Event.IsTodaysEventForPrint = true;
                                    ShowEventDetailsForPrint(objEventUIInEdit);
                                }
                            }
                            else
                            {
                                if (grdCurrentDay != null)
                                {
                                    grdCurrentDay.Visibility = Visibility.Visible;
                                }
                                if (grdEventInEditModeDetails != null)
                                {
                                    grdEventInEditModeDetails.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                    else if (objEventUIInEdit.Event.EventState == EventObject.EventStates.Editing &&
                        _dateDayMonthYear.ToShortDateString() == objEventUIInEdit.EventDate &&
                        !CommonControls.Common.IsLayoutForPrinting)
                    {
                        if (objEventUIInEdit.Parent == null)
                        {
                            AddEventObjectUI(objEventUIInEdit);
                        }
                        else
                        {
                            try
                            {
                                Grid grdParent = objEventUIInEdit.Parent as Grid;
                                // A parented edit block is taken out of its grid and added back
                                // through AddEventObjectUI, which recomputes its row and size.
                                grdParent.Children.Remove(objEventUIInEdit);
                                AddEventObjectUI(objEventUIInEdit);
                                grdParent.UpdateLayout();
                            }
                            catch (Exception ex)
                            {
                                ExceptionLogger.AppendToLog(ex);
                            }
                        }
                    }
                    // Whichever path ran, the shared block ends up in edit mode.
                    objEventUIInEdit.IsInEditMode = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Fills the printed details panel with the event in edit mode
        /// </summary>
        private void ShowEventDetailsForPrint(EventObjectUI objEventUI)
        {
            // Fills the printed details panel from a block, splitting text of the form type -
            // title at the first hyphen. Events with EventTypeId 7 print the title in black, and
            // all others print it in the event color.
            if (tblEventTitle != null)
            {
                // Example: a title of Meeting - Budget shows only the text after the hyphen.
                if (objEventUI.EventTitle.Contains("-"))
                {
                    tblEventTitle.Text = objEventUI.EventTitle.Substring(objEventUI.EventTitle.IndexOf("-") + 1);
                }
                else
                {
                    tblEventTitle.Text = objEventUI.EventTitle;
                }
                if (string.IsNullOrEmpty(tblEventTitle.Text))
                {
                    tblEventTitle.Text = this.FindResource("SC_None").ToString();
                    tblEventTitle.Foreground = Brushes.Black;
                }
                if (objEventUI.Event.EventTypeId == 7)
                {
                    tblEventTitle.Foreground = Brushes.Black;
                }
                else
                {
                    tblEventTitle.Foreground = new SolidColorBrush(objEventUI.EventColor);
                }
            }
            // The title border takes the same brush as the title text.
            brdWithTitle.Background = tblEventTitle.Foreground;
            tblStartDate.Text = objEventUI._orignalStartTime.ToLongDateString() + " " + objEventUI._orignalStartTime.ToShortTimeString();
            tblEndDate.Text = objEventUI._orignalEndTime.ToLongDateString() + " " + objEventUI._orignalEndTime.ToShortTimeString();
            tblEventTypeHeading.Text = this.FindResource("EK_lblEventType").ToString() + ":";
            // The cut ends before the space that precedes the hyphen, so Meeting - Budget gives
            // Meeting.
            if (objEventUI.EventType.Contains("-"))
            {
                tblEventType.Text = objEventUI.EventType.Substring(0, objEventUI.EventType.IndexOf("-") - 1);
            }
            else
            {
                tblEventType.Text = objEventUI.EventType;
            }
            // The repeat text comes from the EK_RepeatOptions resource; an unknown option gives an
            // empty text.
            tblReccurence.Text = GetLocalizedStringForRepeatOptions(objEventUI.Event.Repeat.ToString());
            if (tblDescription != null)
            {
                tblDescription.Text = objEventUI.EventDescription;
                // An empty description prints the SC_None resource.
                if (tblDescription.Text == "")
                {
                    tblDescription.Text = this.FindResource("SC_None").ToString();
                }
            }
        }

        /// <summary>
        /// Adds an event entry to the node of the given quarter hour
        /// </summary>
        private void UpdateHourXml(string strStartTime, string EventID, int EventSlot, int Height, bool IsParentNode)
        {
            try
            {
                // Appends one entry to the node of a quarter hour, creating the node when absent.
                // The node name is EventHour plus HHmm, so 9:15 goes under EventHour0915. The
                // entry's Id is the slot, duration is the row count, IsParentNode marks the start
                // quarter, and the text is the event id.
                string strHour = Convert.ToDateTime(strStartTime).ToString("HHmm");
                XmlElement xmlRoot = xmlHourEventlist.DocumentElement;
                XmlElement xmlHourNode = (XmlElement)xmlRoot.SelectSingleNode("/DataRoot/EventHour" + strHour);
                if (xmlHourNode == null)
                {
                    xmlHourNode = xmlHourEventlist.CreateElement("EventHour" + strHour);
                    xmlRoot.AppendChild(xmlHourNode);
                }
                xmlHourNode.InnerXml = xmlHourNode.InnerXml + "<event Id='" + EventSlot + "' duration='" + Height + "' IsParentNode='" + IsParentNode + "' Width='0' Top='0'>" + EventID + "</event>";
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Stores the display width of an event
        /// </summary>
        private void UpdateWidthXml(string EventID, double Width)
        {
            try
            {
                // Stores the width as the text of the event's node, creating the root and the node
                // when absent. Setting InnerXml replaces only the children, so a Slot attribute
                // already set is kept.
                if (XMLWidthDoc.DocumentElement == null)
                {
                    XMLWidthDoc.InnerXml = "<DataRoot></DataRoot>";
                }
                XmlElement xmlRoot = XMLWidthDoc.DocumentElement;
                XmlElement xmlEventNode = (XmlElement)XMLWidthDoc.SelectSingleNode("/DataRoot/Event[@ID='" + EventID + "']");
                if (xmlEventNode == null)
                {
                    xmlEventNode = XMLWidthDoc.CreateElement("Event");
                    xmlEventNode.SetAttribute("ID", EventID);
                    xmlRoot.AppendChild(xmlEventNode);
                }
                xmlEventNode.InnerXml = Width.ToString();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Stores the slot of an event
        /// </summary>
        private void UpdateSlotXml(string EventID, int Slot)
        {
            try
            {
                // Stores the slot as an attribute of the event's node, creating the root and the
                // node when absent; the width text is not touched.
                if (XMLWidthDoc.DocumentElement == null)
                {
                    XMLWidthDoc.InnerXml = "<DataRoot></DataRoot>";
                }
                XmlElement xmlRoot = XMLWidthDoc.DocumentElement;
                XmlElement xmlEventNode = (XmlElement)XMLWidthDoc.SelectSingleNode("/DataRoot/Event[@ID='" + EventID + "']");
                if (xmlEventNode == null)
                {
                    xmlEventNode = XMLWidthDoc.CreateElement("Event");
                    xmlEventNode.SetAttribute("ID", EventID);
                    xmlEventNode.SetAttribute("Slot", Slot.ToString());
                    xmlRoot.AppendChild(xmlEventNode);
                }
                xmlEventNode.SetAttribute("Slot", Slot.ToString());
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Gets the localized text for a repeat option
        /// </summary>
        private string GetLocalizedStringForRepeatOptions(string Repeat)
        {
            try
            {
                // The EK_RepeatOptions resource holds key,label pairs separated by semicolons. The
                // key is matched trimmed and case-insensitively, and the label is returned as it
                // is. Example: with none,Never;x,Y and Repeat NONE, the result is Never. No match,
                // no semicolon, or a failure gives an empty string.
                string strRepeatOptions = this.FindResource("EK_RepeatOptions") as string;
                if (strRepeatOptions.Contains(";"))
                {
                    string[] arrRepeatOptions = strRepeatOptions.Split(';');
                    for (int i = 0; i < arrRepeatOptions.Length; i++)
                    {
                        if (arrRepeatOptions[i].Contains(","))
                        {
                            string[] arrOption = arrRepeatOptions[i].Split(',');
                            if (Repeat.Trim().ToLowerInvariant() == arrOption[0].Trim().ToLowerInvariant())
                            {
                                return arrOption[1];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the first slot that is free for the whole duration of an event
        /// </summary>
        private int GetMinAvilableSlotforEvent(string strTimeFrom, int duration)
        {
            // Returns the lowest slot from 1 to 11 that is free at the start quarter and at each
            // of the next duration quarters. Example: with event A in slot 1 from 09:00 to 10:00,
            // an event B starting at 09:30 finds slot 1 taken and gets slot 2. When no slot is
            // free, the result stays 1.
            int intSlot = 1;
            DateTime dateTimeFrom = Convert.ToDateTime(strTimeFrom);
            DateTime dateMinSupported = CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime;
            // The time is put on the calendar's earliest date, so adding quarters rolls over at
            // midnight; only HHmm is used afterwards.
            dateTimeFrom = new DateTime(dateMinSupported.Year, dateMinSupported.Month, dateMinSupported.Day, dateTimeFrom.Hour, dateTimeFrom.Minute, dateTimeFrom.Second);
            string strHour = dateTimeFrom.ToString("HHmm");
            for (int slot = 1; slot <= 11; slot++)
            {
                if (xmlHourEventlist.SelectSingleNode("/DataRoot/EventHour" + strHour + "/event[@Id=" + slot + "]") == null)
                {
                    bool boolIsSlotFree = true;
                    for (int interval = 1; interval <= duration; interval++)
                    {
                        if (xmlHourEventlist.SelectSingleNode("/DataRoot/EventHour" + dateTimeFrom.AddMinutes(interval * 15).ToString("HHmm") + "/event[@Id=" + slot + "]") != null)
                        {
                            boolIsSlotFree = false;
                            break;
                        }
                    }
                    if (boolIsSlotFree)
                    {
                        intSlot = slot;
                        break;
                    }
                }
            }
            return intSlot;
        }

        /// <summary>
        /// Copies the edited values of the event in edit mode to an event for printing
        /// </summary>
        private void ApplyEditedEventValues(EventObject objEvent, EventObjectUI objEventUI)
        {
            // Copies the block's title (the part after the first hyphen, when there is one),
            // repeat, color, _orignalStartTime, _orignalEndTime, repeat flag and all-day flag into
            // a loaded event, so prints show the unsaved edit. Time_From and Time_To are not
            // changed here.
            if (objEventUI.EventTitle.Contains("-"))
            {
                objEvent.Title = objEventUI.EventTitle.Substring(objEventUI.EventTitle.IndexOf("-") + 1);
            }
            else
            {
                objEvent.Title = objEventUI.EventTitle;
            }
            objEvent.Repeat = objEventUI.Event.Repeat;
            objEvent.EventColor = objEventUI.EventColor;
            objEvent.Date_From = objEventUI._orignalStartTime;
            objEvent.Date_To = objEventUI._orignalEndTime;
            objEvent.IsRecurring = objEventUI.IsRepeated;
            objEvent.IsAllDay = objEventUI.Event.IsAllDay;
        }

        /// <summary>
        /// Prepares a newly created event in edit mode to be printed
        /// </summary>
        private void PrepareCreatedEventForPrint(EventObjectUI objEventUI)
        {
            // A null reminder becomes empty text, and the event's title and repeat flag follow the
            // block.
            if (objEventUI.Event.Reminder == null)
            {
                objEventUI.Event.Reminder = string.Empty;
            }
            objEventUI.Event.IsRecurring = objEventUI.IsRepeated;
            objEventUI.Event.Title = objEventUI.EventTitle;
        }

        /// <summary>
        /// Gets the slot of an event from its width node
        /// </summary>
        private int GetEventSlot(XmlElement xmlWidthNode, int intSlotIfMissing)
        {
            // With no width node, the fallback is returned; a node without a Slot attribute gives
            // 1.
            if (xmlWidthNode == null)
            {
                return intSlotIfMissing;
            }
            if (xmlWidthNode.GetAttribute("Slot") != "")
            {
                return Convert.ToInt32(xmlWidthNode.GetAttribute("Slot"));
            }
            return 1;
        }

        /// <summary>
        /// Checks whether a start time is within the printed time range
        /// </summary>
        private bool IsInPrintTimeRange(string strTimeFrom)
        {
            // Inclusive window of 11.99 hours from the print start: starting at 08:00, it runs to
            // 19:59:24.
            DateTime dateTimeFrom = Convert.ToDateTime(strTimeFrom);
            return dateTimeFrom >= CommonControls.Common.printEventStartTime &&
                dateTimeFrom <= CommonControls.Common.printEventStartTime.AddHours(11.99);
        }

        /// <summary>
        /// Gets the number of rows an event spans
        /// </summary>
        private int GetRowSpan(int intStartCell, int intEndCell, double dblHeight)
        {
            // End row minus start row. When that is below 1, the span is the height in 20-pixel
            // rows, or 1 for a zero or unset (NaN) height. The result is never below 1. Example:
            // rows 37 to 41 give 4.
            int intRowSpan = intEndCell - intStartCell;
            if (intRowSpan < 1)
            {
                if (dblHeight > 0)
                {
                    intRowSpan = (int)(dblHeight / 20);
                }
                else
                {
                    intRowSpan = 1;
                }
            }
            if (intRowSpan <= 0)
            {
                intRowSpan = 1;
            }
            return intRowSpan;
        }

        /// <summary>
        /// Places the single day events of the current day in the time grid
        /// </summary>
        private void DisplaySingleDayEvents()
        {
            try
            {
                // Builds a block for each timed event of EventObjectsList, using the slot and
                // width from XMLWidthDoc, and adds it to the timed grid; the event in edit keeps
                // its existing block. In print layout it also numbers the events, fills the print
                // lists, and chooses what is shown by the print setting.
                EventObjectUI objEventUIInEdit = (EventObjectUI)CommonControls.Common.EventInEditMode;
                if (CommonControls.Common.IsLayoutForPrinting)
                {
                    // Print works on the loaded list with the unsaved edit applied, adds a new
                    // event of the navigation date if it is not in the list, and sorts again.
                    foreach (EventObject objEvent in EventObjectsList)
                    {
                        if (objEventUIInEdit != null && objEvent.Id == objEventUIInEdit.Event.Id)
                        {
                            ApplyEditedEventValues(objEvent, objEventUIInEdit);
                            IsEventAlreadyInList = true;
                        }
                    }
                    if (objEventUIInEdit != null && objEventUIInEdit.Event.EventState == EventObject.EventStates.NewEvent &&
                        objEventUIInEdit.Event.Date_From.Date == CommonControls.Common.CurrentNavDate.Date && !IsEventAlreadyInList)
                    {
                        PrepareCreatedEventForPrint(objEventUIInEdit);
                        EventObjectsList.Add(objEventUIInEdit.Event);
                    }
                    EventObjectsList.Sort(CompareEventsByStartAndTitle);
                }

                lstEventForPrintLayout = new List<EventObject>();
                int intPrintNumber = 0;
                foreach (EventObject objEvent in EventObjectsList)
                {
                    // The width node is read before the filters; events without one get fallbacks
                    // below.
                    XmlElement xmlWidthNode = (XmlElement)XMLWidthDoc.SelectSingleNode("/DataRoot/Event[@ID='" + objEvent.Id + "']");
                    // Keeps same-day timed events and events ending exactly at the next midnight.
                    // All-day and other spanning events belong to the all-day panel.
                    if (objEvent.IsAllDay)
                    {
                        continue;
                    }
                    int intDays = objEvent.Date_To.Date.Subtract(objEvent.Date_From.Date).Days;
                    if (intDays > 1 && objEvent.Date_To.ToString("HHmm") == "0000")
                    {
                        continue;
                    }
                    if (intDays >= 1 && objEvent.Date_To.ToString("HHmm") != "0000")
                    {
                        continue;
                    }

                    _objEventObjectUI = new EventObjectUI(objEvent);
                    if (CommonControls.Common.IsLayoutForPrinting)
                    {
                        _objEventObjectUI.Style = this.FindResource("EventObjectUIPrintKey") as Style;
                        string strPrintStartTime = CommonControls.Common.printEventStartTime.ToString("HHmm");
                        // The grid's top margin in print depends on the print start time: one
                        // value for 00:00, one for 08:00 or 11:00, one for 09:00 or 10:00, and -32
                        // for any other start.
                        if (strPrintStartTime == "0000")
                        {
                            _grdSDayEventContainer.Margin = new Thickness(0, -31, 0, -10);
                        }
                        else if (strPrintStartTime == "0800" || strPrintStartTime == "1100")
                        {
                            _grdSDayEventContainer.Margin = new Thickness(0, -34, 0, -10);
                        }
                        else if (strPrintStartTime == "1000" || strPrintStartTime == "0900")
                        {
                            _grdSDayEventContainer.Margin = new Thickness(0, -33, 0, -10);
                        }
                        else
                        {
                            _grdSDayEventContainer.Margin = new Thickness(0, -32, 0, -10);
                        }
                        _grdSDayEventContainer.UpdateLayout();
                    }
                    else
                    {
                        _objEventObjectUI.Style = this.FindResource("btnExpandableEvent") as Style;
                    }
                    _objEventObjectUI.Name = "E_" + objEvent.Id + "_0";
                    _objEventObjectUI.EventColor = objEvent.EventColor;
                    _objEventObjectUI.EventView = EventObjectUI.EventParentUIView.DayView;
                    _objEventObjectUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.None;
                    _objEventObjectUI.HorizontalAlignment = HorizontalAlignment.Left;
                    // On screen the block shows the event title. In print no title is set here;
                    // PrintTitle carries a number instead.
                    if (!CommonControls.Common.IsLayoutForPrinting)
                    {
                        _objEventObjectUI.EventTitle = objEvent.Title;
                    }
                    else
                    {
                        grdCurrentDay.Visibility = Visibility.Visible;
                        grdEventInEditModeDetails.Visibility = Visibility.Collapsed;
                        if (CommonControls.Common.EventInEditMode != null)
                        {
                            if (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.DayWithoutEvents)
                            {
                                grdCurrentDay.Visibility = Visibility.Visible;
                                _objEventObjectUI.Visibility = Visibility.Collapsed;
                                grdEventInEditModeDetails.Visibility = Visibility.Collapsed;
                            }
                            if (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.DayWithEvents)
                            {
                                grdCurrentDay.Visibility = Visibility.Visible;
                                grdEventInEditModeDetails.Visibility = Visibility.Collapsed;
                            }
                            if (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.SelectedEventDetails)
                            {
                                grdCurrentDay.Visibility = Visibility.Collapsed;
                                grdEventInEditModeDetails.Visibility = Visibility.Visible;
                                if (objEventUIInEdit != null)
                                {
                                    objEvent.IsTodaysEventForPrint = true;
                                    ShowEventDetailsForPrint(objEventUIInEdit);
                                }
                                // An event that is not the one in edit is not marked as today's
                                // event for the details print.
                                if (objEventUIInEdit.Event.Id != _objEventObjectUI.Event.Id)
                                {
                                    objEvent.IsTodaysEventForPrint = false;
                                }
                            }
                        }
                        else
                        {
                            if (grdCurrentDay != null)
                            {
                                grdCurrentDay.Visibility = Visibility.Visible;
                            }
                            if (grdEventInEditModeDetails != null)
                            {
                                grdEventInEditModeDetails.Visibility = Visibility.Collapsed;
                            }
                        }

                        // Outside SelectedEventDetails, an event starting within the print window
                        // gets a slot. Events in slots 1 to 3 are numbered 1, 2, 3 and so on in
                        // list order and get color text and short times, unless the setting is
                        // DayWithoutEvents.
                        if (CommonControls.Common.EventsPrintSettings != CommonControls.Common.EventPrintSettings.SelectedEventDetails &&
                            IsInPrintTimeRange(_objEventObjectUI.Event.Time_From))
                        {
                            objEvent.Slot = GetEventSlot(xmlWidthNode, 1);
                            if (CommonControls.Common.EventsPrintSettings != CommonControls.Common.EventPrintSettings.DayWithoutEvents && objEvent.Slot < 4)
                            {
                                intPrintNumber++;
                                objEvent.PrintTitle = intPrintNumber.ToString();
                                objEvent.EventColorForPrinting = objEvent.EventColor.ToString();
                                _objEventObjectUI.PrintTitle = intPrintNumber.ToString();
                                _objEventObjectUI.EventStartTime = objEvent.Date_From.ToShortTimeString();
                                _objEventObjectUI.EventEndTime = objEvent.Date_To.ToShortTimeString();
                                objEvent.IsEventForPrinting = true;
                                if (_objEventObjectUI.IsRepeated)
                                {
                                    objEvent.IsRecurring = true;
                                }
                            }
                        }
                        else
                        {
                            objEvent.IsEventForPrinting = false;
                            if (_objEventObjectUI.IsRepeated)
                            {
                                objEvent.IsRecurring = true;
                            }
                        }
                        // A blank calendar is printed without its events.
                        if (CommonControls.Common.EventsPrintSettings != CommonControls.Common.EventPrintSettings.BlankCalendar)
                        {
                            lstEventForPrintLayout.Add(objEvent);
                        }
                        // Updated for each event, so it ends as the number of timed events in the
                        // print list.
                        EventCountForPrint = lstEventForPrintLayout.Count;
                    }

                    // On screen the type text reads as type - title, or as the type alone for an
                    // empty title.
                    if (!CommonControls.Common.IsLayoutForPrinting)
                    {
                        if (objEvent.Title == string.Empty)
                        {
                            _objEventObjectUI.EventType = objEvent.EventType;
                        }
                        else
                        {
                            _objEventObjectUI.EventType = objEvent.EventType + " - " + objEvent.Title;
                        }
                    }
                    _objEventObjectUI.EventDescription = objEvent.Description;
                    // Rows come from GetSDUIGridCell, and a zero-length event spans one row.
                    int intStartCell = GetSDUIGridCell(objEvent.Date_From, true);
                    int intEndCell = GetSDUIGridCell(objEvent.Date_To, false);
                    if (objEvent.Date_To.Subtract(objEvent.Date_From).TotalMinutes == 0)
                    {
                        intEndCell = intStartCell + 1;
                    }
                    // A reminder is flagged when the reminder value passes the common check and
                    // its formatted text is not none.
                    strReminder = FormatConversion.GetEventsReminder(objEvent.Reminder).ToString();
                    if (objCommon.ValidateEventObjectProperty(objEvent.Reminder) && strReminder.ToLowerInvariant() != "none")
                    {
                        _objEventObjectUI.IsReminder = true;
                    }
                    else
                    {
                        _objEventObjectUI.IsReminder = false;
                    }
                    _objEventObjectUI.IsRepeated = objEvent.IsRecurring;
                    // Width order: the event's stored width when it has one and an EventObjectUI
                    // is in edit, then the width node, then 200. Print layout always uses 500.
                    if (objEvent.Width != 0 && CommonControls.Common.EventInEditMode is EventObjectUI)
                    {
                        _objEventObjectUI.Width = objEvent.Width;
                    }
                    else if (xmlWidthNode != null)
                    {
                        _objEventObjectUI.Width = Convert.ToDouble(xmlWidthNode.InnerText);
                    }
                    else
                    {
                        _objEventObjectUI.Width = 200;
                    }
                    if (CommonControls.Common.IsLayoutForPrinting)
                    {
                        _objEventObjectUI.Width = 500;
                    }

                    if (!_grdSDayEventContainer.Children.Contains(_objEventObjectUI))
                    {
                        //The event in edit mode keeps its own UI
                        if (!CommonControls.Common.IsLayoutForPrinting && CommonControls.Common.EventInEditMode != null &&
                            objEventUIInEdit.Event.Id == _objEventObjectUI.Event.Id && objEventUIInEdit.EventDate == _objEventObjectUI.EventDate)
                        {
                            // The edit block takes the event's width when its own width is unset
                            // or zero.
                            if (objEventUIInEdit.Width == 0 || objEventUIInEdit.Width.ToString() == "NaN")
                            {
                                objEventUIInEdit.Width = _objEventObjectUI.Event.Width;
                            }
                            // A repeated event's edit block is put back only on the date it is
                            // being edited; on other dates the fresh block is built as usual.
                            if (_objEventObjectUI.IsRepeated)
                            {
                                if (_dateDayMonthYear.ToShortDateString() == objEventUIInEdit.EventDate)
                                {
                                    if (objEventUIInEdit.Parent == null)
                                    {
                                        AddEventObjectUI(objEventUIInEdit);
                                        // continue skips the fresh block, so only the edit block
                                        // shows the event.
                                        continue;
                                    }
                                    try
                                    {
                                        Grid grdParent = objEventUIInEdit.Parent as Grid;
                                        grdParent.Children.Remove(objEventUIInEdit);
                                        AddEventObjectUI(objEventUIInEdit);
                                        continue;
                                    }
                                    catch (Exception ex)
                                    {
                                        ExceptionLogger.AppendToLog(ex);
                                    }
                                }
                            }
                            else
                            {
                                // A non-repeated edit block is re-added when orphaned; otherwise
                                // only its parent's layout is refreshed.
                                if (objEventUIInEdit.Parent == null)
                                {
                                    AddEventObjectUI(objEventUIInEdit);
                                    continue;
                                }
                                try
                                {
                                    Grid grdParent = objEventUIInEdit.Parent as Grid;
                                    grdParent.UpdateLayout();
                                    continue;
                                }
                                catch (Exception ex)
                                {
                                    ExceptionLogger.AppendToLog(ex);
                                }
                            }
                        }

                        // The edit event on its _eventInEditOriginalDate date. Outside print
                        // layout, nothing in this branch adds the fresh block. In print, the block
                        // is added when its slot is under 4 and it lies in the print window or the
                        // details print is chosen, and its height is 17.91 pixels per row.
                        if (CommonControls.Common.EventInEditMode != null &&
                            _objEventObjectUI.EventDate == objEventUIInEdit.EventInEditOriginalDate.ToShortDateString() &&
                            objEventUIInEdit.Event.Id == _objEventObjectUI.Event.Id && !_objEventObjectUI.IsRepeated)
                        {
                            if (CommonControls.Common.IsLayoutForPrinting)
                            {
                                if (_objEventObjectUI.Event.EventState != EventObject.EventStates.NewEvent)
                                {
                                    _objEventObjectUI.Event.EventState = EventObject.EventStates.Editing;
                                }
                                objEvent.Slot = GetEventSlot(xmlWidthNode, 1);
                                if (objEvent.Slot < 4 &&
                                    (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.SelectedEventDetails ||
                                     IsInPrintTimeRange(_objEventObjectUI.Event.Time_From)))
                                {
                                    _grdSDayEventContainer.Children.Add(_objEventObjectUI);
                                }
                                _grdSDayEventContainer.UpdateLayout();
                                Grid.SetRow(_objEventObjectUI, intStartCell);
                                Grid.SetColumn(_objEventObjectUI, 1);
                                int intRowSpan = GetRowSpan(intStartCell, intEndCell, _objEventObjectUI.Height);
                                Grid.SetRowSpan(_objEventObjectUI, intRowSpan);
                                _objEventObjectUI.Height = intRowSpan * 17.91;
                            }
                        }
                        else
                        {
                            if (CommonControls.Common.IsLayoutForPrinting)
                            {
                                if (_objEventObjectUI.Event.EventState != EventObject.EventStates.NewEvent)
                                {
                                    _objEventObjectUI.Event.EventState = EventObject.EventStates.Editing;
                                }
                            }
                            else
                            {
                                _objEventObjectUI.Event.EventState = EventObject.EventStates.Editing;
                            }
                            // A missing width node gives slot 20 here, against 1 in the branch
                            // above.
                            objEvent.Slot = GetEventSlot(xmlWidthNode, 20);
                            if (CommonControls.Common.IsLayoutForPrinting)
                            {
                                if (objEvent.Slot < 4 &&
                                    (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.SelectedEventDetails ||
                                     IsInPrintTimeRange(_objEventObjectUI.Event.Time_From)))
                                {
                                    _grdSDayEventContainer.Children.Add(_objEventObjectUI);
                                }
                            }
                            else
                            {
                                _grdSDayEventContainer.Children.Add(_objEventObjectUI);
                            }
                            Grid.SetRow(_objEventObjectUI, intStartCell);
                            Grid.SetColumn(_objEventObjectUI, 1);
                            int intRowSpan = GetRowSpan(intStartCell, intEndCell, _objEventObjectUI.Height);
                            Grid.SetRowSpan(_objEventObjectUI, intRowSpan);
                            if (!CommonControls.Common.IsLayoutForPrinting)
                            {
                                // On screen a block is 20.58 pixels per row less 0.99, so 4 rows
                                // give 81.33 pixels.
                                _objEventObjectUI.Height = intRowSpan * 20.58;
                                _objEventObjectUI.Height -= 0.99;
                            }
                            else
                            {
                                _objEventObjectUI.Height = intRowSpan * 17.91;
                            }
                        }

                        if (!CommonControls.Common.IsLayoutForPrinting)
                        {
                            // Blocks sharing a quarter sit side by side. With three events at 213
                            // pixels, slots 1, 2 and 3 get left margins 2, 215 and 428.
                            _objEventObjectUI.Margin = new Thickness((objEvent.Slot - 1) * _objEventObjectUI.Width + 2, 0, 0, 0);
                        }
                        else
                        {
                            // In print each slot steps 15 pixels to the right.
                            _objEventObjectUI.Margin = new Thickness((objEvent.Slot - 1) * 15 + 2, 1, 15, -15);
                        }
                        if (CommonControls.Common.IsLayoutForPrinting)
                        {
                            if (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.DayWithoutEvents)
                            {
                                _objEventObjectUI.Visibility = Visibility.Collapsed;
                            }
                            //Show the content of the last event of a quarter hour when there are at most three events
                            // The block has not been measured yet, so its template is applied first.
                            _objEventObjectUI.ApplyTemplate();
                            StackPanel spnlContent = _objEventObjectUI.Template.FindName("spnlContentForDayView", _objEventObjectUI) as StackPanel;
                            // The content panel is shown only when this event is the last entry of
                            // a node that holds at most three entries, and the event's Time_From
                            // equals that node's time. The break leaves only the inner loop.
                            for (int i = 0; i < xmlHourEventlist.ChildNodes[0].ChildNodes.Count; i++)
                            {
                                XmlNodeList xmlEvents = xmlHourEventlist.ChildNodes[0].ChildNodes[i].ChildNodes;
                                for (int j = 0; j < xmlEvents.Count; j++)
                                {
                                    // Node names are EventHour plus HHmm, so characters 9 and 10
                                    // are the hour and 11 and 12 the minute: EventHour0915 gives
                                    // 09 and 15.
                                    string strHour = xmlEvents.Item(j).ParentNode.Name.Substring(9, 2);
                                    string strMinute = xmlEvents.Item(j).ParentNode.Name.Substring(11, 2);
                                    string strNodeTime = strHour + DateTimeFormatInfo.CurrentInfo.TimeSeparator + strMinute;
                                    string strEventId = xmlEvents.Item(j).ChildNodes.Item(0).InnerText;
                                    if (j == xmlEvents.Count - 1 && objEvent.Id == strEventId && objEvent.Time_From == strNodeTime)
                                    {
                                        try
                                        {
                                            if (spnlContent != null && xmlEvents.Count <= 3)
                                            {
                                                spnlContent.Visibility = Visibility.Visible;
                                                break;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Places the all day and multi day events in the all day area
        /// </summary>
        private void DisplayAllDayEvents(List<EventObject> EventObjectsList)
        {
            try
            {
                // Builds rows in the all-day panel for all-day events and for timed events
                // spanning dates, except those ending exactly at the next midnight, which stay in
                // the timed grid. Each block gets a place relative to the shown day (Start,
                // Middle, End or Composite) and the next free row.
                EventObjectUI objEventUIInEdit = (EventObjectUI)CommonControls.Common.EventInEditMode;
                if (EventObjectsList == null)
                {
                    return;
                }
                // In print, the loaded events go into lstEventForPrint, sorted, with the unsaved
                // edit applied and a new event added if it is not in the list. This is skipped for
                // a blank calendar.
                lstEventForPrint = new List<EventObject>();
                // A blank calendar is printed without its events.
                if (CommonControls.Common.IsLayoutForPrinting && CommonControls.Common.EventsPrintSettings != CommonControls.Common.EventPrintSettings.BlankCalendar)
                {
                    foreach (EventObject objEvent in EventObjectsList)
                    {
                        if (CommonControls.Common.EventInEditMode != null && objEvent.Id == objEventUIInEdit.Event.Id)
                        {
                            ApplyEditedEventValues(objEvent, objEventUIInEdit);
                            IsEventAlreadyInList = true;
                        }
                        lstEventForPrint.Add(objEvent);
                    }
                    if (objEventUIInEdit != null && objEventUIInEdit.Event.EventState == EventObject.EventStates.NewEvent &&
                        objEventUIInEdit.Event.Date_From.Date == CommonControls.Common.CurrentNavDate.Date && !IsEventAlreadyInList)
                    {
                        PrepareCreatedEventForPrint(objEventUIInEdit);
                        lstEventForPrint.Add(objEventUIInEdit.Event);
                    }
                    lstEventForPrint.Sort(CompareEventsByStartAndTitle);
                }

                int intRow = 0;
                int intMultiDayCount = 0;
                foreach (EventObject objEvent in EventObjectsList)
                {
                    // Same-date timed events are left to the timed grid.
                    if (!objEvent.IsAllDay && !(objEvent.Date_To.Date > objEvent.Date_From.Date))
                    {
                        continue;
                    }
                    if (objEvent.Date_To.Date.Subtract(objEvent.Date_From.Date).Days == 1 &&
                        objEvent.Date_To.ToString("HHmm") == "0000" && !objEvent.IsAllDay)
                    {
                        continue;
                    }
                    intMultiDayCount++;
                    _objEventObjectUI = new EventObjectUI(objEvent);
                    _objEventObjectUI.Name = "E_" + objEvent.Id + "_0";
                    _objEventObjectUI.EventView = EventObjectUI.EventParentUIView.DayView;
                    // Places of an all-day event relative to the shown day D. Starting on or after
                    // D and ending after D+1 is Start. Starting before D and ending by D+1 at
                    // 00:00 is End. Starting before D and ending after D is Middle. Anything else,
                    // such as D 00:00 to D+1 00:00, is Composite.
                    if (objEvent.IsAllDay)
                    {
                        if (objEvent.Date_From.Date >= _dateDayMonthYear.Date && objEvent.Date_To.Date > _dateDayMonthYear.AddDays(1).Date)
                        {
                            _objEventObjectUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.Start;
                        }
                        else if (objEvent.Date_From.Date < _dateDayMonthYear.Date && objEvent.Date_To <= _dateDayMonthYear.AddDays(1).Date)
                        {
                            _objEventObjectUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.End;
                        }
                        else if (objEvent.Date_From.Date < _dateDayMonthYear.Date && objEvent.Date_To.Date > _dateDayMonthYear.Date)
                        {
                            _objEventObjectUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.Middle;
                        }
                        else
                        {
                            _objEventObjectUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.Composite;
                        }
                    }
                    else
                    {
                        // A timed end at 00:00 is pulled back one minute, so the event's last day
                        // is the day before. Example: an event from D-1 10:00 to D+1 00:00, seen
                        // on D, ends at D 23:59 and becomes End.
                        if (objEvent.Date_To.ToString("HH" + chSeparator + "mm") == "00" + chSeparator + "00")
                        {
                            objEvent.Date_To = objEvent.Date_To.AddMinutes(-1);
                        }
                        if (objEvent.Date_From.Date >= _dateDayMonthYear.Date && objEvent.Date_To.Date > _dateDayMonthYear.Date)
                        {
                            _objEventObjectUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.Start;
                        }
                        else if (objEvent.Date_From.Date < _dateDayMonthYear.Date && objEvent.Date_To.Date > _dateDayMonthYear.Date)
                        {
                            _objEventObjectUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.Middle;
                        }
                        else if (objEvent.Date_From.Date < _dateDayMonthYear.Date && objEvent.Date_To.Date <= _dateDayMonthYear.Date)
                        {
                            _objEventObjectUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.End;
                        }
                        else if (objEvent.Date_From.Date >= _dateDayMonthYear.Date && objEvent.Date_To.Date <= _dateDayMonthYear.Date)
                        {
                            _objEventObjectUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.Composite;
                        }
                        // Any end at 23:59 gets a minute added, which restores the ends shifted
                        // above.
                        if (objEvent.Date_To.ToString("HH" + chSeparator + "mm") == "23" + chSeparator + "59")
                        {
                            objEvent.Date_To = objEvent.Date_To.AddMinutes(1);
                        }
                    }

                    strReminder = FormatConversion.GetEventsReminder(objEvent.Reminder).ToString();
                    if (objCommon.ValidateEventObjectProperty(objEvent.Reminder) && strReminder.ToLowerInvariant() != "none")
                    {
                        _objEventObjectUI.IsReminder = true;
                    }
                    else
                    {
                        _objEventObjectUI.IsReminder = false;
                    }
                    _objEventObjectUI.IsRepeated = objEvent.IsRecurring;

                    if (!_grdMDayEventContainer.Children.Contains(_objEventObjectUI))
                    {
                        _objEventObjectUI.Event.EventState = EventObject.EventStates.Editing;
                        // The next free allocable row. For -1, a row pair is added, unless there
                        // are already more than 31 row definitions, which ends the loop.
                        intRow = GetMDUIGridRow();
                        if (intRow == -1)
                        {
                            if (_grdMDayEventContainer.RowDefinitions.Count > 31)
                            {
                                break;
                            }
                            AddNewRow();
                            // After AddNewRow, the new allocable row is second from last, just
                            // before its spacer.
                            intRow = _grdMDayEventContainer.RowDefinitions.Count - 2;
                        }
                        // On screen, placement stops once more than ten blocks are placed; the row
                        // pair for the stopped block may already have been added.
                        if (intCountAllMultiDay > 10 && !CommonControls.Common.IsLayoutForPrinting)
                        {
                            break;
                        }
                        intCountAllMultiDay++;
                        // The edit block's unsaved title, type, description, color and flags are
                        // carried over to the fresh block, which becomes the local edit.
                        if (objEventUIInEdit != null && objEventUIInEdit.Event.Id == _objEventObjectUI.Event.Id && objEventUIInEdit.EventDate == _objEventObjectUI.EventDate)
                        {
                            _objEventObjectUI.EventTitle = objEventUIInEdit.EventTitle;
                            _objEventObjectUI.Event.Title = objEventUIInEdit.EventTitle;
                            if (string.IsNullOrEmpty(objEventUIInEdit.EventTitle))
                            {
                                _objEventObjectUI.EventType = objEventUIInEdit.EventType;
                            }
                            else
                            {
                                _objEventObjectUI.EventType = objEventUIInEdit.EventType + " - " + objEventUIInEdit.EventTitle;
                            }
                            _objEventObjectUI.Event.EventType = objEventUIInEdit.EventType;
                            _objEventObjectUI.EventDescription = objEventUIInEdit.EventDescription;
                            _objEventObjectUI.Event.Description = objEventUIInEdit.EventDescription;
                            _objEventObjectUI.EventColor = objEventUIInEdit.EventColor;
                            _objEventObjectUI.IsReminder = objEventUIInEdit.IsReminder;
                            _objEventObjectUI.IsRepeated = objEventUIInEdit.IsRepeated;
                            EventInEditMode = _objEventObjectUI;
                        }
                        else
                        {
                            _objEventObjectUI.Event.EventState = EventObject.EventStates.Editing;
                            _objEventObjectUI.EventTitle = objEvent.Title;
                            if (objEvent.Title == string.Empty)
                            {
                                _objEventObjectUI.EventType = objEvent.EventType;
                            }
                            else
                            {
                                _objEventObjectUI.EventType = objEvent.EventType + " - " + objEvent.Title;
                            }
                            _objEventObjectUI.EventDescription = objEvent.Description;
                        }
                        // Blocks are added only on screen; in print only the counts and visibility
                        // are set.
                        if (!CommonControls.Common.IsLayoutForPrinting)
                        {
                            _grdMDayEventContainer.Children.Add(_objEventObjectUI);
                            Grid.SetRow(_objEventObjectUI, intRow);
                            Grid.SetColumn(_objEventObjectUI, 1);
                            Grid.SetColumnSpan(_objEventObjectUI, 1);
                        }
                        if (CommonControls.Common.IsLayoutForPrinting && CommonControls.Common.EventsPrintSettings != CommonControls.Common.EventPrintSettings.SelectedEventDetails)
                        {
                            grdCurrentDay.Visibility = Visibility.Visible;
                            grdEventInEditModeDetails.Visibility = Visibility.Collapsed;
                        }
                        if (CommonControls.Common.IsLayoutForPrinting)
                        {
                            if (CommonControls.Common.EventInEditMode != null)
                            {
                                if (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.DayWithoutEvents)
                                {
                                    grdCurrentDay.Visibility = Visibility.Visible;
                                    _objEventObjectUI.Visibility = Visibility.Collapsed;
                                    grdEventInEditModeDetails.Visibility = Visibility.Collapsed;
                                }
                                if (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.DayWithEvents)
                                {
                                    grdCurrentDay.Visibility = Visibility.Visible;
                                    grdEventInEditModeDetails.Visibility = Visibility.Collapsed;
                                }
                                if (CommonControls.Common.EventsPrintSettings == CommonControls.Common.EventPrintSettings.SelectedEventDetails)
                                {
                                    grdCurrentDay.Visibility = Visibility.Collapsed;
                                    grdEventInEditModeDetails.Visibility = Visibility.Visible;
                                    if (objEventUIInEdit != null && objEventUIInEdit.Event.Id == _objEventObjectUI.Event.Id)
                                    {
                                        objEvent.IsTodaysEventForPrint = true;
                                        ShowEventDetailsForPrint(objEventUIInEdit);
                                    }
                                    else
                                    {
                                        objEvent.IsTodaysEventForPrint = false;
                                    }
                                }
                            }
                            else
                            {
                                if (grdCurrentDay != null)
                                {
                                    grdCurrentDay.Visibility = Visibility.Visible;
                                }
                                if (grdEventInEditModeDetails != null)
                                {
                                    grdEventInEditModeDetails.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                }
                if (CommonControls.Common.IsLayoutForPrinting)
                {
                    // The count includes every all-day or spanning event met, counted before the
                    // row and placement limits are checked.
                    TextBlock tblEventCount = _grdEventStar.FindName("tblEventCount") as TextBlock;
                    tblEventCount.Text = intMultiDayCount.ToString();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Registers the single day events starting in a quarter hour in the hour list
        /// </summary>
        private void DisplayEvents(List<EventObject> EventObjectsList, string Hour)
        {
            // Files the timed events of one quarter hour in xmlHourEventlist: a start entry in the
            // lowest free slot, then one continuation entry for each further quarter the event
            // covers. Example: an event from 09:00 to 10:00 covers rows 37 to 41, four quarters,
            // so it is entered at 0900 and continued at 0915, 0930 and 0945.
            try
            {
                if (EventObjectsList == null)
                {
                    return;
                }
                foreach (EventObject objEvent in EventObjectsList)
                {
                    if (objEvent.IsAllDay)
                    {
                        continue;
                    }
                    // Date-spanning events are kept only when they end exactly at 00:00 of the
                    // next date.
                    if (objEvent.Date_To.Date != objEvent.Date_From.Date)
                    {
                        if (objEvent.Date_To.Date.Subtract(objEvent.Date_From.Date).Days != 1 ||
                            objEvent.Date_To.ToString("HHmm") != "0000")
                        {
                            continue;
                        }
                    }
                    int intStartCell = GetSDUIGridCell(objEvent.Date_From, true);
                    int intEndCell = GetSDUIGridCell(objEvent.Date_To, false);
                    // A zero-length event covers one quarter.
                    if (objEvent.Date_To.Subtract(objEvent.Date_From).TotalMinutes == 0)
                    {
                        intEndCell = intStartCell + 1;
                    }
                    int intDuration = intEndCell - intStartCell;
                    int intSlot = GetMinAvilableSlotforEvent(Hour, intDuration);
                    // Slots 1 to 10 are entered; a result of 11 leaves the event out of the map,
                    // and so out of the arranged widths.
                    if (intSlot < 11)
                    {
                        UpdateHourXml(Hour, objEvent.Id, intSlot, intDuration, true);
                        if (intDuration > 1)
                        {
                            for (int interval = 1; interval < intDuration; interval++)
                            {
                                int intHour = 0;
                                int intMinute = 0;
                                if (Hour.Contains(":"))
                                {
                                    intHour = Convert.ToInt32(Hour.Split(':')[0]);
                                    intMinute = Convert.ToInt32(Hour.Split(':')[1]);
                                }
                                // Continuation times are built on the calendar's earliest date and
                                // formatted as HH:mm, so a quarter after 23:45 wraps to 00:00.
                                UpdateHourXml(CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime.AddHours(intHour).AddMinutes(interval * 15 + intMinute).ToString("HH:mm"), objEvent.Id, intSlot, intDuration, false);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Adds a new row for the Multi Day Grid Container
        /// </summary>
        private void AddNewRow()
        {
            try
            {
                // Appends a row pair to the all-day container: a 20-pixel Allocable row for a
                // block and a 3-pixel Non_Allocable spacer, each named with the row count at
                // insertion. Example: with 5 rows, Allocable5 becomes row 5 and Non_Allocable6
                // becomes row 6.
                RowDefinition rd = new RowDefinition();
                rd.Height = new GridLength(20);
                rd.Name = "Allocable" + _grdMDayEventContainer.RowDefinitions.Count.ToString();
                _grdMDayEventContainer.RowDefinitions.Insert(_grdMDayEventContainer.RowDefinitions.Count, rd);
                rd = new RowDefinition();
                rd.Height = new GridLength(3);
                rd.Name = "Non_Allocable" + _grdMDayEventContainer.RowDefinitions.Count.ToString();
                _grdMDayEventContainer.RowDefinitions.Insert(_grdMDayEventContainer.RowDefinitions.Count, rd);           
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Gets the next sutable row on the Multi Day Grid Container
        /// </summary>
        /// <returns>Row number</returns>
        private int GetMDUIGridRow()
        {
            // Returns the first row whose name starts with Allocable and holds no child, 1 for an
            // empty container, or -1 when every allocable row checked holds a child.
            bool boolRowfilled = false;
            int intRow = 0;
            for (int i = 0; i < _grdMDayEventContainer.RowDefinitions.Count; i++)
            {
                // Contains guarantees at least nine characters before Substring, and the prefix
                // test then excludes the Non_Allocable rows.
                if (_grdMDayEventContainer.RowDefinitions[i].Name.Contains("Allocable") && _grdMDayEventContainer.RowDefinitions[i].Name.ToString().Substring(0, 9) == "Allocable")
                {
                    foreach (UIElement uie in _grdMDayEventContainer.Children)
                    {
                        // The flag is reset for each child and set only by a child in row i, so
                        // after the inner loop it tells whether row i is taken.
                        boolRowfilled = false;
                        if (Grid.GetRow(uie) == i)
                        {
                            boolRowfilled = true;
                            break;
                        }
                    }
                    if (!boolRowfilled)
                    {
                        intRow = i;
                        break;
                    }
                }
            }
            if (_grdMDayEventContainer.Children.Count == 0)
            {
                return 1;
            }
            else
            {
                if (boolRowfilled)
                {
                    intRow = -1;
                }
            }
            return intRow;

        }

        /// <summary>
        /// To Get the Relative cell at which an event is to occur
        /// </summary>
        /// <param name="Date">Start Time/End Time of the event</param>
        /// <param name="CheckForStartDate">if true checks for start date else end date</param>
        /// <returns>Returns Grid row number</returns>
        private int GetSDUIGridCell(DateTime Date, bool CheckForStartDate)
        {
            // Maps a time of day to a grid row, four rows per hour, starting at 1 for 00:00. A
            // start takes the row of its quarter. An end that is not on a quarter boundary takes
            // the next row, and an end at 00:00 takes row 97, the row after 23:45.
            int CurrentCell = 0;

            //LaneHandling for all single day events
            DateTime _startTime = Convert.ToDateTime(Date, CultureInfo.GetCultureInfo("en-GB"));

            TimeSpan _currentStartTime = _startTime.TimeOfDay;
            // The time of day is written as hh:mm:ss and split on the en-GB separator, so the
            // parts are hours, minutes and seconds whatever the current culture is.
            char TimeSeparator = Convert.ToChar(CultureInfo.GetCultureInfo("en-GB").DateTimeFormat.TimeSeparator);
            string[] arrayTimeInString = _currentStartTime.ToString().Split(TimeSeparator);

            //Gets the Row in which an event is currently being positioned
            int intCurrentTimeHour = Convert.ToInt32(arrayTimeInString[0]);
            int intCurrentTimeMinute = Convert.ToInt32(arrayTimeInString[1]);

            // Example: a start at 09:20 gives 9 * 4 + 1 = 37, plus 1 for minutes 15 to 29, so row
            // 38. An end at 10:10 gives 41, then 42 because 10 is not a boundary.
            CurrentCell = intCurrentTimeHour * 4 + 1;

            if (intCurrentTimeMinute >= 45)
            {
                CurrentCell += 3;
            }
            else if (intCurrentTimeMinute >= 30)
            {
                CurrentCell += 2;
            }
            else if (intCurrentTimeMinute >= 15)
            {
                CurrentCell += 1;
            }

            if (!CheckForStartDate && intCurrentTimeMinute != 0 && intCurrentTimeMinute != 15 && intCurrentTimeMinute != 30 && intCurrentTimeMinute != 45)
            {
                CurrentCell++;
            }

            if (!CheckForStartDate && intCurrentTimeMinute == 0 && CurrentCell == 1)
            {
                CurrentCell = 97;
            }

            return CurrentCell;
        }


        /// <summary>
        /// Returns the first block with the same event id, searching the all-day container before
        /// the timed grid, or null when neither holds one. Types are compared by full name, so
        /// subclasses do not match.
        /// </summary>
        public EventObjectUI GetEventObjectUI(EventObjectUI objEventUI)
        {
            foreach (UIElement uie in _grdMDayEventContainer.Children)
            {
                if (uie.GetType().ToString() == "BelreRio.Controls.EventObjectUI")
                {
                    EventObjectUI eventUI = uie as EventObjectUI;
                    if (objEventUI.Event.Id.Equals(eventUI.Event.Id))
                    {
                        return eventUI;
                    }
                }
            }
            foreach (UIElement uie in _grdSDayEventContainer.Children)
            {
                if (uie.GetType().ToString() == "BelreRio.Controls.EventObjectUI")
                {
                    EventObjectUI eventUI = uie as EventObjectUI;
                    if (objEventUI.Event.Id.Equals(eventUI.Event.Id))
                    {
                        return eventUI;
                    }
                }
            }
            return null;
        }

        void _TimeScroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The sign is kept for AdjustInlineEditingIcon. With an event in edit, the centered
            // view recomputes its time range and icons, while other views only move the toolbar.
            scrolldirection = Math.Sign(e.VerticalChange);
            if (CommonControls.Common.EventInEditMode != null)
            {
                if (this.IsCentered)
                {
                    GetTime();
                }
                else
                {
                    AdjustInlineEditingIcon(CommonControls.Common.EventInEditMode as EventObjectUI);
                }
            }
        }

        #endregion

        #region Multi-Touch implementation

        /// <summary>
        /// Multi-Touch scaling handling
        /// </summary>
        public void MultiTouchScaling(System.Windows.Point firstPt, System.Windows.Point secondPt, double diff, object objMultitouch)
        {
            try
            {
                // Converts both screen points into the timed grid's coordinates, shifts them by
                // diff, lets the edited block resize itself, and then moves the toolbar to the
                // block.
                if (this.EventInEditMode != null && this._grdMDayEventContainer != null)
                {
                    this.ShowInlineEditingIcons = true;
                    this.EventInEditMode.MultiTouchScaling((_grdSDayEventContainer.PointFromScreen(firstPt).Y + diff), (_grdSDayEventContainer.PointFromScreen(secondPt).Y + diff), diff, objMultitouch);
                    this.AdjustInlineEditingIcon(this.EventInEditMode);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion


        #region IDisposable Members
        /// <summary>
        /// Empty; the handlers are released by the Unloaded handler through SetHandles(false).
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        /// <summary>
        /// Signature of onActiveDayViewChange, which passes the view that became centered.
        /// </summary>
        public delegate void ActiveDayViewChange(CurrentDayView ActiveCurrentDayView);

        /// <summary>
        /// Signature of onShowFadders, which passes the new edit-mode value.
        /// </summary>
        public delegate void ShowFadders(bool value);
    }
}
