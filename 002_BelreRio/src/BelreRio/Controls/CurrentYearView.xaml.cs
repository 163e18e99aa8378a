/*
 * Shows one year as a template grid of month tiles, writes the year into a heading label, and
 * raises MonthClicked with the year and month when a tile is tapped. The Year constructor hooks
 * Loaded, which looks up the template's grid and label, attaches the tap handler and fills the
 * tiles; Unloaded detaches the handler so a later load repeats this. Changing YearDate or calling
 * ResetToYear refreshes the heading and each tile's month date, and RenderYearView also restyles
 * the tile for today's month. currentmonth keeps that tile between renders so that a change of
 * year can clear its flag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using LorvoVan.Common;
using System.Threading;
using System.Windows.Threading;

namespace BelreRio.Controls
{
    /// <summary>
    /// Interaction logic for CurrentYearView.xaml
    /// </summary>
    public partial class CurrentYearView : UserControl
    {
        #region Variables

        /// <summary>
        /// Year shown; only its Year part is used, and the months are built as day 1 of each month.
        /// </summary>
        private DateTime _dateYear;
        /// <summary>
        /// Template parts found on first load; they stay null until then, and every method that
        /// uses them depends on that lookup having run.
        /// </summary>
        Grid grdTempMonthCont;
        Label lblTemp;
        public delegate void monthClicked(int Year, int Month);
        /// <summary>
        /// Raised with the shown year and the 1-based month number of a tapped tile, only while the
        /// view is centered and not scrolling.
        /// </summary>
        public event monthClicked MonthClicked;
        public static readonly DependencyProperty IsCenteredProperty;
        /// <summary>
        /// Guards the template lookup and handler attachment so repeated Loaded events don't add
        /// the tap handler twice; cleared on Unloaded.
        /// </summary>
        private bool hasLoaded;
        /// <summary>
        /// Shared common data functions instance
        /// </summary>
        private BelreRio.DAL.Common.CommonDataFunctions objCommonDataFunc = BelreRio.DAL.Common.CommonDataFunctions.Instance;
        #endregion

        #region Properties
        /// <summary>
        /// Sets the current year
        /// </summary>
        public DateTime YearDate
        {
            get
            {
                return _dateYear;
            }
            set
            {
                // A changed value, or the shared force-refresh flag, triggers a full render; an
                // equal value is only stored.
                if (value != _dateYear || objCommonDataFunc.boolForceRefreshYearView)
                {
                    // Checked against the old year before it is replaced: leaving the current
                    // calendar year clears the flag on the tile styled as this month.
                    if (_dateYear.Year == DateTime.Now.Year && currentmonth != null)
                    {
                        currentmonth.IsCurrentMonth = false;
                    }

                    _dateYear = value;
                    RenderYearView();
                }
                else
                {
                    _dateYear = value;
                }
            }
        }

        /// <summary>
        /// Used to set scroll weather month in centre or not.If it is being scrolled and false means on next month onwards.
        /// </summary>
        public bool IsCentered
        {
            get { return (bool)GetValue(IsCenteredProperty); }
            // Values set through bindings or SetValue skip this wrapper; a direct assignment that
            // centers this year while the year view is loaded moves the shared navigation date to
            // YearDate.
            set
            {
                SetValue(IsCenteredProperty, value);
                if (IsCentered && BelreRio.CommonControls.Common.CurrentLoadedView == "YearView")
                {
                    BelreRio.CommonControls.Common.UpdateCurrentNavigationDate("Year", YearDate);
                }
            }
        }


        #endregion

        /// <summary>
        /// Static constructor
        /// </summary>
        static CurrentYearView()
        {
            // Registered without metadata, so the default is false and taps are ignored until
            // something sets it.
            IsCenteredProperty = DependencyProperty.Register("IsCentered", typeof(bool), typeof(CurrentYearView));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CurrentYearView), new FrameworkPropertyMetadata(typeof(CurrentYearView)));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CurrentYearView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CurrentYearView(int Year)
        {
            InitializeComponent();
            _dateYear = new DateTime(Year, 1, 1);
            // Only this constructor hooks Loaded and Unloaded, so only its instances look up the
            // template parts and attach the tap handler.
            this.Loaded += new RoutedEventHandler(CurrentYearView_Loaded);
            this.Unloaded += new RoutedEventHandler(CurrentYearView_Unloaded);
        }

        /// <summary>
        /// Renders CurrentYear view
        /// </summary>
        public void RenderYearView()
        {
            try
            {
                // The heading is set at once; UpdateStyles is queued at Loaded priority, below
                // Normal, so the Normal-priority LoadCurrentYear gives the tiles their month dates
                // before styles are applied.
                UpdateYearHeading();
                this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (ThreadStart)delegate()
                {
                    UpdateStyles();
                });
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate()
                {
                    LoadCurrentYear();
                });
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Load Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentYearView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!hasLoaded)
                {
                    // Parts must be found before SetHandles and UpdateYearHeading, which use them;
                    // a missing part makes those calls throw and the error is logged.
                    grdTempMonthCont = this.Template.FindName("grdMonthContainer", this) as Grid;
                    lblTemp = this.Template.FindName("lblCurrentYear", this) as Label;
                    SetHandles(true);
                    UpdateYearHeading();
                    LoadCurrentYear();
                    hasLoaded = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Unload event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentYearView_Unloaded(object sender, RoutedEventArgs e)
        {
            SetHandles(false);
            // Lets the next Loaded look up the parts and attach the handler again.
            hasLoaded = false;
        }

        /// <summary>
        /// Attaches or detaches the month container's mouse handler.
        /// </summary>
        /// <param name="ToSetHandle"></param>
        private void SetHandles(bool ToSetHandle)
        {
            try
            {
                if (ToSetHandle)
                {
                    // Attaching assumes the grid was found, while detaching tolerates null;
                    // removing with a new delegate works because delegates compare by target and
                    // method.
                    grdTempMonthCont.PreviewMouseLeftButtonUp+=new MouseButtonEventHandler(grdTempMonthCont_PreviewMouseLeftButtonUp);
                }
                else if (grdTempMonthCont != null)
                {
                    grdTempMonthCont.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(grdTempMonthCont_PreviewMouseLeftButtonUp);
                   
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Refreshes year view heading and months.
        /// </summary>
        private void RefreshCurrentYearView()
        {
            try
            {
                UpdateYearHeading();
                LoadCurrentYear();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog("@ RefreshCurrentYearView" + ex.Message);
            }
        }

        /// <summary>
        /// Event handler for selecting a month in current year
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void grdTempMonthCont_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Taps during a scroll, or on a year that isn't centered, are ignored so that
            // scrolling doesn't open a month.
            if (BelreRio.DAL.Common.CommonDataFunctions.HasScrolled || !IsCentered)
            {
                return;
            }
            MonthInYearView month = e.Source as MonthInYearView;
            // A tap that lands between the tiles has the container itself as its source.
            if (MonthClicked != null && month != null)
            {
                // The month number is the tile name after its first character, e.g. a name "x5"
                // gives 5, and it is sent with the shown year.
                int monthNo = Convert.ToInt32(month.Name.Substring(1));
                MonthClicked(_dateYear.Year, monthNo);
            }
        }

        /// <summary>
        /// Updates YearHeading Section
        /// </summary>
        private void UpdateYearHeading()
        {
            // Uses the current culture's calendar, so the number shown can differ from
            // _dateYear.Year under a non-Gregorian calendar.
            lblTemp.Content = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetYear(_dateYear).ToString();
        }

        /// <summary>
        /// Updates styles for the current month
        /// </summary>
        private void UpdateStyles()
        {
            try
            {
                // Compares the heading text, not _dateYear, with today's year; for another year
                // only tiles still flagged as current are restyled as ordinary months.
                if (lblTemp.Content.ToString() != DateTime.Now.Year.ToString())
                {
                    for (int i = 0; i < grdTempMonthCont.Children.Count; i++)
                    {
                        MonthInYearView mnYerItem = grdTempMonthCont.Children[i] as MonthInYearView;
                        if (mnYerItem.IsCurrentMonth)
                            mnYerItem.UpdateStyles();
                    }
                }
                else
                {
                    // Children are taken in order January to December, so index i is month i+1;
                    // e.g. in March, index 2 gets the current-month style and is remembered in
                    // currentmonth.
                    for (int i = 0; i < grdTempMonthCont.Children.Count; i++)
                    {
                        MonthInYearView mnYerItem = grdTempMonthCont.Children[i] as MonthInYearView;
                        if (i + 1 == DateTime.Now.Month)
                        {
                            mnYerItem.UpdateCurrentMonthStyles();
                            mnYerItem.IsCurrentMonth = true;
                            currentmonth = mnYerItem;
                        }
                        else
                        {
                            if (mnYerItem.IsCurrentMonth)
                            {
                                mnYerItem.UpdateStyles();
                                mnYerItem.IsCurrentMonth = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Tile last styled as today's month; the YearDate setter clears its flag when the view
        /// leaves the current year.
        /// </summary>
        MonthInYearView currentmonth;
        /// <summary>
        /// Reload months of current year
        /// </summary>
        private void LoadCurrentYear()
        {
            try
            {
                for (int i = 0; i < grdTempMonthCont.Children.Count; i++)
                {
                    MonthInYearView mnYerItem = grdTempMonthCont.Children[i] as MonthInYearView;
                    // The shared force-refresh flag is copied to each tile before its MonthDate is
                    // assigned; index i gives day 1 of month i+1, e.g. child 11 for 2024 is 1 Dec
                    // 2024.
                    mnYerItem.boolForceRefresh = objCommonDataFunc.boolForceRefreshYearView;
                    mnYerItem.MonthDate = new DateTime(YearDate.Year, i + 1, 1);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// public method to call Year View from other view
        /// </summary>
        /// <param name="intYear"></param>
        public void ResetToYear(int intYear)
        {
            try
            {
                // Sets the field directly, bypassing the YearDate setter, so the heading and month
                // dates are refreshed but styles and the currentmonth flag are not; a year outside
                // 1 to 9999 throws here and is only logged.
                _dateYear = new DateTime(intYear, 1, 1);
                RefreshCurrentYearView();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
    }
}
