/*
 * Shows a day as a horizontally scrolled strip of three CurrentDayView panels: the day before, the
 * day itself and the day after. The panels are hosted in a TouchScrollerContainer taken from the
 * control template. The Loaded handler builds the strip once and subscribes to the scroller, to
 * Common's kiosk edit notifications and to each panel's events; Unloaded detaches the scroller,
 * Common and fader handlers. Edits raised through Common are fanned out to all three panels so one
 * event is shown alike on every day. RefreshDayView shifts the strip by the whole-day offset
 * between a target date and the centred panel, then reports the new date through
 * onCurrentDateNotCentered.
 */
namespace BelreRio.Controls
{
    #region USING DIRECTIVES
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Globalization;
    using BelreRio.CommonControls;
    using CommonControls = BelreRio.CommonControls;
    using BelreRio.DAL.Common;
    using BelreRio.Objects;
    using LorvoVan.Common;
    #endregion
    public partial class DayView : UserControl
    {
        /// <summary>
        /// Panel the scroller currently centres. It is set by a panel's onActiveDayViewChange and
        /// again by RefreshDayView when it picks the panel to measure from.
        /// </summary>
        public CurrentDayView CenteredDay;
        /// <summary>
        /// Each panel's own element for the event last changed or updated, as found by
        /// GetEventObjectUI; null when that panel has no matching element.
        /// </summary>
        EventObjectUI _eouiCurrent;
        EventObjectUI _eouiPrevious;
        EventObjectUI _eouiNext;
        /// <summary>
        /// Date passed to the constructor; Loaded builds the three panels at this date minus one
        /// day, the date itself, and plus one day.
        /// </summary>
        private DateTime _datedayMonthYear;
        /// <summary>
        /// Left, middle and right panels of the strip. They are created once in Loaded, in that
        /// order, so the middle panel sits at scroller index 1.
        /// </summary>
        public CurrentDayView previous;

        public CurrentDayView current;

        public CurrentDayView next;

        /// <summary>
        /// Root grid of the template, looked up in Loaded; until then LoadTransition only stores
        /// its value.
        /// </summary>
        private Grid _grdMain;
        #region Public Properties

        private bool _transition = false;

        /// <summary>
        /// Takes object so Dispatcher.Invoke can pass the new DateTime as the argument to
        /// UpdatePrevious, UpdateCurrent and UpdateNext.
        /// </summary>
        private delegate void Updatelayout(object NewTime);

        public static readonly DependencyProperty LoadTransitionProperty =
            DependencyProperty.Register("LoadTransition", typeof(bool),
                typeof(DayView), new PropertyMetadata(true));


        #endregion

        #region Methods

        /// <summary>
        /// Points the default style key at DayView, so WPF looks up a theme style keyed by this
        /// type; that style supplies the template Loaded searches for grdMain and
        /// spnlCurDayViewContainer.
        /// </summary>
        static DayView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DayView), new FrameworkPropertyMetadata(typeof(DayView)));
        }

        #endregion

        /// <summary>
        /// Shared instance whose boolForceRefreshDayView flag makes RefreshDayView reassign dates
        /// even when the offset is zero; UpdateCultureCheck clears it.
        /// </summary>
        CommonDataFunctions objCommonDataFunc = CommonDataFunctions.Instance;

        #region Ctor
        public DayView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Only this constructor hooks Loaded and Unloaded, so only views built with a date create
        /// their panels and handlers.
        /// </summary>
        public DayView(DateTime date)
        {
            InitializeComponent();
            _datedayMonthYear = date;
            this.Loaded += new RoutedEventHandler(DayView_Loaded);
            this.Unloaded += new RoutedEventHandler(DayView_Unloaded);
        }
        #endregion

        #region Properties


        #endregion

        #region Loaded Event Handler
        /* 
         * In the Load event, Setup a few key objects which we need in all children
         */

        public bool LoadTransition
        {
            get
            {
                return this._transition;
            }
            // Before Loaded has found grdMain, only the value is stored. True fades grdMain's
            // opacity from 0 to 1 over 0.35 s, calls ReloadLoader on each existing panel and binds
            // the scroller's content rendering. False fades from 1 to 0 over 0.05 s and releases
            // that rendering.
            set
            {
                _transition = value;
                if (_grdMain != null && value)
                {
                    Animate_View(0.35, 1.04, 1, 1.04, 1, 24, 0, 0.00, 1);
                    if (previous != null)
                        previous.ReloadLoader();
                    if (current != null)
                        current.ReloadLoader();
                    if (next != null)
                        next.ReloadLoader();
                }
                else if (_grdMain != null)
                    Animate_View(0.05, 1, 0.87, 1, 0.87, 0, -35, 1, 0);
                if (_grdMain != null)
                {
                    if (value)
                    {
                        if (spnlTemp != null)
                            spnlTemp.Scroller.BindContentRendring();
                    }
                    else
                    {
                        if (spnlTemp != null)
                            spnlTemp.Scroller.ReleaseContentRendring();
                    }
                }

            }
        }

        /// <summary>
        /// Builds a new storyboard, kept in myStoryboard, holding one non-reversing DoubleAnimation
        /// of grdMain's opacity from OpacityStartValue to OpacityEndValue over Time seconds, and
        /// starts it on grdMain. It targets the grid by name, so _grdMain must be set; any
        /// exception, including a null grid, is swallowed.
        /// </summary>
        public void Animate_View(double Time, double scaleXStart, double scaleXEnd,
                                double scaleYStart, double scaleYEnd, double TransYStart,
                                double TransYEnd, double OpacityStartValue, double OpacityEndValue)
        {
            try
            {
                var rtp = UIElement.RenderTransformProperty;
                var cp = TransformGroup.ChildrenProperty;
                var xp = TranslateTransform.XProperty;
                var yp = TranslateTransform.YProperty;
                var sxp = ScaleTransform.ScaleXProperty;
                var syp = ScaleTransform.ScaleYProperty;
                var ap = RotateTransform.AngleProperty;
                var op = UIElement.OpacityProperty;

                DoubleAnimation myDoubleAnimation;

                myDoubleAnimation = new DoubleAnimation();
                myDoubleAnimation.From = OpacityStartValue;
                myDoubleAnimation.To = OpacityEndValue;
                myDoubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(Time));
                myDoubleAnimation.AutoReverse = false;


                Storyboard.SetTargetName(myDoubleAnimation, _grdMain.Name);
                Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath(UIElement.OpacityProperty));

                myStoryboard = new Storyboard();
                myStoryboard.Children.Add(myDoubleAnimation);

                BeginStoryboard myBeginStoryboard = new BeginStoryboard();
                myBeginStoryboard.Storyboard = myStoryboard;
                myBeginStoryboard.Storyboard.Begin(_grdMain);
            }
            catch { }
        }

        /// <summary>
        /// Guards the body of Loaded so it runs once for each time the view enters the tree;
        /// Unloaded resets it.
        /// </summary>
        private bool hasLoaded = false;
        public TouchScrollerContainer spnlTemp;

        /// <summary>
        /// hasLoaded is set only at the end, and each part is built only while it is still null. So
        /// a Loaded that follows Unloaded, or a failure partway, reuses what exists instead of
        /// adding duplicate panels, and only resubscribes the handlers. A missing template part
        /// leaves spnlTemp null, and the resulting exception is logged.
        /// </summary>
        private void DayView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!hasLoaded)
                {
                    if (_grdMain == null)
                        _grdMain = Template.FindName("grdMain", this) as Grid;
                    if (spnlTemp == null)
                    {
                        spnlTemp = Template.FindName("spnlCurDayViewContainer", this) as TouchScrollerContainer;
                        // Starts on index 1, the middle of the three panels added below, before
                        // any child exists.
                        spnlTemp.Scroller.SetIntialSelectedItemIndex(1);
                        spnlTemp.Scroller.VisibleWidthOfPanel = 1400;
                        spnlTemp.Scroller.ChildSize = new Size(740, 600);
                        spnlTemp.Scroller.CenterOffset = 180;
                        spnlTemp.Scroller.IsInteractiveView = false;
                        spnlTemp.Style = FindResource("BelreRioTouchScrollerKey") as Style;
                    }
                    if (previous == null)
                    {
                        // Example: for 10 March this panel shows 9 March, the middle one 10 March
                        // and the last 11 March.
                        previous = new CurrentDayView(_datedayMonthYear.AddDays(-1));
                        previous.Margin = new Thickness(0, 0, 10, 0);
                        spnlTemp.Children.Add(previous);
                    }

                    CurrentActiveDate = _datedayMonthYear;
                    if (current == null)
                    {
                        current = new CurrentDayView(_datedayMonthYear);
                        current.Margin = new Thickness(0, 0, 10, 0);
                        current.IsCentered = true;
                        spnlTemp.Children.Add(current);
                    }
                    // Set after the middle panel is added, so index 1 refers to it.
                    spnlTemp.Scroller.SelectedItem = 1;
                    if (next == null)
                    {
                        next = new CurrentDayView(_datedayMonthYear.AddDays(+1));
                        next.Margin = new Thickness(0, 0, 10, 0);
                        spnlTemp.Children.Add(next);
                    }
                    // Subscribing touches spnlTemp and all three panels, so it comes after they
                    // exist.
                    SetHandles(true);
                    // Both Common dates are reset to the current time, not to the date this view
                    // shows.
                    Common.CurrentEditEventDate = DateTime.Now;
                    Common.CurrentNavDate = DateTime.Now;
                    hasLoaded = true;
                }
            }
            catch (Exception ex1)
            {
                ExceptionLogger.AppendToLog(ex1);
            }
        }

        /// <summary>
        /// Detaches handlers and clears hasLoaded, so the next Loaded resubscribes without
        /// rebuilding the panels.
        /// </summary>
        private void DayView_Unloaded(object sender, RoutedEventArgs e)
        {
            SetHandles(false);
            hasLoaded = false;
        }
        /// <summary>
        /// Re-renders the three panels in turn; a failure in one stops the rest and is logged.
        /// </summary>
        private void Common_OnRaiseDayViewRefereshEvent()
        {
            try
            {
                previous.RenderDayView();
                current.RenderDayView();
                next.RenderDayView();
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }

        //Attach the KioskEvent changed to navigate to the new Day
        private void SetHandles(bool ToSetHandle)
        {
            try
            {
                // Subscribing hooks the scroller, the two Common events and each panel's
                // onActiveDayViewChange and onShowFadders; the else branch detaches the scroller,
                // Common and fader handlers.
                if (ToSetHandle)
                {
                    spnlTemp.Scroller.onDayChanged += new TouchScroller.DateChanged(spnlTemp_onDayChanged);
                    Common.OnEventKioskEventChanged += Common_OnEventKioskEventChanged;
                    Common.onEventKioskClosed += new Common.EventKioskClosed(Common_onEventKioskClosed);
                    previous.onActiveDayViewChange += new CurrentDayView.ActiveDayViewChange(onActiveDayViewChange);
                    current.onActiveDayViewChange += new CurrentDayView.ActiveDayViewChange(onActiveDayViewChange);
                    next.onActiveDayViewChange += new CurrentDayView.ActiveDayViewChange(onActiveDayViewChange);
                    previous.onShowFadders += new CurrentDayView.ShowFadders(onShowFadders);
                    current.onShowFadders += new CurrentDayView.ShowFadders(onShowFadders);
                    next.onShowFadders += new CurrentDayView.ShowFadders(onShowFadders);
                }
                else
                {
                    // Removing with a freshly created delegate works because delegates compare
                    // equal on target and method.
                    spnlTemp.Scroller.onDayChanged -= new TouchScroller.DateChanged(spnlTemp_onDayChanged);
                    Common.OnEventKioskEventChanged -= Common_OnEventKioskEventChanged;
                    Common.onEventKioskClosed -= new Common.EventKioskClosed(Common_onEventKioskClosed);
                    previous.onShowFadders -= new CurrentDayView.ShowFadders(onShowFadders);
                    current.onShowFadders -= new CurrentDayView.ShowFadders(onShowFadders);
                    next.onShowFadders -= new CurrentDayView.ShowFadders(onShowFadders);

                }
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }

        #endregion

        #region Callbacks
        /// <summary>
        /// Any panel asking to show or hide faders sets the same edit mode on all three.
        /// </summary>
        private void onShowFadders(Boolean value)
        {
            current.IsInEditMode = value;
            previous.IsInEditMode = value;
            next.IsInEditMode = value;
        }

        /// <summary>
        /// To set Active CurrentDayView
        /// </summary>
        /// <param name="ActiveCurrentDayView"></param>
        private void onActiveDayViewChange(CurrentDayView ActiveCurrentDayView)
        {
            CenteredDay = ActiveCurrentDayView;
        }
        /// <summary>
        /// To hide Faders If KioskEvent Closed 
        /// </summary>
        void Common_onEventKioskClosed()
        {
            // Clears the edit flag and the edited event on every panel, reversing what the change
            // handler sets.
            current.IsInEditMode = false;
            current.EventInEditMode = null;
            previous.IsInEditMode = false;
            previous.EventInEditMode = null;
            next.IsInEditMode = false;
            next.EventInEditMode = null;
        }

        /// <summary>
        /// To Replace The Changed EventOjectUI Information 
        /// </summary>
        /// <param name="e"></param>
        void Common_OnEventKioskEventChanged(Common.EventKioskChangeArgs e)
        {
            try
            {
                // A direct cast: an element that is not an EventObjectUI throws and is logged. A
                // repeating event is only reloaded and put in edit mode on each panel. A single
                // event first gets each panel's matching element stored as EventInEditMode (null
                // where that panel has none), and is then reloaded.
                if (((EventObjectUI)e.EventElement).Event.Repeat != EventObject.Repetition.NONE)
                {
                    previous.ReloadLoader();
                    previous.IsInEditMode = true;
                    current.ReloadLoader();
                    current.IsInEditMode = true;
                    next.ReloadLoader();
                    next.IsInEditMode = true;
                }
                else
                {
                    previous.EventInEditMode = previous.GetEventObjectUI(e.EventElement as EventObjectUI);
                    next.EventInEditMode = next.GetEventObjectUI(e.EventElement as EventObjectUI);
                    current.EventInEditMode = current.GetEventObjectUI(e.EventElement as EventObjectUI);
                    previous.IsInEditMode = true;
                    previous.ReloadLoader();
                    current.IsInEditMode = true;
                    current.ReloadLoader();
                    next.IsInEditMode = true;
                    next.ReloadLoader();
                    // Looked up again after the reloads, so the cached elements are the ones each
                    // panel holds afterwards.
                    _eouiPrevious = previous.GetEventObjectUI(e.EventElement as EventObjectUI);
                    _eouiNext = next.GetEventObjectUI(e.EventElement as EventObjectUI);
                    _eouiCurrent = current.GetEventObjectUI(e.EventElement as EventObjectUI);
                }
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }

        /// <summary>
        /// To update Childevent With Current Event
        /// </summary>
        /// <param name="objEventUI"></param>
        public void UpdateEventonCancel(EventObjectUI objEventUI)
        {
            // Each lookup gives the panel's matching element, or null where that day has none.
            // Unlike UpdateEventObjectUIText, there is no null check or try/catch here, so errors
            // reach the caller.
            _eouiPrevious = previous.GetEventObjectUI(objEventUI);
            _eouiNext = next.GetEventObjectUI(objEventUI);
            _eouiCurrent = current.GetEventObjectUI(objEventUI);
            if (_eouiPrevious != null)
            {
                // The title is written to both the element and its underlying Event, and
                // EventTextColor becomes the element's Foreground.
                _eouiPrevious.EventTitle = objEventUI.EventTitle;
                _eouiPrevious.Event.Title = objEventUI.EventTitle;
                _eouiPrevious.EventType = objEventUI.EventType;
                _eouiPrevious.EventColor = objEventUI.EventColor;
                _eouiPrevious.Foreground = objEventUI.EventTextColor;
                _eouiPrevious.IsRepeated = objEventUI.IsRepeated;
                _eouiPrevious.IsReminder = objEventUI.IsReminder;
            }
            if (_eouiCurrent != null)
            {
                _eouiCurrent.EventTitle = objEventUI.EventTitle;
                _eouiCurrent.Event.Title = objEventUI.EventTitle;
                _eouiCurrent.EventType = objEventUI.EventType;
                _eouiCurrent.EventColor = objEventUI.EventColor;
                _eouiCurrent.Foreground = objEventUI.EventTextColor;
                _eouiCurrent.IsRepeated = objEventUI.IsRepeated;
                _eouiCurrent.IsReminder = objEventUI.IsReminder;
            }
            if (_eouiNext != null)
            {
                _eouiNext.EventTitle = objEventUI.EventTitle;
                _eouiNext.Event.Title = objEventUI.EventTitle;
                _eouiNext.EventType = objEventUI.EventType;
                _eouiNext.EventColor = objEventUI.EventColor;
                _eouiNext.Foreground = objEventUI.EventTextColor;
                _eouiNext.IsRepeated = objEventUI.IsRepeated;
                _eouiNext.IsReminder = objEventUI.IsReminder;
            }
        }

        /// <summary>
        /// To update The Reccuring_Event1 EventOjectUI With Current EventObjectUI
        /// </summary>
        /// <param name="objEventUI"></param>
        public void UpdateEventObjectUIText(EventObjectUI objEventUI)
        {
            try
            {
                // Returns without changes for null input and for a repeating event's
                // Reccuring_Event1 element. Otherwise the same fields as in UpdateEventonCancel
                // are copied onto each panel's match.
                if (objEventUI == null)
                    return;
                if (objEventUI.Event.Repeat != EventObject.Repetition.NONE && objEventUI.EventUIType == EventObject.EventUITypes.Reccuring_Event1)
                    return;
                _eouiPrevious = previous.GetEventObjectUI(objEventUI);
                _eouiNext = next.GetEventObjectUI(objEventUI);
                _eouiCurrent = current.GetEventObjectUI(objEventUI);
                if (_eouiPrevious != null)
                {
                    _eouiPrevious.EventTitle = objEventUI.EventTitle;
                    _eouiPrevious.Event.Title = objEventUI.EventTitle;
                    _eouiPrevious.EventType = objEventUI.EventType;
                    _eouiPrevious.EventColor = objEventUI.EventColor;
                    _eouiPrevious.Foreground = objEventUI.EventTextColor;
                    _eouiPrevious.IsRepeated = objEventUI.IsRepeated;
                    _eouiPrevious.IsReminder = objEventUI.IsReminder;
                }
                if (_eouiCurrent != null)
                {
                    _eouiCurrent.EventTitle = objEventUI.EventTitle;
                    _eouiCurrent.Event.Title = objEventUI.EventTitle;
                    _eouiCurrent.EventType = objEventUI.EventType;
                    _eouiCurrent.EventColor = objEventUI.EventColor;
                    _eouiCurrent.Foreground = objEventUI.EventTextColor;
                    _eouiCurrent.IsRepeated = objEventUI.IsRepeated;
                    _eouiCurrent.IsReminder = objEventUI.IsReminder;
                }
                if (_eouiNext != null)
                {
                    _eouiNext.EventTitle = objEventUI.EventTitle;
                    _eouiNext.Event.Title = objEventUI.EventTitle;
                    _eouiNext.EventType = objEventUI.EventType;
                    _eouiNext.EventColor = objEventUI.EventColor;
                    _eouiNext.Foreground = objEventUI.EventTextColor;
                    _eouiNext.IsRepeated = objEventUI.IsRepeated;
                    _eouiNext.IsReminder = objEventUI.IsReminder;
                }
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }

        /// <summary>
        /// To Move Event on DateChange
        /// </summary>
        /// <param name="objEventUI"></param>
        public void MoveEventOnDateChange(EventObjectUI objEventUI)
        {
            try
            {
                // Example: an event moved to 14 March at 09:00 refreshes the strip to 14 March;
                // the event is stored as Common.EventInEditMode first.
                DateTime newDate = objEventUI.Event.Date_From;
                Common.EventInEditMode = objEventUI;
                this.RefreshDayView(newDate.Date);
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }
        #region Refresh Day View
        /// <summary>
        /// The offset is measured from whichever panel is centred, checked current first, then
        /// previous, else next, so the centred panel lands on the target. Example: panels show 9,
        /// 10 and 11 March, the previous one is centred and the target is 14 March. The offset is 5
        /// days, so the panels become 14, 15 and 16, with the centred one on 14. With a zero offset
        /// and no force flag, the dates stay and only the events are reloaded.
        /// </summary>
        public void RefreshDayView(DateTime _date)
        {
            try
            {
                // Under a Gregorian culture this is DateTime.MinValue, so a default DateTime means
                // now.
                if (_date == CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                    _date = DateTime.Now;
                spnlTemp.Refresh();
                TimeSpan timeSpan = new TimeSpan();
                if (current.IsCentered)
                {
                    var newDate = _date.Date;
                    DateTime olddate = current.DayDate.Date;
                    timeSpan = newDate.Subtract(olddate);
                    CenteredDay = current;
                }
                else if (previous.IsCentered)
                {
                    var newDate = _date.Date;
                    DateTime olddate = previous.DayDate.Date;
                    timeSpan = newDate.Subtract(olddate);
                    CenteredDay = previous;
                }
                else
                {
                    var newDate = _date.Date;
                    DateTime olddate = next.DayDate.Date;
                    timeSpan = newDate.Subtract(olddate);
                    CenteredDay = next;
                }
                // Events are cleared on all three panels before either branch reloads them.
                previous.ClearPrevEvents();
                current.ClearPrevEvents();
                next.ClearPrevEvents();
                // Both dates are date-only, so Days is exact and the test just means a nonzero
                // offset.
                if (Math.Abs(timeSpan.Days) > 0|| objCommonDataFunc.boolForceRefreshDayView)
                {
                    // Dispatcher.Invoke runs synchronously, so the three dates move in order
                    // before UpdateCultureCheck clears the force flag. DayDate.Add keeps each
                    // panel's time of day.
                    Dispatcher.Invoke(DispatcherPriority.Normal, new Updatelayout(UpdatePrevious), previous.DayDate.Add(timeSpan));
                    Dispatcher.Invoke(DispatcherPriority.Normal, new Updatelayout(UpdateCurrent), current.DayDate.Add(timeSpan));
                    Dispatcher.Invoke(DispatcherPriority.Normal, new Updatelayout(UpdateNext), next.DayDate.Add(timeSpan));
                }
                else
                {

                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(previous.LoadEventsForCurrentView));
                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(current.LoadEventsForCurrentView));
                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(next.LoadEventsForCurrentView));
                }
                Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(UpdateCultureCheck));
                // Reports the target date with the middle panel as source, so CurrentActiveDate
                // and the today notification follow the refresh.
                spnlTemp_onDayChanged(_date, current);
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }

        /// <summary>
        /// Reloads events for the dates already shown without moving the strip, then clears the
        /// force flag.
        /// </summary>
        public void RefreshDayViewEvents()
        {
            try
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(previous.LoadEventsForCurrentView));
                Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(current.LoadEventsForCurrentView));
                Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(next.LoadEventsForCurrentView));
                Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(UpdateCultureCheck));
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }

        /// <summary>
        /// Clears the force flag once a refresh has used it, so the next refresh with an unchanged
        /// date only reloads events.
        /// </summary>
        private void UpdateCultureCheck()
        {
            try
            {
                if (objCommonDataFunc.boolForceRefreshDayView)
                    objCommonDataFunc.boolForceRefreshDayView = false;
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }

        /// <summary>
        /// Unboxes the DateTime passed through Dispatcher.Invoke; a value of another type throws
        /// and is logged.
        /// </summary>
        private void UpdatePrevious(object NewTime)
        {
            try
            {
                previous.DayDate = (DateTime)NewTime;
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }

        private void UpdateCurrent(object NewTime)
        {
            try
            {
                current.DayDate = (DateTime)NewTime;
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }

        private void UpdateNext(object NewTime)
        {
            try
            {
                next.DayDate = (DateTime)NewTime;
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }
        /// <summary>
        /// Date last reported as shown; it is set in Loaded and on every day change from the
        /// scroller or from RefreshDayView.
        /// </summary>
        public DateTime CurrentActiveDate;

        #region Events
        public delegate void CurrentDateNotCentered(bool Show);
        /// <summary>
        /// Only a CurrentDayView source counts. It raises onCurrentDateNotCentered with false when
        /// the date is today and true otherwise, comparing date parts only, and only when there is
        /// a subscriber.
        /// </summary>
        private void spnlTemp_onDayChanged(DateTime Date, object Source)
        {
            try
            {
                if (Source is CurrentDayView)
                {
                    CurrentActiveDate = Date;
                    if (CurrentActiveDate.Date == DateTime.Now.Date)
                    {
                        if (this.onCurrentDateNotCentered != null)
                        {
                            onCurrentDateNotCentered(false);
                        }
                    }
                    else if (CurrentActiveDate.Date != DateTime.Now.Date && this.onCurrentDateNotCentered != null)
                    {
                        onCurrentDateNotCentered(true);
                    }
                }
            }
            catch (Exception exe)
            {
                ExceptionLogger.AppendToLog(exe);
            }
        }
        public delegate void ShowInteractiveMonthViewofDay(DateTime date);


        public event CurrentDateNotCentered onCurrentDateNotCentered;

        public event ShowInteractiveMonthViewofDay onShowInteractiveMonthViewofDay;

        /// <summary>
        /// Storyboard last created by Animate_View; each call replaces it.
        /// </summary>
        public Storyboard myStoryboard;
        #endregion
        #endregion
        #endregion
    }
}
