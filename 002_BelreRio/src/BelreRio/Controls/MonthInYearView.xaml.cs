/*
 * Draws one month of a year-view calendar inside a templated WPF control: a month-name heading,
 * seven weekday initials starting from the culture's first day of week, and 42 day cells named
 * lbitem1 to lbitem42 holding day numbers. Setting MonthDate queues RefreshMonth on the
 * dispatcher, and the Loaded handler runs it once per load. RefreshMonth first caches template
 * parts and styles, then fills the heading, the weekday row and the day cells, in that order.
 * Cells of the month containing today get white text with today highlighted, and other months get
 * a grey item style. UpdateStyles and UpdateCurrentMonthStyles let callers switch between the two
 * looks without rebuilding the month.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;
using System.Windows.Media.Animation;

namespace BelreRio.Controls
{
    /// <summary>
    /// Interaction logic for MonthInYearView.xaml
    /// </summary>
    public partial class MonthInYearView : UserControl
    {
        /// <summary>
        /// Backing value for MonthDate; only its Year and Month are read, so the day and time are
        /// ignored.
        /// </summary>
        private DateTime _dateMonthYear;
        /// <summary>
        /// When true, assigning MonthDate queues a refresh even if the value is unchanged; nothing
        /// in this class resets it.
        /// </summary>
        public bool boolForceRefresh = false;

        /// <summary>
        /// These template parts and the styles below are looked up by InitializeControls and
        /// reused; a null field means the lookup has not yet succeeded and is retried on the next
        /// refresh.
        /// </summary>
        private Grid _grdMain;
        private TextBlock _tblMonthName;
        private Grid _grdMonth;
        private Border _brdMonth;
        private Border _brdMonthBorder;

        private Style yvCurrentMonthHeading;
        private Style yvMonthHeading2;
        private Style MonthListBoxItemStyle;
        private Style TodayMonthListBoxItemStyle;
        private Style yvCurrentMonthBorder;
        private Style yvMonthBorder;
        /// <summary>
        /// Set by CalMonthDates, and true only when MonthDate falls in today's month and year.
        /// </summary>
        public static readonly DependencyProperty IsCurrentMonthProperty =
        DependencyProperty.Register("IsCurrentMonth", typeof(bool), typeof(MonthInYearView));

        static MonthInYearView()
        {
            // Makes WPF look up the default style and template by this type, and the named parts
            // found through Template.FindName come from that template.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthInYearView),
                                                                      new FrameworkPropertyMetadata(typeof(MonthInYearView)));
        }

        public DateTime MonthDate
        {
            get { return _dateMonthYear; }
            set
            {
                // Equal values without the force flag only store the field, so assigning the same
                // month again does not redraw.
                if (value != _dateMonthYear || boolForceRefresh == true)
                {
                    _dateMonthYear = value;
                    // The refresh is queued at Background priority rather than run inline. It
                    // reads _dateMonthYear when it runs, so several quick assignments each queue a
                    // refresh, and all of them draw the latest month.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                                                new System.Threading.ThreadStart(RefreshMonth));
                }
                else
                {
                    _dateMonthYear = value;
                }
            }
        }

        public bool IsCurrentMonth
        {
            get {
                return (bool)GetValue(IsCurrentMonthProperty); 
            }
            set { 
                SetValue(IsCurrentMonthProperty, value); 
            }
        }
        /// <summary>
        /// Cell caches are indexed by cell number 1 to 42, so slot 0 is never used; each method
        /// keeps its own array and looks up a cell once per array.
        /// </summary>
        private ListBoxItem[] TemplateItemObject = new ListBoxItem[43];
        private ListBoxItem[] TemplateObjectforDay = new ListBoxItem[50];
        /// <summary>
        /// Indexed by the culture's DayOfWeek value, not by heading position.
        /// </summary>
        private TextBlock[] TemplateObjectsforWeekheading = new TextBlock[7];//array 7 day in a week
        private ListBoxItem[] TemplateObjectforMonthDates = new ListBoxItem[50]; // MonthDays controls

        bool hasLoaded;
        public MonthInYearView()
        {
            InitializeComponent();
            // The getter returns this same field, so it stays at default(DateTime), and a Loaded
            // refresh before MonthDate is set draws January of year 1.
            _dateMonthYear = MonthDate;
            this.Loaded += new RoutedEventHandler(MonthInYearView_Loaded);
            this.Unloaded += new RoutedEventHandler(MonthInYearView_Unloaded);

        }

        void MonthInYearView_Loaded(object sender, RoutedEventArgs e)
        {
            // Prevents a second refresh on repeated Loaded events; Unloaded clears the flag so the
            // month is redrawn when the control is attached again.
            if (!hasLoaded)
            {
                RefreshMonth();
                hasLoaded = true;
            }
        }

        void MonthInYearView_Unloaded(object sender, RoutedEventArgs e)
        {
            hasLoaded = false;
        }

        /// <summary>
        /// Order matters, because the fill steps use the parts and styles cached by
        /// InitializeControls. Each step logs and swallows its own exceptions, so a failure in one
        /// still lets the later steps run.
        /// </summary>
        private void RefreshMonth()
        {
            InitializeControls();
            InsertMonthName();
            InsertDays();
            CalMonthDates();
        }
        
        private void InitializeControls()
        {
            try
            {
                // FindName needs the template to be applied, so this runs from Loaded or a
                // dispatcher callback rather than from the constructor.
                if (_grdMain == null)
                    _grdMain = Template.FindName("grdMonthMain", this) as Grid;

                if (_grdMonth == null)
                    _grdMonth = Template.FindName("grdMonth", this) as Grid;

                if (_tblMonthName == null)
                    _tblMonthName = Template.FindName("tblMonthName", this) as TextBlock;

                if (_brdMonth == null)
                    _brdMonth = Template.FindName("brdMonth", this) as Border;
                if (_brdMonthBorder == null)
                    _brdMonthBorder = Template.FindName("brdMonthBorder", this) as Border;
                // FindResource throws when a key is missing; the catch then logs it, and this
                // lookup and every later one stay unset for this call.
                if (yvCurrentMonthHeading == null)
                    yvCurrentMonthHeading = FindResource("yvCurrentMonthHeading") as Style;
                if (yvMonthHeading2 == null)
                    yvMonthHeading2 = FindResource("yvMonthHeading2") as Style;
                if (yvCurrentMonthBorder == null)
                    yvCurrentMonthBorder = FindResource("yvCurrentMonthBorder") as Style;
                if (yvMonthBorder == null)
                    yvMonthBorder = FindResource("yvMonthBorder") as Style;
                if (MonthListBoxItemStyle == null)
                    MonthListBoxItemStyle = FindResource("MonthListBoxItemStyle") as Style;
                if (TodayMonthListBoxItemStyle == null)
                    TodayMonthListBoxItemStyle = FindResource("TodayMonthListBoxItemStyle") as Style;
                
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void InsertMonthName()
        {
            try
            {
                // The month name comes from the current culture, e.g. "March" for month 3 under
                // en-US.
                _tblMonthName.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(_dateMonthYear.Month);
                // Only the non-current branch restyles the two borders; for the current month they
                // keep whatever style they already have.
                if(_dateMonthYear.Month == DateTime.Now.Month && _dateMonthYear.Year == DateTime.Now.Year)
                {
                    if(yvCurrentMonthHeading != null)
                        _tblMonthName.Style = yvCurrentMonthHeading;
                }
                else
                {
                    if(yvMonthHeading2 != null)
                        _tblMonthName.Style = yvMonthHeading2;
                    if(yvMonthBorder != null)
                    {
                        _brdMonth.Style = yvMonthBorder;
                        _brdMonthBorder.Style = yvMonthBorder;
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Gives cells 1 to 42 the ordinary month item style and the #FFaeaeae foreground, and
        /// gives the heading its non-current style, without changing cell content. If no earlier
        /// refresh has cached the styles, the heading is left as it is and the cells get a null
        /// Style.
        /// </summary>
        public void UpdateStyles()
        {
            try
            {
                if (yvMonthHeading2 != null)
                {
                    _tblMonthName.Style = yvMonthHeading2;
                }
                for (int count = 1; count < 43; count++)
                {
                    ListBoxItem lbitem = TemplateItemObject[count];
                    if (lbitem == null)
                    {
                        lbitem = Template.FindName(string.Format("lbitem{0}", count), this) as ListBoxItem;
                        TemplateItemObject[count] = lbitem;
                    }
                    if (lbitem != null)
                    {
                        lbitem.Style = MonthListBoxItemStyle;
                        SolidColorBrush solid = new SolidColorBrush();
                        solid.Color = (Color)ColorConverter.ConvertFromString("#FFaeaeae");

                        lbitem.Foreground = solid;
                    }

                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Counterpart of UpdateStyles: rewrites the month's day numbers in white and gives today's
        /// cell TodayMonthListBoxItemStyle with the NoirThemeBrush foreground. The blank leading
        /// and trailing cells are not touched, and the cell arithmetic is the same as in
        /// CalMonthDates.
        /// </summary>
        public void UpdateCurrentMonthStyles()
        {
            try
            {
                if (yvCurrentMonthHeading != null)
                {
                    _tblMonthName.Style = yvCurrentMonthHeading;
                }

                System.Globalization.Calendar cal = CultureInfo.CurrentCulture.Calendar;
                int firstDayOfweek = Convert.ToInt32(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
                int daysInMonth = DateTime.DaysInMonth(_dateMonthYear.Year, _dateMonthYear.Month);
                // Moving the 1st back by firstDayOfweek days turns its weekday into a column
                // offset from the culture's first day. For example, with Monday first (1) and a
                // month starting on Wednesday, the result is Tuesday, offset 2, so day 1 lands in
                // cell 3.
                int dayOfFirstDayOfTheMonth = Convert.ToInt32(new DateTime(_dateMonthYear.Year, _dateMonthYear.Month, 1).Subtract(System.TimeSpan.FromDays(firstDayOfweek)).DayOfWeek);
                DateTime dt = new DateTime(_dateMonthYear.Year, _dateMonthYear.Month, 1);
                for (int i = dayOfFirstDayOfTheMonth + 1; i <= dayOfFirstDayOfTheMonth + daysInMonth; i++)
                {
                    // Cell i holds day i - offset, so the loop covers exactly daysInMonth cells,
                    // at most 6 + 31 = 37, which fits within the 42 named cells.
                    DateTime dtCurrDayTemplate = dt.AddDays(i - dayOfFirstDayOfTheMonth - 1);

                    ListBoxItem lbitem = TemplateObjectforDay[i];
                    if (lbitem == null)
                    {
                        lbitem = Template.FindName(string.Format("lbitem{0}", i), this) as ListBoxItem;
                        TemplateObjectforDay[i] = lbitem;
                    }
                    if (lbitem != null)
                    {
                        lbitem.Content = dtCurrDayTemplate.Day.ToString();
                        SolidColorBrush solid = new SolidColorBrush();
                        solid.Color = (Color)ColorConverter.ConvertFromString("White");

                        lbitem.Foreground = solid;
                        if (dtCurrDayTemplate.Date == DateTime.Now.Date)
                        {
                            lbitem.Style = TodayMonthListBoxItemStyle;
                            solid = new SolidColorBrush();
                            // Replaces the brush just created with the theme resource; if the key
                            // is missing, FindResource throws and the catch ends the loop.
                            solid = FindResource("NoirThemeBrush") as SolidColorBrush;
                            lbitem.Foreground = solid;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
        
        private void InsertDays()
        {
            try
            {
                int intCounter = 0;
                // Headings are filled in two passes so the row starts at the culture's first day
                // and wraps around. With Monday first, tblDay0 to tblDay5 get Monday to Saturday
                // and tblDay6 gets Sunday.
                int firstDayOfweek = Convert.ToInt32(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
                // first day of the week is based on culture's first day. Sun for US locale
                string[] days = CultureInfo.CurrentCulture.DateTimeFormat.ShortestDayNames;
                for (int i = firstDayOfweek; i < 7; i++)
                {
                    TextBlock tblDayHeadings = TemplateObjectsforWeekheading[i];
                    if(tblDayHeadings == null)
                    {
                        tblDayHeadings = (TextBlock)Template.FindName(string.Format("tblDay{0}", intCounter), this);
                        TemplateObjectsforWeekheading[i] = tblDayHeadings;
                    }
                    if(tblDayHeadings != null)
                    {
                        // Only the first character of the shortest day name is shown.
                        tblDayHeadings.Text = days[i].Substring(0, 1);
                    }
                    intCounter += 1;
                }
                // When Sunday (0) is first, the first pass has already filled all seven headings.
                if (firstDayOfweek != 0)
                {
                    for (int i = 0; i < firstDayOfweek; i++)
                    {
                        TextBlock tblDayHeadings = TemplateObjectsforWeekheading[i];
                        if (tblDayHeadings == null)
                        {
                            tblDayHeadings = (TextBlock)Template.FindName(string.Format("tblDay{0}", intCounter), this);
                            TemplateObjectsforWeekheading[i] = tblDayHeadings;
                        }
                        if (tblDayHeadings != null)
                        {
                            tblDayHeadings.Text = days[i].Substring(0, 1);
                        }
                        intCounter += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        private void CalMonthDates()
        {
            try
            {
                // Set the current month flag
                IsCurrentMonth = false;
                if (DateTime.Now.Month == _dateMonthYear.Month)
                {
                    if (DateTime.Now.Year == _dateMonthYear.Year)
                    {
                        IsCurrentMonth = true;
                    }
                }

                // Standard Calendar objects for building dates
                System.Globalization.Calendar cal = CultureInfo.CurrentCulture.Calendar;
                int firstDayOfweek = Convert.ToInt32(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
                int daysInMonth = DateTime.DaysInMonth(_dateMonthYear.Year, _dateMonthYear.Month);
                // Same column offset as in UpdateCurrentMonthStyles, always between 0 and 6.
                int dayOfFirstDayOfTheMonth = Convert.ToInt32(new DateTime(_dateMonthYear.Year, _dateMonthYear.Month, 1).Subtract(System.TimeSpan.FromDays(firstDayOfweek)).DayOfWeek);

                // Start date
                DateTime dt = new DateTime(_dateMonthYear.Year, _dateMonthYear.Month, 1);

                // First Loop will be to clear all the labels
                for (int i = 1; i < dayOfFirstDayOfTheMonth + 1; i++)
                {
                    // Cells before the 1st are emptied because they may still hold numbers from a
                    // month drawn earlier.
                    ListBoxItem lbitem = TemplateObjectforMonthDates[i];
                    if (lbitem == null)
                    {
                        lbitem = Template.FindName(string.Format("lbitem{0}", i), this) as ListBoxItem;
                        TemplateObjectforMonthDates[i] = lbitem;
                    }
                    if (lbitem != null)
                    {
                        lbitem.Content = string.Empty;
                    }
                }
                // Second Loop will be to show the month's dates
                for (int i = dayOfFirstDayOfTheMonth + 1; i <= dayOfFirstDayOfTheMonth + daysInMonth; i++)
                {
                    // Cell i holds the date offset (i - offset - 1) days from the 1st.
                    DateTime dtCurrDayTemplate = dt.AddDays(i - dayOfFirstDayOfTheMonth - 1);

                    ListBoxItem lbitem = TemplateObjectforMonthDates[i];
                    if (lbitem == null)
                    {
                        lbitem = Template.FindName(string.Format("lbitem{0}", i), this) as ListBoxItem;
                        TemplateObjectforMonthDates[i] = lbitem;
                    }
                    if (lbitem != null)
                    {
                        lbitem.Content = dtCurrDayTemplate.Day.ToString();
                        // In the current month every date gets white text, and today also gets the
                        // today style and theme brush, while other cells keep their existing
                        // Style. Any other month, including the same month in another year, gets
                        // the plain item style and the #FFaeaeae foreground.
                        if(DateTime.Now.Month == _dateMonthYear.Month)
                        {
                            if(DateTime.Now.Year == _dateMonthYear.Year)
                            {
                                SolidColorBrush solid = new SolidColorBrush();
                                solid.Color = (Color)ColorConverter.ConvertFromString("White");
                                lbitem.Foreground = solid;
                                if (dtCurrDayTemplate.Date == DateTime.Now.Date)
                                {
                                    lbitem.Style = TodayMonthListBoxItemStyle;
                                    solid = new SolidColorBrush();
                                    solid = FindResource("NoirThemeBrush") as SolidColorBrush;
                                    lbitem.Foreground = solid;
                                }
                            }
                            else
                            {
                                lbitem.Style = MonthListBoxItemStyle;
                                SolidColorBrush solid = new SolidColorBrush();
                                solid.Color = (Color)ColorConverter.ConvertFromString("#FFaeaeae");
                                lbitem.Foreground = solid;
                            }

                        }
                        else
                        {
                            lbitem.Style = MonthListBoxItemStyle;
                            SolidColorBrush solid = new SolidColorBrush();
                            solid.Color = (Color)ColorConverter.ConvertFromString("#FFaeaeae");
                            lbitem.Foreground = solid;
                        }
                    }
                }
                // Trailing cells up to 42 are emptied so a shorter month leaves no stale numbers;
                // e.g. offset 2 and 30 days clears cells 33 to 42.
                for (int i = dayOfFirstDayOfTheMonth + daysInMonth + 1; i < 43; i++)
                {
                    ListBoxItem lbitem = TemplateObjectforMonthDates[i];
                    if (lbitem == null)
                    {
                        lbitem = Template.FindName(string.Format("lbitem{0}", i), this) as ListBoxItem;
                        TemplateObjectforMonthDates[i] = lbitem;
                    }
                    if (lbitem != null)
                    {
                        lbitem.Content = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so cells after a failing one keep
                // whatever they showed before.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
    }
}
