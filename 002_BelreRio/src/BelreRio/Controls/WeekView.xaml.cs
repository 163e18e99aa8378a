namespace BelreRio.Controls
{ 
    #region Using Directives
    
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Globalization;
    #endregion
  
    public partial class WeekView : UserControl
    {
        #region Class members
        public CurrentWeekView CenterWeek;
        private static DateTime CurrentSystemDate = DateTime.Now; 
		private DateTime _dateStart;
        private DateTime _dateEnd;
        public CurrentWeekView previous;
        public CurrentWeekView current;
        public CurrentWeekView next;
		private TouchScrollerContainer spnlTemp;
		private Grid _grdMain;
        private bool _loaded = false;
        private bool hasLoaded = false;
        
        public event WeekDayClicked DayClicked;
        /// <summary>
        /// Represents the method that handles the DayClicked event
        /// </summary>
        /// <param name="Date"></param>
        public delegate void WeekDayClicked(DateTime Date);
        /// <summary>
        /// Is the WeekView View Loaded for the Very First Time(Instance)
        /// </summary>
        public static readonly DependencyProperty ViewLoadedProperty =
        DependencyProperty.Register("IsLoadedView", typeof(bool), typeof(WeekView));
        /// <summary>
        /// Defines if to run a Storyboard Animation when the User Load the Week View
        /// </summary>
        public static readonly DependencyProperty LoadTransitionProperty =
            DependencyProperty.Register("LoadTransition", typeof(bool), typeof(WeekView), new PropertyMetadata(true));
        /// <summary>
        /// Defines if to run a Storyboard Animation when the User UnLoads the Week View
        /// </summary>
        public static readonly DependencyProperty UnLoadTransitionProperty =
            DependencyProperty.Register("UnLoadTransition", typeof(bool), typeof(WeekView), new PropertyMetadata(false));
        #endregion

        #region Constructors
        static WeekView()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(WeekView), new FrameworkPropertyMetadata(typeof(WeekView)));                          
		}

        public WeekView()
        {										
			InitializeComponent();    	           
        }

        /// <summary>
        /// Constructor for WeekView Start and End Date
        /// </summary>
        /// <param name="dateStart"></param>
        /// <param name="dateEnd"></param>
        public WeekView(DateTime dateStart, DateTime dateEnd)
        {
            this.InitializeComponent();
            _dateStart = dateStart;
            _dateEnd = dateEnd;
            Loaded += WeekView_Loaded;
            Unloaded += WeekView_Unloaded;
        }
        #endregion

        #region Dependency  Properties

        public bool IsLoadedView
        {
            get { return _loaded; }
            set { _loaded = value; }
        }

        public bool LoadTransition
        {
            get { return (bool)GetValue(LoadTransitionProperty); }
            set
            {
                SetValue(LoadTransitionProperty, value);
                // The animation and the rendering bind or release run only once the template grid
                // has been found. Values set before Loaded are stored but play nothing.
                if (_grdMain != null)
                    if (value)
                    {
                        // Showing fades opacity from 0 to 1 over 0.35 seconds and resumes scroller
                        // content rendering.
                        Animate_View(0.35, 1.04, 1, 1.04, 1, 24, 0, 0.0, 1);
                        if (spnlTemp != null)
                            spnlTemp.Scroller.BindContentRendring();							
                    }
                    else
                    {
                        // Hiding fades opacity from 1 to 0 over 0.05 seconds and releases scroller
                        // content rendering.
                        Animate_View(0.05, 1.00, 0.87, 1.00, 0.87, 00, -35, 1.0, 0.0);
                        if (spnlTemp != null)                        
                            spnlTemp.Scroller.ReleaseContentRendring();								
                    }
            }
        }

        public bool UnLoadTransition
        {
            get { return (bool)GetValue(UnLoadTransitionProperty); }
            set { SetValue(UnLoadTransitionProperty, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Plays A Storyboard Transition Animation
        /// </summary>
        public void Animate_View(double Time, double scaleXStart, double scaleXEnd, double scaleYStart, double scaleYEnd, double TransYStart, double TransYEnd,
                                 double OpacityStartValue, double OpacityEndValue)
        {
            _ = UIElement.RenderTransformProperty;
            _ = TransformGroup.ChildrenProperty;

            _ = TranslateTransform.XProperty;
            _ = TranslateTransform.YProperty;

            _ = ScaleTransform.ScaleXProperty;
            _ = ScaleTransform.ScaleYProperty;


            _ = RotateTransform.AngleProperty;


            _ = UIElement.OpacityProperty;

            // Setup Opacy Animation

            DoubleAnimation da3 = new DoubleAnimation();
            da3.From = OpacityStartValue;
            da3.To = OpacityEndValue;
            da3.Duration = new Duration(TimeSpan.FromSeconds(Time));
            da3.AutoReverse = false;
            // Targeting by name needs _grdMain to carry a Name, and Begin is given _grdMain so
            // that the name resolves within that element's scope.
            Storyboard.SetTargetName(da3, _grdMain.Name);
            Storyboard.SetTargetProperty(da3, new PropertyPath(UIElement.OpacityProperty));

            // Create a storyboard to apply the Storyboards
            Storyboard sb = new Storyboard();
            sb.Children.Add(da3);
            BeginStoryboard bsb = new BeginStoryboard();
            bsb.Storyboard = sb;
            bsb.Storyboard.Begin(_grdMain);
        }

        /// <summary>
        /// Fires When WeekView is Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WeekView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // hasLoaded keeps a repeated Loaded event from adding children and handlers twice.
                // Unloaded clears it, and on the next load the existing week views are kept rather
                // than rebuilt.
                if (!hasLoaded)
                {
                    // Template parts are looked up only once and cached. The control must have a
                    // template containing grdMain and spnlCurWeekViewContainer before Loaded
                    // fires.
                    if (_grdMain == null)
                        _grdMain = this.Template.FindName("grdMain", this) as Grid;
					if (spnlTemp == null)
					{
						spnlTemp = this.Template.FindName("spnlCurWeekViewContainer", this) as TouchScrollerContainer;
						// Index 1 selects the second child. Because children are added in the
						// order previous, current, next, that child is current, and the order of
						// the Add calls below must stay the same for this to hold.
						spnlTemp.Scroller.SetIntialSelectedItemIndex(1);                           
                        spnlTemp.Scroller.ChildSize = new Size(740, 600);
                        spnlTemp.Scroller.CenterOffset = 180;
					}

                    //Instatiate and Add Previous WeekView Instance to the Panel
                    if (previous == null)
                    {
                        // Previous and next are offset by exactly seven days from both the start
                        // and the end date, so the three panels show consecutive weeks.
                        previous = new CurrentWeekView(_dateStart.AddDays(-7), _dateEnd.AddDays(-7));
                        previous.Margin = new Thickness(0, 0, 10, 0);
                        spnlTemp.Children.Add(previous);                       
                    }
                    //Instatiate and Add Current WeekView Instance to the Panel
                    if (current == null)
                    {
                        current = new CurrentWeekView(_dateStart, _dateEnd);
                        current.Margin = new Thickness(0, 0, 10, 0);
                        spnlTemp.Children.Add(current);
                        // Only current is marked centred at creation, which RefreshWeekView relies
                        // on until the scroller reports a different active week.
                        current.IsCentered = true;
                    }
                    //Instatiate and Add Next WeekView Instance to the Panel
                    if (next == null)
                    {
                        next = new CurrentWeekView(_dateStart.AddDays(7), _dateEnd.AddDays(7));
                        next.Margin = new Thickness(0, 0, 10, 0);
                        spnlTemp.Children.Add(next);
                    }
                    //Handle Day Clicked Event on the Previous WeekView
                    if (previous != null)
                    {
                        previous.DayClicked += new CurrentWeekView.WeekDayClicked(previous_DayClicked);
                        previous.onActiveWeekViewChange += new CurrentWeekView.ActiveWeekViewChange(onActiveWeekViewChange);
                    }
                    //Handle Day Clicked Event on the Current WeekView
                    if (current != null)
                    {
                        current.DayClicked += new CurrentWeekView.WeekDayClicked(current_DayClicked);
                        current.onActiveWeekViewChange += new CurrentWeekView.ActiveWeekViewChange(onActiveWeekViewChange);
                    }
                    //Handle Day Clicked Event on the Next WeekView
                    if (next != null)
                    {
                        next.DayClicked += new CurrentWeekView.WeekDayClicked(next_DayClicked);
                        next.onActiveWeekViewChange += new CurrentWeekView.ActiveWeekViewChange(onActiveWeekViewChange);
                    }
                    // The shared refresh event is subscribed only after all three views exist,
                    // because its handler renders each of them without checking for null.
                    CommonControls.Common.OnRaiseWeekViewRefreshEvent += Common_OnRaiseWeekViewRefreshEvent;
                }
                // Errors during loading are logged and not rethrown, so a failed load leaves the
                // panel partly built.
                hasLoaded = true;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Sets the Centered WeekView
        /// </summary>
        /// <param name="ActiveCurrentWeekView"></param>
		void onActiveWeekViewChange(CurrentWeekView ActiveCurrentWeekView)
		{
			
			// CenterWeek follows whichever week the scroller reports as active.
			CenterWeek = ActiveCurrentWeekView;
		}

        /// <summary>
        /// Fires When WeekView UnLoaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WeekView_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (previous != null)
                    previous.DayClicked -= new CurrentWeekView.WeekDayClicked(previous_DayClicked);

                if (current != null)
                    current.DayClicked -= new CurrentWeekView.WeekDayClicked(current_DayClicked);

                if (next != null)
                    next.DayClicked -= new CurrentWeekView.WeekDayClicked(next_DayClicked);
                // Unsubscribing from the static event stops it from keeping this control alive and
                // re-rendering it after it leaves the tree.
                CommonControls.Common.OnRaiseWeekViewRefreshEvent -= Common_OnRaiseWeekViewRefreshEvent;
                hasLoaded = false;
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        private void Common_OnRaiseWeekViewRefreshEvent()
        {
            previous.RenderWeekView();
            current.RenderWeekView();
            next.RenderWeekView();
        }

        /// <summary>
        /// Method Execute when DayClicked triggered for Next WeekView
        /// </summary>
        /// <param name="Date"></param>
        void next_DayClicked(DateTime Date)
        {
            // The click is forwarded to the host. With no subscriber it is logged instead of
            // raised.
            if (DayClicked != null)
                DayClicked(Date);
            else LorvoVan.Common.ExceptionLogger.AppendToLog("\"DayClicked\" is null @ next_DayClicked() in WeekView.xaml.cs");
        }

        /// <summary>
        /// Method Execute when DayClicked triggered for Previous WeekView
        /// </summary>
        /// <param name="Date"></param>
        void previous_DayClicked(DateTime Date)
        {
            if (DayClicked != null)
                DayClicked(Date);
            else LorvoVan.Common.ExceptionLogger.AppendToLog("\"DayClicked\" is null @ previous_DayClicked() in WeekView.xaml.cs");
        }

        /// <summary>
        /// Method Execute when DayClicked triggered for Current WeekView
        /// </summary>
        /// <param name="Date"></param>
        void current_DayClicked(DateTime Date)
        {
            if (DayClicked != null)
                DayClicked(Date);
            else LorvoVan.Common.ExceptionLogger.AppendToLog("\"DayClicked\" is null @ current_DayClicked() in WeekView.xaml.cs");
        }

        /// <summary>
        /// Adds a new Event to the Current WeekView
        /// </summary>
        public void RefreshCurrentWeekView(Objects.EventObject Event)
        {
            // A new event always goes to the current instance, even when another week is centred
            // in the scroller.
            if (current != null)
                current.AddNewEvent(Event);
            else LorvoVan.Common.ExceptionLogger.AppendToLog("\"current\" is null @ RefreshCurrentWeekView() in WeekView.xaml.cs");
        }

        /// <summary>
        /// Refresh WeekView
        /// </summary>
        /// <param name="_date"></param>
        public void RefreshWeekView(DateTime _date)
        {
            try
            {
                DAL.Common.CommonDataFunctions data = BelreRio.DAL.Common.CommonDataFunctions.Instance;
                TimeSpan interval = new TimeSpan(0);
                // A date equal to the calendar's minimum supported date (as with
                // default(DateTime)) is read as "no date given" and replaced by the present
                // moment.
                if (_date.Date == CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime)
                    _date = DateTime.Now;
                if (spnlTemp != null)
                    spnlTemp.Refresh();

                //Check if the Current Displayed WeekView is the Center WeekView
                if (current.IsCentered)
                {
                    // Only the Date parts are subtracted, so the time of day never makes the
                    // interval non-zero. The interval is measured against whichever week is
                    // centred, not always against current.
                    interval = _date.Date.Subtract(current.WeekDate.Date);
                    CenterWeek = current;
				}
                //Check if the Previous Displayed WeekView is the Center WeekView
                else if (previous.IsCentered)
                {
                    interval = _date.Date.Subtract(previous.WeekDate.Date);
                    CenterWeek = previous;
				}
                //Check if the Next Displayed WeekView is the Center WeekView
                else
                {
                    interval = _date.Date.Subtract(next.WeekDate.Date);
                    CenterWeek = next;
				}
                // Whenever the centred week has not loaded yet or the requested date falls on
                // another day, all three weeks move by the same interval, so they stay seven days
                // apart. For example, if the centred WeekDate is 10 March and the requested date
                // is 24 March, the interval is 14 days: previous goes from 3 to 17 March, the
                // centred week to 24 March and next from 17 to 31 March.
                if (!CenterWeek.IsWeekViewLoaded || Math.Abs(interval.Days) > 0)
                {
                    //Adjust all the WeekViews Instances to Match Date
                    previous.WeekDate = previous.WeekDate.Add(interval);
                    current.WeekDate = current.WeekDate.Add(interval);
                    next.WeekDate = next.WeekDate.Add(interval);
                }
                else if ((CurrentSystemDate.Date != DateTime.Now.Date) || data.boolForceRefreshCalendarView)
                {
                    // Storing the new date means the next same-day refresh falls through to the
                    // lighter event reload.
                    CurrentSystemDate = DateTime.Now;
                    //Redraw and Rerender all WeekViews
                    previous.RenderWeekView();
                    current.RenderWeekView();
                    next.RenderWeekView();
                }
                else
                {
                    //Clear and Redraw Events on All WeekView
                    previous.LoadEventsForCurrentWeekView();
                    current.LoadEventsForCurrentWeekView();
                    next.LoadEventsForCurrentWeekView();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Refresh The Current Events on WeekViews
        /// </summary>
        public void RefreshWeekViewEvents()
        {
            // Event lists are reloaded without changing any week's date. The sync calls this from
            // a worker thread, so the reload is handed to the UI thread. If called before the
            // views are built, the resulting error is logged.
            try
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(previous.LoadEventsForCurrentWeekView));
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(current.LoadEventsForCurrentWeekView));
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(next.LoadEventsForCurrentWeekView));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion
    }
}
