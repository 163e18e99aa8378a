using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorvoVan.BLL;
using LorvoVan.Common;
using BelreRio.Objects;
using BelreRio.CommonControls;
using BelreRio.DAL.Common;
using EvlaRix.Objects;

namespace BelreRio.Controls
{
    /// <summary>
    /// Interaction logic for CurrentWeekView.xaml: one week of the week view, its seven days with
    /// their events
    /// </summary>
    public partial class CurrentWeekView : UserControl
    {
        #region Variables

        /// <summary>
        /// Height of one hour in the time grid; the print scroll offset in LargeLayout counts 68 per
        /// hour.
        /// </summary>
        private const double HourHeight = 68;
        private DateTime _dateStart;
        private DateTime _dateEnd;
        private bool hasLoaded;
        private bool _isWeekViewLoaded;
        private Grid _grdEventandDate;
        private TextBlock _tblWeekHeading;
        private Grid _grdWeekDays;
        private Grid _grdAllDayEvents;
        private ScrollViewer _svWeekTime;
        private Grid _grdWeekTime;
        private TextBlock[] TemplateObjectsforDayHeading = new TextBlock[7];
        private Grid[] TemplateObjectsforDayColumn = new Grid[7];
        /// <summary>
        /// Timed events of each day of the week, index 0 being the first day
        /// </summary>
        private List<EventObject>[] lstDayEvents = new List<EventObject>[7];
        /// <summary>
        /// All-day and multi-day events, drawn as bars in the band above the time grid
        /// </summary>
        private List<EventObject> lstBandEvents = new List<EventObject>();
        private CalendarDesign objCalendarDesign = new CalendarDesign();
        private CommonDataFunctions objCommonDataFunc = CommonDataFunctions.Instance;
        /// <summary>
        /// Dates and events of the week as last loaded; the print layout reads its Events
        /// </summary>
        public DateEventsObject objDateEvent;
        public static readonly DependencyProperty IsCenteredProperty;

        public delegate void WeekDayClicked(DateTime Date);
        public delegate void ActiveWeekViewChange(CurrentWeekView ActiveCurrentWeekView);
        public event WeekDayClicked DayClicked;
        public event ActiveWeekViewChange onActiveWeekViewChange;

        #endregion

        #region Properties

        /// <summary>
        /// First day of the week shown. Setting any date moves the view to the week holding it and
        /// redraws it.
        /// </summary>
        public DateTime WeekDate
        {
            get { return _dateStart; }
            set
            {
                _dateStart = CalendarDesign.GetStartDate(value.Date, CalendarDesign.CalendarViews.WeekView);
                _dateEnd = _dateStart.AddDays(6);
                RenderWeekView();
            }
        }

        /// <summary>
        /// True once the week has been drawn with its template parts
        /// </summary>
        public bool IsWeekViewLoaded
        {
            get { return _isWeekViewLoaded; }
        }

        /// <summary>
        /// Set by the scroller on the week that comes to the centre. The centred week of the week
        /// view announces itself and moves the navigation date into its week.
        /// </summary>
        public bool IsCentered
        {
            get { return (bool)GetValue(IsCenteredProperty); }
            set
            {
                SetValue(IsCenteredProperty, value);
                if (IsCentered && Common.CurrentLoadedView == "WeekView")
                {
                    if (onActiveWeekViewChange != null)
                    {
                        onActiveWeekViewChange(this);
                    }
                    Common.UpdateCurrentNavigationDate("Week", WeekDate);
                }
            }
        }

        #endregion

        #region Constructors

        static CurrentWeekView()
        {
            IsCenteredProperty = DependencyProperty.Register("IsCentered", typeof(bool), typeof(CurrentWeekView));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CurrentWeekView), new FrameworkPropertyMetadata(typeof(CurrentWeekView)));
        }

        public CurrentWeekView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Week view for the week holding dateStart; the week always runs seven days from the
        /// culture's first day of the week.
        /// </summary>
        public CurrentWeekView(DateTime dateStart, DateTime dateEnd)
        {
            InitializeComponent();
            _dateStart = CalendarDesign.GetStartDate(dateStart.Date, CalendarDesign.CalendarViews.WeekView);
            _dateEnd = _dateStart.AddDays(6);
            this.Loaded += new RoutedEventHandler(CurrentWeekView_Loaded);
            this.Unloaded += new RoutedEventHandler(CurrentWeekView_Unloaded);
        }

        #endregion

        #region Methods

        private void CurrentWeekView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!hasLoaded)
                {
                    if (InitializeControls())
                    {
                        SetHandles(true);
                        // A week drawn before it was loaded (moved by WeekDate, or drawn for print)
                        // keeps its drawing and scroll position.
                        if (!_isWeekViewLoaded)
                        {
                            RenderWeekView();
                        }
                        hasLoaded = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        private void CurrentWeekView_Unloaded(object sender, RoutedEventArgs e)
        {
            SetHandles(false);
            hasLoaded = false;
        }

        private void SetHandles(bool ToSetHandle)
        {
            if (_grdEventandDate == null)
            {
                return;
            }
            _grdEventandDate.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(grdEventandDate_PreviewMouseLeftButtonUp);
            if (ToSetHandle)
            {
                _grdEventandDate.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(grdEventandDate_PreviewMouseLeftButtonUp);
            }
        }

        /// <summary>
        /// Finds the template parts and builds the hour rows and day columns once. Returns false
        /// while the template is not there.
        /// </summary>
        private bool InitializeControls()
        {
            if (_grdEventandDate != null)
            {
                return true;
            }
            ApplyTemplate();
            if (Template == null)
            {
                return false;
            }
            _grdEventandDate = Template.FindName("grdEventandDate", this) as Grid;
            _tblWeekHeading = Template.FindName("tblWeekHeading", this) as TextBlock;
            _grdWeekDays = Template.FindName("grdWeekDays", this) as Grid;
            _grdAllDayEvents = Template.FindName("grdAllDayEvents", this) as Grid;
            _svWeekTime = Template.FindName("svWeekTime", this) as ScrollViewer;
            _grdWeekTime = Template.FindName("grdWeekTime", this) as Grid;
            if (_grdEventandDate == null)
            {
                return false;
            }
            for (int intHour = 0; intHour < 24; intHour++)
            {
                TextBlock tblHour = new TextBlock();
                tblHour.Style = FindResource("wvHourLabel") as Style;
                tblHour.Text = DateTime.Today.AddHours(intHour).ToString("t", CultureInfo.CurrentCulture);
                tblHour.Margin = new Thickness(0, intHour * HourHeight, 4, 0);
                _grdWeekTime.Children.Add(tblHour);

                Border brdHour = new Border();
                brdHour.Style = FindResource("wvHourLine") as Style;
                brdHour.Margin = new Thickness(0, intHour * HourHeight, 0, 0);
                Grid.SetColumn(brdHour, 1);
                Grid.SetColumnSpan(brdHour, 7);
                _grdWeekTime.Children.Add(brdHour);
            }
            for (int intDay = 0; intDay < 7; intDay++)
            {
                TemplateObjectsforDayHeading[intDay] = new TextBlock();
                Grid.SetColumn(TemplateObjectsforDayHeading[intDay], intDay);
                _grdWeekDays.Children.Add(TemplateObjectsforDayHeading[intDay]);

                TemplateObjectsforDayColumn[intDay] = new Grid();
                Grid.SetColumn(TemplateObjectsforDayColumn[intDay], intDay + 1);
                _grdWeekTime.Children.Add(TemplateObjectsforDayColumn[intDay]);
                lstDayEvents[intDay] = new List<EventObject>();
            }
            return true;
        }

        /// <summary>
        /// Draws the heading and the days of the week, then its events
        /// </summary>
        public void RenderWeekView()
        {
            try
            {
                if (!InitializeControls())
                {
                    return;
                }
                InsertDates();
                LoadEventsForCurrentWeekView();
                if (!_isWeekViewLoaded)
                {
                    // The working day is in view first: 08:00.
                    SetScrollPosition(8 * HourHeight);
                    _isWeekViewLoaded = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Draws the week for the print layout, which shows it before it is loaded
        /// </summary>
        public void RefreshWeekViewForPrint()
        {
            RenderWeekView();
            UpdateLayout();
        }

        public void SetScrollPosition(double NewVerticalOffset)
        {
            if (_svWeekTime != null)
            {
                _svWeekTime.ScrollToVerticalOffset(NewVerticalOffset);
            }
        }

        /// <summary>
        /// Writes the week heading and the day headings; today is marked
        /// </summary>
        private void InsertDates()
        {
            _tblWeekHeading.Text = _dateStart.ToString("d MMM", CultureInfo.CurrentCulture) + " - " + _dateEnd.ToString("d MMM yyyy", CultureInfo.CurrentCulture);
            for (int intDay = 0; intDay < 7; intDay++)
            {
                DateTime dtDay = _dateStart.AddDays(intDay);
                bool isToday = dtDay.Date == DateTime.Now.Date;
                TemplateObjectsforDayHeading[intDay].Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(dtDay.DayOfWeek) + " " + dtDay.Day.ToString();
                TemplateObjectsforDayHeading[intDay].Style = FindResource(isToday ? "wvTodayHeading" : "wvDayHeading") as Style;
                TemplateObjectsforDayColumn[intDay].Style = FindResource(isToday ? "wvTodayColumn" : "wvDayColumn") as Style;
            }
        }

        /// <summary>
        /// Clears the drawn events and loads the week's events from the events cache
        /// </summary>
        public void LoadEventsForCurrentWeekView()
        {
            try
            {
                if (!InitializeControls())
                {
                    return;
                }
                for (int intDay = 0; intDay < 7; intDay++)
                {
                    lstDayEvents[intDay].Clear();
                }
                lstBandEvents = new List<EventObject>();
                List<EventPerDates> lstEventPerDates = objCalendarDesign.GetEventsCurrentDayView(_dateStart, _dateEnd, BelreRio.CommonControl.EventsCache.CalendarView.WeekView);
                // A blank calendar is printed without its events.
                if (lstEventPerDates != null && !(Common.IsLayoutForPrinting && Common.EventsPrintSettings == Common.EventPrintSettings.BlankCalendar))
                {
                    foreach (EventPerDates objEventPerDates in lstEventPerDates)
                    {
                        int intDay = objEventPerDates.EventDate.Date.Subtract(_dateStart).Days;
                        foreach (EventObject objEvent in objEventPerDates.lstEvents)
                        {
                            // Copies are drawn, so the cached events stay as they are.
                            AddEventToWeek(objEvent.Clone() as EventObject, intDay);
                        }
                    }
                }
                DrawEvents();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Draws an event added since the week was loaded
        /// </summary>
        public void AddNewEvent(EventObject Event)
        {
            try
            {
                if (Event == null || !InitializeControls() || Event.Date_From.Date > _dateEnd || EventEndDay(Event) < _dateStart)
                {
                    return;
                }
                AddEventToWeek(Event, Event.Date_From.Date.Subtract(_dateStart).Days);
                DrawEvents();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Files an event under its day, or in the band when it is all-day or spans days. An event
        /// already filed there is not added twice.
        /// </summary>
        private void AddEventToWeek(EventObject objEvent, int intDay)
        {
            if (IsTimedEvent(objEvent))
            {
                if (intDay >= 0 && intDay < 7 && !lstDayEvents[intDay].Exists(e => e.Id == objEvent.Id))
                {
                    lstDayEvents[intDay].Add(objEvent);
                }
            }
            else if (!lstBandEvents.Exists(e => e.Id == objEvent.Id && e.Date_From == objEvent.Date_From))
            {
                lstBandEvents.Add(objEvent);
            }
        }

        /// <summary>
        /// Timed events sit in the time grid of one day: those ending the same day, or at 00:00 the
        /// next day, the way the day view places them.
        /// </summary>
        private static bool IsTimedEvent(EventObject objEvent)
        {
            if (objEvent.IsAllDay)
            {
                return false;
            }
            int intDays = objEvent.Date_To.Date.Subtract(objEvent.Date_From.Date).Days;
            return intDays == 0 || (intDays == 1 && objEvent.Date_To.TimeOfDay == TimeSpan.Zero);
        }

        /// <summary>
        /// Last day an event covers; an end at 00:00 belongs to the day before
        /// </summary>
        private static DateTime EventEndDay(EventObject objEvent)
        {
            if (objEvent.Date_To.TimeOfDay == TimeSpan.Zero && objEvent.Date_To.Date > objEvent.Date_From.Date)
            {
                return objEvent.Date_To.Date.AddDays(-1);
            }
            return objEvent.Date_To.Date;
        }

        /// <summary>
        /// Redraws all events of the week and keeps them in objDateEvent
        /// </summary>
        private void DrawEvents()
        {
            objDateEvent = new DateEventsObject();
            objDateEvent.CalDates = new List<DateTime>();
            objDateEvent.Events = new List<EventObject>();
            for (int intDay = 0; intDay < 7; intDay++)
            {
                objDateEvent.CalDates.Add(_dateStart.AddDays(intDay));
                objDateEvent.Events.AddRange(lstDayEvents[intDay]);
                DrawDayEvents(intDay);
            }
            objDateEvent.Events.AddRange(lstBandEvents);
            DrawBandEvents();
        }

        /// <summary>
        /// Draws the all-day and multi-day bars, each spanning its days of this week, one row per
        /// bar that would overlap another
        /// </summary>
        private void DrawBandEvents()
        {
            _grdAllDayEvents.Children.Clear();
            _grdAllDayEvents.RowDefinitions.Clear();
            List<int> lstRowEnds = new List<int>();
            lstBandEvents.Sort(CompareEventsByStartAndTitle);
            foreach (EventObject objEvent in lstBandEvents)
            {
                int intFirst = Math.Max(0, objEvent.Date_From.Date.Subtract(_dateStart).Days);
                int intLast = Math.Min(6, EventEndDay(objEvent).Subtract(_dateStart).Days);
                if (intLast < intFirst)
                {
                    continue;
                }
                int intRow = lstRowEnds.FindIndex(intEnd => intEnd < intFirst);
                if (intRow == -1)
                {
                    intRow = lstRowEnds.Count;
                    lstRowEnds.Add(intLast);
                    _grdAllDayEvents.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                }
                lstRowEnds[intRow] = intLast;

                EventObjectUI objEventUI = CreateEventUI(objEvent);
                bool isStartBefore = objEvent.Date_From.Date < _dateStart;
                bool isEndAfter = EventEndDay(objEvent) > _dateEnd;
                if (isStartBefore && isEndAfter)
                {
                    objEventUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.Middle;
                }
                else if (isStartBefore)
                {
                    objEventUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.End;
                }
                else if (isEndAfter)
                {
                    objEventUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.Start;
                }
                else
                {
                    objEventUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.Composite;
                }
                objEventUI.Height = 20;
                objEventUI.Margin = new Thickness(1);
                Grid.SetRow(objEventUI, intRow);
                Grid.SetColumn(objEventUI, intFirst);
                Grid.SetColumnSpan(objEventUI, intLast - intFirst + 1);
                _grdAllDayEvents.Children.Add(objEventUI);
            }
        }

        /// <summary>
        /// Draws the timed events of one day at their hours. Events that overlap form a group
        /// whose width is shared between them, one lane each.
        /// </summary>
        private void DrawDayEvents(int intDay)
        {
            Grid grdDay = TemplateObjectsforDayColumn[intDay];
            grdDay.Children.Clear();
            List<EventObject> lstEvents = lstDayEvents[intDay];
            lstEvents.Sort(CompareEventsByStartAndTitle);
            int intIndex = 0;
            while (intIndex < lstEvents.Count)
            {
                // The group grows while the next event starts before the group ends.
                int intGroupStart = StartMinutes(lstEvents[intIndex]);
                int intGroupEnd = EndMinutes(lstEvents[intIndex]);
                int intNext = intIndex + 1;
                while (intNext < lstEvents.Count && StartMinutes(lstEvents[intNext]) < intGroupEnd)
                {
                    intGroupEnd = Math.Max(intGroupEnd, EndMinutes(lstEvents[intNext]));
                    intNext++;
                }

                Grid grdGroup = new Grid();
                grdGroup.VerticalAlignment = VerticalAlignment.Top;
                grdGroup.Margin = new Thickness(0, intGroupStart * HourHeight / 60, 0, 0);
                grdGroup.Height = (intGroupEnd - intGroupStart) * HourHeight / 60;
                List<int> lstLaneEnds = new List<int>();
                for (int i = intIndex; i < intNext; i++)
                {
                    EventObject objEvent = lstEvents[i];
                    int intLane = lstLaneEnds.FindIndex(intEnd => intEnd <= StartMinutes(objEvent));
                    if (intLane == -1)
                    {
                        intLane = lstLaneEnds.Count;
                        lstLaneEnds.Add(0);
                        grdGroup.ColumnDefinitions.Add(new ColumnDefinition());
                    }
                    lstLaneEnds[intLane] = EndMinutes(objEvent);

                    EventObjectUI objEventUI = CreateEventUI(objEvent);
                    objEventUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.None;
                    objEventUI.VerticalAlignment = VerticalAlignment.Top;
                    objEventUI.Margin = new Thickness(1, (StartMinutes(objEvent) - intGroupStart) * HourHeight / 60, 1, 0);
                    objEventUI.Height = Math.Max((EndMinutes(objEvent) - StartMinutes(objEvent)) * HourHeight / 60 - 1, 16);
                    Grid.SetColumn(objEventUI, intLane);
                    grdGroup.Children.Add(objEventUI);
                }
                grdDay.Children.Add(grdGroup);
                intIndex = intNext;
            }
        }

        /// <summary>
        /// Event block as the day view builds it; in the week it only shows the event, a tap goes
        /// to the day.
        /// </summary>
        private EventObjectUI CreateEventUI(EventObject objEvent)
        {
            EventObjectUI objEventUI = new EventObjectUI(objEvent);
            if (Common.IsLayoutForPrinting)
            {
                objEventUI.Style = this.FindResource("EventObjectUIPrintKey") as Style;
                // The printed week lists its events without numbers, so its blocks show the title.
                objEventUI.PrintTitle = objEvent.Title;
            }
            objEventUI.EventView = EventObjectUI.EventParentUIView.WeekView;
            // The block shows its type and title, as in the day view.
            if (!String.IsNullOrEmpty(objEvent.Title))
            {
                objEventUI.EventType = objEvent.EventType + " - " + objEvent.Title;
            }
            objEventUI.IsHitTestVisible = false;
            return objEventUI;
        }

        private static int StartMinutes(EventObject objEvent)
        {
            return (int)objEvent.Date_From.TimeOfDay.TotalMinutes;
        }

        /// <summary>
        /// End in minutes from midnight; an end at 00:00 the next day is 24:00, and an event is at
        /// least 15 minutes long.
        /// </summary>
        private static int EndMinutes(EventObject objEvent)
        {
            int intEnd = objEvent.Date_To.Date > objEvent.Date_From.Date ? 24 * 60 : (int)objEvent.Date_To.TimeOfDay.TotalMinutes;
            return Math.Max(intEnd, StartMinutes(objEvent) + 15);
        }

        private static int CompareEventsByStartAndTitle(EventObject objEvent1, EventObject objEvent2)
        {
            int intCompare = DateTime.Compare(objEvent1.Date_From, objEvent2.Date_From);
            return intCompare != 0 ? intCompare : string.Compare(objEvent1.Title, objEvent2.Title);
        }

        /// <summary>
        /// A tap on a day of the centred week, and not the end of a swipe, raises DayClicked with
        /// that day.
        /// </summary>
        private void grdEventandDate_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (CommonDataFunctions.HasScrolled || !IsCentered || _grdWeekDays.ActualWidth <= 0)
                {
                    return;
                }
                Point ptTap = e.GetPosition(_grdWeekDays);
                if (ptTap.X < 0 || ptTap.X >= _grdWeekDays.ActualWidth)
                {
                    return;
                }
                int intDay = (int)(ptTap.X / (_grdWeekDays.ActualWidth / 7));
                if (DayClicked != null)
                {
                    DayClicked(_dateStart.AddDays(intDay));
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion
    }
}
