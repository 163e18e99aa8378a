/*
 * Connects the calendar's views, panels and dialogs through one static class, so a sender and its
 * listeners need no reference to each other. Notifications are private delegate fields exposed
 * through events with explicit add and remove accessors. Public methods such as the Call ones
 * invoke a field only when a handler is attached, synchronously on the caller's thread. Alongside
 * these is shared static state that views read and write in turn, such as the navigation date, the
 * event in edit mode and print options; assigning CurrentNavDate can start a thread that raises
 * the navigation event. The remaining helpers group event lists by start date for printing, count
 * overlapping events in a time slot, round times down and test strings and colors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Text.RegularExpressions;
using System.Threading;

using BelreRio;
using BelreRio.Objects;
using BelreRio.DAL;
using BelreRio.DAL.Common;
using LorvoVan.BLL;
using System.Globalization;
namespace BelreRio.CommonControls
{
    /// <summary>
    /// All members are static, so the state below is shared by the whole application domain and
    /// lasts until it ends; a handler stays referenced by its delegate field until removed, which
    /// keeps the handler's target object alive.
    /// </summary>
    public static class Common
    {
            
        // Delegates declaration
        public delegate void CancelEvent();
        public delegate void RaiseWeekInFanViewClickEvent(DateTime date);
        public delegate void RaiseFanViewButtonClickEvent();
        public delegate void ShowColorPicker();
        /// <summary>
        /// UpdateEventInline passes the UI element, the event, the operation name and the mail flag
        /// unchanged to every attached handler of this type.
        /// </summary>
        public delegate void InlineEventChange(object EventUI,EventObject objEvent, string strOperation,bool IsMailToBeSent);
        public delegate void EventKioskEventChanged(EventKioskChangeArgs e);
        public delegate void EventKioskClosed();
        public delegate void RaiseWeekViewRefreshEvent();
        public delegate void RaiseMonthViewRefreshEvent();
        public delegate void RaiseDayViewRefereshEvent();
        public delegate void RaiseMediumViewRefreshEvent();
        public delegate void ColorPickerDoneClick(string NewTitleValue, string NewColorValue, string NewTextColorValue);
        public delegate void EventDragStop(object EventUI);
        public delegate void ColorPickerCancelClick();         
         public delegate void NavigationChanged(string CurrentView);  
        public delegate void UpdateEventTimeArgs(bool IsStartTime, DateTime NewTime);
        public delegate void EnableDisableScrolling(bool flag);
        public delegate void ShowEventInEditModeToolBox(bool ShowToolBar);
        /// <summary>
        /// HandleError passes its arguments to raiseError as they are. The three flags travel with
        /// the exception to the handler, while the Ok, Yes and No delegates after it are raised
        /// separately by HandleOkForError, HandleYesForError and HandleNoForError, each with a
        /// sender.
        /// </summary>
        public delegate void raiseError(Exception ex, string except, object sender, bool showOkay, bool showYes, bool showNo);
        public delegate void handleOkOnError(object sender);
        public delegate void handleYesOnError(object sender);
        public delegate void handleNoOnError(object sender);

        /// <summary>
        /// Being a struct, the value built in UpdateEventKioskEvent is copied into each handler
        /// call, so a handler that changes its fields does not change what later handlers of the
        /// same invocation receive.
        /// </summary>
        public struct EventKioskChangeArgs
        {
            public EventObject EventObject;
            public object Source;
            public object EventElement;
        }

        //Event Declarations
        private static CancelEvent cancelEventHandler;
        /// <summary>
        /// These fields hold the combined handlers behind the events below. A field is null until
        /// its first handler is added and again after its last is removed, which is why every
        /// invoker tests it for null first.
        /// </summary>
        private static EnableDisableScrolling enableDisableScrollingHandler;        
         private static EventKioskEventChanged eventKioskEventChangedHandler;
         private static InlineEventChange inlineEventChangeHandler;
        private static ShowEventInEditModeToolBox showEventInEditModeToolBoxHandler;
        private static RaiseDayViewRefereshEvent dayViewRefreshHandler;
        private static RaiseMonthViewRefreshEvent monthViewRefreshHandler;
        private static RaiseWeekViewRefreshEvent weekViewRefreshHandler;
        private static RaiseWeekInFanViewClickEvent weekInFanViewClickHandler;
        private static RaiseFanViewButtonClickEvent fanViewButtonClickHandler;
        private static RaiseMediumViewRefreshEvent mediumViewRefreshHandler;        
        private static raiseError raiseErrorHandler;
        private static handleOkOnError handleOkOnErrorHandler;
        private static handleYesOnError handleYesOnErrorHandler;
        private static handleNoOnError handleNoOnErrorHandler;        
         private static UpdateEventTimeArgs updateEventTimeHandler;
        private static EventKioskClosed eventKioskClosedHandler;
        private static EventDragStop eventDragStopHandler;
        private static NavigationChanged navigationChangedHandler;
        /// <summary>
        /// This field uses the parameterless EventKioskClosed type, so onColorPickerCancelClick
        /// accepts handlers of that type rather than ColorPickerCancelClick.
        /// </summary>
        private static EventKioskClosed colorPickerCancelClickHandler;
        private static ColorPickerDoneClick colorPickerDoneClickHandler;
        private static ShowColorPicker showColorPickerHandler;
       
        public static bool IfControlsLoaded = true;
        public static string CurrentLoadedView;
        public static EventObject EventToDelete;
        /// <summary>
        /// Static initializers run once, when the class is first used, so this default and
        /// _currentNavDate below hold the date and time of that moment until they are assigned.
        /// </summary>
        static private DateTime _CurrentEditEventDate = DateTime.Now;
        private static bool _isSettingSetForCal = false;
        private static DateTime _currentNavDate = DateTime.Now;
        /// <summary>
        /// Held as object, so any kind of element can be stored; UpdateCurrentNavigationDate tests
        /// it for null to decide whether the edit date follows the navigation date.
        /// </summary>
        static private Object _EventInEditMode;
        //Var declarations
        public static bool IsDisplayWhetherPanel = true;
        public static bool boolIsDeleteClicked = false;
        public static bool IsEventSavedFromEventPanel = false;
        /// <summary>
        /// Writing this property stores the value and then, only while
        /// CommonDataFunctions.HasScrolled is false, calls UpdatePrintLayout("DayView"). Each such
        /// write therefore starts a new thread on which navigation handlers run with the fixed
        /// string "DayView".
        /// </summary>
        public static DateTime CurrentNavDate
        {
            get
            {
                return _currentNavDate;
            }
            set
            {
                _currentNavDate = value;
                // The check comes after the store, so the new date is kept even when no
                // notification is sent.
                if (CommonDataFunctions.HasScrolled == false)
                {
                    UpdatePrintLayout("DayView");
                }
            }
        }


        /// <summary>
        /// Plain wrapper over _isSettingSetForCal with no side effect, unlike CurrentNavDate above.
        /// </summary>
        public static bool IsSettingSetForCal
        {
            get
            {
                return _isSettingSetForCal;
            }
            set
            {
                _isSettingSetForCal = value;
            }
        }

        public static DateTime CurrentEditEventDate
        {
            get
            {
                return _CurrentEditEventDate;
            }
            set
            {
                _CurrentEditEventDate = value;
            }
        }
        public static Object EventInEditMode
        {
            get
            {
                return _EventInEditMode;
            }
            set
            {
                _EventInEditMode = value;
            }
        }
        /// <summary>
        /// Each custom accessor combines a handler into its private field or removes it. A handler
        /// added twice runs twice per raise, and removing it takes off one occurrence, the last one
        /// added.
        /// </summary>
        public static event CancelEvent OnCancelEvent
        {
            add
            {
                cancelEventHandler += value;
            }
            remove
            {
                cancelEventHandler -= value;
            }
        }        
        public static event EnableDisableScrolling onEnableDisableScrolling
        {
            add
            {
                enableDisableScrollingHandler += value;
            }
            remove
            {
                enableDisableScrollingHandler -= value;
            }
        }        
        public static event EventKioskEventChanged OnEventKioskEventChanged
        {
            add
            {
                eventKioskEventChangedHandler += value;
            }
            remove
            {
                eventKioskEventChangedHandler -= value;
            }
        
        }
        public static event InlineEventChange OnInlineEvent_Changed
        {
            add
            {  
                inlineEventChangeHandler += value; 
            }
            remove
            {
                inlineEventChangeHandler -= value;
            }
        }        
        public static event ShowEventInEditModeToolBox OnShowEventInEditModeToolBox
        {
            add
            {
                showEventInEditModeToolBoxHandler += value;
            }
            remove
            {
                showEventInEditModeToolBoxHandler -= value;
            }
        }
        /// <summary>
        /// Writing this public field directly skips the scrolling notification that the property
        /// below sends.
        /// </summary>
        public static bool _isEventResizingActive = false;

        /// <summary>
        /// Setting true only records the state. Setting false also raises enableDisableScrolling
        /// with true, so scrolling subscribers receive true every time false is written, even when
        /// the flag was already false.
        /// </summary>
        public static bool IsEventResizingActive
        {
            
            get
            {
                return Common._isEventResizingActive;
            }
            set
            {
                Common._isEventResizingActive = value;
                if (value == true)
                {
                    // Do nothing
                }
                else
                {
                    if (enableDisableScrollingHandler != null)
                    {
                        Common.enableDisableScrollingHandler(true);                        
                    }
                }

            }
        }
        public static event RaiseDayViewRefereshEvent OnRaiseDayViewRefereshEvent
        {
            add
            {
                dayViewRefreshHandler+= value;
            }
            remove
            {
                dayViewRefreshHandler-= value;
            }
        }
        public static event RaiseMonthViewRefreshEvent OnRaiseMonthViewRefreshEvent
        {
            add
            {
                monthViewRefreshHandler += value;
            }
            remove
            {
                monthViewRefreshHandler -= value;
            }
        }
        public static event RaiseWeekViewRefreshEvent OnRaiseWeekViewRefreshEvent
        {
            add
            {
                weekViewRefreshHandler += value;
            }
            remove
            {
                weekViewRefreshHandler -= value;
            }
        }
        public static event RaiseWeekInFanViewClickEvent OnRaiseWeekInFanViewClickEvent
        {
            add
            {
                weekInFanViewClickHandler += value;
            }
            remove
            {
                weekInFanViewClickHandler -= value;
            }
        }
        public static event RaiseFanViewButtonClickEvent onFanViewButtonClick
        {
            add
            {
                fanViewButtonClickHandler += value;
            }
            remove
            {
                fanViewButtonClickHandler -= value;
            }
        }
        public static event RaiseMediumViewRefreshEvent OnRaiseMediumViewRefreshEvent
        {
            add
            {
                mediumViewRefreshHandler += value;
            }
            remove
            {
                mediumViewRefreshHandler -= value;
            }
        }
        
        /// <summary>
        /// Subscribers of RaiseError receive everything HandleError is given; with none attached,
        /// HandleError returns without doing anything.
        /// </summary>
        public static event raiseError RaiseError
        {
            add
            {
                raiseErrorHandler += value;
            }
            remove 
            {
                raiseErrorHandler -= value;
            }
        }
        public static event handleOkOnError HandleOkOnError
        {
            add
            {
                handleOkOnErrorHandler += value;
            }
            remove 
            {
                handleOkOnErrorHandler -= value;
            }
        }
        public static event handleYesOnError HandleYesOnError
        {
            add 
            {
                handleYesOnErrorHandler += value;
            }
            remove
            {
                handleYesOnErrorHandler -= value;
            }
        }
        public static event handleNoOnError HandleNoOnError
        {
            add
            {
                handleNoOnErrorHandler += value;
            }
            remove
            {
                handleNoOnErrorHandler -= value;
            }
        }
        public static event UpdateEventTimeArgs onUpdateEventTime
        {
            add
            {
                updateEventTimeHandler += value;
            }
            remove
            {
                updateEventTimeHandler -= value;
            }

        }
        public static event EventKioskClosed onEventKioskClosed
        {
            add
            {
                eventKioskClosedHandler += value;
            }
            remove
            {
                eventKioskClosedHandler -= value;
            }

        }
        public static event EventDragStop onEventDragStop
        {
            add
            {
                eventDragStopHandler += value;
            }
            remove
            {
                eventDragStopHandler -= value;
            }
        }        
         public static event NavigationChanged onNavigationChanged
        {
            add
            {
                navigationChangedHandler += value;
            }
            remove
            {
                navigationChangedHandler -= value;
            }
        }
        public static event EventKioskClosed onColorPickerCancelClick
        {
            add
            {
                colorPickerCancelClickHandler += value;
            }
            remove
            {
                colorPickerCancelClickHandler -= value;
            }

        }
        public static event ColorPickerDoneClick onColorPickerDoneClick
        {
            add
            {
                colorPickerDoneClickHandler += value;
            }
            remove
            {
                colorPickerDoneClickHandler -= value;
            }

        }
        public static event ShowColorPicker onShowColorPicker
        {
            add
            {
                showColorPickerHandler += value;
            }
            remove
            {
                showColorPickerHandler -= value;
            }

        }

        // This variables are used to check whether the Settings From in GoogleEvent.cs has been launched. Since the
        // Settings form will be closed by the user before deleting any synchronization data, we need to update the DB status also accordingly.
        public static bool IsMemoryFlushOn = false;
        public static bool IsGoogleSyncOn = false;
        public static bool IsWindowsSyncOn = false;
        public static bool isFirstSync = false;

        /// <summary>
        /// Like the other Call methods, this runs the handlers in the order they were added, on the
        /// caller's thread, and returns after the last one. An exception thrown by one handler
        /// stops the rest and reaches the caller.
        /// </summary>
        public static void CallDragDropEvent(Object EventUI)
        {
            if (eventDragStopHandler != null)
            {
                eventDragStopHandler(EventUI);
            }
        }
        public static void CallColorPickerCancelClick()
        {
            if (colorPickerCancelClickHandler != null)
            {
                colorPickerCancelClickHandler();
            }
        }
        public static void CallColorPickerDoneClick(string NewTitleValue, string NewColorValue,string NewTextColorvalue)
        {
            if (colorPickerDoneClickHandler != null)
            {
               colorPickerDoneClickHandler(NewTitleValue, NewColorValue, NewTextColorvalue);
            }
        }
        public static void CallShowColorPicker()
        {
            if (showColorPickerHandler != null)
            {
                showColorPickerHandler();
            }
        }
        
        public static void CallMediumViewRefreshEvent()
        {
            if (mediumViewRefreshHandler != null)
            {
                mediumViewRefreshHandler();
            }
        }
        /// <summary>
        /// Groups events by the calendar date of Date_From, keeping the groups in the order their
        /// dates first appear; null entries are skipped, and an empty list yields an empty result.
        /// Each event is compared against the existing groups one by one, so the work grows with
        /// the number of events times the number of dates. Example: events on the 3rd at 09:00, the
        /// 4th at 10:00 and the 3rd at 14:00 give two groups, the 3rd and then the 4th. The third
        /// event goes to the first group through objEvents.Add.
        /// </summary>
        public static EvlaRix.Objects.EventPerDateEx EventListConvertor(List<EventObject> EventList)
        {
            EvlaRix.Objects.EventPerDateEx objEvents = new EvlaRix.Objects.EventPerDateEx();
            EvlaRix.Objects.EventPerDates objDateEvents;
            
            foreach (EventObject _event in EventList)
            {
                if (_event!=null)
                {
                    objDateEvents = null;
                    foreach (EvlaRix.Objects.EventPerDates dates in objEvents.EventList)
                    {
                        // Both sides are reduced to a date and formatted with the current
                        // culture's short date pattern, so the time of day plays no part and two
                        // events on the same day match.
                        if (dates.EventDate.Date.ToShortDateString() == _event.Date_From.Date.ToShortDateString())
                        {
                            objDateEvents = dates;
                            break;
                        }
                    }
                    if (objDateEvents != null)
                    {
                        objEvents.Add(objDateEvents, _event);
                    }
                    else
                    {
                        objDateEvents = new EvlaRix.Objects.EventPerDates();
                        // The new group takes the full Date_From, time included, of the first
                        // event seen for that date.
                        objDateEvents.EventDate = _event.Date_From;
                        objDateEvents.lstEvents.Add(_event);
                        objEvents.Add(objDateEvents);

                    }
                }

            }

            return objEvents;
        }
        public static void CallEventKioskClosed()
        {
            if (eventKioskClosedHandler != null)
            {
                eventKioskClosedHandler();
            }
        }
        public static void CallDayViewRefereshEvent()
        {
            if (dayViewRefreshHandler != null)
            {
                dayViewRefreshHandler();
            }
        }
        public static void CallWeekViewRefereshEvent()
        {
            if (weekViewRefreshHandler != null)
            {
                weekViewRefreshHandler();
            }
        }
        public static void CallMonthViewRefereshEvent()
        {
            if (monthViewRefreshHandler != null)
            {
                monthViewRefreshHandler();
            }
        }
        public static void CallWeekInFanViewClickEvent(DateTime date)
        {
            if (weekInFanViewClickHandler != null)
            {
                weekInFanViewClickHandler(date);
            }
        }

        public static void CallFanViewClick()
        {
            if (fanViewButtonClickHandler != null)
            {
                fanViewButtonClickHandler();
            }
        }
        public static void RaiseCancelEvent()
        {
            if (cancelEventHandler != null)
            {
                cancelEventHandler();
            }
        }

        public static void UpdateEventKioskTime(bool isStartTime, DateTime NewTime)
        {
            if (updateEventTimeHandler != null)
            {
                updateEventTimeHandler(isStartTime, NewTime);
            }
        }
        /// <summary>
        /// Raises an event to inform other classes that some event value has been changed
        /// </summary>
        public static void UpdateEventKioskEvent(Object EventUI, EventObject Event,Object Source)
        {
            if (eventKioskEventChangedHandler != null)
            {
                // e is declared without new, so C# requires each of its three fields to be set
                // before it is passed. A field added to EventKioskChangeArgs must also be set
                // here, or the code will not compile.
                EventKioskChangeArgs e;
                e.EventObject = Event;
                e.Source = Source;
                e.EventElement = EventUI;
                eventKioskEventChangedHandler(e);
            }
        }

        //This function is defined to trigger the EventPanel of appropriate event Box whenever u perform any
        //operation in Inline edit mode panel in Event Box
        public static void UpdateEventInline(Object EventUI,EventObject objEvent, string strOperation, bool IsMailToBeSent)
        {
            
            if (inlineEventChangeHandler != null)
            {
                inlineEventChangeHandler(EventUI, objEvent, strOperation, IsMailToBeSent);
            }
        }

        public static void Show_EventInEditModeToolBar(bool ShowToolBar)
        {
            if (showEventInEditModeToolBoxHandler != null)
            {
                showEventInEditModeToolBoxHandler(ShowToolBar);
            }
        }

        /// <summary>
        /// With the defaults, HandleError(ex) passes an empty message, no sender, showOk true, and
        /// showYes and showNo false. With no subscriber, the exception is neither shown nor logged
        /// by this method.
        /// </summary>
        public static void HandleError(Exception ex, string except = "", Object sender = null, bool showOk = true, bool showYes = false, bool showNo = false)
        {
            if (Common.raiseErrorHandler != null)
            {                    
                Common.raiseErrorHandler(ex, except, sender, showOk, showYes, showNo);                             
            }
        }

        /// <summary>
        /// Returns true when strToCheck holds at least one character that is not an ASCII letter, a
        /// digit or ì, so "abc12" gives false and "ab c" gives true. When the current culture's
        /// two-letter language is zh, ko or ja, the test is skipped and the result is false.
        /// Outside those cultures, a null string makes IsMatch throw ArgumentNullException.
        /// </summary>
        public static bool CheckAlphaNumeric(string strToCheck)
        {
            if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() != "zh" && CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() != "ko" && CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() != "ja")
            {
                Regex r = new Regex(@"[^a-zA-Z0-9ì]");
                return r.IsMatch(strToCheck);
            }
            return false;
        }

        /// <summary>
        /// Each of these three methods raises only its own delegate with the sender given; nothing
        /// here links the call to an earlier HandleError.
        /// </summary>
        public static void HandleOkForError(Object sender)
        {
            if (Common.handleOkOnErrorHandler != null)
            {
                handleOkOnErrorHandler(sender);
            }
        }

        public static void HandleNoForError(Object sender)
        {
            if (Common.handleNoOnErrorHandler != null)
            {
                handleNoOnErrorHandler(sender);
            }
        }

        public static void HandleYesForError(Object sender)
        {
            if (Common.handleYesOnErrorHandler != null)
            {
                handleYesOnErrorHandler(sender);
            }
        }

        /// <summary>
        /// Renders into a fixed 265 by 265 pixel bitmap in Pbgra32, whatever the visual's size, so
        /// content outside that area is not in the result.
        /// </summary>
        public static RenderTargetBitmap GetBitMapFromVisual(Visual Visual)
        {
            RenderTargetBitmap rtb = new RenderTargetBitmap(265, 265, 0, 0, PixelFormats.Pbgra32);
            rtb.Render(Visual);
            return rtb;
        }

        public static bool ValidateEmail(string Email)
        {
            Regex r = new Regex(@"^[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$");
            Match m = r.Match(Email);
            if (m.Success)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The parameter is object so the method fits ParameterizedThreadStart in
        /// UpdatePrintLayout. It is cast to string, so any other type passed in throws
        /// InvalidCastException once a handler is attached, while null passes through as null.
        /// </summary>
        public static void RaiseNavigationEvent(object CurrentView)
        {
            if (Common.navigationChangedHandler != null)
            {
                Common.navigationChangedHandler((string)CurrentView);                
            }
        }

        /// <summary>
        /// Each call starts a new foreground thread in the single-threaded apartment that WPF
        /// objects require, and returns at once without waiting. Handlers of onNavigationChanged
        /// run on that thread, two quick calls may finish in either order, and an exception a
        /// handler throws there is not caught by this method.
        /// </summary>
        public static void UpdatePrintLayout(string strSourceView)
        {
            System.Threading.ParameterizedThreadStart d = new System.Threading.ParameterizedThreadStart(RaiseNavigationEvent);
            Thread th = new Thread(d);
            th.SetApartmentState(ApartmentState.STA);
            th.Start(strSourceView);
        }

        /// <summary>
        /// For Exceptional handling..
        /// For invalid date dependent operations also
        /// </summary>
        public static void UpdateCurrentNavigationDate(string strSourceView, DateTime newScrolledDate)
        {
            try
            {
                switch (strSourceView)
                {
                    case "Day":
                        // Day view copies the scrolled date as given, time of day included.
                        CurrentNavDate = newScrolledDate;
                        break;
                    case "Week":
                        // Week view moves CurrentNavDate by the whole days between the scrolled
                        // date and the start that CalendarDesign.GetStartDate returns for the
                        // current date, keeping the time of day. Example: if that start is the
                        // 5th, the current date is the 8th and the scrolled date is the 12th, the
                        // difference is 7 days and the new date is the 15th.
                        TimeSpan nextDate = newScrolledDate.Date.Subtract(CalendarDesign.GetStartDate(CurrentNavDate.Date, CalendarDesign.CalendarViews.WeekView));
                        CurrentNavDate = CurrentNavDate.AddDays(nextDate.Days);
                        break;

                    case "Month":
                        // Month view keeps the current day of the month in the scrolled month and
                        // year, clamped to that month's length, and drops the time of day.
                        // Example: the 31st scrolled to February 2023 gives 28 February 2023 at
                        // midnight.
                        int currentDay = CurrentNavDate.Day;
                        int newMonth = newScrolledDate.Month;
                        int newYear = newScrolledDate.Year;
                        int daysInMonth = DateTime.DaysInMonth(newYear, newMonth);

                        if (currentDay <= daysInMonth)
                            CurrentNavDate = new DateTime(newYear, newMonth, currentDay);
                        else
                            CurrentNavDate = new DateTime(newYear, newMonth, daysInMonth);
                        break;

                    case "Year":
                        // Year view keeps the current month and day but takes the scrolled year,
                        // clamped the same way. Example: 29 February 2024 scrolled to 2025 gives
                        // 28 February 2025 at midnight.
                        int t = 0;
                        t = CurrentNavDate.Day;
                        int m = CurrentNavDate.Month;
                        int y = newScrolledDate.Year;
                        int p = DateTime.DaysInMonth(y, m);

                        if (t <= p)
                            CurrentNavDate = new DateTime(y, m, t);
                        else
                            CurrentNavDate = new DateTime(y, m, p);
                        break;
                }
                // Any other view name matches no case and leaves the navigation date unchanged,
                // but still reaches this step. The edit date follows only when no event is in edit
                // mode; otherwise it keeps its earlier value. A failure above, such as a date out
                // of DateTime's range, goes to the log and skips this step.
                if (Common.EventInEditMode == null)
                {
                    CurrentEditEventDate = CurrentNavDate;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Rounds down to a multiple of roundOffValue minutes within the hour, leaving seconds and
        /// smaller parts as they are. Example: 10:37:45 with 15 gives 10:30:45, because 37 minus
        /// 37/15*15 leaves 7 minutes to take off. A roundOffValue of 0 throws
        /// DivideByZeroException, which is logged, and the time comes back unchanged.
        /// </summary>
        public static DateTime RoundOffEventTime(int roundOffValue, DateTime TimeToRoundOff)
        {
            DateTime tmp = TimeToRoundOff;
            try
            {
                int minutesToChange = TimeToRoundOff.Minute;
                minutesToChange = minutesToChange - (minutesToChange / roundOffValue) * roundOffValue;
                tmp = TimeToRoundOff.AddMinutes(-1 * minutesToChange);
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return tmp;
        }

        /// <summary>
        /// Gets the counts of events in a specific time-slot or event.
        /// </summary>
        public static int GetEventsCountInTimeSlot(DateTime checkStartDate, DateTime checkEndDate)
        {
            // Loads the events that CalendarDesign.GetDayViewXmlDocument builds for
            // checkStartDate's day and considers only timed events that start and end on the same
            // date. Two tallies are kept. Converging counts events that start in [start, end) or
            // cover the whole range. Conflicting counts events that end in (start, end], or else
            // start in [start, end). The larger tally is returned; after a logged failure, the
            // tallies reached so far are returned.
            CalendarDesign objCalDesign = new CalendarDesign();
            int convergingEventsCount = 0, conflictingEvents = 0;
            DateTime checkEndDateTime = checkEndDate;

            try
            {
                System.Xml.XmlDocument xmldoc = objCalDesign.GetDayViewXmlDocument(checkStartDate, -1);

                if (xmldoc != null)
                {
                    // The events are read from the child nodes of the document's first child.
                    List<EventObject> EventList = objCalDesign.ConvertXMLToEvent(xmldoc.FirstChild.ChildNodes);

                    foreach (EventObject Event in EventList)
                    {
                        if (Event.IsAllDay == false)
                        {
                            if (Event.Date_To.Date == Event.Date_From.Date) // Get only those events for which the To and From dates are the same.
                            {
                                // Condition 1 for Conflicting
                                if (checkStartDate <= Event.Date_From && checkEndDate > Event.Date_From)
                                {
                                    convergingEventsCount += 1;
                                }
                                // Condition 2 for Conflicting
                                else if (Event.Date_From <= checkStartDate && checkEndDate <= Event.Date_To)
                                {
                                    convergingEventsCount += 1;
                                }

                                // Example for a range of 10:00 to 11:00: an event from 09:30 to
                                // 10:30 counts only as conflicting, one from 10:15 to 10:45 counts
                                // in both tallies, and one from 09:00 to 12:00 counts only as
                                // converging. Both tallies reach 2, so 2 is returned.
                                if (checkStartDate < Event.Date_To && checkEndDate >= Event.Date_To)
                                {
                                    conflictingEvents += 1;

                                    if (checkEndDateTime < Event.Date_To && checkEndDate > Event.Date_To)
                                    {
                                        checkEndDateTime = Event.Date_To;
                                    }
                                }
                                else if (checkStartDate <= Event.Date_From && checkEndDateTime > Event.Date_From)
                                {
                                    conflictingEvents += 1;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            if (convergingEventsCount > conflictingEvents)
                return convergingEventsCount;

            return conflictingEvents;
        }

        /// <summary>
        /// Checks the event's own day in 15-minute slots starting at Date_From. The slot count is
        /// the duration's whole minutes divided by 15, at least one, so 10:00 to 11:10 gives four
        /// slots starting at 10:00, 10:15, 10:30 and 10:45. Each slot keeps the same two tallies as
        /// the overload above and skips the event whose Id equals objNewEvent's. All-day events and
        /// events that end on another date are not checked and give 0.
        /// </summary>
        public static int GetEventsCountInTimeSlot(EventObject objNewEvent)
        {
            CalendarDesign objCalDesign = new CalendarDesign();
            int convergingEventsCount = 0, conflictingEvents = 0;

            DateTime checkStartDate = objNewEvent.Date_From;
            DateTime checkEndDate = objNewEvent.Date_To;
            DateTime slotStartDate;
            DateTime slotEndDate;

            try
            {
                if (objNewEvent.IsAllDay == false)
                {
                    if (objNewEvent.Date_To.Date == objNewEvent.Date_From.Date)
                    {
                        TimeSpan ts = checkEndDate.Subtract(checkStartDate);
                        // The same-date test above keeps the duration under a day, so hours and
                        // minutes cover it; seconds play no part.
                        int indices = ((ts.Hours * 60 + ts.Minutes) / 15);
                        if (indices == 0)
                            indices = 1;
                        System.Xml.XmlDocument xmldoc = objCalDesign.GetDayViewXmlDocument(objNewEvent.Date_From, -1);
                        if (xmldoc != null)
                        {
                            List<EventObject> EventList = objCalDesign.ConvertXMLToEvent(xmldoc.FirstChild.ChildNodes);
                            for (int Index = 0; Index < indices; Index++)
                            {
                                slotStartDate = objNewEvent.Date_From.AddMinutes(Index * 15);
                                slotEndDate = slotStartDate.AddMinutes(15);
                                foreach (EventObject Event in EventList)
                                {
                                    if (Event.IsAllDay == false)
                                    {
                                        if (Event.Date_To.Date == Event.Date_From.Date && objNewEvent.Id != Event.Id)// Get only those events for which the To and From dates are the same.
                                        {
                                            // Condition 1 for Conflicting
                                            if (slotStartDate <= Event.Date_From && slotEndDate > Event.Date_From)
                                            {
                                                convergingEventsCount += 1;
                                            }
                                            // Condition 2 for Conflicting
                                            else if (Event.Date_From <= slotStartDate && slotEndDate <= Event.Date_To)
                                            {
                                                convergingEventsCount += 1;
                                            }

                                            if (slotStartDate < Event.Date_To && slotEndDate >= Event.Date_To)
                                            {
                                                conflictingEvents += 1;
                                            }
                                            else if (slotStartDate <= Event.Date_From && slotEndDate > Event.Date_From)
                                            {
                                                conflictingEvents += 1;
                                            }
                                        }
                                    }

                                }
                                // The loop stops at the first slot where either tally reaches 10,
                                // and the larger of that slot's tallies is returned. Otherwise
                                // both are cleared, so one slot's counts never add to the next.
                                if (convergingEventsCount >= 10 || conflictingEvents >= 10)
                                {
                                    break;
                                }
                                conflictingEvents = 0;
                                convergingEventsCount = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }

            
            if (convergingEventsCount > conflictingEvents)
                return convergingEventsCount;

            return conflictingEvents;
        }
        /// <summary>
        /// Returns black when R, G and B are each above 100; otherwise the color returned is opaque
        /// white, built from constants. Example: (120, 130, 200) gives black and (50, 200, 200)
        /// gives white. The input's alpha plays no part, and _color is a copy, so the caller's
        /// color is not changed. A failure also yields white, after logging.
        /// </summary>
        public static Color GetInverseColor(Color _color)
        {
            Color colorValue;
            int minValue = 0;

            try
            {
                minValue = Math.Min(_color.R, _color.G);
                minValue = Math.Min(minValue, _color.B);

                if (minValue > 100)
                {
                    colorValue = Colors.Black;
                    return colorValue;
                }
                if (minValue == _color.R)
                {
                    _color.R = 200;
                    _color.G = 255;
                    _color.B = 255;
                }
                else if (minValue == _color.G)
                {
                    _color.R = 255;
                    _color.G = 100;
                    _color.B = 255;
                }
                else
                {
                    _color.R = 255;
                    _color.G = 255;
                    _color.B = 100;
                }

                _color.A = 255;
                colorValue = Color.FromArgb(_color.A, 255, 255, 255);
            }
            catch (Exception ex)
            {
                colorValue = Colors.White;
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
            return colorValue;
        }

        #region Host and shared controls
        /// <summary>
        /// Whether the wide interactive layout is the one the host shows
        /// </summary>
        public static bool IsInteractiveViewLoaded = false;
        /// <summary>
        /// Whether a time spinner closes with its animation
        /// </summary>
        public static bool ShowTimeSpinnerAnimation = true;
        /// <summary>
        /// Whether the print settings are shown; their time spinner then offers the print range of hours
        /// </summary>
        public static bool IsPrinterSettingVisible = false;
        #endregion

        #region Day view
        /// <summary>
        /// Set while a view is built for printing rather than shown.
        /// </summary>
        public static bool IsLayoutForPrinting = false;
        /// <summary>
        /// Set while two fingers scale an event, so the mouse handlers leave it alone.
        /// </summary>
        public static bool IsMultiTouchUsed = false;
        /// <summary>
        /// Set while the event panel is open.
        /// </summary>
        public static bool IsEventKioskOpen = false;
        /// <summary>
        /// First hour of a printed day.
        /// </summary>
        public static DateTime printEventStartTime = DateTime.Now.Date;

        /// <summary>
        /// Rebuilds the events cache, e.g. after a sync wrote the events file.
        /// </summary>
        public static void UpdateCacheForService()
        {
            BelreRio.CommonControl.EventsCache.Instance.InitializeEventsCache();
        }
        #endregion

        #region Week and month views
        /// <summary>
        /// First day of the centred week, taken before the week view is printed
        /// </summary>
        public static DateTime CurrentWeekStartDate = DateTime.Now.Date;
        /// <summary>
        /// True while the interactive layout's events list is shown beside the month view, which
        /// is then widened
        /// </summary>
        public static bool boolIsAnimationForEventList = false;
        #endregion

        #region Settings, file browser and messages
        /// <summary>
        /// Physical path of the calendar file that the "File" sync choice uses; the file browser
        /// sets it when a file is chosen.
        /// </summary>
        public static string FilePath = string.Empty;
        /// <summary>
        /// The same file as FilePath as the file browser shows it (through a library, for example).
        /// </summary>
        public static string MappedFilePath = string.Empty;
        public static bool IsSettingsOpened = false;
        /// <summary>
        /// True while an ErrorMessage is open; it is set when a message opens and cleared when it closes.
        /// </summary>
        public static bool IsErrorMessageShown = false;
        /// <summary>
        /// Set while the file browser's tree is dragged, so the mouse up that ends the drag
        /// selects no item.
        /// </summary>
        public static bool hasFileBrowserTreeViewScrolled = false;
        /// <summary>
        /// Set by WindowMain when the machine's multi-touch digitizer is in use; the file browser
        /// then leaves out the libraries.
        /// </summary>
        public static bool IsHPTSDigitizerInUse = false;

        /// <summary>
        /// Sets FilePath and MappedFilePath from the "File" provider in ProviderSettings.xml when it
        /// is in use; otherwise both name the program's calendar file in Windows Calendar's folder.
        /// </summary>
        public static void SetDefaultCalendarSynchFilePath()
        {
            // The default path is set first, so it stands when no provider list is returned. The
            // loop does not stop at a match, so the last "File" provider that is in use and has a
            // path wins: its physical path goes to FilePath and its shown path to MappedFilePath.
            // If building the default path throws, both keep their previous values.
            try
            {
                FilePath = System.IO.Path.GetFullPath(CommonDataFunctions.strWCalPath + CommonDataFunctions.strAppName + ".ics");
                MappedFilePath = FilePath;
                List<ProviderSettingsObject> providers = new ProviderSettingsClass().GetProviderSettings();
                if (providers != null)
                {
                    foreach (ProviderSettingsObject provider in providers)
                    {
                        if (provider.ProviderName == "File" && provider.IsSynchUse && !string.IsNullOrEmpty(provider.ProviderFilePath))
                        {
                            FilePath = provider.ProviderPhysicalFilePath;
                            MappedFilePath = provider.ProviderFilePath;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        #region Printing

        /// <summary>
        /// The printout the user picked. The print screens, the views and the print layout name
        /// each printout in their own words, so the names of one printout share one value.
        /// </summary>
        public enum EventPrintSettings
        {
            /// <summary>All the events of the day or the week.</summary>
            FullCalendar = 0, DayWithEvents = 0, Print_All_Events = 0, PrintWithDescription = 0,

            /// <summary>The day or the week with no events drawn, so no arrows point at any.</summary>
            BlankCalendar = 1, DayWithoutEvents = 1, Print_BlankCalendar = 1, PrintWithDescriptionAndSwimLane = 1,

            /// <summary>The details of the event in edit mode, on a page of its own day.</summary>
            OnlySelectedEvents = 2, SelectedEventDetails = 2, Print_Selected_Events = 2, PrintEventDetails = 2, None = 2
        }

        /// <summary>
        /// The names of EventPrintSettings share values, so a switch can carry only one case label
        /// per value, and ToString of a value yields one of its names, not necessarily the one
        /// assigned. OnPrintSingleDayEvent, unlike the events above, is field-like, so only code
        /// inside Common can raise it.
        /// </summary>
        public delegate void PrintSingleDayOfEvent(EventObject objEvent);
        public static event PrintSingleDayOfEvent OnPrintSingleDayEvent;

        /// <summary>
        /// Printout being built; the print screens write it, the views and the print layout read it.
        /// </summary>
        public static EventPrintSettings EventsPrintSettings;

        /// <summary>
        /// Print defaults: ISO A4 paper and an empty printer name until they are assigned.
        /// </summary>
        public static System.Printing.PageMediaSizeName paperType = System.Printing.PageMediaSizeName.ISOA4;
        public static string printerName = string.Empty;

        /// <summary>
        /// Week printout: the timed events that happen once, by date.
        /// </summary>
        public static EvlaRix.Objects.EventPerDateEx EventListConvertorForWeekView(List<EventObject> EventList)
        {
            // The last five arguments of PrintListConvertor are byDate, isAllDayList,
            // isDailyRepeatList, isWeeklyRepeatList and isMultiDayList. Here only byDate is set,
            // so events are grouped by date and none gets a header. The five week lists split
            // events without overlap: a recurring event repeating daily or weekly goes only to its
            // repeat list, and every other event goes to the timed, all-day or multi-day list
            // according to IsAllDay and IsMultiDayEventForPrint.
            return PrintListConvertor(EventList, e => !e.IsAllDay && !IsMultiDayEventForPrint(e) && !IsRepeatedForPrint(e, EventObject.Repetition.DAILY) && !IsRepeatedForPrint(e, EventObject.Repetition.WEEKLY), true, false, false, false, false);
        }

        /// <summary>
        /// Week printout: the all-day events, by date; the first carries the all-day headers.
        /// </summary>
        public static EvlaRix.Objects.EventPerDateEx AllDayEventListConvertorForWeek(List<EventObject> EventList)
        {
            // isAllDayList is set, so every event here gets IsInAllDayListForPrinting, and the
            // first event accepted gets both ShowHeaderTextForPrint and ShowAllDayHeaderForPrint.
            return PrintListConvertor(EventList, e => e.IsAllDay && !IsRepeatedForPrint(e, EventObject.Repetition.DAILY) && !IsRepeatedForPrint(e, EventObject.Repetition.WEEKLY), true, true, false, false, false);
        }

        /// <summary>
        /// Week printout: the timed events that run over more than one day, by start date.
        /// </summary>
        public static EvlaRix.Objects.EventPerDateEx MultiDayEventListConvertor(List<EventObject> EventList)
        {
            // isMultiDayList marks every event here, and the first one accepted gets only the
            // general header text.
            return PrintListConvertor(EventList, e => !e.IsAllDay && IsMultiDayEventForPrint(e) && !IsRepeatedForPrint(e, EventObject.Repetition.DAILY) && !IsRepeatedForPrint(e, EventObject.Repetition.WEEKLY), true, false, false, false, true);
        }

        /// <summary>
        /// The events that repeat every day, once each; the first carries the repeated headers.
        /// </summary>
        public static EvlaRix.Objects.EventPerDateEx DailyRepeatedEventListConvertor(List<EventObject> EventList)
        {
            // byDate is false, so the daily events land in one group dated by the first one's
            // start, and the first event gets both the header text and the repeat header. All-day
            // events that repeat daily are included here.
            return PrintListConvertor(EventList, e => IsRepeatedForPrint(e, EventObject.Repetition.DAILY), false, false, true, false, false);
        }

        /// <summary>
        /// The events that repeat every week, once each.
        /// </summary>
        public static EvlaRix.Objects.EventPerDateEx WeeklyRepeatedEventListConvertor(List<EventObject> EventList)
        {
            // The same single group as the daily list; the first event gets only the header text.
            return PrintListConvertor(EventList, e => IsRepeatedForPrint(e, EventObject.Repetition.WEEKLY), false, false, false, true, false);
        }

        /// <summary>
        /// Day printout: the all-day and multi-day events, which the layout lists above the others.
        /// </summary>
        public static EvlaRix.Objects.EventPerDateEx AllDayEventListConvertor(List<EventObject> EventList)
        {
            // This filter does not test repetition, so recurring all-day and multi-day events also
            // enter this list. After grouping, both header flags are cleared on every event, while
            // IsInAllDayListForPrinting stays true.
            EvlaRix.Objects.EventPerDateEx objEvents = PrintListConvertor(EventList, e => e.IsAllDay || IsMultiDayEventForPrint(e), true, true, false, false, false);
            foreach (EvlaRix.Objects.EventPerDates objDateEvents in objEvents.EventList)
            {
                foreach (EventObject objEvent in objDateEvents.lstEvents)
                {
                    // The day layout has its own all-day heading.
                    objEvent.ShowHeaderTextForPrint = false;
                    objEvent.ShowAllDayHeaderForPrint = false;
                }
            }
            return objEvents;
        }

        /// <summary>
        /// An event that is not all day and runs past the end of its first day.
        /// </summary>
        public static bool IsMultiDayEventForPrint(EventObject objEvent)
        {
            // Counts whole days between start and end: exactly one whole day qualifies only when
            // the end time is not 00:00, and more than one always qualifies. Examples: the 1st at
            // 09:00 to the 2nd at 10:00 gives true. The 1st at 22:00 to the 2nd at 01:00 (0 days)
            // and the 1st at 12:00 to the 3rd at 00:00 (1 day, ending at 0000) give false.
            TimeSpan tsSpan = objEvent.Date_To.Subtract(objEvent.Date_From);
            return !objEvent.IsAllDay && objEvent.Date_From != objEvent.Date_To && ((tsSpan.Days == 1 && objEvent.Date_To.ToString("HHmm") != "0000") || tsSpan.Days > 1);
        }

        private static bool IsRepeatedForPrint(EventObject objEvent, EventObject.Repetition repeat)
        {
            // True only for a recurring event whose Repeat equals the given value; a non-recurring
            // event with that Repeat value does not count.
            return objEvent.IsRecurring && objEvent.Repeat == repeat;
        }

        /// <summary>
        /// Takes each event the filter lets through once, marks the list it is printed in, and
        /// groups the events by start date, or puts them in one group. The first event of the
        /// list carries the list's header text, and the first of each date its date.
        /// </summary>
        private static EvlaRix.Objects.EventPerDateEx PrintListConvertor(List<EventObject> EventList, Func<EventObject, bool> filter, bool byDate, bool isAllDayList, bool isDailyRepeatList, bool isWeeklyRepeatList, bool isMultiDayList)
        {
            // Events without an Id are all kept, because the duplicate check applies only to
            // non-null Ids; for a repeated Id, the first occurrence is kept. The flags are written
            // onto the EventObject instances themselves, so an event passed through two convertors
            // carries the flags of the later one.
            List<EventObject> lstEvents = new List<EventObject>();
            List<string> lstIds = new List<string>();
            foreach (EventObject objEvent in EventList)
            {
                if (objEvent != null && filter(objEvent) && (objEvent.Id == null || !lstIds.Contains(objEvent.Id)))
                {
                    lstIds.Add(objEvent.Id);
                    // isFirst is true only for the first accepted event, so only that event can
                    // show the list's header text.
                    bool isFirst = lstEvents.Count == 0;
                    objEvent.IsInAllDayListForPrinting = isAllDayList;
                    objEvent.IsInDailyRepeatListForPrinting = isDailyRepeatList;
                    objEvent.IsInWeeklyRepeatListForPrining = isWeeklyRepeatList;
                    objEvent.IsInMultiDayListForPrining = isMultiDayList;
                    objEvent.ShowHeaderTextForPrint = isFirst && (isAllDayList || isDailyRepeatList || isWeeklyRepeatList || isMultiDayList);
                    objEvent.ShowAllDayHeaderForPrint = isFirst && isAllDayList;
                    objEvent.ShowRepeatHeaderForPrint = isFirst && isDailyRepeatList;
                    // IsFirstEventInList is cleared here for every accepted event and set again
                    // below for each date group; in the single-group case no event has it set.
                    objEvent.IsFirstEventInList = false;
                    lstEvents.Add(objEvent);
                }
            }

            EvlaRix.Objects.EventPerDateEx objEvents;
            if (byDate)
            {
                objEvents = EventListConvertor(lstEvents);
                foreach (EvlaRix.Objects.EventPerDates objDateEvents in objEvents.EventList)
                {
                    // Every group built by EventListConvertor starts with one event, so index 0
                    // exists, and the first event of each date gets true.
                    objDateEvents.lstEvents[0].IsFirstEventInList = true;
                }
            }
            else
            {
                objEvents = new EvlaRix.Objects.EventPerDateEx();
                if (lstEvents.Count > 0)
                {
                    EvlaRix.Objects.EventPerDates objDateEvents = new EvlaRix.Objects.EventPerDates();
                    // The single group takes the first event's full start date and time.
                    objDateEvents.EventDate = lstEvents[0].Date_From;
                    objDateEvents.lstEvents.AddRange(lstEvents);
                    objEvents.Add(objDateEvents);
                }
            }
            return objEvents;
        }

        #endregion

        #region Main window and large layout

        /// <summary>
        /// These delegates follow the pattern at the top of the class: a private field and an event
        /// with explicit accessors. CallRefreshEventList and CallAddWatcherForCalendarXml invoke
        /// two of them.
        /// </summary>
        public delegate void RefreshInteractiveLayout();
        public delegate void RefreshEventList();
        public delegate void AddWatcherForCalendarXml();

        private static RefreshInteractiveLayout refreshInteractiveLayoutHandler;
        private static RefreshEventList refreshEventListHandler;
        private static AddWatcherForCalendarXml addWatcherForCalendarXmlHandler;

        public static bool boolIsServiceRunning = false;
        public static bool IsInformationBeLogged = false;
        public static bool IsMultiTouch = false;

        public static event RefreshInteractiveLayout OnRefreshInteractiveLayout
        {
            add
            {
                refreshInteractiveLayoutHandler += value;
            }
            remove
            {
                refreshInteractiveLayoutHandler -= value;
            }
        }

        public static event RefreshEventList OnRefreshEventList
        {
            add
            {
                refreshEventListHandler += value;
            }
            remove
            {
                refreshEventListHandler -= value;
            }
        }

        public static event AddWatcherForCalendarXml OnAddWatcherForCalendarXml
        {
            add
            {
                addWatcherForCalendarXmlHandler += value;
            }
            remove
            {
                addWatcherForCalendarXmlHandler -= value;
            }
        }

        /// <summary>
        /// Runs the event-list refresh handlers on the caller's thread; with none attached, nothing
        /// happens.
        /// </summary>
        public static void CallRefreshEventList()
        {
            if (refreshEventListHandler != null)
            {
                refreshEventListHandler();
            }
        }

        public static void CallAddWatcherForCalendarXml()
        {
            if (addWatcherForCalendarXmlHandler != null)
            {
                addWatcherForCalendarXmlHandler();
            }
        }
        #endregion
    }
}
