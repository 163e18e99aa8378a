using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using System.Threading;
using LorvoVan.Common;
using BelreRio.CommonControls;
using BelreRio.Objects;
using System.Globalization;

namespace BelreRio.Controls
{
    /// <summary>
    /// Interaction logic for MonthView.xaml
    /// </summary>
    public partial class MonthView : UserControl
    {
        /// <summary>
        /// This is captured once per process and is updated only in RefreshMonthView when the day
        /// changes.
        /// </summary>
        private static DateTime CurrentSystemDate = DateTime.Now;
        public delegate void dayClicked(DateTime Date);

        private DateTime _dateMonthYear;

        private CurrentMonthView previous;
        private CurrentMonthView current;
        private CurrentMonthView next;

        private TouchScrollerContainer spnlTemp;

        private Grid _grdMain;
        private bool _loaded;
        private bool _transition;
        private bool isInteractiveLayout;
        private bool hasLoaded;
        public bool IsInteractiveLayout
        {
            get { return isInteractiveLayout; }
            set { isInteractiveLayout = value; }
        }

        /* Method for Calling External EventHandler to the DayClicked Event */
        public event dayClicked DayClicked;

        /*Registering the ViewLoaded property to the XAML file*/
        public static readonly DependencyProperty ViewLoadedProperty =
            DependencyProperty.Register("IsLoadedView", typeof(bool), typeof(MonthView));

        public static readonly DependencyProperty LoadTransitionProperty =
          DependencyProperty.Register("LoadTransition", typeof(bool), typeof(MonthView), new PropertyMetadata(true));


        #region Constructor

        static MonthView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthView), new FrameworkPropertyMetadata(typeof(MonthView)));
        }

        BelreRio.DAL.Common.CommonDataFunctions objCommonDataFunc = BelreRio.DAL.Common.CommonDataFunctions.Instance;

        /// <summary>
        /// Constructor to Initialize the MonthView 
        /// </summary>
        public MonthView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor to Initialize the MonthView for the given Month and Year
        /// </summary>
        /// <param name="Year">Year value for which MonthView will be Rendered</param>
        /// <param name="Month">Month(Index) value for which MonthView will be Rendered</param>
        public MonthView(int Year, int Month)
        {
            this.InitializeComponent();

            // Only the month and year are kept; the day is always normalised to 1.
            _dateMonthYear = new DateTime(Year, Month, 1);

            /*Method for registering to the Loaded Event*/
            this.Loaded += new RoutedEventHandler(MonthView_Loaded);

            /*Method for registering to the Unloaded Event*/
            this.Unloaded += new RoutedEventHandler(MonthView_Unloaded);
        }

        #endregion
        #region State - Loaded , IsTransistion

        /// <summary>
        /// Boolean value determining whether the UI is loaded or not.
        /// </summary>
        public bool IsLoadedView
        {
            get { return _loaded; }
            set { _loaded = value; }
        }

        /// <summary>
        /// Before the template grid has been found, setting this only stores the value and runs no
        /// animation. True fades the view in and rebinds the scroller's content rendering. False
        /// fades it out and releases that rendering.
        /// </summary>
        public bool LoadTransition
        {
            get { return _transition; }
            set
            {
                _transition = value;
                //code to set the transition effect starts
                if (_grdMain != null)
                {
                    if (value)
                    {
                        //Opacity 0 -> 1
                        Animate_View(0.35, 1.04, 1.00, 1.04, 1.00, 24, 0, 0, 1);
                        if (spnlTemp != null)
                        {
                            spnlTemp.Scroller.BindContentRendring();
                        }
                    }
                    else
                    {
                        //Opacity 1 -> 0
                        Animate_View(0.05, 1.00, 0.87, 1.00, 0.87, 0, -35, 1, 0);
                        if (spnlTemp != null)
                        {
                            spnlTemp.Scroller.ReleaseContentRendring();
                        }
                    }
                }
                //code to set the transition effect ends
            }
        }

        #endregion

        #region Methods for Transistion effect

        /// <summary>
        /// Animates UI when a new view is loaded onto the screen.
        /// </summary>
        /// <param name="Time">Animation duration</param>
        /// <param name="scaleXStart">Start value for ScaleX</param>
        /// <param name="scaleXEnd">End value for ScaleX</param>
        /// <param name="scaleYStart">Start value for ScaleY</param>
        /// <param name="scaleYEnd">End value for ScaleY</param>
        /// <param name="TransYStart">Start value for TranslationY</param>
        /// <param name="TransYEnd">End value for TranslationY</param>
        /// <param name="OpacityStartValue">Start value for Opacity</param>
        /// <param name="OpacityEndValue">End value for Opacity</param>
        public void Animate_View(double Time, double scaleXStart, double scaleXEnd, double scaleYStart,
            double scaleYEnd, double TransYStart, double TransYEnd, double OpacityStartValue, double OpacityEndValue)
        {
            try
            {
                /*Animation to change the Opacity from the given start value to end value*/
                DoubleAnimation _xOpacityAnimation = new DoubleAnimation();

                /*Start value for the Opacity*/
                _xOpacityAnimation.From = OpacityStartValue;

                /*End value for the Opacity*/
                _xOpacityAnimation.To = OpacityEndValue;

                /*Duration for which the animation is going to last.*/
                _xOpacityAnimation.Duration = new Duration(TimeSpan.FromSeconds(Time));

                /*Boolean value for reversing the animation at the end*/
                _xOpacityAnimation.AutoReverse = false;

                /*Registering the animations for the Grid Name for which it applies*/
                Storyboard.SetTargetName(_xOpacityAnimation, _grdMain.Name);

                /*Registering the property for which the animation applies, in this case it is Opacity*/
                Storyboard.SetTargetProperty(_xOpacityAnimation, new PropertyPath(UIElement.OpacityProperty));

                /*Container for holding the animation - Storyboard*/
                Storyboard _xRenderStoryboard = new Storyboard();

                /*Adding animations to the Storyboard*/
                _xRenderStoryboard.Children.Add(_xOpacityAnimation);

                /*Begin the animation of the storyboard*/
                BeginStoryboard myBeginStoryboard = new BeginStoryboard();
                myBeginStoryboard.Storyboard = _xRenderStoryboard;
                myBeginStoryboard.Storyboard.Begin(_grdMain);

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region Methods for MonthView Control

        private void MonthView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again each time the control is re-attached to the tree. The flag
                // stops the panes and the handlers from being created twice. Unloaded resets it,
                // so the handlers removed there are added again on the next load.
                if (!hasLoaded)
                {

                    System.Globalization.Calendar objCal = CultureInfo.InvariantCulture.Calendar;

                    /*If the Main Grid is null.*/
                    if (_grdMain == null)
                    {
                        /*Trying to get the found from the XAML Template*/
                        _grdMain = this.Template.FindName("grdMain", this) as Grid;
                    }
                    /*If StackPanel is null.*/
                    if (spnlTemp == null)
                    {
                        spnlTemp = this.Template.FindName("spnlCurMonthViewContainer", this) as TouchScrollerContainer;

                        // Index 1 is the middle of the three panes, so the current month starts
                        // selected.
                        spnlTemp.Scroller.SetIntialSelectedItemIndex(1);

                        // The interactive layout uses a narrower panel with no centre offset. The
                        // non-interactive layout shows a wider panel offset by 180 so the side
                        // months stay visible.
                        if (IsInteractiveLayout)
                        {
                            Common.CurrentLoadedView = "MonthView";
                            spnlTemp.Scroller.VisibleWidthOfPanel = 900;
                            spnlTemp.Scroller.ChildSize = new Size(740, 660);
                            spnlTemp.Scroller.CenterOffset = 0;
                            spnlTemp.Scroller.IsInteractiveView = true;
                            spnlTemp.Style = this.FindResource("BelreRioTouchScrollerInteractiveKey") as Style;
                        }
                        else
                        {
                            spnlTemp.Scroller.VisibleWidthOfPanel = 1400;
                            spnlTemp.Scroller.ChildSize = new Size(740, 600);
                            spnlTemp.Scroller.CenterOffset = 180;
                            spnlTemp.Scroller.IsInteractiveView = false;
                            spnlTemp.Style = this.FindResource("BelreRioTouchScrollerKey") as Style;
                        }
                    }

                    // These starting values are always overwritten by the branches below.
                    int previousMonth = 1;
                    int nextMonth = 12;
                    int previousYear = 2000;
                    int nextYear = 2001;

                    // For the first month, the previous pane is the last month of the year before.
                    // GetMonthsInYear gives that month's number, so for a 12-month year it is
                    // month 12 of year - 1.
                    if (objCal.GetMonth(_dateMonthYear) == 1)
                    {
                        previousMonth = objCal.GetMonthsInYear(objCal.GetYear(_dateMonthYear) - 1);
                        previousYear = objCal.GetYear(_dateMonthYear) - 1;
                    }
                    else
                    {
                        previousMonth = objCal.GetMonth(_dateMonthYear) - 1;
                        previousYear = objCal.GetYear(_dateMonthYear);
                    }

                    // For the last month, the next pane wraps to month 1 of the following year.
                    if (_dateMonthYear.Month == objCal.GetMonthsInYear(objCal.GetYear(_dateMonthYear)))
                    {
                        nextMonth = 1;
                        nextYear = objCal.GetYear(_dateMonthYear) + 1;
                    }
                    else
                    {
                        nextMonth = objCal.GetMonth(_dateMonthYear) + 1;
                        nextYear = objCal.GetYear(_dateMonthYear);
                    }

                    /*Creating CurrentMonthView for the previous, current and next month*/
                    if (previous == null)
                    {
                        previous = new CurrentMonthView(previousMonth, previousYear);
                        previous.IsInteractiveLayout = IsInteractiveLayout;
                        previous.Margin = new Thickness(0, 0, 10, 0);
                        spnlTemp.Scroller.Children.Add(previous);
                    }
                    if (current == null)
                    {
                        current = new CurrentMonthView(_dateMonthYear.Month, _dateMonthYear.Year);
                        current.IsInteractiveLayout = IsInteractiveLayout;
                        current.Margin = new Thickness(0, 0, 10, 0);
                        spnlTemp.Children.Add(current);
                        current.IsCentered = true;
                    }
                    if (next == null)
                    {
                        next = new CurrentMonthView(nextMonth, nextYear);
                        next.IsInteractiveLayout = IsInteractiveLayout;
                        next.Margin = new Thickness(0, 0, 10, 0);
                        spnlTemp.Children.Add(next);
                    }

                    if (previous != null)
                    {
                        /*Register to the Events of CurrentMonthView for Channel all the Events*/
                        previous.DayClicked += new CurrentMonthView.dayClicked(previous_DayClicked);
                    }
                    if (current != null)
                    {
                        /*Register to the Events of CurrentMonthView for Channel all the Events*/
                        current.DayClicked += new CurrentMonthView.dayClicked(current_DayClicked);
                    }
                    if (next != null)
                    {
                        /*Register to the Events of CurrentMonthView for Channel all the Events*/
                        next.DayClicked += new CurrentMonthView.dayClicked(next_DayClicked);
                    }

                    // This is a static event, so it keeps a reference to this control until
                    // Unloaded removes the handler.
                    Common.OnRaiseMonthViewRefreshEvent += new Common.RaiseMonthViewRefreshEvent(Common_OnRaiseMonthViewRefreshEvent);

                    hasLoaded = true;
                    /*End - Creation of CurrentMonthView*/
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// When the animated event list is shown and not minimised, the panel is widened to 1280.
        /// Otherwise it returns to the default interactive width of 900. The other scroller
        /// settings match the interactive branch in MonthView_Loaded.
        /// </summary>
        public void SetWidthOfMonthViewForInteractiveLayout()
        {
            if (Common.boolIsAnimationForEventList && !EventsList.boolIsEventListMinimized)
            {
                spnlTemp.Scroller.VisibleWidthOfPanel = 1280;
                spnlTemp.Scroller.CenterOffset = 5;
            }
            else
            {
                spnlTemp.Scroller.VisibleWidthOfPanel = 900;
                spnlTemp.Scroller.CenterOffset = 0;
            }

            // The container is measured and refreshed before the child size and style are
            // reapplied.
            spnlTemp.Measure(new Size(200, 200));
            spnlTemp.Refresh();

            spnlTemp.Scroller.ChildSize = new Size(740, 660);
            spnlTemp.Scroller.IsInteractiveView = true;
            spnlTemp.Style = this.FindResource("BelreRioTouchScrollerInteractiveKey") as Style;
        }

        private void MonthView_Unloaded(object sender, RoutedEventArgs e)
        {
            // If loading failed before the panes were created, the unsubscribe calls throw here.
            // The exception is logged, and hasLoaded is then left unchanged.
            try
            {
                /*Un-registering the Events of CurrentMonthView*/
                previous.DayClicked -= new CurrentMonthView.dayClicked(previous_DayClicked);
                current.DayClicked -= new CurrentMonthView.dayClicked(current_DayClicked);
                next.DayClicked -= new CurrentMonthView.dayClicked(next_DayClicked);

                // Removing the handler with a new delegate works because delegates to the same
                // method on the same instance compare equal.
                Common.OnRaiseMonthViewRefreshEvent -= new Common.RaiseMonthViewRefreshEvent(Common_OnRaiseMonthViewRefreshEvent);
                hasLoaded = false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Raised through the static event in Common. It re-renders all three panes on the calling
        /// thread.
        /// </summary>
        private void Common_OnRaiseMonthViewRefreshEvent()
        {
            previous.RenderMonthView();
            current.RenderMonthView();
            next.RenderMonthView();
        }

        /// <summary>
        /// Taps from any pane go to the host's DayClicked. With no subscriber, the tap is logged
        /// and dropped.
        /// </summary>
        private void next_DayClicked(DateTime Date)
        {
            if (DayClicked != null)
            {
                DayClicked(Date);
            }
            else
            {
                ExceptionLogger.AppendToLog("\"DayClicked\" is null @ next_DayClicked() in MonthView.xaml.cs");
            }
        }

        private void previous_DayClicked(DateTime Date)
        {
            if (DayClicked != null)
            {
                DayClicked(Date);
            }
            else
            {
                ExceptionLogger.AppendToLog("\"DayClicked\" is null @ previous_DayClicked() in MonthView.xaml.cs");
            }
        }

        private void current_DayClicked(DateTime Date)
        {
            if (DayClicked != null)
            {
                DayClicked(Date);
            }
            else
            {
                ExceptionLogger.AppendToLog("\"DayClicked\" is null @ current_DayClicked() in MonthView.xaml.cs");
            }
        }

        /// <summary>
        /// An added event is only added to the current pane. An edited event re-renders all three
        /// panes. Any other state changes nothing.
        /// </summary>
        public void RefreshCurrentMonthView(EventObject Event)
        {
            if (current != null)
            {
                /*If the Events are newly added, or else, if it was just edited.*/
                if (Event.EventState == EventObject.EventStates.Added)
                {
                    current.AddNewEvent(Event);
                }
                else if (Event.EventState == EventObject.EventStates.Edited)
                {
                    previous.RenderMonthView();
                    current.RenderMonthView();
                    next.RenderMonthView();
                }
            }
            else
            {
                ExceptionLogger.AppendToLog("\"current\" is null @ RefreshCurrentMonthView() in MonthView.xaml.cs");
            }
        }

        /// <summary>
        /// Refreshes Month View for the given DateTime
        /// </summary>
        /// <param name="_date">DateTime value for which the month view should be refreshed</param>
        public void RefreshMonthView(DateTime _date)
        {
            try
            {
                int iValue = 0;
                int iValue2 = 0;

                // A DateTime left at its default value equals the calendar's minimum supported
                // date. It is treated as "no date" and replaced with today.
                if (_date.Date == CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                {
                    _date = DateTime.Now;
                }

                spnlTemp.Refresh();
                // The pane marked as centred is the reference month, because the scroller may have
                // moved the selection off the middle pane. All three panes are then shifted by the
                // same offset, so they stay consecutive.
                if (current.IsCentered)
                {
                    /*Find the difference in month from current MonthDate to the new MonthDate*/
                    iValue = _date.Date.Month - current.MonthDate.Month;

                    /*Find the difference in year from current MonthDate to the new MonthDate*/
                    iValue2 = _date.Date.Year - current.MonthDate.Year;
                }
                else if (previous.IsCentered)
                {
                    /*Find the difference in month from current MonthDate to the new MonthDate*/
                    iValue = _date.Date.Month - previous.MonthDate.Month;

                    /*Find the difference in year from current MonthDate to the new MonthDate*/
                    iValue2 = _date.Date.Year - previous.MonthDate.Year;
                }
                else
                {
                    /*Find the difference in month from current MonthDate to the new MonthDate*/
                    iValue = _date.Date.Month - next.MonthDate.Month;

                    /*Find the difference in year from current MonthDate to the new MonthDate*/
                    iValue2 = _date.Date.Year - next.MonthDate.Year;
                }

                /*To find the new MonthDate*/
                iValue = iValue + (12 * iValue2);

                /*Clean up the events of the MonthView grids*/
                previous.CleanUpGridEvents();
                next.CleanUpGridEvents();
                current.CleanUpGridEvents();

                /*Check if it jumps to a new month or just has changed the date in the current month.*/
                if (Math.Abs(iValue) > 0 || objCommonDataFunc.boolForceRefreshMonthView == true)
                {
                    /*Dispatching the DateTime back to the UI thread.*/
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Updatelayout(UpdatePrevious), previous.MonthDate.AddMonths(iValue));

                    /*Dispatching the DateTime back to the UI thread.*/
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Updatelayout(UpdateCurrent), current.MonthDate.AddMonths(iValue));

                    /*Dispatching the DateTime back to the UI thread.*/
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Updatelayout(UpdateNext), next.MonthDate.AddMonths(iValue));
                }
                else
                {
                    // CurrentSystemDate is static, so every MonthView shares it. When the calendar
                    // day has changed since the last check, all three panes are fully re-rendered
                    // instead of only having their events reloaded.
                    if (CurrentSystemDate.Date != DateTime.Now.Date)
                    {
                        CurrentSystemDate = DateTime.Now;
                        // BeginInvoke calls at the same priority run in the order they were
                        // queued, so the panes update as previous, current, next after this method
                        // returns.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(previous.RenderMonthView));
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(current.RenderMonthView));
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(next.RenderMonthView));
                    }
                    else
                    {
                        if (IsInteractiveLayout)
                        {
                            /*Dispatching the refresh back to the UI thread.*/
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(previous.SetEventsStyleForCurrentMonthView));

                            /*Dispatching the refresh back to the UI thread.*/
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(current.SetEventsStyleForCurrentMonthView));

                            /*Dispatching the refresh back to the UI thread.*/
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(next.SetEventsStyleForCurrentMonthView));
                        }
                        else
                        {
                            /*Dispatching the refresh back to the UI thread.*/
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(previous.LoadEventsForCurrentMonthView));

                            /*Dispatching the refresh back to the UI thread.*/
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(current.LoadEventsForCurrentMonthView));

                            /*Dispatching the refresh back to the UI thread.*/
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(next.LoadEventsForCurrentMonthView));
                        }
                    }
                }

                /*Dispatching the culture check back to the UI thread.*/
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(UpdateCultureCheck));
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This reloads or restyles the events of the three panes without changing their months. It
        /// then clears the force flag the same way RefreshMonthView does.
        /// </summary>
        public void RefreshMonthViewEvents()
        {
            try
            {
                if (IsInteractiveLayout)
                {
                    /*Dispatching the refresh back to the UI thread.*/
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(previous.SetEventsStyleForCurrentMonthView));

                    /*Dispatching the refresh back to the UI thread.*/
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(current.SetEventsStyleForCurrentMonthView));

                    /*Dispatching the refresh back to the UI thread.*/
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(next.SetEventsStyleForCurrentMonthView));
                }
                else
                {
                    /*Dispatching the refresh back to the UI thread.*/
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(previous.LoadEventsForCurrentMonthView));

                    /*Dispatching the refresh back to the UI thread.*/
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(current.LoadEventsForCurrentMonthView));

                    /*Dispatching the refresh back to the UI thread.*/
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(next.LoadEventsForCurrentMonthView));
                }

                /*Dispatching the culture check back to the UI thread.*/
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(UpdateCultureCheck));
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// This only resets the flag that forces the next RefreshMonthView to rebuild the months.
        /// </summary>
        private void UpdateCultureCheck()
        {
            if (objCommonDataFunc.boolForceRefreshMonthView == true)
            {
                objCommonDataFunc.boolForceRefreshMonthView = false;
            }
        }

        /*For dispatching the delegate back to the UI thread.*/
        private delegate void Updatelayout(object NewTime);

        /*Update the Month for the Grid with the given DateTime object*/
        private void UpdatePrevious(object NewTime)
        {
            // NewTime is always a DateTime boxed by the BeginInvoke calls in RefreshMonthView.
            // Setting MonthDate moves the pane to that month.
            try
            {
                /*Update the Month for the Grid with the given Date*/
                previous.MonthDate = (DateTime)NewTime;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /*Update the Month for the Grid with the given DateTime object*/
        private void UpdateNext(object NewTime)
        {
            try
            {
                /*Update the Month for the Grid with the given Date*/
                next.MonthDate = (DateTime)NewTime;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /*Update the Month for the Grid with the given DateTime object*/
        private void UpdateCurrent(object NewTime)
        {
            try
            {
                /*Update the Month for the Grid with the given MonthDate*/
                current.MonthDate = (DateTime)NewTime;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion
    }
}
