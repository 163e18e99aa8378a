/*
 * Builds a medium-sized calendar tile showing today's date and weekday, up to four upcoming
 * events, an optional weather panel and a disabled date selector. When the control is loaded it
 * looks up template parts, creates the date selector once, and shows weather only for an English
 * UI culture before filling the date and event lists. The public DisplayEvents and
 * ShowHideWeatherInfo let the host refresh the tile later. Weather work is queued on the control's
 * own dispatcher, so it runs on the UI thread after the current handler returns. Nearly every
 * method catches its exceptions and passes them to ExceptionLogger rather than letting them
 * escape.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SmartCenter_Hosted_Application
{
    /// <summary>
    /// Interaction logic for MediumLayout.xaml
    /// </summary>
    public partial class MediumLayout : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Supplies the events shown by DisplayEvent through GetEventforMediumView.
        /// </summary>
        LorvoVan.BLL.CalendarDesign objCalDesign = new LorvoVan.BLL.CalendarDesign();
        private TextBlock _tblPlace;        
        private TextBlock _tblTemprature;
        private TextBlock _tblDaysForecast;        
        private BelreRio.Controls.DateSelector uc_DateSelector;
        private BelreRio.Controls.Events_n_Weather_ListBoxItem uc_EWListBoxItem;
        /// <summary>
        /// Starts with a default pattern, but initializeControls and DisplayEvent both overwrite it
        /// with the shared timeformat. DisplayEvent only has special handling for the "h:mm tt" and
        /// "tt h:mm" patterns.
        /// </summary>
        private string timeformat = "h:mm tt";
        /// <summary>
        /// Taken from a shared Instance, so its time format and force-refresh flag are shared with
        /// whatever else uses it.
        /// </summary>
        private BelreRio.DAL.Common.CommonDataFunctions objCommonDataFunc = BelreRio.DAL.Common.CommonDataFunctions.Instance;
        /// <summary>
        /// Stays null until the Loaded handler finds a non-empty "EK_RepeatOptions" resource. While
        /// it is null, DisplayEvent shows repeating events with an empty repeat key.
        /// </summary>
        string[] strRepeatOptions;

        public MediumLayout()
        {
            InitializeComponent();
            // Loaded can fire again each time the control is put back into the visual tree. That
            // is why initializeControls checks for null before it looks anything up or creates
            // anything.
            Loaded += new RoutedEventHandler(MediumLayout_Loaded);
        }

        /// <summary>
        /// Runs when the control loads. It fixes the language, builds the controls, picks the
        /// weather or no-weather layout, reads the repeat options, and then fills the date and
        /// event areas.
        /// </summary>
        void MediumLayout_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Used if no UI culture is available, so the code then takes the English path and
                // shows weather.
                string strLanguage = "EN";
                //Getting Language
                System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentUICulture;
                if (ci != null)
                {
                    strLanguage = ci.TwoLetterISOLanguageName;
                }
                // Must come first, because the lines below use uc_DateSelector, which
                // initializeControls creates. If creation fails, the next line throws and the
                // outer catch logs it, so the rest of the handler is skipped.
                initializeControls();
                uc_DateSelector.HorizontalAlignment = HorizontalAlignment.Right;
                uc_DateSelector.VerticalAlignment = VerticalAlignment.Top;
                Grid.SetRow(uc_DateSelector, 0);
                // Spans seven rows from row 0 so the selector sits in the top-right corner over
                // the other content.
                Grid.SetRowSpan(uc_DateSelector, 7);
                // Only the language is checked here. ShowHideWeatherInfo also requires
                // IsDisplayWhetherPanel, so at load time the weather panel can appear even when
                // that flag is off.
                if (strLanguage.ToLowerInvariant() == "en")
                {
                    ShowWeatherInfo();
                }
                else
                {
                    // Moves the day panel down and hides the weather panel before the queued hide
                    // work runs.
                    SetDisplayInfo(false);
                    HideWeatherInfo();
                }

                string strEK_RepeatOptions = this.FindResource("EK_RepeatOptions") as string;
                if (!string.IsNullOrEmpty(strEK_RepeatOptions))
                {
                    // Each ';'-separated entry has the form name,key, and DisplayEvent matches on
                    // the name and shows the key.
                    strRepeatOptions = strEK_RepeatOptions.Split(';');
                }

                InsertDate();
                DisplayEvent();
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }


        /// <summary>
        /// initializeControls
        /// </summary>
        private void initializeControls()
        {
            // One try covers all of the steps below. If an early lookup throws, the later steps,
            // including creating the date selector, are skipped for this call.
            try
            {
                //Find Place 
                if (_tblPlace == null)
                {
                    // Looked up in this control's template, not by field name. These _tbl fields
                    // are filled here, but the weather methods below use tblPlace, tblTemprature
                    // and tblDaysForecast instead.
                    _tblPlace = this.Template.FindName("tblPlace", this) as TextBlock;
                }              

                //Find Temprature
                if (_tblTemprature == null)
                {
                    _tblTemprature = this.Template.FindName("tblTemprature", this) as TextBlock;
                }

                //Find DaysForecast
                if (_tblDaysForecast == null)
                {
                    _tblDaysForecast = this.Template.FindName("tblDaysForecast", this) as TextBlock;
                }

                // Refreshes the shared time format before it is copied, so events use the current
                // setting.
                objCommonDataFunc.SetTimeFormat();
                timeformat = objCommonDataFunc.timeformat;

                // Checking for null first means a repeat Loaded event does not add a second
                // selector to grdContainer.
                if (uc_DateSelector == null)
                {
                    uc_DateSelector = new BelreRio.Controls.DateSelector(DateTime.Now, "");
                    uc_DateSelector.Height = 160;
                    uc_DateSelector.Width = 179;
                    uc_DateSelector.LayoutStyle = BelreRio.Controls.LayoutContainer.Medium;
                    // Disabled so the selector only displays dates and cannot be used to change
                    // them.
                    uc_DateSelector.IsEnabled = false;
                    grdContainer.Children.Add(uc_DateSelector);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Public refresh entry point. It differs from the Loaded path in that FillDates first
        /// brings the date selector up to date.
        /// </summary>
        public void DisplayEvents()
        {
            FillDates();
            InsertDate();
            DisplayEvent();
        }

        /// <summary>
        /// Rebinds the date selector only when it is out of date, so repeated refreshes within the
        /// same day do no extra work.
        /// </summary>
        void FillDates()
        {
            try
            {
                // Always the first day of the current month, because BindDaysList is given a month
                // start.
                DateTime dtDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                if (uc_DateSelector != null)
                {
                    // Rebinds when the selector's month or year differs from today's, when the
                    // static _currentStartDate falls on a different day of the month, or when the
                    // shared force flag is set. For example, a selector still showing last month
                    // is rebound to the first of this month.
                    if (uc_DateSelector.MonthDate.Month != dtDate.Month || uc_DateSelector.MonthDate.Year != dtDate.Year || BelreRio.Controls.DateSelector._currentStartDate.Day != DateTime.Now.Day || objCommonDataFunc.boolForceRefreshCalendarView)
                    {
                        uc_DateSelector.BindDaysList(dtDate);
                        if (objCommonDataFunc.boolForceRefreshCalendarView)
                        {
                            // Days are rebuilt only when a refresh was forced, not when the rebind
                            // is caused by a change of date alone.
                            uc_DateSelector.InsertDays();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// To Insert date in the layout
        /// </summary>
        private void InsertDate()
        {
            // Splits the current culture's long date into a date line (tblDate) and a weekday line
            // (tblDay), removing the day name and any separator left next to it.
            try
            {
                if (DateTime.Now.ToLongDateString().Contains(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek)))
                {
                    // The day name is removed and the text trimmed. For a pattern such as
                    // "Weekday, Month Day, Year", the result starts with ", Month".
                    tblDate.Text = DateTime.Now.ToLongDateString().Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek), string.Empty).Trim();
                    if (tblDate.Text.Length > 0)
                    {
                        // The first and last characters are dropped when the CheckAlphaNumeric
                        // helper returns true for them. This is how a separator left beside the
                        // removed day name gets stripped.
                        if (BelreRio.CommonControls.Common.CheckAlphaNumeric(tblDate.Text.Substring(0, 1)))
                        {
                            tblDate.Text = tblDate.Text.Substring(1, tblDate.Text.Length - 1).Trim();
                        }
                        if (BelreRio.CommonControls.Common.CheckAlphaNumeric(tblDate.Text.Substring(tblDate.Text.Length - 1, 1)))
                        {
                            tblDate.Text = tblDate.Text.Substring(0, tblDate.Text.Length - 1).Trim();
                        }
                    }
                }
                else
                {
                    // Used when the long date does not contain the day name, so the whole string
                    // is shown unchanged.
                    tblDate.Text = DateTime.Now.ToLongDateString();
                }
                if (tblDate.Text.StartsWith(",") || tblDate.Text.EndsWith(","))
                {
                    // Removes every comma, not just the leading or trailing one, once either end
                    // still has a comma.
                    tblDate.Text = tblDate.Text.Replace(",", "");
                }
                // Gets the same edge trimming as the date line, so a culture's decorated day name
                // shows as the bare word.
                tblDay.Text = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek).Trim();
                if (tblDay.Text.Length > 0)
                {
                    if (BelreRio.CommonControls.Common.CheckAlphaNumeric(tblDay.Text.Substring(0, 1)))
                    {
                        tblDay.Text = tblDay.Text.Substring(1, tblDay.Text.Length - 1).Trim();
                    }

                    if (BelreRio.CommonControls.Common.CheckAlphaNumeric(tblDay.Text.Substring(tblDay.Text.Length - 1, 1)))
                    {
                        tblDay.Text = tblDay.Text.Substring(0, tblDay.Text.Length - 1).Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// To Display two Upcoming Events
        /// </summary>
        private void DisplayEvent()
        {

            // Rebuilds the upcoming-events list from scratch each time, so calling it again does
            // not pile up duplicate items.
            try
            {
                // Read again here because DisplayEvents can be called long after the format was
                // first loaded.
                timeformat = objCommonDataFunc.timeformat;

                string strEventDate = string.Empty;
                string strEvenTime = string.Empty;
                string strDateHeading = string.Empty;
                string strRepeatKey=string.Empty;
                bool boolIsRepeat = false;

                int intEventCount = 0;

                if (lstUpcomingEvents != null)
                {
                    lstUpcomingEvents.Items.Clear();
                }
                tblMoreUpcomingEvents.Text = string.Empty;

                // Events are added in the order this call returns them. Headings only compare each
                // event with the one before it.
                List<BelreRio.Objects.EventObject> lstEvents = objCalDesign.GetEventforMediumView(DateTime.Now, 4);

                if (lstEvents.Count > 0)
                {
                    // Starts as a value no real heading will equal, so the first event always gets
                    // a heading.
                    string strPreviousDate = Convert.ToDateTime(DateTime.MinValue).ToShortDateString();
                    string strNewDate = string.Empty;

                    foreach (var evnt in lstEvents)
                    {
                        strDateHeading = string.Empty;
                        strEventDate = string.Empty;
                        strEvenTime = string.Empty;
                        strRepeatKey = string.Empty;
                        boolIsRepeat = false;
                        // Formatting with the time pattern and splitting on a space gives, for
                        // 15:45 with "h:mm tt", "3:45" here and "PM" below, shown as "3:45 PM".
                        strEventDate = evnt.Date_From.ToString(timeformat).Split(' ')[0];
                        if (timeformat.CompareTo("h:mm tt") == 0)
                        {
                            strEvenTime = string.Empty;
                            strEvenTime = evnt.Date_From.ToString(timeformat).Split(' ')[1];
                        }
                        else if (timeformat.CompareTo("tt h:mm") == 0)
                        {
                            // With "tt h:mm" the text is "PM 3:45", so the two parts swap places
                            // and the display is still "3:45 PM". Any other pattern keeps only the
                            // text before the first space and shows no second part.
                            strEventDate = evnt.Date_From.ToString(timeformat).Split(' ')[1];
                            strEvenTime = string.Empty;
                            strEvenTime = evnt.Date_From.ToString(timeformat).Split(' ')[0];
                        }
                        string strEventTime = string.Empty;
                        if (!string.IsNullOrEmpty(strEvenTime))
                        {
                            strEventTime = strEventDate + " " + strEvenTime;
                        }
                        else
                        {
                            strEventTime = strEventDate;
                        }                        

                        // For each repeating event, the first entry whose name matches the Repeat
                        // value (ignoring case) supplies the key. The event is still marked as
                        // repeating when nothing matches, and the key then stays empty.
                        if (evnt.Repeat != BelreRio.Objects.EventObject.Repetition.NONE && strRepeatOptions!=null && strRepeatOptions.Length>0)
                        {
                            for (int i = 0; i < strRepeatOptions.Length; i++)
                            {
                                if (evnt.Repeat.ToString().ToLowerInvariant() == strRepeatOptions[i].Split(',')[0].ToString().ToLowerInvariant())
                                {
                                    strRepeatKey = strRepeatOptions[i].Split(',')[1];
                                    break;
                                }
                            }
                            boolIsRepeat = true;
                        }

                        // Every event on or before today shares one group key, so past and today's
                        // events appear under a single heading.
                        if (evnt.Date_From.Date <= System.DateTime.Now.Date)
                        {
                            strNewDate = this.FindResource("Common_tblHeading").ToString();
                        }
                        else
                        {
                            strNewDate = evnt.Date_From.ToShortDateString();
                        }

                        // An event with the same group key as the previous one gets no heading, so
                        // only the first event in each group shows one.
                        if (strPreviousDate == strNewDate)
                        {
                            strDateHeading = string.Empty;
                        }
                        else if (evnt.Date_From.Date <= System.DateTime.Now.Date)
                        {
                            strDateHeading = this.FindResource("Common_tblHeading").ToString();
                            strPreviousDate = this.FindResource("Common_tblHeading").ToString();
                        }
                        else if (evnt.Date_From.ToShortDateString() == DateTime.Now.AddDays(1).ToShortDateString())
                        {
                            // Tomorrow's events get the "Common_tblInactiveHeading" resource. The
                            // short date is stored as the previous key, which matches strNewDate
                            // for the next event tomorrow.
                            strDateHeading = this.FindResource("Common_tblInactiveHeading").ToString();
                            strPreviousDate = evnt.Date_From.ToShortDateString();
                        }
                        else
                        {
                            // Events after tomorrow are headed by their short date.
                            strDateHeading = evnt.Date_From.ToShortDateString();
                            strPreviousDate = evnt.Date_From.ToShortDateString();
                        }                        

                        // At most four items are added. Any later event only sets the "see all
                        // events" text, aligned to the right.
                        if (intEventCount < 4)
                        {
                            BelreRio.Objects.EventTypeObject objEventType = new BelreRio.Objects.EventTypeObject();
                            objEventType = objCommonDataFunc.GetEventTypeObject(evnt.EventTypeId.ToString());

                            #region For Getting Default Event
                            // When the event's type is not found, the type fetched with id "7" is
                            // used instead so the item still has colours.
                            if (objEventType == null)
                            {
                                objEventType = new BelreRio.Objects.EventTypeObject();
                                objEventType = objCommonDataFunc.GetEventTypeObject("7");
                            }
                            #endregion For Getting Default Event

                            // EventColor must be a string ColorConverter can read. If it cannot,
                            // the exception goes to the catch, and this event and all later ones
                            // are not added.
                            uc_EWListBoxItem = new BelreRio.Controls.Events_n_Weather_ListBoxItem(strDateHeading, strEventTime, evnt.Title, boolIsRepeat, strRepeatKey, (Color)ColorConverter.ConvertFromString(objEventType.EventColor), objEventType.EventTextColor);
                            uc_EWListBoxItem.EventId = evnt.Id;
                            lstUpcomingEvents.Items.Add(uc_EWListBoxItem);
                            intEventCount += 1;

                        }
                        else
                        {
                            tblMoreUpcomingEvents.Text = this.FindResource("Common_SeeAllEvents").ToString();
                            tblMoreUpcomingEvents.HorizontalAlignment = HorizontalAlignment.Right;
                        }
                    }
                }
                else if (intEventCount == 0)
                {
                    // Only reached when the returned list is empty. The list area then shows the
                    // no-events message, aligned to the left.
                    tblMoreUpcomingEvents.Text = this.FindResource("Common_NoScheduledEvent").ToString();
                    tblMoreUpcomingEvents.HorizontalAlignment = HorizontalAlignment.Left;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// To Show Weather Information on UI for Medium View
        /// </summary>
        private void ShowWeatherInfo()
        {
            try
            {
                // Send is the highest dispatcher priority, but BeginInvoke still only queues the
                // work. ShowWeatherInfoThread runs on this control's UI thread after the caller
                // returns, so this catch sees only queuing errors.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, (new System.Threading.ThreadStart(ShowWeatherInfoThread)));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Despite its name, runs on the UI thread through the dispatcher. It fills the weather
        /// panel from the first entry marked Today, or hides the panel when there is none.
        /// </summary>
        private void ShowWeatherInfoThread()
        {
            try
            {
                LorvoVan.DAL.WeatherInteraction objWeatherInteraction = LorvoVan.DAL.WeatherInteraction.Instance;
                List<LorvoVan.BLL.WeatherObject> lstWeatherObject = new List<LorvoVan.BLL.WeatherObject>();
                lstWeatherObject = objWeatherInteraction.GetWeatherDetails();

                // Starts with all three text blocks collapsed, so they stay hidden unless a Today
                // entry turns them back on.
                tblPlace.Visibility = Visibility.Collapsed;
                tblTemprature.Visibility = Visibility.Collapsed;
                tblDaysForecast.Visibility = Visibility.Collapsed;
                string[] strWeatherIcons = new string[] { };
                System.Windows.Controls.Image imgBase = new System.Windows.Controls.Image();

                if (lstWeatherObject != null)
                {
                    if (lstWeatherObject.Count > 0)
                    {
                        foreach (var item in lstWeatherObject)
                        {
                            if (item.WheatherForDay == LorvoVan.BLL.WeatherObject.DaysWheather.Today)
                            {
                                SetDisplayInfo(true);
                                tblPlace.Visibility = Visibility.Visible;
                                tblPlace.Text = item.City;
                                // If City or Country is empty, every comma in the place text is
                                // replaced with a space.
                                if (string.IsNullOrEmpty(item.City) || string.IsNullOrEmpty(item.Country))
                                {
                                    tblPlace.Text = tblPlace.Text.Replace(',', ' ');
                                }

                                tblTemprature.Visibility = Visibility.Visible;                                
                                if (!string.IsNullOrEmpty(item.TemperatureHigh) && !string.IsNullOrEmpty(item.TemperatureLow))
                                {
                                    // With both values present, a high of "75", a low of "60" and
                                    // unit "F" show as "75° F / 60° F". If both are empty, the
                                    // text keeps what it had before.
                                    tblTemprature.Text = item.TemperatureHigh + "° " + item.TempratureUnit + " / " + item.TemperatureLow + "° " + item.TempratureUnit;
                                }
                                else if (!string.IsNullOrEmpty(item.TemperatureHigh) && string.IsNullOrEmpty(item.TemperatureLow))
                                {
                                    tblTemprature.Text = item.TemperatureHigh + "° " + item.TempratureUnit;
                                }
                                else if (string.IsNullOrEmpty(item.TemperatureHigh) && !string.IsNullOrEmpty(item.TemperatureLow))
                                {
                                    tblTemprature.Text = item.TemperatureLow + "° " + item.TempratureUnit;
                                }

                                if (!string.IsNullOrEmpty(item.WeatherIcon))
                                {
                                    cnvWeatherImages.Visibility = Visibility.Visible;
                                    // WeatherIcon holds '~'-separated image file names under the
                                    // application's Images folder. Each name fills the slot named
                                    // imgBase plus its index.
                                    strWeatherIcons = item.WeatherIcon.Split('~');
                                    ImageSourceConverter imgConv = new ImageSourceConverter();
                                    int i = 0;
                                    for (i = 0; i < strWeatherIcons.Length; i++)
                                    {
                                        imgBase = new System.Windows.Controls.Image();
                                        imgBase = cnvWeatherImages.FindName("imgBase" + i) as System.Windows.Controls.Image;
                                        imgBase.Visibility = Visibility.Visible;
                                        imgBase.Source = null;
                                        imgBase.Source = (ImageSource)imgConv.ConvertFromString("pack://application:,,,/Images/" + strWeatherIcons[i]);
                                    }
                                    // Picks up at the first unused slot and hides the rest of the
                                    // four. For example, two icons show slots 0 and 1 and hide 2
                                    // and 3.
                                    for (int j = i; j < 4; j++)
                                    {
                                        imgBase = new System.Windows.Controls.Image();
                                        imgBase = cnvWeatherImages.FindName("imgBase" + j) as System.Windows.Controls.Image;
                                        imgBase.Visibility = Visibility.Collapsed;
                                    }
                                    // The forecast text is only updated when the entry has icons.
                                    // Without icons it stays collapsed from the start of the
                                    // method.
                                    if (!string.IsNullOrEmpty(item.DayForecast))
                                    {
                                        tblDaysForecast.Visibility = Visibility.Visible;
                                        tblDaysForecast.Text = item.DayForecast;
                                    }
                                    else
                                    {
                                        tblDaysForecast.Visibility = Visibility.Collapsed;
                                    }
                                }
                                // Stops after the first Today entry, so any later entries are
                                // ignored.
                                break;
                            }
                            else
                            {
                                // Each entry that is not Today and comes before the Today entry
                                // hides all four image slots and the canvas, if the canvas is not
                                // already collapsed.
                                if (cnvWeatherImages.Visibility != Visibility.Collapsed)
                                {
                                    for (int j = 0; j < 4; j++)
                                    {
                                        imgBase = new System.Windows.Controls.Image();
                                        imgBase = cnvWeatherImages.FindName("imgBase" + j) as System.Windows.Controls.Image;
                                        imgBase.Visibility = Visibility.Collapsed;
                                    }
                                    cnvWeatherImages.Visibility = Visibility.Collapsed;
                                }
                                
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            imgBase = new System.Windows.Controls.Image();
                            imgBase = cnvWeatherImages.FindName("imgBase" + j) as System.Windows.Controls.Image;
                            imgBase.Visibility = Visibility.Collapsed;
                        }
                        cnvWeatherImages.Visibility = Visibility.Collapsed;
                    }
                    // A collapsed image canvas is the sign that no weather can be shown, so the
                    // layout switches to the no-weather arrangement. This happens even when a
                    // Today entry set the place and temperature.
                    if (cnvWeatherImages.Visibility == Visibility.Collapsed)
                    {
                        SetDisplayInfo(false);
                    }
                }
                else
                {
                    SetDisplayInfo(false);
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

       

        /// <summary>
        /// To Hide Weather Information on UI for Medium View
        /// </summary>
        private void HideWeatherInfo()
        {
            try
            {
                // Queued the same way as ShowWeatherInfo, so the hide happens on the UI thread
                // after the caller returns.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, (new System.Threading.ThreadStart(HideWeatherInfoThread)));
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// To position the day panel and show or hide the weather panel for Medium View
        /// </summary>

        private void SetDisplayInfo(bool IsWeatherPanelVisible)
        {
            // The day panel is only moved when it is a direct child of grdContainer. It is still
            // made visible at the end either way.
            if (grdContainer.Children.Contains(brdContainerForDay))
            {
                if (IsWeatherPanelVisible)
                {
                    if (Grid.GetRow(brdContainerForDay) != 0)
                    {
                        // With weather shown, the day panel takes rows 0–1 and leaves the lower
                        // rows for the weather panel.
                        Grid.SetRow(brdContainerForDay, 0);
                        Grid.SetRowSpan(brdContainerForDay, 2);
                    }

                    if (brdContainerForWeather.Visibility != Visibility.Visible)
                    {
                        brdContainerForWeather.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (Grid.GetRow(brdContainerForDay) != 2)
                    {
                        // Without weather, the day panel moves to rows 2–3.
                        Grid.SetRow(brdContainerForDay, 2);
                        Grid.SetRowSpan(brdContainerForDay, 2);
                    }
                    if (brdContainerForWeather.Visibility == Visibility.Visible)
                    {
                        // Hidden rather than Collapsed, so the weather panel keeps its layout
                        // space while it is invisible.
                        brdContainerForWeather.Visibility = Visibility.Hidden;
                    }
                }
            }
            if (brdContainerForDay.Visibility != Visibility.Visible)
            {
                brdContainerForDay.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Clears the weather text and collapses the canvas and all four image slots. A later show
        /// therefore starts with no leftover content.
        /// </summary>
        private void HideWeatherInfoThread()
        {
            try
            {
                SetDisplayInfo(false);
                tblPlace.Text = string.Empty;
                tblPlace.Visibility = Visibility.Collapsed;
                tblTemprature.Text = string.Empty;
                tblTemprature.Visibility = Visibility.Collapsed;
                tblDaysForecast.Text = string.Empty;
                tblDaysForecast.Visibility = Visibility.Collapsed;
                cnvWeatherImages.Visibility = Visibility.Collapsed;
                System.Windows.Controls.Image imgBase = new System.Windows.Controls.Image();
                for (int i = 0; i < 4; i++)
                {
                    imgBase = new System.Windows.Controls.Image();
                    imgBase = cnvWeatherImages.FindName("imgBase" + i) as System.Windows.Controls.Image;
                    imgBase.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// To Show or Hide Weather Info Panel
        /// </summary>
        public void ShowHideWeatherInfo()
        {
            try
            {
                // Weather is shown only when the UI language is English and the shared
                // IsDisplayWhetherPanel flag is set. Otherwise it is hidden, and both paths run
                // through the dispatcher.
                if (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLowerInvariant() == "en" && BelreRio.CommonControls.Common.IsDisplayWhetherPanel)
                {
                    ShowWeatherInfo();
                }
                else
                {
                    HideWeatherInfo();
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
            }
        }
    }
}
