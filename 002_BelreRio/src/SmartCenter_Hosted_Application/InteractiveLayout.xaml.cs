/*
 * Shows a month calendar beside an events list, and swaps the calendar area between the month view
 * and a day view. On Loaded it builds the header date, creates the month view and the events list
 * once, then wires their events. On Unloaded it unwires most of them. The refresh paths, the
 * buttons and the touch scroller all end in FillMonthView, LoadDayView or FillEventsList, which
 * push dates and a view name into the list. The static flags Common.boolIsAnimationForEventList
 * and EventsList.boolIsEventListMinimized tie the expand and collapse storyboards to their
 * Completed handlers. Requests to open the large view go out through the static
 * OnNavigateToLargeView event.
 */
#region References

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using BelreRio;
using BelreRio.Controls;
using BelreRio.CommonControls;
using System.Threading;
using BelreRio.DAL.Common;
using System.Globalization;
using LorvoVan.Common;
using BelreRio.Objects;
#endregion
namespace SmartCenter_Hosted_Application
{
    public partial class InteractiveLayout : UserControl
    {
        /// <summary>
        /// Created once by LoadEventList. Refresh, RefreshFromLargeView, FillEventsList and the
        /// animation methods use it directly, so it must exist before any of them runs.
        /// </summary>
        EventsList uc_EventsList;
        /// <summary>
        /// Created once by LoadMonthView in column 0 of grdContainer. The methods here null-check
        /// it before use.
        /// </summary>
        MonthView uc_Month;

        /// <summary>
        /// Building and event wiring are deferred to Loaded and Unloaded, so they follow the
        /// control's presence in the visual tree rather than its construction.
        /// </summary>
        public InteractiveLayout()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(InteractiveLayout_Loaded);
            this.Unloaded+=new RoutedEventHandler(InteractiveLayout_Unloaded);
        }

        /// <summary>
        /// btnAdd_Click passes true with a null event. uc_EventsList_OpenEventPanel passes false
        /// with the event the list asked to open.
        /// </summary>
        public delegate void NavigateToLargeView(bool IsEventPanelNeedsToOpen, BelreRio.Objects.EventObject objEvent);//passing false will invoke uc_month to load largeview direclty
        /// <summary>
        /// Because the event is static, handlers added to it stay attached whatever happens to any
        /// single instance of this control.
        /// </summary>
        public static event NavigateToLargeView OnNavigateToLargeView;
      

        /// <summary>
        /// Set just before FillMonthView on the refresh paths so that call skips the FadeIn
        /// storyboard. FillMonthView resets it to false every time.
        /// </summary>
        bool boolIsRefreshMonth = false;
        /// <summary>
        /// Set by RefreshInteractiveLoadedView and cleared by ShowAnimation once the SlideOut
        /// storyboard has been obtained.
        /// </summary>
        bool boolIsRefreshLayot = false;
        /// <summary>
        /// True after the Day or Today buttons. HideAnimation reads it to choose the day-view or
        /// month-view width storyboard and header slide.
        /// </summary>
        bool IsDayView = false;
        /// <summary>
        /// Detaching here matters most for the static TouchScroller event, which would otherwise
        /// keep a reference to this control and keep calling into it.
        /// </summary>
        private void InteractiveLayout_Unloaded(object sender, RoutedEventArgs e)
        {
           SetHandles(false);
        }

        private void InteractiveLayout_Loaded(object sender, RoutedEventArgs e)
        {
            LoadInteractiveLayout();
        }

        /// <summary>
        /// The order matters. SetHandles(true) attaches to uc_Month and uc_EventsList only after
        /// they have been created. An exception in any step skips the steps after it and is only
        /// logged.
        /// </summary>
        private void LoadInteractiveLayout()
        {
            try
            {
                InsertTodayDate();
                LoadMonthView();
                LoadEventList();
                SetHandles(true);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Builds the header as the localized day name, a space, then the long date with the day
        /// name removed. For a pattern like "dddd, MMMM d, yyyy", removing the day name leaves ",
        /// MMMM d, yyyy". The edge characters are then handled by the checks below.
        /// </summary>
        private void InsertTodayDate()
        {
            try
            {
                // The day name is taken separately so it always leads the header, wherever the
                // culture's long date pattern places it.
                string strDay = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek).Trim();
                // Replace removes every occurrence of the day name, and Trim drops the spaces left
                // around it.
                string strDate = DateTime.Now.ToLongDateString().Replace(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek), "").Trim();
                // If the culture's long date has no day name, the else branch uses the full long
                // date unchanged.
                if (DateTime.Now.ToLongDateString().Contains(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek)))
                {                   
                    // The length guard avoids Substring on an empty string when the long date held
                    // only the day name.
                    if (strDate.Length > 0)
                    {
                        // The first character, and then the last, is dropped when
                        // Common.CheckAlphaNumeric returns true for it. The string is re-trimmed
                        // after each removal.
                        if (Common.CheckAlphaNumeric(strDate.Substring(0,1)))
                        {
                            strDate = strDate.Substring(1, strDate.Length - 1).Trim();
                        }
                        if (Common.CheckAlphaNumeric(strDate.Substring(strDate.Length - 1, 1)))
                        {
                            strDate = strDate.Substring(0, strDate.Length - 1).Trim();
                        }
                    }
                }
                else
                {
                    strDate = DateTime.Now.ToLongDateString();
                }
                // Replace strips every comma, not just the edge one. With ", MMMM d, yyyy" the
                // result is "MMMM d yyyy".
                if (strDate.StartsWith(",") || strDate.EndsWith(","))
                {
                    strDate = strDate.Replace(",", "");
                }
                tblDayDate.Text = strDay + " " + strDate;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        
        /// <summary>
        /// Adds the list only on the first call. It goes in column 2 of grdCalendarNEventsContainer
        /// with ZIndex 1 within that grid.
        /// </summary>
        private void LoadEventList()
        {
            try
            {
                if (uc_EventsList == null)
                {
                    // Both the constructor argument and DateCurrentLoadedMonth are the first day
                    // of the current month. Refresh compares against exactly this value to detect
                    // a month change.
                    uc_EventsList = new EventsList(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1));
                    uc_EventsList.CurrentLoadedView = "MonthView";
                    uc_EventsList.IsInteractiveLayout = true;
                    uc_EventsList.DateCurrentLoadedMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    // DateCurrentLoadedDay keeps the current time of day, unlike the month value.
                    uc_EventsList.DateCurrentLoadedDay = DateTime.Now;
                    grdCalendarNEventsContainer.Children.Add(uc_EventsList);
                    Grid.SetColumn(uc_EventsList, 2);
                    uc_EventsList.Margin = new Thickness(10, 10, 10, 10);
                    Panel.SetZIndex(uc_EventsList, 1);
                    uc_EventsList.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// The month view opens on the month of Common.CurrentEditEventDate, not necessarily
        /// today's month. It is created only once.
        /// </summary>
        private void LoadMonthView()
        {
            try
            {
                if (uc_Month == null)
                {
                    uc_Month = new MonthView(Common.CurrentEditEventDate.Year, Common.CurrentEditEventDate.Month);
                    uc_Month.IsInteractiveLayout = true;
                    grdContainer.Children.Add(uc_Month);
                    Grid.SetColumn(uc_Month, 0);
                    uc_Month.Margin = new Thickness(1);
                    // ZIndex 2 applies within grdContainer.
                    Panel.SetZIndex(uc_Month, 2);
                    uc_Month.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Hides the day view, shows and refreshes the month view for the given date, then points
        /// the list at the same month in "MonthView" mode and swaps the top buttons to the month
        /// state.
        /// </summary>
        private void FillMonthView(DateTime date)
        {
            try
            {
                if (uc_InteractiveDayView != null && uc_InteractiveDayView.Visibility == Visibility.Visible)
                {
                    uc_InteractiveDayView.Visibility = Visibility.Hidden;
                }
                // The fade runs only for user-driven calls. Refresh and RefreshFromLargeView set
                // boolIsRefreshMonth first to skip it.
                if (!boolIsRefreshMonth)
                {
                    Storyboard sb = this.FindResource("FadeIn") as Storyboard;
                    if(sb!=null)
                         sb.Begin(brdCalendar,true);
                }
                boolIsRefreshMonth = false;
                if (uc_Month != null)
                {
                    uc_Month.Visibility = Visibility.Visible;
                    uc_Month.RefreshMonthView(date);
                }
                // FillEventsList takes the month from date, but the list's day comes from
                // Common.CurrentEditEventDate.
                FillEventsList(date, "MonthView");
                HighLightInteractiveTopButton("Month");
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// When the interactive view is loaded, the list is expanded first. Both static flags are
        /// set so ShowAnimation runs the reverse width storyboard, and sbShow_Completed later
        /// clears them. The data refresh itself is queued.
        /// </summary>
        public void RefreshInteractiveLoadedView()
        {
            boolIsRefreshLayot = true;
            if (Common.IsInteractiveViewLoaded)
            {
                Common.boolIsAnimationForEventList = true;
                EventsList.boolIsEventListMinimized = true;
                ShowAnimation();
            }
            // BeginInvoke queues Refresh on the UI thread at Render priority. It runs after the
            // current handler returns, not inside this call.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Render,new ThreadStart(Refresh));
        }

        /// <summary>
        /// Called by Large view to refresh the inteactive layout to date when moving from largeview to interactive layout
        /// </summary>
        public void RefreshInteractiveLayout()
        {
            // Unlike Refresh, RefreshFromLargeView rebuilds the header, month view and list
            // unconditionally. It is likewise queued at Render priority.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new ThreadStart(RefreshFromLargeView));
        }

        /// <summary>
        /// called whrn applicaton culture changes
        /// </summary>
        private void Refresh()
        {
            // datStartDate is the first day of the current month, the form in which LoadEventList
            // and this method store DateCurrentLoadedMonth.
            DateTime dtmCurrent = DateTime.Now;
            DateTime datStartDate = new DateTime(dtmCurrent.Year, DateTime.Now.Month, 1);
            CommonDataFunctions objCommonFunctions = CommonDataFunctions.Instance;
            // A full rebuild happens when the list's loaded month is not the current month, or
            // when the culture objects differ; the != compares the two CultureInfo references. For
            // example, a list loaded for the first of last month, checked in a new month, gives a
            // nonzero CompareTo and rebuilds.
            if (uc_EventsList.DateCurrentLoadedMonth.Date.CompareTo(datStartDate.Date) != 0 
                || objCommonFunctions.ApplicationCulture != CultureInfo.CurrentCulture)
            {
                // A culture change or a new month needs the header rebuilt.
                InsertTodayDate();

                if (uc_Month != null)
                {
                    // Suppresses the FadeIn storyboard for this refresh.
                    boolIsRefreshMonth = true;
                    FillMonthView(datStartDate);
                }
                else
                {
                    // If the month view does not exist yet, it is created for the month of
                    // Common.CurrentEditEventDate.
                    LoadMonthView();
                }
                // The list is reset to the current month and today before RefreshEventList, so the
                // next Refresh finds the months equal and takes the cheap branch.
                uc_EventsList.DateCurrentLoadedMonth = datStartDate;
                uc_EventsList.DateCurrentLoadedDay = DateTime.Now;
                uc_EventsList.RefreshEventList();
                HighLightInteractiveTopButton("Month");
            }
            else
            {
                // Nothing changed, so only the list is refilled in "MonthView" mode for the
                // current month.
                FillEventsList(datStartDate, "MonthView");
            }
        }

        /// <summary>
        /// Called when need to refresh from large view
        /// </summary>
        private void RefreshFromLargeView()
        {
            // The header is rebuilt first, then the month view and the list are moved to the
            // current month, the same steps as Refresh's rebuild branch.
            InsertTodayDate();

            DateTime dtmCurrent = DateTime.Now;
            DateTime datStartDate = new DateTime(dtmCurrent.Year, DateTime.Now.Month, 1);
            
            if (uc_Month != null)
            {
                boolIsRefreshMonth = true;
                FillMonthView(datStartDate);
            }
            else
            {
                LoadMonthView();
            }
            uc_EventsList.DateCurrentLoadedMonth = datStartDate;
            uc_EventsList.DateCurrentLoadedDay = DateTime.Now;
            uc_EventsList.RefreshEventList();
            HighLightInteractiveTopButton("Month");
        }

        /// <summary>
        /// The month is normalized to its first day. The view string set by callers ("MonthView" or
        /// "DayView") is applied by FillListBox.
        /// </summary>
        private void FillEventsList(DateTime date, string view)
        {
            try
            {
                uc_EventsList.DateCurrentLoadedMonth = new DateTime(date.Year, date.Month, 1);
                uc_EventsList.DateCurrentLoadedDay = Common.CurrentEditEventDate;
                uc_EventsList.CurrentLoadedView = view;
                uc_EventsList.FillListBox();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// true attaches the handlers and false detaches them. The null checks cover named controls
        /// and child views that may not exist. The -= lines work with fresh delegate instances
        /// because C# delegates to the same method and target compare equal.
        /// </summary>
        private void SetHandles(bool boolSetHandles)
        {
            try
            {
                if (boolSetHandles)
                {
                    if (btnMonth != null)
                    {
                        btnMonth.Click += new RoutedEventHandler(btnMonth_Click);
                    }
                    if (btnDay != null)
                    {
                       btnDay.Click += new RoutedEventHandler(btnDay_Click);
                    }
                    if (btnAdd != null)
                    {
                        btnAdd.Click += new RoutedEventHandler(btnAdd_Click);
                    }
                    if (uc_EventsList != null)
                    {
                        uc_EventsList.OpenEventPanel+=new EventsList.OpenEventKiosk(uc_EventsList_OpenEventPanel);
                        uc_EventsList.OnHideAnimation += new EventsList.ShowAnimation(uc_EventsList_OnHideAnimation);
                    }
                    if (uc_Month != null)
                    {
                       uc_Month.DayClicked+=new MonthView.dayClicked(uc_Month_DayClicked);
                    }
                    // The scroller event is static, so this subscription references this control
                    // until SetHandles(false) removes it.
                    TouchScroller.CallRefreshEventLisiIntercativeView += new TouchScroller.RefreshEventLisiIntercativeView(TouchScroller_CallRefreshEventLisiIntercativeView);
                    if (btnShowTodayInteractive != null)
                    {
                        btnShowTodayInteractive.Click += new RoutedEventHandler(btnShowTodayInteractive_Click);
                    }
                    // No null check here. This relies on LoadEventList having created the list
                    // earlier in LoadInteractiveLayout.
                    uc_EventsList.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(uc_EventsList_PreviewMouseLeftButtonUp);
                    if (uc_InteractiveDayView != null)
                    {
                        uc_InteractiveDayView.onShowInteractiveMonthView+=new InteractiveDayView.ShowInteractiveMonthView(uc_InteractiveDayView_onShowInteractiveMonthView);
                    }
                }
                else
                {
                    if (btnMonth != null)
                    {
                        btnMonth.Click -= new RoutedEventHandler(btnMonth_Click);
                    }
                    if (btnDay != null)
                    {
                        btnDay.Click -= new RoutedEventHandler(btnDay_Click);
                    }
                    if (btnAdd != null)
                    {
                        btnAdd.Click -= new RoutedEventHandler(btnAdd_Click);
                    }
                    if (uc_EventsList != null)
                    {
                        uc_EventsList.OpenEventPanel -= new EventsList.OpenEventKiosk(uc_EventsList_OpenEventPanel);
                    }
                    if (uc_Month != null)
                    {
                        uc_Month.DayClicked -= new MonthView.dayClicked(uc_Month_DayClicked);
                    }
                    TouchScroller.CallRefreshEventLisiIntercativeView -= new TouchScroller.RefreshEventLisiIntercativeView(TouchScroller_CallRefreshEventLisiIntercativeView);
                    if (btnShowTodayInteractive != null)
                    {
                        btnShowTodayInteractive.Click -= new RoutedEventHandler(btnShowTodayInteractive_Click);
                    }
                    if (uc_InteractiveDayView != null)
                    {
                        uc_InteractiveDayView.onShowInteractiveMonthView-= new InteractiveDayView.ShowInteractiveMonthView(uc_InteractiveDayView_onShowInteractiveMonthView);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Acts only while the day view is hidden. If the list is collapsed, the header and
        /// calendar border are first animated to their day-view widths. The Today button is
        /// disabled because the day view opens on today.
        /// </summary>
        private void btnDay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IsDayView = true;//we are clicking the day button so we  need the event table to change when closing the event panel
                if (uc_InteractiveDayView.Visibility == Visibility.Hidden)
                {
                    if (EventsList.boolIsEventListMinimized)
                    {
                        Storyboard sb = this.FindResource("OnSlideGrdDayDateDayView") as Storyboard;
                        if (sb != null)
                            sb.Begin(grdDayDate, true);

                        sb = this.FindResource("InteractiveDayViewWidth") as Storyboard;
                        if (brdCalendar != null && sb != null)
                        {
                            sb.Begin(brdCalendar, true);
                        }
                    }
                    btnShowTodayInteractive.IsEnabled = false;
                    LoadDayView(DateTime.Now);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Returns to the month view at Common.CurrentNavDate, the last navigated date, rather than
        /// at today.
        /// </summary>
        private void btnMonth_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IsDayView = false;
                // The width storyboards run only when the list is collapsed, since an expanded
                // list already fixes the calendar width through the ShowAnimation path.
                if (EventsList.boolIsEventListMinimized)
                {
                    Storyboard sb = this.FindResource("OnSlideGrdDayDateMonthView") as Storyboard;
                    if (sb != null)
                        sb.Begin(grdDayDate, true);

                    sb = this.FindResource("InteractiveMonthViewWidth") as Storyboard;
                    if (brdCalendar != null && sb != null)
                        sb.Begin(brdCalendar, true);

                    if (uc_Month != null)
                    {
                        Common.boolIsAnimationForEventList = true;
                        // The static flag is false only for the length of the
                        // SetWidthOfMonthViewForInteractiveLayout call. It is then restored to
                        // true, so the list still counts as minimized afterwards.
                        EventsList.boolIsEventListMinimized = false;
                        uc_Month.SetWidthOfMonthViewForInteractiveLayout();
                        EventsList.boolIsEventListMinimized = true;
                    }
                }
                // The Today caption is reloaded from the LL_btnShowToday resource and the button
                // re-enabled, since the month view has no today position to stay centered on.
                Common.CurrentLoadedView = "MonthView";
                // Refresh Today caption
                btnShowTodayInteractive.Content = FindResource("LL_btnShowToday").ToString();
                btnShowTodayInteractive.IsEnabled = true;
                FillMonthView(Common.CurrentNavDate);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Same steps as btnMonth_Click, but the month comes from the date the day view supplies
        /// and the Today button is left as it is.
        /// </summary>
        private void uc_InteractiveDayView_onShowInteractiveMonthView(DateTime date)
        {
            try
            {
                IsDayView = false;
                if (EventsList.boolIsEventListMinimized)
                {

                    Storyboard sb = this.FindResource("OnSlideGrdDayDateMonthView") as Storyboard;
                    if (sb != null)
                        sb.Begin(grdDayDate, true);

                    sb = this.FindResource("InteractiveMonthViewWidth") as Storyboard;
                    if (brdCalendar != null && sb != null)
                        sb.Begin(brdCalendar, true);

                    if (uc_Month != null)
                    {
                        Common.boolIsAnimationForEventList = true;
                        EventsList.boolIsEventListMinimized = false;
                        uc_Month.SetWidthOfMonthViewForInteractiveLayout();
                        EventsList.boolIsEventListMinimized = true;
                    }
                }
                Common.CurrentLoadedView = "MonthView";
                FillMonthView(date);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// A release on a collapsed list expands it. The flag is set first so ShowAnimation also
        /// runs the calendar width storyboard.
        /// </summary>
        private void uc_EventsList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (EventsList.boolIsEventListMinimized)
            {
                Common.boolIsAnimationForEventList = true;
                ShowAnimation();
            }
        }

        /// <summary>
        /// Expands the events list. It shows the gripper, optionally shrinks the calendar border,
        /// slides the list grids and border out, hides the arrow, and animates the header. Every
        /// element is looked up by name in the list's applied template.
        /// </summary>
        public void ShowAnimation()
        {
            if ((uc_EventsList.Template.FindName("imgGripper", uc_EventsList) as Image).Visibility == Visibility.Hidden)
            {
              (uc_EventsList.Template.FindName("imgGripper", uc_EventsList) as Image).Visibility = Visibility.Visible;
            }

            if (uc_EventsList != null)
            {
                // The width storyboard runs only while boolIsAnimationForEventList is true.
                // sbShow_Completed clears the flag, so repeated calls do not rerun it.
                if (uc_Month != null && Common.boolIsAnimationForEventList)//load this animation just  once
                {
                    Storyboard sbTryReverse = this.FindResource("InteractiveWidthChangebrdCalendarReverse") as Storyboard;
                    if (brdCalendar != null && sbTryReverse != null)
                        sbTryReverse.Begin(brdCalendar, true);
                }
                // A clone is used so each call gets its own storyboard instance.
                Storyboard sb = (this.FindResource("SlideOut") as Storyboard).Clone();
                if (sb != null)
                {
                    if (boolIsRefreshLayot)
                    {
                        boolIsRefreshLayot = false;
                    }
                    sb.Begin(uc_EventsList.Template.FindName("grdEvents", uc_EventsList) as Grid, true);

                    Border bdrEventOuterBorder = uc_EventsList.Template.FindName("brdCloseEventListFromArrow", uc_EventsList) as Border;
                    sb = this.FindResource("BorderShowAnimation") as Storyboard;
                    if (sb != null)
                        sb.Begin(uc_EventsList.Template.FindName("brdCloseEventListFromArrow", uc_EventsList) as Border, true);
                }

                // The SlideOutgrdEventsList storyboard runs even when SlideOut could not be used.
                sb = this.FindResource("SlideOutgrdEventsList") as Storyboard;
                if (sb != null)
                    sb.Begin(uc_EventsList.Template.FindName("grdEventsList", uc_EventsList) as Grid, true);

                Image imgEventArrow = uc_EventsList.Template.FindName("imgEventArrow", uc_EventsList) as Image;
                // Completed is added to a fresh clone, so handlers do not pile up on the shared
                // resource across calls.
                sb = (this.FindResource("ArrowImageHideAnimation") as Storyboard).Clone();
                if (sb != null)
                {
                    sb.Completed += new EventHandler(sbShow_Completed);
                    sb.Begin(uc_EventsList.Template.FindName("imgEventArrow", uc_EventsList) as Image, true);
                }
                sb = this.FindResource("GrdDayDateAnimation") as Storyboard;
                if (sb != null)
                    sb.Begin(grdDayDate, true);
            }
        }

        /// <summary>
        /// Runs once the arrow hide finishes. It resizes the month view if the flag is still set,
        /// then clears both flags so the list counts as expanded.
        /// </summary>
        private void sbShow_Completed(object sender, EventArgs e)
        {
            if (uc_Month != null && Common.boolIsAnimationForEventList)//load this animation just  once
            {
                uc_Month.SetWidthOfMonthViewForInteractiveLayout();
            }
            Common.boolIsAnimationForEventList = false;
            EventsList.boolIsEventListMinimized = false;
        }

        /// <summary>
        /// Changes the Today button only when its state differs from what Show asks for: enabled
        /// for true, disabled for false.
        /// </summary>
        private void uc_Day_onCurrentDateNotCentered(bool Show)
        {
            try
            {
                if (!btnShowTodayInteractive.IsEnabled && Show != false)
                {
                    btnShowTodayInteractive.IsEnabled = true;
                }
                else if (btnShowTodayInteractive.IsEnabled && !Show)
                {
                    btnShowTodayInteractive.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// "Day" shows only the Month button and "Month" shows only the Day button. Collapsed means
        /// the hidden button takes no layout space. Any other string changes nothing.
        /// </summary>
        private void HighLightInteractiveTopButton(string view)
        {
            try
            {
                if (view == "Day")
                {
                    btnMonth.Visibility = Visibility.Visible;
                    btnDay.Visibility = Visibility.Collapsed;
                }
                if (view == "Month")
                {
                    btnMonth.Visibility = Visibility.Collapsed;
                    btnDay.Visibility = Visibility.Visible;
                    btnShowTodayInteractive.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Unlike btnDay_Click, this runs even when the day view is already visible, so it can
        /// recentre an open day view on today. It also records "DayView" in
        /// Common.CurrentLoadedView.
        /// </summary>
        private void btnShowTodayInteractive_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IsDayView = true;
                if (EventsList.boolIsEventListMinimized)
                {
                    Storyboard sb = this.FindResource("OnSlideGrdDayDateDayView") as Storyboard;
                    if (sb != null)
                        sb.Begin(grdDayDate, true);

                    sb = this.FindResource("InteractiveDayViewWidth") as Storyboard;
                    if (brdCalendar != null && sb != null)
                        sb.Begin(brdCalendar, true);
                }

                Common.CurrentLoadedView = "DayView";
                btnShowTodayInteractive.IsEnabled = false;
                LoadDayView(DateTime.Now);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Called When SLecting a date day(interactive layout) or when swipe right/left in month view
        /// This cannot be called while araing month view.
        /// This is called to refresh the event list when moveiing from one month to another month using swipe
        /// </summary>
        void TouchScroller_CallRefreshEventLisiIntercativeView(string View)
        {
            // The list is refilled only when the month number of Common.CurrentNavDate differs
            // from the list's loaded month. The view name is passed through from the scroller.
            try
            {
                if (uc_EventsList.DateCurrentLoadedMonth.Month.CompareTo(Common.CurrentNavDate.Month) != 0)
                {
                    FillEventsList(Common.CurrentNavDate, View);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// The date must be stored before FillEventsList, because that method reads
        /// Common.CurrentEditEventDate for the list's current day.
        /// </summary>
        void uc_Month_DayClicked(DateTime Date)
        {
            Common.CurrentEditEventDate = Date;
            FillEventsList(Date, "DayView");
        }

        #region Event List Animation
        /// <summary>
        /// Collapses only when the list is not already minimized. The flag set first makes
        /// HideAnimation run the calendar width storyboard.
        /// </summary>
        void uc_EventsList_OnHideAnimation()
        {
            if (!EventsList.boolIsEventListMinimized)
            {
                Common.boolIsAnimationForEventList = true;
                HideAnimation();
            }
        }

        /// <summary>
        /// need to acsees a control and set a transform onthe control.Since it has no access to the control young are using this method
        /// 
        /// </summary>
        public void HideAnimation()
        {
            // Mirror of ShowAnimation. It hides the gripper, widens the calendar border, slides
            // the list back in, shows the arrow, and slides the header.
            if (this.uc_EventsList != null)
            {
                if ((uc_EventsList.Template.FindName("imgGripper", uc_EventsList) as Image).Visibility == Visibility.Visible)
                {
                    (uc_EventsList.Template.FindName("imgGripper", uc_EventsList) as Image).Visibility = Visibility.Hidden;
                }
                if (uc_EventsList != null)
                {
                    Storyboard sbSlideOut;
                    if (uc_Month != null && Common.boolIsAnimationForEventList)
                    {
                        Storyboard sb;
                        // The width storyboard is chosen by IsDayView. Its Completed handler,
                        // sb_Completed, marks the list minimized.
                        if (IsDayView)
                        {
                            sb = (this.FindResource("InteractiveWidthChangebrdCalendarDayView") as Storyboard).Clone();
                        }
                        else
                        {
                             sb = (this.FindResource("InteractiveWidthChangebrdCalendar") as Storyboard).Clone();
                        }

                        if (brdCalendar != null && sb != null)
                        {
                            sb.Completed += new EventHandler(sb_Completed);
                            sb.Begin(brdCalendar, true);
                        }
                    }

                    sbSlideOut = this.FindResource("SlideIn") as Storyboard;
                    if (sbSlideOut != null)
                        sbSlideOut.Begin(uc_EventsList.Template.FindName("grdEvents", uc_EventsList) as Grid, true);

                    Border bdrEventOuterBorder1 = uc_EventsList.Template.FindName("brdCloseEventListFromArrow", uc_EventsList) as Border;

                    sbSlideOut = this.FindResource("BorderHideAnimation") as Storyboard;
                    if (sbSlideOut != null)
                        sbSlideOut.Begin(uc_EventsList.Template.FindName("brdCloseEventListFromArrow", uc_EventsList) as Border, true);


                    sbSlideOut = this.FindResource("SlideIngrdEventsList") as Storyboard;
                    if (sbSlideOut != null)
                        sbSlideOut.Begin(uc_EventsList.Template.FindName("grdEventsList", uc_EventsList) as Grid, true);

                    Image imgEventArrow1 = uc_EventsList.Template.FindName("imgEventArrow", uc_EventsList) as Image;
                    sbSlideOut = (this.FindResource("ArrowImageShowAnimation") as Storyboard).Clone();
                    if (sbSlideOut != null)
                        sbSlideOut.Begin(uc_EventsList.Template.FindName("imgEventArrow", uc_EventsList) as Image, true);

                    // The day-view header slide clears the flag here, so when sb_Completed fires
                    // later it skips the month-view resize. In month view the flag stays true and
                    // sb_Completed resizes the month view. Otherwise IsDayView is also reset to
                    // false.
                    if (Common.boolIsAnimationForEventList && IsDayView)
                    {
                         sbSlideOut = this.FindResource("OnSlideGrdDayDateDayView") as Storyboard;
                         Common.boolIsAnimationForEventList = false;
                    }
                    else
                    {
                        IsDayView = false;
                         sbSlideOut = this.FindResource("OnSlideGrdDayDate") as Storyboard;
                    }
                    if (sbSlideOut != null)
                        sbSlideOut.Begin(grdDayDate, true);
                }
            }
        }

        /// <summary>
        /// Sets both flags to true, so the next ShowAnimation counts the list as collapsed and runs
        /// the reverse width storyboard.
        /// </summary>
        void sb_Completed(object sender, EventArgs e)
        {
            if (uc_Month != null && Common.boolIsAnimationForEventList)//load this animation just once
            {
                uc_Month.SetWidthOfMonthViewForInteractiveLayout();
            }
            EventsList.boolIsEventListMinimized = true;
            Common.boolIsAnimationForEventList = true;
        }
        #endregion

        #region Event relatd to OPening the event in Event Kiosk//Show in main Kiosk area instead of event pop up
        /// <summary>
        /// THis event is being called whenever an evnts start time touches the redline.Redline refreses every minutes and dos not care whter anything is being ddedited or use dis interacting with the UI.
        /// We dont verify anything before opening the event.
        /// </summary>
        /// <param name="objEvent"></param>
        void uc_EventsList_OpenEventPanel(EventObject objEvent)
        {
            try
            {
                // Passes false with the event the list supplied. With no subscribers, nothing
                // happens.
                if (OnNavigateToLargeView != null)
                {
                    OnNavigateToLargeView(false, objEvent);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
      
        /// <summary>
        /// Passes true with no event, the case where the large view opens its event panel.
        /// </summary>
        void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (OnNavigateToLargeView != null)
                {
                    OnNavigateToLargeView(true, null);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion
        #region Loads Day view-INteractive Layout
        /// <summary>
        /// Records the day in the navigation state, hides the month view, fades in the calendar
        /// border, and loads the day view for the date. The list is then pointed at that date's
        /// month in "DayView" mode, and the top buttons swap to the day state.
        /// </summary>
        private void LoadDayView(DateTime date)
        {  
            try
            {
                Common.UpdateCurrentNavigationDate("Day", date);
                // Today is already shown, so the Today button is disabled. Other dates leave it as
                // it is.
                if (date.Date.CompareTo(DateTime.Now.Date) == 0)
                {
                    btnShowTodayInteractive.IsEnabled = false;
                }

                if (uc_Month != null)
                {
                    if (uc_Month != null && uc_Month.Visibility == Visibility.Visible)
                    {
                        uc_Month.Visibility = Visibility.Hidden;
                    }
                }

                Storyboard sb = this.FindResource("FadeIn") as Storyboard;
                if (sb != null)
                    sb.Begin(brdCalendar, true);

                if (uc_InteractiveDayView != null)
                {
                    uc_InteractiveDayView.Visibility = Visibility.Visible;
                    uc_InteractiveDayView.LoadDayViewForInteractive(date);
                }
                // The list gets the first day of the date's month. FillEventsList takes the list's
                // current day from Common.CurrentEditEventDate, not from date.
                FillEventsList(new DateTime(date.Year, date.Month, 1), "DayView");
                HighLightInteractiveTopButton("Day");
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion
    }
}
