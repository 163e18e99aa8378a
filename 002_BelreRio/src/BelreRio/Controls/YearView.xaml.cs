/*
 * Shows a calendar year as three CurrentYearView panels for the previous, current and next year,
 * placed in a touch scroller taken from the control template, and forwards their month clicks
 * through one MonthClicked event. Building is deferred: the year constructor hooks Loaded, which
 * queues LoadYear once per load cycle, and Unloaded detaches the child handlers so the next load
 * can attach them again. ResetToYear shifts all three panels by the same number of years so the
 * centered panel shows the requested year. It re-renders them only when the day has changed or a
 * shared force-refresh flag is set, and then clears that flag. LoadTransition fades the template's
 * main grid in or out.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Threading;
using LorvoVan.Common;
using BelreRio.DAL.Common;
namespace BelreRio.Controls
{
    public partial class YearView : UserControl
    {
        /// <summary>
        /// Registered with a default of true; the CLR property below keeps its value in
        /// _transition.
        /// </summary>
        public static readonly DependencyProperty LoadTransitionProperty = DependencyProperty.Register("LoadTransition", typeof(bool), typeof(YearView), new PropertyMetadata(true));
        /// <summary>
        /// Shared singleton whose boolForceRefreshYearView flag is read in RefreshYearView and
        /// cleared in UpdateCultureCheck.
        /// </summary>
        private BelreRio.DAL.Common.CommonDataFunctions objCommonDataFunc = BelreRio.DAL.Common.CommonDataFunctions.Instance;
        /// <summary>
        /// Always January 1 of the year being shown; the three panels are built from its Year.
        /// </summary>
        private DateTime _dateYear;
        /// <summary>
        /// Static, so all YearView instances share it; it records when the panels were last fully
        /// rendered, and RefreshYearView compares its date with today's.
        /// </summary>
        private static DateTime CurrentSystemDate = DateTime.Now;
        bool _transition;
        /// <summary>
        /// Panels for year Y-1, Y and Y+1, created once in LoadYear and reused on later loads.
        /// </summary>
        CurrentYearView previous;
        CurrentYearView current;
        CurrentYearView next;

        /// <summary>
        /// Taken from the template in LoadYear; it is null until then, so RefreshYearView must not
        /// run before the first load.
        /// </summary>
        TouchScrollerContainer spnlTemp;
        // Reference to the grdMain element
        private Grid _grdMain = null;
        /// <summary>
        /// Raised by the three panel handlers below with the clicked year and month.
        /// </summary>
        public event monthClicked MonthClicked;
        /// <summary>
        /// Hooks neither Loaded nor Unloaded, so LoadYear is never queued through this constructor
        /// and _dateYear keeps its default value.
        /// </summary>
        public YearView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the YearView class for a specific year
        /// </summary>
        /// <param name="Year">The year to view</param>
        public YearView(int Year)
        {
            this.InitializeComponent();
            // Normalized to January 1 so only the year matters later.
            _dateYear = new DateTime(Year, 1, 1);
            this.Loaded += new RoutedEventHandler(YearView_Loaded);
            this.Unloaded += new RoutedEventHandler(YearView_Unloaded);
        }

        static YearView()
        {
            // Makes the control take its template from its own default style; LoadYear depends on
            // that template holding the parts grdMain and spnlCurYearViewContainer.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(YearView), new FrameworkPropertyMetadata(typeof(YearView)));
        }
        /// <summary>
        /// Get/Set whether there should be an animation when loading
        /// </summary>
        public bool LoadTransition
        {
            get
            {
                return _transition;
            }
            set
            {
                _transition = value;
                // The grid exists only after LoadYear has run, so setting this earlier just stores
                // the value without animating.
                if (_grdMain != null)
                {
                    if (value)
                    {
                        // Fades the grid in from opacity 0 to 1 over 0.35 seconds and turns
                        // content rendering in the scroller back on.
                        Animate_View(0.35, 1.04, 1, 1.04, 1, 24, 0, 0.0, 1.0);
                        if (spnlTemp != null)
                            spnlTemp.Scroller.BindContentRendring();
                    }
                    else
                    {
                        // Fades the grid out from opacity 1 to 0 over 0.05 seconds and releases
                        // content rendering in the scroller.
                        Animate_View(0.05, 1, 0.87, 1, 0.87, 0, -35, 1.0, 0.0);
                        if (spnlTemp != null)
                            spnlTemp.Scroller.ReleaseContentRendring();
                    }

                }
            }
        }

        /// <summary>
        /// Builds a one-shot opacity animation on _grdMain over Time seconds; if _grdMain is null
        /// the Name access throws, and the exception is only logged.
        /// </summary>
        public void Animate_View(double Time, double scaleXStart, double scaleXEnd, double scaleYStart, double scaleYEnd, double TransYStart, double TransYEnd, double OpacityStartValue, double OpacityEndValue)
        {
            try
            {
                DoubleAnimation da = new DoubleAnimation();
                da.From = OpacityStartValue;
                da.To = OpacityEndValue;
                da.Duration = new Duration(TimeSpan.FromSeconds(Time));
                da.AutoReverse = false;
                // The target is named rather than referenced, so passing _grdMain to Begin below
                // is what lets that name be resolved.
                Storyboard.SetTargetName(da, _grdMain.Name);
                Storyboard.SetTargetProperty(da, new PropertyPath(UIElement.OpacityProperty));
                Storyboard storyboard = new Storyboard();
                storyboard.Children.Add(da);
                BeginStoryboard beginStoryboard = new BeginStoryboard();
                beginStoryboard.Storyboard = storyboard;
                beginStoryboard.Storyboard.Begin(_grdMain);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Loads the previous, current and next year views
        /// into the scroller container
        /// </summary>
        private void LoadYear()
        {
            try
            {
                // Template parts are looked up lazily, so repeated loads reuse the elements found
                // the first time.
                if (_grdMain == null)
                    _grdMain = this.Template.FindName("grdMain", this) as Grid;
                if (spnlTemp == null)
                {
                    spnlTemp = this.Template.FindName("spnlCurYearViewContainer", this) as TouchScrollerContainer;
                    // If the container is missing, this line throws, nothing below runs, and the
                    // exception is logged.
                    spnlTemp.Scroller.SetIntialSelectedItemIndex(1);
                    // Each panel is laid out as 740 by 600, and the selected child is placed 180
                    // units from the center.
                    spnlTemp.Scroller.ChildSize = new Size(740, 600);
                    spnlTemp.Scroller.CenterOffset = 180;
                }
                if (previous == null)
                {
                    previous = new CurrentYearView(_dateYear.Year - 1);
                    previous.Margin = new Thickness(0, 0, 10, 0);
                    // Panels are added in the order previous, current, next, so they sit at
                    // indices 0, 1 and 2; index 1 matches the selected index set above and below.
                    spnlTemp.Children.Add(previous);
                }
                if (current == null)
                {
                    current = new CurrentYearView(_dateYear.Year);
                    current.Margin = new Thickness(0, 0, 10, 0);
                    spnlTemp.Children.Add(current);
                    current.IsCentered = true;
                }
                if (next == null)
                {
                    next = new CurrentYearView(_dateYear.Year + 1);
                    next.Margin = new Thickness(0, 0, 10, 0);
                    spnlTemp.Children.Add(next);
                }
                // These handlers are attached on every LoadYear call; Unloaded detaches them, so
                // each panel keeps exactly one subscription per load cycle.
                if (previous != null)
                    previous.MonthClicked += new CurrentYearView.monthClicked(previous_MonthClicked);
                if (current != null)
                    current.MonthClicked += new CurrentYearView.monthClicked(current_MonthClicked);
                if (next != null)
                    next.MonthClicked += new CurrentYearView.monthClicked(next_MonthClicked);
                spnlTemp.Scroller.SelectedItem = 1;
                // Resets the shared edit and navigation dates to now whenever the view loads.
                BelreRio.CommonControls.Common.CurrentEditEventDate = System.DateTime.Now;
                BelreRio.CommonControls.Common.CurrentNavDate = System.DateTime.Now;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Keeps LoadYear from being queued twice while the control stays loaded; Unloaded resets
        /// it.
        /// </summary>
        private bool hasLoaded = false;
        void YearView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!hasLoaded)
                {
                    // Queues LoadYear on the dispatcher at DataBind priority, so it runs after
                    // this handler returns.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new ThreadStart(LoadYear));
                    hasLoaded = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void YearView_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (previous != null)
                    previous.MonthClicked -= new CurrentYearView.monthClicked(previous_MonthClicked);
                if (current != null)
                    current.MonthClicked -= new CurrentYearView.monthClicked(current_MonthClicked);
                if (next != null)
                    next.MonthClicked -= new CurrentYearView.monthClicked(next_MonthClicked);
                // Cleared so the next Loaded queues LoadYear again, which re-attaches the handlers
                // detached above.
                hasLoaded = false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }


        /// <summary>
        /// To refresh year view
        /// </summary>
        /// <param name="yearToShow"></param>
        private void RefreshYearView(DateTime yearToShow)
        {
            try
            {
                int yearDifference = 0;
                spnlTemp.Refresh();
                // Measures the shift from whichever panel is centered. For example, with panels 9,
                // 10 and 11, current centered, and a target year of 15, the difference is 5 and
                // the panels become 14, 15 and 16; if previous were centered, the difference would
                // be 6.
                if (current.IsCentered)
                {
                    yearDifference = yearToShow.Year - current.YearDate.Year;
                }
                else if (previous.IsCentered)
                {
                    yearDifference = yearToShow.Year - previous.YearDate.Year;
                }
                else
                {
                    yearDifference = yearToShow.Year - next.YearDate.Year;
                }

                // All three panels move by the same amount, so they always stay consecutive years.
                previous.YearDate = previous.YearDate.AddYears(yearDifference);
                current.YearDate = current.YearDate.AddYears(yearDifference);
                next.YearDate = next.YearDate.AddYears(yearDifference);

                //Refreshes the views
                if (CurrentSystemDate.Date != DateTime.Now.Date || objCommonDataFunc.boolForceRefreshYearView)
                {
                    CurrentSystemDate = System.DateTime.Now;
                    previous.RenderYearView();
                    current.RenderYearView();
                    next.RenderYearView();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Resets the forced refresh flag once the year view was refreshed
        /// </summary>
        private void UpdateCultureCheck()
        {
            try
            {
                if (objCommonDataFunc.boolForceRefreshYearView)
                {
                    // Clearing the flag here makes a forced refresh apply to a single ResetToYear
                    // call.
                    objCommonDataFunc.boolForceRefreshYearView = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #region Event Handling Logic
        /// <summary>
        /// This function raise the MonthClicked custom event
        /// when one of the year view of next year is clicked
        /// </summary>
        /// <param name="Year"></param>
        /// <param name="Month"></param>
        private void next_MonthClicked(int Year, int Month)
        {
            // Without a subscriber the click is logged rather than raised, and nothing is thrown.
            if (MonthClicked != null)
                MonthClicked(Year, Month);
            else
                ExceptionLogger.AppendToLog("\"MonthClicked\" is null @ next_MonthClicked() in YearView.xaml.cs");
        }

        /// <summary>
        /// This function raise the MonthClicked custom event
        /// when one of the year view of previous year is clicked
        /// </summary>
        /// <param name="Year"></param>
        /// <param name="Month"></param>
        private void previous_MonthClicked(int Year, int Month)
        {
            // Same forwarding as for the next-year panel; the year passed on comes from the
            // clicked panel itself.
            if (MonthClicked != null)
                MonthClicked(Year, Month);
            else
                ExceptionLogger.AppendToLog("\"MonthClicked\" is null @ previous_MonthClicked() in YearView.xaml.cs");
        }

        /// <summary>
        /// This function raise the MonthClicked custom event
        /// when one of the year view of current year is clicked
        /// </summary>
        /// <param name="Year"></param>
        /// <param name="Month"></param>
        private void current_MonthClicked(int Year, int Month)
        {
            // Same forwarding as for the other panels.
            if (MonthClicked != null)
                MonthClicked(Year, Month);
            else
                ExceptionLogger.AppendToLog("\"MonthClicked\" is null @ current_MonthClicked() in YearView.xaml.cs");
        }



        /// <summary>
        /// Allow the parent of this control
        /// to change the year to be viewed.
        /// </summary>
        /// <param name="datetime">A date within the year to show</param>
        public void ResetToYear(DateTime datetime)
        {
            try
            {
                //Refresh year view
                _dateYear = new DateTime(datetime.Year, 1, 1);
                // If the view has not loaded yet, the panels and scroller are still null; the
                // exception this causes is logged inside RefreshYearView.
                RefreshYearView(_dateYear);
                // Runs synchronously on the dispatcher after the refresh, so the force flag is
                // cleared only after the panels have used it.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(UpdateCultureCheck));
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion

        #region custom Datatypes

        /// <summary>
        /// This is a custom event raised by the control 
        /// when a month of one of the year views is clicked
        /// </summary>
        /// <param name="Year">Selected Year</param>
        /// <param name="Month">Selected Month</param>
        public delegate void monthClicked(int Year, int Month);

        #endregion
    }
}
