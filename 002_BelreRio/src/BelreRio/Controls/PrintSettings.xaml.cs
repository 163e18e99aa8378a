/*
 * A WPF panel that collects print choices and hands them to its host through two events: the view
 * label, which events to print, the printer, the paper size and a start time. On Loaded it looks
 * up parts inside the time spinner's templates and a fader grid in its parent Grid, attaches every
 * handler, then fills the form; on Unloaded it detaches the same handlers. The radio buttons
 * switch the preview image and show or hide the start-time panel, and the start-time text is
 * rounded to a quarter hour and capped at noon when it loses focus. Print copies the choices into
 * shared Common fields and raises onPrintSettingsPrintClicked, while Cancel, or the shared
 * error-OK notification, clears the flags and raises onPrintSettingsCancelClicked. Most methods
 * log exceptions to ExceptionLogger instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using VELLELOR.CalendarAndNotes.Controls;
using BelreRio.Classes;
using BelreRio.CommonControls;
using LorvoVan.Common;

namespace BelreRio.Controls
{

    public partial class PrintSettings : UserControl
    {
        #region Declaration
        /// <summary>
        /// The spinner found inside StartTimeSpinner's template. It is looked up once and reused on
        /// later loads, and its Time is kept in step with the start-time text.
        /// </summary>
        private TimeSpinner objTimeSpinner;
        /// <summary>
        /// The text box inside the hour spinner's template. Its text is the single source for the
        /// start time read by btnPrint_Click.
        /// </summary>
        private TextBox _tbxStartTime;
        /// <summary>
        /// This is the hourSpinner itself. Clicking it shows grdFader so that a click outside the
        /// popup can close it.
        /// </summary>
        private Button _btnStartTime;
        /// <summary>
        /// A grid taken from the parent Grid. Its preview mouse-up closes the spinner popup when
        /// the click lands outside the spinner.
        /// </summary>
        private Grid _grdPrintSettingsBackgroundFader;
        /// <summary>
        /// Delegates
        /// </summary>
        public delegate void PrintSettingsCancelClicked();
        /// <summary>
        /// Receives the view label text, the printer name shown in the combo box, the paper size
        /// stored in the chosen item's Tag, and the parsed start time.
        /// </summary>
        public delegate void PrintSettingsPrintClicked(string printStyle, string printer, PageMediaSizeName paperSize, DateTime timeStartFrom);
        /// <summary>
        /// Set from the start-time text when Print is clicked. It is not updated before that.
        /// </summary>
        public DateTime eventPrintTime;
        /// <summary>
        /// Holds tblView's text as it was at the moment Print was clicked.
        /// </summary>
        public string printView;
        public event PrintSettingsCancelClicked onPrintSettingsCancelClicked;
        public event PrintSettingsPrintClicked onPrintSettingsPrintClicked;
        #endregion
        #region Constructor
        /// <summary>
        /// Handlers are not attached here. The lookups in InitializeControls need the applied
        /// templates and the Parent, so the wiring waits for Loaded.
        /// </summary>
        public PrintSettings()
        {
            InitializeComponent();
            Loaded += PrintSettings_Loaded;
            Unloaded += PrintSettings_Unloaded;
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Detaches the same set that Loaded attached, so that a later reload does not leave
        /// duplicate handlers behind.
        /// </summary>
        private void PrintSettings_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SetHandlers(false);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        private void PrintSettings_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // FillDetails runs once the handlers are attached, so its radio-button changes
                // raise the Checked handlers on first load.
                InitializeControls();
                SetHandlers(true);
                FillDetails();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// The spinner must be found first, because the button and the text box are both reached
        /// through its hourSpinner. Each lookup runs only while its field is still null, so a
        /// second Loaded reuses what was found.
        /// </summary>
        private void InitializeControls()
        {
            try
            {
                if (objTimeSpinner == null)
                {
                    // FindName on a template needs the templated parent. Here that is
                    // StartTimeSpinner, whose template contains the spinner.
                    objTimeSpinner = (TimeSpinner)(StartTimeSpinner.Template.FindName("TestNonMilitaryTimeSpinner", StartTimeSpinner));
                }
                if (_btnStartTime == null)
                {
                    _btnStartTime = objTimeSpinner.hourSpinner;
                }
                if (_tbxStartTime == null && objTimeSpinner != null)
                {
                    // The text box lives one level deeper, in the hourSpinner's own template, so
                    // the search goes through hourSpinner rather than through the outer control.
                    _tbxStartTime = objTimeSpinner.hourSpinner.Template.FindName("tbxStartTime", objTimeSpinner.hourSpinner) as TextBox;
                }
                if (_grdPrintSettingsBackgroundFader == null)
                {
                    // The panel must sit directly in a Grid that has a
                    // grdPrintSettingsBackgroundFader element. Otherwise the lookup throws and it is
                    // logged.
                    _grdPrintSettingsBackgroundFader = ((this.Parent as Grid).FindName("grdPrintSettingsBackgroundFader")) as Grid;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Public so that a host can refresh the form. The view label changes only for "weekview"
        /// or "dayview", compared case-insensitively; any other value keeps the previous label.
        /// When CurrentLoadedView is null the radio buttons are left as they are, but the printer
        /// and paper lists still reload.
        /// </summary>
        public void FillDetails()
        {
            try
            {
                if (Common.CurrentLoadedView != null)
                {
                    if (Common.CurrentLoadedView.ToLowerInvariant() == "weekview")
                    {
                        tblView.Text = this.FindResource("str_Print_WeekView").ToString();
                    }
                    else if (Common.CurrentLoadedView.ToLowerInvariant() == "dayview")
                    {
                        tblView.Text = this.FindResource("str_Print_DayView").ToString();
                    }
                    if (Common.EventInEditMode != null)
                    {
                        // The Selected Events option is offered only while Common.EventInEditMode
                        // is set. Otherwise it is collapsed and All Events is chosen.
                        rdbPrintSelectedEvents.Visibility = Visibility.Visible;
                        // Setting false and then true forces a Checked event even if the button
                        // was already checked, so the preview image and the time panel are
                        // refreshed.
                        rdbPrintSelectedEvents.IsChecked = false;
                        rdbPrintSelectedEvents.IsChecked = true;
                    }
                    else
                    {
                        rdbPrintSelectedEvents.Visibility = Visibility.Collapsed;
                        rdbPrintAllEvents.IsChecked = false;
                        rdbPrintAllEvents.IsChecked = true;
                    }
                }
                // The printer list must load first, because LoadPaperList adds paper sizes only
                // when the printer combo box has items.
                LoadPrinterList();
                LoadPaperList();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Resets the start time to midnight in the culture's style and makes the time panel
        /// visible. A long time pattern that contains "tt" is a 12-hour format and gets "12:00"
        /// plus the AM designator; any other pattern gets "00:00". The spinner's Time is then set
        /// from that text so the popup opens at the same value.
        /// </summary>
        private void showTimeSpinner()
        {
            try
            {
                spnlTimeRangeOptions.Visibility = Visibility.Visible;
                if (CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
                {
                    if (_tbxStartTime != null)
                    {
                        _tbxStartTime.Text = "12:00 " + CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
                    }
                }
                else
                {
                    if (_tbxStartTime != null)
                    {
                        _tbxStartTime.Text = "00:00";
                    }
                }
                if (_tbxStartTime != null)
                {
                    objTimeSpinner.Time = Convert.ToDateTime(_tbxStartTime.Text);
                    _tbxStartTime.Focusable = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// In day view the header shows a single date with its weekday name in front. Any other
        /// view shows seven days: the given date and the date six days later, joined by " - ". A
        /// null CurrentLoadedView throws here; the exception is logged and the header keeps its old
        /// text.
        /// </summary>
        public void InsertDate(DateTime currentNavigationDate)
        {
            try
            {
                if (Common.CurrentLoadedView.ToLowerInvariant() == "dayview")
                {
                    tblHeaderDate.Text = GetDateInSystemFormat(currentNavigationDate, true);
                }
                else
                {
                    tblHeaderDate.Text = GetDateInSystemFormat(currentNavigationDate, false) + " - " + GetDateInSystemFormat(currentNavigationDate.AddDays(6), false);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Builds a date string from the current culture's long date with the full weekday name
        /// removed, then tidies the separators left behind. In day view the weekday name is added
        /// back as a "Name | " prefix. If an exception occurs, the method returns whatever text had
        /// been built up to that point.
        /// </summary>
        private string GetDateInSystemFormat(DateTime tempDateTime, bool IsDayView)
        {
            // These TextBlocks are only used as string holders. They are never added to the visual
            // tree.
            TextBlock tempTxtBlock = new TextBlock();
            TextBlock tempTodayDay = new TextBlock();
            try
            {
                tempTodayDay.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(DateTime.Now.DayOfWeek).ToString();
                // This is the full weekday name of the date being formatted, and it is what the
                // day-view prefix uses.
                tempTodayDay.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek).ToString();
                // With a pattern such as "dddd, MMMM d, yyyy", removing the name and trimming
                // leaves text that starts with a comma. The comma check further down deals with
                // it.
                tempTxtBlock.Text = tempDateTime.ToLongDateString().Replace(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek), "").Trim();
                if (tempDateTime.ToLongDateString().Contains(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek)))
                {
                    if (tempTxtBlock.Text.Length > 0)
                    {
                        // If Common.CheckAlphaNumeric accepts the first or the last character,
                        // that one character is dropped and the rest is trimmed.
                        if (Common.CheckAlphaNumeric(tempTxtBlock.Text.Substring(0, 1)))
                            tempTxtBlock.Text = tempTxtBlock.Text.Substring(1, tempTxtBlock.Text.Length - 1).Trim();
                        if (Common.CheckAlphaNumeric(tempTxtBlock.Text.Substring(tempTxtBlock.Text.Length - 1, 1)))
                            tempTxtBlock.Text = tempTxtBlock.Text.Substring(0, tempTxtBlock.Text.Length - 1).Trim();
                    }
                }
                else
                {
                    // A culture whose long date does not contain the weekday name keeps the whole
                    // long date string.
                    tempTxtBlock.Text = tempDateTime.ToLongDateString();
                }
                // If the text starts or ends with a comma, every comma in the string is removed,
                // including commas in the middle.
                if (tempTxtBlock.Text.StartsWith(",") || tempTxtBlock.Text.EndsWith(","))
                {
                    tempTxtBlock.Text = tempTxtBlock.Text.Replace(",", "");
                }
                else
                {
                    tempTxtBlock.Text = tempTxtBlock.Text;
                }
                if (IsDayView)
                {
                    tempTxtBlock.Text = tempTodayDay.Text + " | " + tempTxtBlock.Text;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            return tempTxtBlock.Text;
        }
        /// <summary>
        /// Getting List of Printers and Extract FAX
        /// </summary>
        private void LoadPrinterList()
        {
            try
            {
                List<string> tempPrinter = new List<string>();
                tempPrinter = EventPrinting.GetInstalledPrinterList();
                cmbPrintOptions.Items.Clear();
                ComboBoxItem tempItem;
                string tempPrinterToAdd;
                bool isDefaultPrinterFound = false;
                if (tempPrinter.Count > 0)
                {
                    for (int i = 0; i < tempPrinter.Count - 1; i++)
                    {
                        tempItem = new ComboBoxItem();
                        tempPrinterToAdd = tempPrinter[i].ToString();
                        if (tempPrinterToAdd.ToLowerInvariant() == tempPrinter[tempPrinter.Count - 1].ToLowerInvariant())
                        {
                            // Setting IsSelected before the item is added makes it the combo box's
                            // selection as soon as it is inserted.
                            tempItem.IsSelected = true;
                            isDefaultPrinterFound = true;
                        }

                        if (!tempPrinterToAdd.ToLowerInvariant().Contains("fax"))
                        {
                            tempItem.Content = tempPrinterToAdd.ToString();
                            cmbPrintOptions.Items.Add(tempItem);
                        }
                    }

                }
                if (cmbPrintOptions.Items.Count > 0)
                {
                    if (!isDefaultPrinterFound)
                    {
                        cmbPrintOptions.SelectedIndex = 0;
                    }
                }
                else
                {
                    // With no printer left to list, the error resource is shown through
                    // Common.HandleError. The combo box stays empty, so LoadPaperList adds no
                    // paper sizes either.
                    Common.HandleError(new Exception(Application.Current.FindResource("ERR_PrinterNotAvailable").ToString()), "", new object(), true, false, false);
                    return;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Getting Available Printing Paper Sizes
        /// </summary>
        private void LoadPaperList()
        {
            try
            {
                cmbPrintPaper.Items.Clear();
                if (cmbPrintOptions.Items.Count > 0)
                {
                    ComboBoxItem tempPaper = new ComboBoxItem();
                    tempPaper.Content = this.FindResource("str_Print_A4");
                    tempPaper.Tag = PageMediaSizeName.ISOA4;
                    tempPaper.IsSelected = true;
                    cmbPrintPaper.Items.Add(tempPaper);
                    tempPaper = new ComboBoxItem();
                    tempPaper.Content = this.FindResource("str_Print_Letter").ToString();
                    tempPaper.Tag = PageMediaSizeName.NorthAmericaLetter;
                    cmbPrintPaper.Items.Add(tempPaper);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Combines all the event handlers to methods
        /// </summary>
        private void SetHandlers(bool Value)
        {
            try
            {
                if (Value)
                {
                    btnPrint.Click += new RoutedEventHandler(btnPrint_Click);
                    btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
                    rdbPrintAllEvents.Checked += new RoutedEventHandler(rdbPrintAllEvents_Checked);
                    rdbPrintBlankCalendar.Checked += new RoutedEventHandler(rdbPrintBlankCalendar_Checked);
                    rdbPrintSelectedEvents.Checked += new RoutedEventHandler(rdbPrintSelectedEvents_Checked);
                    _tbxStartTime.LostFocus += new RoutedEventHandler(_tbxStartTime_LostFocus);
                    _tbxStartTime.PreviewKeyUp += new System.Windows.Input.KeyEventHandler(_tbxStartTime_PreviewKeyUp);
                    _btnStartTime.Click += new RoutedEventHandler(_btnStartTime_Click);
                    StartTimeSpinner.onTimeSelected += new TimeSpinnerMain.TimeSelected(StartTimeSpinner_onTimeSelected);
                    grdFader.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(grdFader_MouseLeftButtonUp);
                    _grdPrintSettingsBackgroundFader.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(_grdPrintSettingsBackgroundFader_PreviewMouseLeftButtonUp);
                    grdOuter.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(grdOuter_MouseLeftButtonUp);
                    Common.HandleOkOnError += new Common.handleOkOnError(Common_HandleOkOnError);
                    btnCancel.LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(btnCancel_LostKeyboardFocus);
                }
                else
                {
                    btnPrint.Click -= new RoutedEventHandler(btnPrint_Click);
                    btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
                    rdbPrintAllEvents.Checked -= new RoutedEventHandler(rdbPrintAllEvents_Checked);
                    rdbPrintBlankCalendar.Checked -= new RoutedEventHandler(rdbPrintBlankCalendar_Checked);
                    rdbPrintSelectedEvents.Checked -= new RoutedEventHandler(rdbPrintSelectedEvents_Checked);
                    _tbxStartTime.LostFocus -= new RoutedEventHandler(_tbxStartTime_LostFocus);
                    _tbxStartTime.PreviewKeyUp -= new System.Windows.Input.KeyEventHandler(_tbxStartTime_PreviewKeyUp);
                    _btnStartTime.Click -= new RoutedEventHandler(_btnStartTime_Click);
                    StartTimeSpinner.onTimeSelected -= new TimeSpinnerMain.TimeSelected(StartTimeSpinner_onTimeSelected);
                    grdFader.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(grdFader_MouseLeftButtonUp);
                    _grdPrintSettingsBackgroundFader.PreviewMouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(_grdPrintSettingsBackgroundFader_PreviewMouseLeftButtonUp);
                    grdOuter.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(grdOuter_MouseLeftButtonUp);
                    Common.HandleOkOnError -= new Common.handleOkOnError(Common_HandleOkOnError);
                    btnCancel.LostKeyboardFocus -= new System.Windows.Input.KeyboardFocusChangedEventHandler(btnCancel_LostKeyboardFocus);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Whenever Cancel loses keyboard focus, focus moves back to the printer combo box, so
        /// tabbing past the last button returns to the top of the panel.
        /// </summary>
        private void btnCancel_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            cmbPrintOptions.Focus();
        }

        /// <summary>
        /// Acts only while Common.IsPrinterSettingVisible is true. The flag is cleared before the
        /// cancel event is raised, so a repeated notification does not raise cancel a second time.
        /// </summary>
        private void Common_HandleOkOnError(object sender)
        {
            if (Common.IsPrinterSettingVisible)
            {
                Common.IsPrinterSettingVisible = false;
                if (onPrintSettingsCancelClicked != null)
                {
                    onPrintSettingsCancelClicked();
                }
            }
        }

        /// <summary>
        /// Clicking elsewhere in the panel while the time box has focus moves focus to Print. That
        /// raises the box's LostFocus, which runs AdjustTime.
        /// </summary>
        private void grdOuter_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (_tbxStartTime.IsFocused)
                {
                    btnPrint.Focus();
                }
            }
            catch(Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        private void _grdPrintSettingsBackgroundFader_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The source's type is compared by its full name as a string. Clicks on the
                // spinner itself therefore leave the popup open.
                if (e.Source.GetType().ToString() != "VELLELOR.CalendarAndNotes.Controls.TimeSpinnerMain")
                {
                  CloseTimeSpinner();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Does nothing unless the spinner popup is open. The spinner's time is copied into the
        /// text box before the popup closes, then the overlay is hidden so clicks reach the panel
        /// again.
        /// </summary>
        public void CloseTimeSpinner()
        {
            try
            {
                if (objTimeSpinner != null)
                {
                    if (objTimeSpinner.SpinnerPopupHolder.IsOpen)
                    {
                        _tbxStartTime.Text = objTimeSpinner.Time.ToShortTimeString();
                        if (Common.ShowTimeSpinnerAnimation)
                        {
                            objTimeSpinner.CloseAnimation();
                        }
                        objTimeSpinner.SpinnerClose();
                        grdFader.Visibility = Visibility.Collapsed;
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// grdFader is visible only while the popup is open, so this handler catches clicks outside
        /// the spinner. It closes the popup and, like grdOuter's handler, moves focus off the time
        /// box so the text gets normalized.
        /// </summary>
        private void grdFader_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source.GetType().ToString() != "VELLELOR.CalendarAndNotes.Controls.TimeSpinnerMain")
                {
                    CloseTimeSpinner();
                }
                if (_tbxStartTime.IsFocused)
                {
                    btnPrint.Focus();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Shows the overlay that catches outside clicks. CloseTimeSpinner or a time selection
        /// hides it again.
        /// </summary>
        private void _btnStartTime_Click(object sender, RoutedEventArgs e)
        {
            grdFader.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Writes the chosen time in 24-hour "HH:mm" form, or as the culture's short time with its
        /// designator. No noon cap is applied at this point; that happens in AdjustTime when the
        /// box loses focus.
        /// </summary>
        private void StartTimeSpinner_onTimeSelected()
        {
            if (!CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
            {
                _tbxStartTime.Text = objTimeSpinner.Time.ToString("HH:mm");
            }
            else
            {
                _tbxStartTime.Text = objTimeSpinner.Time.ToShortTimeString();
            }
            grdFader.Visibility = Visibility.Collapsed;
        }

        private void _tbxStartTime_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                AdjustTime();

            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// Normalizes typed text. It parses the text, rounds it to a quarter hour, pushes the
        /// result to the spinner and rewrites the text in the culture's style. If parsing or
        /// rounding fails, the catch restores the spinner's last time. The finally block then caps
        /// any time later than noon and syncs the spinner again.
        /// </summary>
        private void AdjustTime()
        {
            DateTime dtest;
            try
            {
                dtest = Convert.ToDateTime(_tbxStartTime.Text);
                // RoundOffTime returns an empty string on failure. The conversion on the next line
                // then throws, and the catch restores the spinner's time.
                _tbxStartTime.Text = RoundOffTime(dtest);
                objTimeSpinner.Time = Convert.ToDateTime(_tbxStartTime.Text);
                _tbxStartTime.Text = _tbxStartTime.Text.Replace("-", "");

                DateTime now = DateTime.Now;

                // The time is parsed together with today's date as a check, but both outcomes
                // rewrite the text in the same culture format.
                if (!DateTime.TryParse(now.ToLongDateString() + " " + _tbxStartTime.Text, out dtest))
                {
                    if (!CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
                    {
                        _tbxStartTime.Text = Convert.ToDateTime(_tbxStartTime.Text).ToString("HH:mm");
                    }
                    else
                    {
                        _tbxStartTime.Text = Convert.ToDateTime(_tbxStartTime.Text).ToShortTimeString();
                    }
                }
                else
                {
                    if (!CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
                    {
                        _tbxStartTime.Text = Convert.ToDateTime(_tbxStartTime.Text).ToString("HH:mm");
                    }
                    else
                    {
                        _tbxStartTime.Text = Convert.ToDateTime(_tbxStartTime.Text).ToShortTimeString();
                    }
                }

            }
            catch
            {
                if (!CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
                {
                    _tbxStartTime.Text = objTimeSpinner.Time.ToString("HH:mm");
                }
                else
                {
                    _tbxStartTime.Text = objTimeSpinner.Time.ToShortTimeString();
                }
            }
            finally
            {
                if (!String.IsNullOrEmpty(_tbxStartTime.Text))
                {
                    DateTime testTime = Convert.ToDateTime(_tbxStartTime.Text);
                    // "HHmm" turns the time into a number, for example 13:30 becomes 1330.
                    // Anything above 1200 is replaced by noon, while exactly 12:00 is kept.
                    if (Convert.ToInt32(testTime.ToString("HHmm")) > 1200)
                    {
                        if (!CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
                        {
                            _tbxStartTime.Text = Convert.ToDateTime("12:00 PM").ToString("HH:mm");
                        }
                        else
                        {
                            _tbxStartTime.Text = "12:00 " + CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
                        }
                    }
                }
                objTimeSpinner.Time = Convert.ToDateTime(_tbxStartTime.Text);
            }
        }

        /// <summary>
        /// Rounds to the nearest quarter hour. A remainder of more than 7 minutes rounds up,
        /// otherwise it rounds down: 10:38 has remainder 8 and becomes "10:45", while 10:52 has
        /// remainder 7 and becomes "10:45". Minutes above 52 also move the hour forward, so 10:53
        /// becomes "11:0". An exact quarter returns ToLongTimeString unchanged, seconds included.
        /// </summary>
        private string RoundOffTime(DateTime timeTemp)
        {
            string TimeToDisplay = string.Empty;
            try
            {
                if ((timeTemp.Minute) % 15 > 0)
                {
                    if (timeTemp.Minute > 52)
                    {
                        // The hour comes from the 24-hour Hour property, and minutes are not
                        // zero-padded. For example, 23:55 gives "0:" followed by "0".
                        TimeToDisplay = timeTemp.AddHours(1).Hour + ":";
                    }
                    else
                    {
                        TimeToDisplay = timeTemp.Hour + ":";
                    }
                    if ((timeTemp.Minute) % 15 > 7)
                        TimeToDisplay = TimeToDisplay + timeTemp.AddMinutes(15 - ((timeTemp.Minute) % 15)).Minute + " ";
                    else
                        TimeToDisplay = TimeToDisplay + timeTemp.AddMinutes(-((timeTemp.Minute) % 15)).Minute + " ";
                    if (CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
                    {
                        // At 11:53 AM to 11:59 AM the rounding crosses into noon, so the PM
                        // designator is used instead of the time's own AM designator.
                        if (timeTemp.ToString("tt") == CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator && timeTemp.Hour == 11 && timeTemp.Minute > 52)
                        {
                            TimeToDisplay += CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
                        }
                        else if (timeTemp.ToString("tt") == CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator && timeTemp.Hour == 11 && timeTemp.Minute > 52)
                        {
                            TimeToDisplay += CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
                        }
                        else
                        {
                            TimeToDisplay += timeTemp.ToString("tt");
                        }
                    }
                }
                else
                {
                    TimeToDisplay = timeTemp.ToLongTimeString();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
            return TimeToDisplay;
        }
        /// <summary>
        /// Keyboard validations
        /// </summary>
        private void _tbxStartTime_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
                {
                    // Key names are single letters for letter keys, so pressing a letter in the PM
                    // designator (such as "P") snaps the time to noon. That is the latest
                    // start allowed. A letter shared with AM does so only when the text shows PM.
                    if (CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator.Contains(e.Key.ToString()) && (!CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator.Contains(e.Key.ToString()) || _tbxStartTime.Text.Contains(CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator)))
                    {
                        _tbxStartTime.Text = "12:00 " + CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
                    }
                    else if (CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator.Contains(e.Key.ToString()))
                    {
                        // First every ASCII letter is stripped. If the rest still starts with
                        // h:mm, the AM designator is appended; otherwise the text is left without
                        // a designator.
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^(([0-9]{1,2})([:][0-9]{1,2}))");
                        System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"[a-z]*[A-Z]*");
                        _tbxStartTime.Text = rgx.Replace(_tbxStartTime.Text, "");
                        if (r.IsMatch(_tbxStartTime.Text))
                        {
                            _tbxStartTime.Text = _tbxStartTime.Text.Trim() + " " + CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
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
        /// Selected-events printing uses no start time, so the time panel is hidden. btnPrint_Click
        /// still parses the text box anyway.
        /// </summary>
        private void rdbPrintSelectedEvents_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                imgPrintLayout.Source = new BitmapImage(new Uri("pack://application:,,,/Images/PrintSelected.png"));
                spnlTimeRangeOptions.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }
        /// <summary>
        /// The preview image follows the loaded view, and any other view keeps the previous image.
        /// Each time this option is checked, the start time resets to midnight through
        /// showTimeSpinner.
        /// </summary>
        private void rdbPrintBlankCalendar_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (Common.CurrentLoadedView.ToLowerInvariant())
                {
                    case "weekview":
                        imgPrintLayout.Source = new BitmapImage(new Uri("pack://application:,,,/Images/PrintWeek.png"));
                        break;
                    case "dayview":
                        imgPrintLayout.Source = new BitmapImage(new Uri("pack://application:,,,/Images/PrintDay.png"));
                        break;
                }
                showTimeSpinner();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Same behavior as the blank-calendar option: the image is chosen by view and the start
        /// time resets to midnight every time the option is checked.
        /// </summary>
        private void rdbPrintAllEvents_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (Common.CurrentLoadedView.ToLowerInvariant())
                {
                    case "weekview":
                        imgPrintLayout.Source = new BitmapImage(new Uri("pack://application:,,,/Images/PrintWeek.png"));
                        break;
                    case "dayview":
                        imgPrintLayout.Source = new BitmapImage(new Uri("pack://application:,,,/Images/PrintDay.png"));
                        break;
                }
                showTimeSpinner();
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// The print mode is decided in the order All, then Blank, and anything else counts as
        /// Selected. If no paper item is selected, or the time text cannot be parsed, an exception
        /// is logged before the event fires, and nothing is printed. The shared Common fields and
        /// IsLayoutForPrinting are set before subscribers are notified.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.IsPrinterSettingVisible = false;
                if (rdbPrintAllEvents.IsChecked == true)
                {
                    // Print all events
                    Common.EventsPrintSettings = Common.EventPrintSettings.Print_All_Events;
                }
                else if (rdbPrintBlankCalendar.IsChecked == true)
                {
                    // Print blank calendar
                    Common.EventsPrintSettings = Common.EventPrintSettings.Print_BlankCalendar;
                }
                else
                {
                    // Print selected events
                    Common.EventsPrintSettings = Common.EventPrintSettings.Print_Selected_Events;
                }
                // The cast reads back the Tag that LoadPaperList stored on each paper item.
                var paperType = (PageMediaSizeName)((cmbPrintPaper.SelectedValue as ComboBoxItem).Tag);
                DateTime eventPrintTimeTemp = Convert.ToDateTime(_tbxStartTime.Text, CultureInfo.CurrentCulture);
                eventPrintTime = eventPrintTimeTemp;
                printView = tblView.Text;
                Common.printEventStartTime = eventPrintTimeTemp;
                Common.paperType = paperType;
                // Common and the event both get SelectionBoxItem's text, the printer name.
                Common.printerName = cmbPrintOptions.SelectionBoxItem.ToString();
                Common.IsLayoutForPrinting = true;
                if (onPrintSettingsPrintClicked != null)
                {
                    // The start time is parsed again from the same text box, using the same
                    // current culture.
                    onPrintSettingsPrintClicked(tblView.Text, cmbPrintOptions.SelectionBoxItem.ToString(), paperType, Convert.ToDateTime(_tbxStartTime.Text));
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Clears both shared flags before notifying the host. Nothing else in this control's state
        /// is reset.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.IsLayoutForPrinting = false;
                Common.IsPrinterSettingVisible = false;
                if (onPrintSettingsCancelClicked != null)
                {
                    onPrintSettingsCancelClicked();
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
