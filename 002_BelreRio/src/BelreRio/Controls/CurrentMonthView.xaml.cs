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
    /// Interaction logic for CurrentMonthView.xaml: one month of the month view, a grid of six
    /// weeks with each day's events
    /// </summary>
    public partial class CurrentMonthView : UserControl
    {
        #region Variables

        /// <summary>
        /// Event blocks a day cell shows; with more, the last line counts the rest
        /// </summary>
        private const int MaxEventsInCell = 3;
        private DateTime _dateMonthYear;
        private bool isInteractiveLayout;
        private bool hasLoaded;
        private bool _isMonthViewLoaded;
        private TextBlock _tblMonthName;
        private Grid _grdWeekDayNames;
        private Grid _grdMonthDays;
        private TextBlock[] TemplateObjectsforWeekheading = new TextBlock[7];
        private Border[] TemplateObjectsforDayCell = new Border[42];
        private TextBlock[] TemplateObjectsforDayNumber = new TextBlock[42];
        private StackPanel[] TemplateObjectsforDayEvents = new StackPanel[42];
        /// <summary>
        /// Events of each cell of the grid, cell 0 being the first day shown
        /// </summary>
        private List<EventObject>[] lstCellEvents = new List<EventObject>[42];
        private CalendarDesign objCalendarDesign = new CalendarDesign();
        public static readonly DependencyProperty IsCenteredProperty;

        public delegate void dayClicked(DateTime Date);
        public event dayClicked DayClicked;

        #endregion

        #region Properties

        /// <summary>
        /// First day of the month shown. Setting a date moves the view to its month and redraws it.
        /// </summary>
        public DateTime MonthDate
        {
            get { return _dateMonthYear; }
            set
            {
                _dateMonthYear = new DateTime(value.Year, value.Month, 1);
                RenderMonthView();
            }
        }

        /// <summary>
        /// In the interactive layout the days with events are marked, and the events list beside
        /// the month shows the events.
        /// </summary>
        public bool IsInteractiveLayout
        {
            get { return isInteractiveLayout; }
            set { isInteractiveLayout = value; }
        }

        /// <summary>
        /// Set by the scroller on the month that comes to the centre; the centred month of the
        /// month view moves the navigation date into its month.
        /// </summary>
        public bool IsCentered
        {
            get { return (bool)GetValue(IsCenteredProperty); }
            set
            {
                SetValue(IsCenteredProperty, value);
                if (IsCentered && Common.CurrentLoadedView == "MonthView")
                {
                    Common.UpdateCurrentNavigationDate("Month", MonthDate);
                }
            }
        }

        /// <summary>
        /// Date of the first cell: the first day of the week holding the first of the month
        /// </summary>
        private DateTime FirstCellDate
        {
            get { return CalendarDesign.GetStartDate(_dateMonthYear, CalendarDesign.CalendarViews.WeekView).Date; }
        }

        #endregion

        #region Constructors

        static CurrentMonthView()
        {
            IsCenteredProperty = DependencyProperty.Register("IsCentered", typeof(bool), typeof(CurrentMonthView));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CurrentMonthView), new FrameworkPropertyMetadata(typeof(CurrentMonthView)));
        }

        public CurrentMonthView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Month view for the given month (1 to 12) of the given year
        /// </summary>
        public CurrentMonthView(int Month, int Year)
        {
            InitializeComponent();
            _dateMonthYear = new DateTime(Year, Month, 1);
            this.Loaded += new RoutedEventHandler(CurrentMonthView_Loaded);
            this.Unloaded += new RoutedEventHandler(CurrentMonthView_Unloaded);
        }

        #endregion

        #region Methods

        private void CurrentMonthView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!hasLoaded)
                {
                    if (InitializeControls())
                    {
                        SetHandles(true);
                        // A month drawn before it was loaded, when MonthDate moved it, keeps its
                        // drawing.
                        if (!_isMonthViewLoaded)
                        {
                            RenderMonthView();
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

        private void CurrentMonthView_Unloaded(object sender, RoutedEventArgs e)
        {
            SetHandles(false);
            hasLoaded = false;
        }

        private void SetHandles(bool ToSetHandle)
        {
            if (_grdMonthDays == null)
            {
                return;
            }
            _grdMonthDays.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(grdMonthDays_PreviewMouseLeftButtonUp);
            if (ToSetHandle)
            {
                _grdMonthDays.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(grdMonthDays_PreviewMouseLeftButtonUp);
            }
        }

        /// <summary>
        /// Finds the template parts and builds the day names and the 42 day cells once. Returns
        /// false while the template is not there.
        /// </summary>
        private bool InitializeControls()
        {
            if (_grdMonthDays != null)
            {
                return true;
            }
            ApplyTemplate();
            if (Template == null)
            {
                return false;
            }
            _tblMonthName = Template.FindName("tblMonthName", this) as TextBlock;
            _grdWeekDayNames = Template.FindName("grdWeekDayNames", this) as Grid;
            _grdMonthDays = Template.FindName("grdMonthDays", this) as Grid;
            if (_grdMonthDays == null)
            {
                return false;
            }
            for (int intDay = 0; intDay < 7; intDay++)
            {
                TemplateObjectsforWeekheading[intDay] = new TextBlock();
                TemplateObjectsforWeekheading[intDay].Style = FindResource("mvDayName") as Style;
                Grid.SetColumn(TemplateObjectsforWeekheading[intDay], intDay);
                _grdWeekDayNames.Children.Add(TemplateObjectsforWeekheading[intDay]);
            }
            for (int intCell = 0; intCell < 42; intCell++)
            {
                StackPanel spnlCell = new StackPanel();
                TemplateObjectsforDayNumber[intCell] = new TextBlock();
                TemplateObjectsforDayNumber[intCell].Style = FindResource("mvDayNumber") as Style;
                spnlCell.Children.Add(TemplateObjectsforDayNumber[intCell]);
                TemplateObjectsforDayEvents[intCell] = new StackPanel();
                spnlCell.Children.Add(TemplateObjectsforDayEvents[intCell]);

                TemplateObjectsforDayCell[intCell] = new Border();
                TemplateObjectsforDayCell[intCell].Child = spnlCell;
                Grid.SetRow(TemplateObjectsforDayCell[intCell], intCell / 7);
                Grid.SetColumn(TemplateObjectsforDayCell[intCell], intCell % 7);
                _grdMonthDays.Children.Add(TemplateObjectsforDayCell[intCell]);
                lstCellEvents[intCell] = new List<EventObject>();
            }
            return true;
        }

        /// <summary>
        /// Draws the month name, the day names and the days, then the events (or, in the
        /// interactive layout, the marks of the days with events)
        /// </summary>
        public void RenderMonthView()
        {
            try
            {
                if (!InitializeControls())
                {
                    return;
                }
                _tblMonthName.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(_dateMonthYear.Month) + " " + CultureInfo.CurrentCulture.Calendar.GetYear(_dateMonthYear).ToString();
                DateTime dtFirstCell = FirstCellDate;
                for (int intDay = 0; intDay < 7; intDay++)
                {
                    TemplateObjectsforWeekheading[intDay].Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(dtFirstCell.AddDays(intDay).DayOfWeek);
                }
                for (int intCell = 0; intCell < 42; intCell++)
                {
                    TemplateObjectsforDayNumber[intCell].Text = dtFirstCell.AddDays(intCell).Day.ToString();
                }
                if (IsInteractiveLayout)
                {
                    SetEventsStyleForCurrentMonthView();
                }
                else
                {
                    LoadEventsForCurrentMonthView();
                }
                _isMonthViewLoaded = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Removes the drawn events from every day cell
        /// </summary>
        public void CleanUpGridEvents()
        {
            if (!InitializeControls())
            {
                return;
            }
            for (int intCell = 0; intCell < 42; intCell++)
            {
                TemplateObjectsforDayEvents[intCell].Children.Clear();
            }
        }

        /// <summary>
        /// Loads the events of the days shown from the events cache and draws them in their cells
        /// </summary>
        public void LoadEventsForCurrentMonthView()
        {
            try
            {
                if (!InitializeControls())
                {
                    return;
                }
                LoadCellEvents();
                for (int intCell = 0; intCell < 42; intCell++)
                {
                    TemplateObjectsforDayCell[intCell].Style = GetCellStyle(intCell, false);
                    DrawCellEvents(intCell);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Loads the events of the days shown and marks the days that have events, without
        /// drawing the events
        /// </summary>
        public void SetEventsStyleForCurrentMonthView()
        {
            try
            {
                if (!InitializeControls())
                {
                    return;
                }
                LoadCellEvents();
                for (int intCell = 0; intCell < 42; intCell++)
                {
                    TemplateObjectsforDayEvents[intCell].Children.Clear();
                    TemplateObjectsforDayCell[intCell].Style = GetCellStyle(intCell, lstCellEvents[intCell].Count > 0);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Draws an event added since the month was loaded, in every cell it covers
        /// </summary>
        public void AddNewEvent(EventObject Event)
        {
            try
            {
                if (Event == null || !InitializeControls())
                {
                    return;
                }
                AddEventToCells(Event, Event.Date_From.Date.Subtract(FirstCellDate).Days);
                for (int intCell = 0; intCell < 42; intCell++)
                {
                    if (IsInteractiveLayout)
                    {
                        TemplateObjectsforDayCell[intCell].Style = GetCellStyle(intCell, lstCellEvents[intCell].Count > 0);
                    }
                    else
                    {
                        DrawCellEvents(intCell);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Fills the events of the 42 cells from the events cache
        /// </summary>
        private void LoadCellEvents()
        {
            for (int intCell = 0; intCell < 42; intCell++)
            {
                lstCellEvents[intCell].Clear();
            }
            DateTime dtFirstCell = FirstCellDate;
            List<EventPerDates> lstEventPerDates = objCalendarDesign.GetEventsCurrentDayView(dtFirstCell, dtFirstCell.AddDays(41), BelreRio.CommonControl.EventsCache.CalendarView.MonthView);
            if (lstEventPerDates == null)
            {
                return;
            }
            foreach (EventPerDates objEventPerDates in lstEventPerDates)
            {
                int intCell = objEventPerDates.EventDate.Date.Subtract(dtFirstCell).Days;
                foreach (EventObject objEvent in objEventPerDates.lstEvents)
                {
                    // Copies are drawn, so the cached events stay as they are.
                    AddEventToCells(objEvent.Clone() as EventObject, intCell);
                }
            }
        }

        /// <summary>
        /// Files an event under the cell of its date, and an all-day or multi-day event under
        /// every cell it covers. An event already filed in a cell is not added twice.
        /// </summary>
        private void AddEventToCells(EventObject objEvent, int intCell)
        {
            int intLastCell = intCell;
            if (objEvent.IsAllDay || objEvent.Date_To.Date > objEvent.Date_From.Date)
            {
                DateTime dtEnd = objEvent.Date_To.TimeOfDay == TimeSpan.Zero && objEvent.Date_To.Date > objEvent.Date_From.Date ? objEvent.Date_To.Date.AddDays(-1) : objEvent.Date_To.Date;
                intCell = objEvent.Date_From.Date.Subtract(FirstCellDate).Days;
                intLastCell = dtEnd.Subtract(FirstCellDate).Days;
            }
            for (int i = Math.Max(intCell, 0); i <= Math.Min(intLastCell, 41); i++)
            {
                if (!lstCellEvents[i].Exists(e => e.Id == objEvent.Id))
                {
                    lstCellEvents[i].Add(objEvent);
                }
            }
        }

        /// <summary>
        /// Draws the event blocks of one cell, sorted by start; when they don't fit, the last line
        /// tells how many more there are.
        /// </summary>
        private void DrawCellEvents(int intCell)
        {
            StackPanel spnlEvents = TemplateObjectsforDayEvents[intCell];
            spnlEvents.Children.Clear();
            List<EventObject> lstEvents = lstCellEvents[intCell];
            lstEvents.Sort(CompareEventsByStartAndTitle);
            int intShown = lstEvents.Count > MaxEventsInCell ? MaxEventsInCell - 1 : lstEvents.Count;
            DateTime dtCell = FirstCellDate.AddDays(intCell);
            for (int i = 0; i < intShown; i++)
            {
                EventObject objEvent = lstEvents[i];
                EventObjectUI objEventUI = new EventObjectUI(objEvent);
                objEventUI.EventView = EventObjectUI.EventParentUIView.MonthView;
                // The block shows its type and title, as in the day view.
                if (!String.IsNullOrEmpty(objEvent.Title))
                {
                    objEventUI.EventType = objEvent.EventType + " - " + objEvent.Title;
                }
                if (objEvent.Date_From.Date < dtCell && objEvent.Date_To.Date > dtCell.AddDays(1))
                {
                    objEventUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.Middle;
                }
                else if (objEvent.Date_From.Date < dtCell)
                {
                    objEventUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.End;
                }
                else if (objEvent.Date_To.Date > dtCell.AddDays(1) || (objEvent.Date_To.Date > dtCell && objEvent.Date_To.TimeOfDay != TimeSpan.Zero))
                {
                    objEventUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.Start;
                }
                else
                {
                    objEventUI.EventPlace = EventObjectUI.MultiRowEventUIPlace.None;
                }
                // In the month the block only shows the event; a tap goes to the day.
                objEventUI.IsHitTestVisible = false;
                objEventUI.Height = 18;
                objEventUI.Margin = new Thickness(1, 0, 1, 1);
                spnlEvents.Children.Add(objEventUI);
            }
            if (intShown < lstEvents.Count)
            {
                TextBlock tblMore = new TextBlock();
                tblMore.Style = FindResource("mvMoreEvents") as Style;
                tblMore.Text = string.Format((string)FindResource("MV_MoreEvents"), lstEvents.Count - intShown);
                spnlEvents.Children.Add(tblMore);
            }
        }

        /// <summary>
        /// Today's cell is marked first, then (interactive layout) a day with events, then the
        /// days of the months before and after
        /// </summary>
        private Style GetCellStyle(int intCell, bool HasEvents)
        {
            DateTime dtCell = FirstCellDate.AddDays(intCell);
            if (dtCell == DateTime.Now.Date)
            {
                return FindResource("mvTodayCell") as Style;
            }
            if (HasEvents)
            {
                return FindResource("mvEventDayCell") as Style;
            }
            if (dtCell.Month != _dateMonthYear.Month)
            {
                return FindResource("mvOtherMonthCell") as Style;
            }
            return FindResource("mvDayCell") as Style;
        }

        private static int CompareEventsByStartAndTitle(EventObject objEvent1, EventObject objEvent2)
        {
            int intCompare = DateTime.Compare(objEvent1.Date_From, objEvent2.Date_From);
            return intCompare != 0 ? intCompare : string.Compare(objEvent1.Title, objEvent2.Title);
        }

        /// <summary>
        /// A tap on a day of the centred month, and not the end of a swipe, raises DayClicked with
        /// that day.
        /// </summary>
        private void grdMonthDays_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (CommonDataFunctions.HasScrolled || !IsCentered || _grdMonthDays.ActualWidth <= 0 || _grdMonthDays.ActualHeight <= 0)
                {
                    return;
                }
                Point ptTap = e.GetPosition(_grdMonthDays);
                int intColumn = (int)(ptTap.X / (_grdMonthDays.ActualWidth / 7));
                int intRow = (int)(ptTap.Y / (_grdMonthDays.ActualHeight / 6));
                if (intColumn < 0 || intColumn > 6 || intRow < 0 || intRow > 5)
                {
                    return;
                }
                if (DayClicked != null)
                {
                    DayClicked(FirstCellDate.AddDays(intRow * 7 + intColumn));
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
