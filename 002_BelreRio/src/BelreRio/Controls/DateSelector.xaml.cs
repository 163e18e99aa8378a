/*
 * Shows a one-month calendar grid in which a user clicks days to move either the start or the end
 * of a date range, then commits the pick with Done or discards it with Cancel. The range lives in
 * static fields, so every instance reads and writes the same committed range and the same pending
 * range. On its first load the control looks up its template's named parts, attaches the button
 * and list handlers, fills the grid through BindDaysList and writes the weekday headers through
 * InsertDays. Unloading detaches the handlers, so the next load attaches them again. Month
 * navigation, day clicks and the MonthDate setter all rebuild the grid through BindDaysList, and a
 * separate printing path builds the grid without attaching any handlers; most methods catch
 * exceptions and log them instead of rethrowing.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;

using BelreRio.DAL.Common;
using BelreRio.CommonControls;

namespace BelreRio.Controls
{
    public partial class DateSelector : UserControl, INotifyPropertyChanged
    {
        #region GlobalVariables

        /// <summary>
        /// Delegate event for DateSelectorDone
        /// </summary>
        public delegate void DateSelectorDoneClicked();

        /// <summary>
        /// Shared singleton helper; the only thing read from it here is its force-refresh flag,
        /// which the MonthDate setter checks.
        /// </summary>
        CommonDataFunctions objCommonDataFunc = CommonDataFunctions.Instance;
        /// <summary>
        /// Month shown by the grid; BindDaysList stores whatever date it is given here, and only
        /// the year and month are used to lay out the days.
        /// </summary>
        DateTime _datedayMonthYear;
        /// <summary>
        /// Fixed item size exposed read-only through DayItemSize; nothing in this class changes it.
        /// </summary>
        double _dayItemSize = 45;
        /// <summary>
        /// The fields from here down to _btnForward, plus _lbxCalendarGrid, hold named parts of the
        /// control template; InitializeControls finds each one once and keeps it while it is
        /// non-null.
        /// </summary>
        Grid _grdContainer;
        Grid _grdCheckBox;
        TextBlock _tblMonthName;
        TextBlock _tblDate;
        Button _btnDone;
        Button _btnCancel;
        Button _btnBack;
        Button _btnForward;
        /// <summary>
        /// Resource text naming the range end that clicks edit, set only by the two-argument
        /// constructor; with the parameterless constructor it stays null, so clicks mark a day but
        /// move neither end.
        /// </summary>
        string _strTitle;
        /// <summary>
        /// One collection reused for every month: BindDaysList clears and refills it and gives the
        /// same instance to the list box.
        /// </summary>
        ObservableCollection<DatePickerDayItem> _dates = new ObservableCollection<DatePickerDayItem>();
        ListBox _lbxCalendarGrid;
        /// <summary>
        /// Committed range, written by Done, by InitializeControls while it is still unset, and by
        /// the restore after printing; Cancel copies it back into the pending range. Because it is
        /// static, every DateSelector shares it.
        /// </summary>
        public static DateTime _StartDate;
        public static DateTime _EndDate;
        /// <summary>
        /// Pending range that clicks edit and the grid marks, and that Done commits; it is static
        /// too, so a start selector and an end selector work on the same two values.
        /// </summary>
        public static DateTime _currentStartDate;
        public static DateTime _currentEndDate;
        /// <summary>
        /// Guards the one-time setup in Loaded and in the printing path; Unloaded clears it.
        /// </summary>
        bool hasLoaded;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Event for DateSelectorDone
        /// </summary>
        public event DateSelectorDoneClicked DateSelectorDone_Clicked;

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Registered with no metadata, so IsCentered reads false until it is set.
        /// </summary>
        public static readonly DependencyProperty IsCenteredProperty;
        public static readonly DependencyProperty LayoutContainerProperty;

        public bool IsCentered
        {
            get
            {
                return (bool)GetValue(IsCenteredProperty);
            }
            set
            {
                SetValue(IsCenteredProperty, value);
            }
        }

        public double DayItemSize
        {
            get
            {
                return _dayItemSize;
            }
        }

        public DateTime MonthDate
        {
            get
            {
                return _datedayMonthYear;
            }
            set
            {
                // The grid is rebuilt only when the month differs or the shared force flag is set;
                // otherwise the value is stored and the grid is left as it is.
                if (value != _datedayMonthYear || objCommonDataFunc.boolForceRefreshCalendarView)
                {
                    _datedayMonthYear = value;
                    RefreshMonth();
                }
                else
                {
                    _datedayMonthYear = value;
                }
            }
        }

        /// <summary>
        /// Layout size chosen by the host; BindDaysList compares it by name with Medium and Small
        /// to decide how days are marked and whether the pending range is reset.
        /// </summary>
        public LayoutContainer LayoutStyle
        {
            get
            {
                return (LayoutContainer)GetValue(LayoutContainerProperty);
            }
            set
            {
                SetValue(LayoutContainerProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Registers both dependency properties and points the default style key at this type, so a
        /// style keyed by DateSelector supplies the template whose named parts InitializeControls
        /// looks up.
        /// </summary>
        static DateSelector()
        {
            IsCenteredProperty = DependencyProperty.Register("IsCentered", typeof(bool), typeof(DateSelector));
            LayoutContainerProperty = DependencyProperty.Register("LayoutStyle", typeof(LayoutContainer), typeof(DateSelector));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DateSelector), new FrameworkPropertyMetadata(typeof(DateSelector)));
        }

        /// <summary>
        /// The grid starts on a fixed month until MonthDate or BindDaysList sets another one, and
        /// _strTitle stays null.
        /// </summary>
        public DateSelector()
        {
            InitializeComponent();
            _datedayMonthYear = new DateTime(2007, 1, 1);
            Loaded += (DateSelector_Loaded);
            Unloaded += (DateSelector_Unloaded);
        }

        /// <summary>
        /// Only the year and month of date are kept, so any day opens its month: a date on the 17th
        /// is stored as the 1st of the same month.
        /// </summary>
        public DateSelector(DateTime date, string strTitle)
        {
            InitializeComponent();
            _datedayMonthYear = new DateTime(date.Year, date.Month, 1);
            // The end date's title, in English or as the resource text, picks the end of the range;
            // any other title, the empty one included, picks the start.
            if (strTitle == "Select an End Date" || strTitle == this.FindResource("DS_End").ToString())
            {
                _strTitle = this.FindResource("DS_End").ToString();
            }
            else
            {
                _strTitle = this.FindResource("DS_Start").ToString();
            }
            Loaded += (DateSelector_Loaded);
            Unloaded += (DateSelector_Unloaded);
        }

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        #region event handlers

        /// <summary>
        /// Setup runs once per load and in this order: the parts first, because SetHandles and
        /// BindDaysList use them, then the handlers, then the grid for the stored month, then the
        /// weekday headers.
        /// </summary>
        private void DateSelector_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!hasLoaded)
                {
                    InitializeControls();
                    SetHandles(true);
                    BindDaysList(_datedayMonthYear);
                    InsertDays();
                    hasLoaded = true;
                }
            }
            catch (Exception loadedException)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(loadedException);
            }
        }

        /// <summary>
        /// Detaching here and clearing hasLoaded lets the next Loaded attach the handlers again
        /// without adding a second copy to each button.
        /// </summary>
        private void DateSelector_Unloaded(object sender, RoutedEventArgs e)
        {
            SetHandles(false);
            hasLoaded = false;
        }

        /// <summary>
        /// Builds the grid for dateTemp on a printed page. The control may never have been shown,
        /// so it is measured and arranged at a fixed size to force a layout pass before its parts
        /// are looked up. No click handlers are attached on this path.
        /// </summary>
        public void LoadDateSelectorForPrinting(DateTime dateTemp)
        {
            try
            {
                // InitializeControls may set the committed start and end to today. They are
                // saved here and restored after the page is drawn, so printing leaves the
                // committed range as it was.
                DateTime _temStart = _StartDate;
                DateTime _tempEnd = _EndDate;
                if (!hasLoaded)
                {
                    this.Measure(new Size(100, 80));
                    this.Arrange(new Rect(0, 0, 100, 80));
                    this.UpdateLayout();
                    InitializeControls();
                    // The printed months mark today.
                    _currentStartDate = DateTime.Now;
                    _currentEndDate = DateTime.Now;
                    hasLoaded = true;
                }
                BindDaysList(dateTemp);
                InsertDays();
                _StartDate = _temStart;
                _EndDate = _tempEnd;
            }
            catch (Exception loadException)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(loadException);
            }
        }

        /// <summary>
        /// Intialise the template's controls and set their values
        /// </summary>
        private void InitializeControls()
        {
            // A selector in a collapsed layout is loaded before any layout pass has applied its
            // template; applying it here makes the parts below exist.
            ApplyTemplate();
            // Each lookup runs only while its field is null, so later calls keep the references
            // found the first time.
            if (_grdContainer == null)
            {
                _grdContainer = Template.FindName("grdContainer", this) as Grid;
            }
            if (_grdCheckBox == null)
            {
                _grdCheckBox = Template.FindName("grdCheckBox", this) as Grid;
            }
            if (_tblMonthName == null)
            {
                _tblMonthName = Template.FindName("tblMonthName", this) as TextBlock;
            }
            if (_tblDate == null)
            {
                _tblDate = Template.FindName("tblDate", this) as TextBlock;
                // The caption is set to the current month only when the part is first found;
                // BindDaysList later replaces it in Medium layout or when printing.
                _tblDate.Text = DateTime.Now.ToString(DateTimeFormatInfo.CurrentInfo.YearMonthPattern);
            }
            if (_btnDone == null)
            {
                _btnDone = Template.FindName("btnDone", this) as Button;
            }
            if (_btnCancel == null)
            {
                _btnCancel = Template.FindName("btnCancel", this) as Button;
            }
            if (_btnBack == null)
            {
                _btnBack = Template.FindName("btnBack", this) as Button;
            }
            if (_btnForward == null)
            {
                _btnForward = Template.FindName("btnForward", this) as Button;
            }
            if (_lbxCalendarGrid == null)
            {
                _lbxCalendarGrid = Template.FindName("lbxCalendarGrid", this) as ListBox;
            }
            // These statics are shared by every instance and are set to today only while no
            // range has been set, so a range picked so far survives later calls.
            if (_StartDate == default(DateTime))
            {
                _StartDate = DateTime.Now;
                _EndDate = DateTime.Now;
                _currentStartDate = _StartDate;
                _currentEndDate = _EndDate;
            }
        }

        /// <summary>
        /// sets event handlers for child controls
        /// </summary>
        /// <param name="ToSetHandle"></param>
        private void SetHandles(bool ToSetHandle)
        {
            if (ToSetHandle)
            {
                _btnDone.Click += new RoutedEventHandler(_btnDone_Click);
                _btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
                _btnBack.Click += new RoutedEventHandler(btnBack_Click);
                _btnForward.Click += new RoutedEventHandler(btnForward_Click);
                _lbxCalendarGrid.SelectionChanged += new SelectionChangedEventHandler(lbxCalendarGrid_SelectionChanged);
            }
            else
            {
                // Removing newly built delegates still detaches the earlier ones, because
                // delegates compare equal by target and method; each part is checked for null
                // since its lookup may never have succeeded.
                if (_btnDone != null)
                    _btnDone.Click -= new RoutedEventHandler(_btnDone_Click);
                if (_btnCancel != null)
                    _btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
                if (_btnBack != null)
                    _btnBack.Click -= new RoutedEventHandler(btnBack_Click);
                if (_btnForward != null)
                    _btnForward.Click -= new RoutedEventHandler(btnForward_Click);
                if (_lbxCalendarGrid != null)
                    _lbxCalendarGrid.SelectionChanged -= new SelectionChangedEventHandler(lbxCalendarGrid_SelectionChanged);
            }
        }

        /// <summary>
        /// Event to handle the lbxCalendargrid Individual item click
        /// </summary>
        public void lbxCalendarGrid_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            try
            {
                // The day that loses the list selection loses its mark first.
                if (args.RemovedItems.Count > 0)
                    ((DatePickerDayItem)args.RemovedItems[0]).IsSelected = false;
                // ToSetdate starts as the range end this selector edits, or as today when the
                // title names neither end.
                DateTime ToSetdate = DateTime.Now;

                if (_strTitle == this.FindResource("DS_Start").ToString())
                {
                    ToSetdate = _currentStartDate;
                }
                else if (_strTitle == this.FindResource("DS_End").ToString())
                {
                    ToSetdate = _currentEndDate;
                }

                // Clicking the day already at that end changes nothing.
                if (args.AddedItems.Count > 0 && ToSetdate.Date.CompareTo(((DatePickerDayItem)args.AddedItems[0]).Date.Date) != 0)
                {
                    ((DatePickerDayItem)args.AddedItems[0]).IsSelected = true;
                    ToSetdate = ((DatePickerDayItem)args.AddedItems[0]).Date;

                    // Picking a start after the current end drags the end along with it, so the
                    // range never inverts: with the start on the 10th and the end on the 12th,
                    // picking the 15th puts both ends on the 15th.
                    if (_strTitle == this.FindResource("DS_Start").ToString())
                    {
                        if (ToSetdate.Date.CompareTo(_currentEndDate.Date) > 0)
                            _currentEndDate = ToSetdate;
                        _currentStartDate = ToSetdate;
                        // Rebuilding redraws the range marks for the month on screen.
                        BindDaysList(_datedayMonthYear);
                    }
                    else if (_strTitle == this.FindResource("DS_End").ToString())
                    {
                        _currentEndDate = ToSetdate;
                        if (ToSetdate.Date.CompareTo(_currentStartDate.Date) < 0)
                            _currentStartDate = ToSetdate;
                        BindDaysList(_datedayMonthYear);
                    }
                }
            }
            catch (Exception eSelectionChanged)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(eSelectionChanged);
            }
        }

        /// <summary>
        /// Refresh the month and Date UI
        /// </summary>
        private void RefreshMonth()
        {
            try
            {
                // InitializeControls runs first so that a refresh before the first load still has
                // parts to fill.
                InitializeControls();
                BindDaysList(_datedayMonthYear);
            }
            catch (Exception eRefreshMonth)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(eRefreshMonth);
            }
        }

        /// <summary>
        /// OnClick for BtnDone
        /// </summary>
        private void _btnDone_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Done commits the pending range and raises the same argument-free event as
                // Cancel, so listeners learn the outcome by reading the static range fields.
                _StartDate = _currentStartDate;
                _EndDate = _currentEndDate;
                if (DateSelectorDone_Clicked != null)
                    this.DateSelectorDone_Clicked();
            }
            catch (Exception eBtnDone)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(eBtnDone);
            }
        }

        /// <summary>
        /// OnClick for BtnCancel
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cancel throws away the pending picks by copying the committed range back into
                // them.
                _currentStartDate = _StartDate;
                _currentEndDate = _EndDate;
                if (DateSelectorDone_Clicked != null)
                    this.DateSelectorDone_Clicked();
            }
            catch (Exception eBtnCancel)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(eBtnCancel);
            }
        }

        /// <summary>
        /// OnClick for btnBack
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // AddMonths clamps the day to the length of the target month; only the year and
                // month matter to the grid.
                _datedayMonthYear = _datedayMonthYear.AddMonths(-1);
                BindDaysList(_datedayMonthYear);
            }
            catch (Exception eBtnBack)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(eBtnBack);
            }
        }

        /// <summary>
        /// OnClick for btnForward add months and bind the date list.
        /// </summary>
        private void btnForward_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _datedayMonthYear = _datedayMonthYear.AddMonths(1);
                BindDaysList(_datedayMonthYear);
            }
            catch (Exception eBtnForward)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(eBtnForward);
            }
        }
        #endregion

        #region private

        /// <summary>
        /// insert day names according to locale's first day.
        /// </summary>
        public void InsertDays()
        {
            // Fills the headers tblDay0 to tblDay6 in locale order: the first loop runs from the
            // locale's first weekday up to Saturday, and the second wraps round from Sunday to the
            // day before that first weekday.
            try
            {
                int i = 0;
                TextBlock textblock;
                string ControlName = string.Empty;
                // DayOfWeek converts to 0 for Sunday through 6 for Saturday, which matches the
                // index order of ShortestDayNames.
                int FirstDayOfWeek = Convert.ToInt32(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
                string[] dayNames = CultureInfo.CurrentCulture.DateTimeFormat.ShortestDayNames;

                // GetHashCode on the enum value yields its number, so the loop bound is 7.
                for (int j = FirstDayOfWeek; j < System.DayOfWeek.Saturday.GetHashCode() + 1; j++)
                {
                    ControlName = "tblDay" + i.ToString();
                    textblock = new TextBlock();
                    textblock = (TextBlock)Template.FindName(ControlName, this);

                    if (textblock != null)
                    {
                        // Printed pages show the whole shortest name; on screen only its first
                        // character is shown.
                        if (Common.IsLayoutForPrinting)
                        {
                            textblock.Text = dayNames[j].ToString();
                        }
                        else
                        {
                            textblock.Text = dayNames[j].Substring(0, 1);
                        }
                    }
                    i++;
                }
                if (FirstDayOfWeek != 0)
                {
                    // With Monday first, the first loop has filled tblDay0 to tblDay5 with Monday
                    // to Saturday, and this loop puts Sunday in tblDay6.
                    for (int j = 0; j < FirstDayOfWeek; j++)
                    {
                        ControlName = "tblDay" + i.ToString();
                        textblock = new TextBlock();
                        textblock = (TextBlock)Template.FindName(ControlName, this);

                        if (textblock != null)
                        {
                            if (Common.IsLayoutForPrinting)
                            {
                                textblock.Text = dayNames[j].ToString();
                            }
                            else
                            {
                                textblock.Text = dayNames[j].Substring(0, 1);
                            }
                        }
                        i++;
                    }
                }
            }
            catch (Exception eInsertDays)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(eInsertDays);
            }
        }

        /// <summary>
        /// bind the day list page in the ui for a given _dateCurrentMonth
        /// </summary>
        /// <param name="_dateCurrentMonth"></param>
        public void BindDaysList(DateTime _dateCurrentMonth)
        {
            // Rebuilds the day items for the month of _dateCurrentMonth, updates the month
            // captions and stores that month as the one shown.
            try
            {
                _datedayMonthYear = _dateCurrentMonth;
                _dates.Clear();
                // In Medium and Small layouts the pending range is reset to today on every
                // rebuild, so in those layouts the marked day is always today.
                if (LayoutStyle.ToString().CompareTo(LayoutContainer.Medium.ToString()) == 0 || LayoutStyle.ToString().CompareTo(LayoutContainer.Small.ToString()) == 0)
                {
                    _currentStartDate = DateTime.Now;
                    _currentEndDate = DateTime.Now;
                }
                // The date caption follows the shown month only in Medium layout; when printing,
                // it copies the month caption instead.
                if (_tblDate != null && LayoutStyle.ToString().CompareTo(LayoutContainer.Medium.ToString()) == 0)
                    _tblDate.Text = _dateCurrentMonth.ToString(DateTimeFormatInfo.CurrentInfo.YearMonthPattern);
                if (_tblMonthName != null)
                {
                    _tblMonthName.Text = _dateCurrentMonth.ToString(DateTimeFormatInfo.CurrentInfo.YearMonthPattern);
                }
                if (Common.IsLayoutForPrinting && _tblDate != null && _tblMonthName != null)
                {
                    _tblDate.Text = _tblMonthName.Text;
                }
                if (_lbxCalendarGrid != null)
                {
                    bool IsSelected = false;
                    int iSelectedIndex = -1;
                    bool IsCurrentMonth = false;
                    bool shadedRect = false;
                    bool bWeekHightLight = false;
                    int iSetMonthFlag = 0;
                    System.Globalization.Calendar cal = CultureInfo.CurrentCulture.Calendar;
                    int FirstDayOfWeek = Convert.ToInt32(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
                    int DaysInMonth = DateTime.DaysInMonth(_datedayMonthYear.Year, _datedayMonthYear.Month);
                    int DayOfWeek = Convert.ToInt32(new DateTime(_datedayMonthYear.Year, _datedayMonthYear.Month, 1).DayOfWeek);
                    int lastdayofmonthactualnumber = Convert.ToInt32(new DateTime(_datedayMonthYear.Year, _datedayMonthYear.Month, DaysInMonth).DayOfWeek);
                    // The count first assumes a Sunday-first grid: the days from the Sunday before
                    // the 1st, then the month, then the days after the last day up to Saturday.
                    // For a 30-day month that starts on a Wednesday, the last day is a Thursday,
                    // so there are 30 + 3 + 2 = 35 cells, or five weeks.
                    DaysInMonth = DaysInMonth + DayOfWeek + (6 - lastdayofmonthactualnumber);
                    // Stepping back by the gap between the weekday of the 1st and the locale's
                    // first weekday lands on the start of the week; when the 1st's weekday is the
                    // lower number, the subtraction moves forward, past the 1st.
                    DateTime startdate = new DateTime(_datedayMonthYear.Year, _datedayMonthYear.Month, 1).Subtract(TimeSpan.FromDays(DayOfWeek - FirstDayOfWeek));
                    // That case steps back a whole week and adds its seven cells. With Monday
                    // first and a 30-day month that starts on a Sunday, startdate first lands on
                    // Monday the 2nd, then moves back to the Monday six days before the 1st, and
                    // the 35 + 7 = 42 cells end on the Sunday after the 30th.
                    if (startdate.Date.CompareTo(new DateTime(_datedayMonthYear.Year, _datedayMonthYear.Month, 1)) > 0)
                    {
                        startdate = startdate.AddDays(-7);
                        DaysInMonth = DaysInMonth + 7;
                    }
                    // A last day that falls before the locale's first day of the week ends the
                    // grid's last row already, so the week after it is dropped. With Monday first
                    // and the month ending on a Sunday, the grid ends on that Sunday.
                    if (lastdayofmonthactualnumber < FirstDayOfWeek)
                    {
                        DaysInMonth = DaysInMonth - 7;
                    }

                    // Small layout highlights the days of the shown month that start a locale
                    // week, and marks only the two range ends; it has no range shading and no
                    // printing variant.
                    if (LayoutStyle.ToString().CompareTo(LayoutContainer.Small.ToString()) == 0)
                    {
                        for (int iIndex = 0; iIndex < DaysInMonth; iIndex++)
                        {
                            DateTime newdt = startdate.AddDays(iIndex);
                            if (newdt.Month == _datedayMonthYear.Month)
                                IsCurrentMonth = true;
                            else
                                IsCurrentMonth = false;
                            if (IsCurrentMonth && (Convert.ToInt32(newdt.DayOfWeek) == FirstDayOfWeek))
                                bWeekHightLight = true;
                            else
                                bWeekHightLight = false;
                            // A day is marked when it equals either end of the pending range.
                            if (newdt.Date.CompareTo(_currentStartDate.Date) == 0 || newdt.Date.CompareTo(_currentEndDate.Date) == 0)
                            {
                                IsSelected = true;
                                iSelectedIndex = iIndex;
                            }
                            else
                            {
                                IsSelected = false;
                                iSelectedIndex = -1;
                            }
                            _dates.Add(new DatePickerDayItem(newdt, bWeekHightLight, IsCurrentMonth, IsSelected, LayoutStyle));
                        }
                    }
                    else
                    {
                        for (int iIndex = 0; iIndex < DaysInMonth; iIndex++)
                        {
                            DateTime newdt = startdate.AddDays(iIndex);
                            // Other layouts highlight every day from the pending start to the
                            // pending end inclusive, and count those days in iSetMonthFlag.
                            if (newdt.Date.CompareTo(_currentStartDate.Date) == 0 || newdt.Date.CompareTo(_currentStartDate.Date) > 0)
                                if (newdt.Date.CompareTo(_currentEndDate.Date) == 0 || newdt.Date.CompareTo(_currentEndDate.Date) < 0)
                                {
                                    iSetMonthFlag++;
                                    bWeekHightLight = true;
                                }
                                else
                                    bWeekHightLight = false;
                            else
                                bWeekHightLight = false;

                            if (newdt.Month == _datedayMonthYear.Month)
                                IsCurrentMonth = true;
                            else
                                IsCurrentMonth = false;

                            if (newdt.Date.CompareTo(_currentStartDate.Date) == 0 || newdt.Date.CompareTo(_currentEndDate.Date) == 0)
                            {
                                IsSelected = true;
                                iSelectedIndex = iIndex;
                            }
                            else
                            {
                                IsSelected = false;
                                iSelectedIndex = -1;
                            }
                            // Printed items also carry the shaded flag, which the two view checks
                            // below set for each day.
                            if (Common.IsLayoutForPrinting)
                            {
                                // Printed pages shade the day being shown in day view, or on an
                                // event's details page (None), and the seven days from the week
                                // start in week view. In any other view no day is shaded.
                                if (Common.CurrentLoadedView.ToLowerInvariant() == "dayview" || Common.EventsPrintSettings == Common.EventPrintSettings.None)
                                {
                                    if (newdt.Date == Common.CurrentNavDate.Date)
                                    {
                                        shadedRect = true;
                                    }
                                    else
                                    {
                                        shadedRect = false;
                                    }
                                }
                                else if (Common.CurrentLoadedView.ToLowerInvariant() == "weekview")
                                {
                                    if (newdt.Date >= Common.CurrentWeekStartDate.Date && newdt.Date < Common.CurrentWeekStartDate.AddDays(7).Date)
                                    {
                                        shadedRect = true;
                                    }
                                    else
                                    {
                                        shadedRect = false;
                                    }
                                }
                                _dates.Add(new DatePickerDayItem(newdt, bWeekHightLight, IsCurrentMonth, IsSelected, shadedRect, LayoutStyle));
                            }
                            else
                            {
                                _dates.Add(new DatePickerDayItem(newdt, bWeekHightLight, IsCurrentMonth, IsSelected, LayoutStyle));
                            }
                        }
                    }
                    // When any shown day lies inside the range, the list box's own selection is
                    // cleared and the range shows only through the items' flags.
                    if (iSetMonthFlag > 0)
                        iSelectedIndex = -1;
                    // The same collection instance is assigned each time; its clear and its adds
                    // raise their own change notifications to the list box.
                    _lbxCalendarGrid.ItemsSource = _dates;
                    _lbxCalendarGrid.SelectedIndex = iSelectedIndex;
                }
            }
            catch (Exception eBindDays)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(eBindDays);
            }
        }
        #endregion
    }
}
