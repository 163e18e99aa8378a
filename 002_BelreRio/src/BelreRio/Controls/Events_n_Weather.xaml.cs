using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using BelreRio.CommonControls;
using BelreRio.DAL.Common;
using BelreRio.Objects;
using LorvoVan.Common;

namespace BelreRio.Controls
{
    /// <summary>
    /// The large layout's right-hand panel: today's weather and the coming events grouped by
    /// day. A tapped event opens in the event panel.
    /// </summary>
    public partial class Events_n_Weather : UserControl
    {
        #region Delegates and Events

        public delegate void LoadEventKiosk(EventObject objEvent);
        public event LoadEventKiosk LoadEventKioskInEditMode;

        /// <summary>
        /// Asks the host to reload the medium view, which shows the same events.
        /// </summary>
        public delegate void RefreshMediumView();
        public event RefreshMediumView OnRefreshMediumView;

        #endregion

        #region Variables

        /// <summary>
        /// How many coming events the list shows.
        /// </summary>
        private const int intEventCount = 20;

        LorvoVan.BLL.CalendarDesign objCalDesign = new LorvoVan.BLL.CalendarDesign();
        CommonDataFunctions objCommonDataFunc = CommonDataFunctions.Instance;
        DispatcherTimer _dayChangeTimer;
        /// <summary>
        /// The event each row stands for; repeated events keep their occurrence's dates here.
        /// </summary>
        Dictionary<ListBoxItem, EventObject> _dictRowEvents = new Dictionary<ListBoxItem, EventObject>();
        ListBoxItem _lbitemToday;
        bool _show = true;
        bool hasLoaded;

        #endregion

        public Events_n_Weather()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(Events_n_Weather_Loaded);
            this.Unloaded += new RoutedEventHandler(Events_n_Weather_Unloaded);
        }

        #region Properties

        /// <summary>
        /// False while the event panel is open over the layout: then only the weather part shows.
        /// </summary>
        public bool Show
        {
            get { return _show; }
            set
            {
                _show = value;
                grdEvents.Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        #endregion

        #region Event Handlers

        void Events_n_Weather_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!hasLoaded)
                {
                    lbxEvents.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(lbxEvents_PreviewMouseLeftButtonUp);
                    Common.OnInlineEvent_Changed += new Common.InlineEventChange(Common_OnInlineEvent_Changed);
                    SetTimer();
                    DisplayEvents();
                    hasLoaded = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        void Events_n_Weather_Unloaded(object sender, RoutedEventArgs e)
        {
            lbxEvents.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(lbxEvents_PreviewMouseLeftButtonUp);
            Common.OnInlineEvent_Changed -= new Common.InlineEventChange(Common_OnInlineEvent_Changed);
            if (_dayChangeTimer != null)
            {
                _dayChangeTimer.Stop();
            }
            hasLoaded = false;
        }

        void lbxEvents_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DependencyObject source = e.OriginalSource as DependencyObject;
                while (source != null && !(source is ListBoxItem))
                {
                    source = VisualTreeHelper.GetParent(source);
                }
                EventObject objEvent;
                if (source != null && _dictRowEvents.TryGetValue((ListBoxItem)source, out objEvent))
                {
                    if (LoadEventKioskInEditMode != null)
                    {
                        LoadEventKioskInEditMode(objEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// An event saved or deleted in the day view changes the coming events here and in the
        /// medium view. Queued, so the event panel has stored the change first.
        /// </summary>
        void Common_OnInlineEvent_Changed(object EventUI, EventObject objEvent, string strOperation, bool IsMailToBeSent)
        {
            if (!string.IsNullOrEmpty(strOperation) && (strOperation.ToLowerInvariant() == "save" || strOperation.ToLowerInvariant() == "delete"))
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(RefreshAll));
            }
        }

        void _dayChangeTimer_Tick(object sender, EventArgs e)
        {
            SetTimer();
            RefreshAll();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Redraws the weather and the list of coming events. Runs on the control's thread: a
        /// call from another thread waits for it there.
        /// </summary>
        public void DisplayEvents()
        {
            try
            {
                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(DisplayEvents));
                    return;
                }
                ShowWeatherInfo();
                FillEvents();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Scrolls the list to the first event of today or later.
        /// </summary>
        public void BringItemInViewForToday()
        {
            try
            {
                if (_lbitemToday != null && lbxEvents.Items.Contains(_lbitemToday))
                {
                    lbxEvents.ScrollIntoView(_lbitemToday);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// (Re)starts the timer that redraws the panel at the next change of day; called again
        /// when the clock is changed.
        /// </summary>
        public void SetTimer()
        {
            try
            {
                if (_dayChangeTimer == null)
                {
                    _dayChangeTimer = new DispatcherTimer();
                    _dayChangeTimer.Tick += new EventHandler(_dayChangeTimer_Tick);
                }
                _dayChangeTimer.Stop();
                _dayChangeTimer.Interval = DateTime.Today.AddDays(1).AddSeconds(1) - DateTime.Now;
                _dayChangeTimer.Start();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        #endregion

        #region Private Methods

        private void RefreshAll()
        {
            DisplayEvents();
            if (OnRefreshMediumView != null)
            {
                OnRefreshMediumView();
            }
        }

        /// <summary>
        /// One heading row a day (today, tomorrow, then the date), each followed by that day's
        /// events with their start time.
        /// </summary>
        private void FillEvents()
        {
            lbxEvents.Items.Clear();
            _dictRowEvents.Clear();
            _lbitemToday = null;
            objCommonDataFunc.SetTimeFormat();
            string timeformat = objCommonDataFunc.timeformat;

            List<EventObject> lstEvents = objCalDesign.GetEventforMediumView(DateTime.Now.Date, intEventCount);
            if (lstEvents == null)
            {
                lstEvents = new List<EventObject>();
            }
            tblNoEvents.Visibility = lstEvents.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

            DateTime datePrevious = DateTime.MinValue;
            foreach (EventObject evnt in lstEvents)
            {
                if (evnt.Date_From.Date != datePrevious)
                {
                    datePrevious = evnt.Date_From.Date;
                    ListBoxItem lbitemHeading = new ListBoxItem();
                    lbitemHeading.Content = GetDayHeading(evnt.Date_From.Date);
                    lbitemHeading.FontWeight = FontWeights.Bold;
                    lbitemHeading.Foreground = Brushes.White;
                    lbitemHeading.IsHitTestVisible = false;
                    lbxEvents.Items.Add(lbitemHeading);
                    if (_lbitemToday == null && evnt.Date_From.Date >= DateTime.Now.Date)
                    {
                        _lbitemToday = lbitemHeading;
                    }
                }

                // "h:mm tt" gives "9:30" and "PM", "tt h:mm" the same two parts the other way
                // round, and a 24-hour format one part only.
                string strTime;
                string strMeridian = string.Empty;
                if (evnt.IsAllDay)
                {
                    strTime = this.FindResource("EK_chkAllDay").ToString();
                }
                else
                {
                    string[] arrTime = evnt.Date_From.ToString(timeformat).Split(' ');
                    strTime = arrTime[0];
                    if (arrTime.Length > 1)
                    {
                        strMeridian = arrTime[1];
                        if (timeformat.StartsWith("tt"))
                        {
                            strTime = arrTime[1];
                            strMeridian = arrTime[0];
                        }
                    }
                }
                Events_n_Weather_ListBoxItem lbitemEvent = new Events_n_Weather_ListBoxItem(strTime, strMeridian, evnt.Title);
                lbitemEvent.EventId = evnt.Id;
                lbxEvents.Items.Add(lbitemEvent);
                _dictRowEvents.Add(lbitemEvent, evnt);
            }
            BringItemInViewForToday();
        }

        private string GetDayHeading(DateTime date)
        {
            if (date == DateTime.Now.Date)
            {
                return this.FindResource("Common_tblHeading").ToString();
            }
            if (date == DateTime.Now.Date.AddDays(1))
            {
                return this.FindResource("Common_tblInactiveHeading").ToString();
            }
            return date.ToLongDateString();
        }

        /// <summary>
        /// Today's place, temperatures, forecast and up to four icons; the weather part stays
        /// hidden without them, for a non-English interface, or when weather is turned off.
        /// </summary>
        private void ShowWeatherInfo()
        {
            Image[] arrImages = new Image[] { imgBase0, imgBase1, imgBase2, imgBase3 };
            foreach (Image imgBase in arrImages)
            {
                imgBase.Visibility = Visibility.Collapsed;
            }
            _brdWeatherPanel.Visibility = Visibility.Collapsed;
            if (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLowerInvariant() != "en" || !Common.IsDisplayWhetherPanel)
            {
                return;
            }

            List<LorvoVan.BLL.WeatherObject> lstWeatherObject = LorvoVan.DAL.WeatherInteraction.Instance.GetWeatherDetails();
            if (lstWeatherObject == null)
            {
                return;
            }
            foreach (LorvoVan.BLL.WeatherObject item in lstWeatherObject)
            {
                if (item.WheatherForDay != LorvoVan.BLL.WeatherObject.DaysWheather.Today || string.IsNullOrEmpty(item.WeatherIcon))
                {
                    continue;
                }
                tblPlace.Text = item.City;
                if (string.IsNullOrEmpty(item.City) || string.IsNullOrEmpty(item.Country))
                {
                    tblPlace.Text = tblPlace.Text.Replace(',', ' ');
                }
                if (!string.IsNullOrEmpty(item.TemperatureHigh) && !string.IsNullOrEmpty(item.TemperatureLow))
                {
                    tblTemprature.Text = item.TemperatureHigh + "° " + item.TempratureUnit + " / " + item.TemperatureLow + "° " + item.TempratureUnit;
                }
                else if (!string.IsNullOrEmpty(item.TemperatureHigh + item.TemperatureLow))
                {
                    tblTemprature.Text = item.TemperatureHigh + item.TemperatureLow + "° " + item.TempratureUnit;
                }
                tblDaysForecast.Text = item.DayForecast;

                ImageSourceConverter imgConv = new ImageSourceConverter();
                string[] strWeatherIcons = item.WeatherIcon.Split('~');
                for (int i = 0; i < strWeatherIcons.Length && i < arrImages.Length; i++)
                {
                    arrImages[i].Source = (ImageSource)imgConv.ConvertFromString("pack://application:,,,/Images/" + strWeatherIcons[i]);
                    arrImages[i].Visibility = Visibility.Visible;
                }
                _brdWeatherPanel.Visibility = Visibility.Visible;
                break;
            }
        }

        #endregion
    }
}
