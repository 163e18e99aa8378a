/*
 * A WPF panel where the user chooses what to print from the calendar: only the selected event, all
 * events, or a blank calendar. For the last two it also takes a start time. On Loaded it finds
 * parts inside the time spinner's templates, attaches its handlers and sets its initial state from
 * the static Common state. On Unloaded it detaches those handlers. Next stores the choice and
 * start time in Common and in public fields, then raises the next event. Cancel, or an OK on an
 * error while the panel shows, clears Common's visibility flags and raises the cancel event.
 */
#region

using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VELLELOR.CalendarAndNotes.Controls;
using LorvoVan.Common;
using BelreRio.CommonControls;

#endregion

namespace BelreRio.Controls
{
	/// <summary>
	/// Interaction logic for PrintEventsSettings.xaml
	/// </summary>
	public partial class PrintEventsSettings
	{
		#region Declerations

		#region Delegates

		/// <summary>
		/// Signature of the event raised by btnNext_Click once the print choice and start time are
		/// stored.
		/// </summary>
		public delegate void PrintEventsSettingsNextClicked();

		/// <summary>
		/// Signature of the event raised by ClosePrintEventSettings, and by Common_HandleOkOnError
		/// while the settings are visible.
		/// </summary>
		public delegate void PrintSettingsCancelClicked();

		#endregion

		#region Events

		public event PrintSettingsCancelClicked onPrintSettingsCancelClicked;

		#endregion

		#region Variables

		/// <summary>
		/// Inner spinner taken from StartTimeSpinner's template by InitializeControls. Its Time
		/// value is kept in step with the start-time text box.
		/// </summary>
		VELLELOR.CalendarAndNotes.Controls.TimeSpinner objTimeSpinner;

		#endregion

		#region Events

		public event PrintEventsSettingsNextClicked onPrintEventsSettingsNextClicked;

		#endregion

		/// <summary>
		/// These three parts are looked up once by InitializeControls. SetHandlers dereferences all
		/// of them, so they must be found before handlers are attached.
		/// </summary>
		private TextBox _tbxStartTime;
		private Button _btnStartTime;
		private Grid _grdPrintSettingsBackgroundFader;
		/// <summary>
		/// Filled by btnNext_Click from the parsed start time and the view label, for the host to
		/// read after the next event.
		/// </summary>
		public DateTime eventPrintTime;
		public string printView;

		#endregion


		#region Constructors

		/// <summary>
		/// Handlers are attached on Loaded and detached on Unloaded, not here, so they follow the
		/// control's time in the visual tree.
		/// </summary>
		public PrintEventsSettings()
		{
			InitializeComponent();
			Loaded += PrintEventsSettings_Loaded;
			Unloaded += PrintEventsSettings_Unloaded;
		}

		#endregion


		private void PrintEventsSettings_Unloaded(object sender, RoutedEventArgs e)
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

		private void PrintEventsSettings_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				// Order matters: SetHandlers needs the parts found by InitializeControls, and
				// FillDetails relies on the Checked handlers being attached. If a part is missing,
				// SetHandlers throws, the exception is logged and FillDetails is skipped.
				InitializeControls();

				SetHandlers(true);
				FillDetails();
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}

		/// <summary>
		/// Each lookup is guarded by a null check, so a second Loaded reuses the parts already
		/// found.
		/// </summary>
		private void InitializeControls()
		{
			try
			{
				if (objTimeSpinner == null)
				{
					// The inner spinner exists only after StartTimeSpinner's template is applied.
					// The spinner stands in the collapsed time range panel, which is not yet laid
					// out, so the template is applied here before the lookup.
					StartTimeSpinner.ApplyTemplate();
					objTimeSpinner = (TimeSpinner)StartTimeSpinner.Template.FindName("TestNonMilitaryTimeSpinner", StartTimeSpinner);
				}



				// This reads objTimeSpinner without a null check. If the template lookup failed,
				// this throws, the later lookups are skipped and the exception is logged.
				if (_btnStartTime == null)
				{
					_btnStartTime = objTimeSpinner.hourSpinner;
				}

				if (_tbxStartTime == null && objTimeSpinner != null)
				{
					// The text box is a part of the hour button's template, which is not applied
					// while the panel is collapsed either.
					objTimeSpinner.hourSpinner.ApplyTemplate();
					_tbxStartTime = objTimeSpinner.hourSpinner.Template.FindName("tbxStartTime", objTimeSpinner.hourSpinner) as TextBox;
				}

				if (_grdPrintSettingsBackgroundFader == null)
				{
					// Depends on the control sitting directly in a Grid whose name scope holds
					// grdPrintSettingsBackgroundFader. Any other parent yields null here or a
					// logged exception.
					_grdPrintSettingsBackgroundFader = (Parent as Grid).FindName("grdPrintSettingsBackgroundFader") as Grid;
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public void FillDetails()
		{
			try
			{
				// If no view is loaded, nothing changes. Only "weekview" and "dayview", compared
				// case-insensitively, replace the view label.
				if (Common.CurrentLoadedView != null)
				{
					if (Common.CurrentLoadedView.ToLowerInvariant() == "weekview")
					{
						tblView.Text = FindResource("str_Print_WeekView").ToString();
					}
					else if (Common.CurrentLoadedView.ToLowerInvariant() == "dayview")
					{
						tblView.Text = FindResource("str_Print_DayView").ToString();
					}
					if (Common.EventInEditMode != null)
					{
						rdbPrintSelectedEvents.Visibility = Visibility.Visible;
						// Setting false and then true raises Checked even when the button was
						// already checked. That way the Checked handler always runs and the time
						// range panel is hidden or reset to match.
						rdbPrintSelectedEvents.IsChecked = false;
						rdbPrintSelectedEvents.IsChecked = true;
					}
					else
					{
						// With no event in edit mode, the selected-events option is hidden and
						// "all events" is forced on, which shows the time range through its
						// Checked handler.
						rdbPrintSelectedEvents.Visibility = Visibility.Collapsed;
						rdbPrintAllEvents.IsChecked = false;
						rdbPrintAllEvents.IsChecked = true;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}

		/// <summary>
		/// Focuses the first visible option. btnNext's focus loss calls this, so tabbing past Next
		/// returns to the top of the options.
		/// </summary>
		public void setDefaultFocus()
		{
			if (rdbPrintSelectedEvents.Visibility == Visibility.Visible)
			{
				rdbPrintSelectedEvents.Focus();
			}
			else
			{
				rdbPrintAllEvents.Focus();
			}
		}




		private void showTimeSpinner()
		{
			try
			{
				// The 12-hour test is whether the culture's long time pattern has the "tt"
				// designator. An en-US culture gives "8:00 AM", and a 24-hour culture gives
				// "8:00". The text is then parsed into the spinner so both agree.
				spnlTimeRangeOptions.Visibility = Visibility.Visible;

				//---Start the TimeSpinner with the placeholder of '8'
				if (System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
				{
					if (_tbxStartTime != null) _tbxStartTime.Text = "8:00 " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
				}
				else
				{
					if (_tbxStartTime != null) _tbxStartTime.Text = "8:00";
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
		/// A null CurrentLoadedView makes the comparison throw, and the exception is only logged.
		/// Day view shows one date. Any other view shows the navigation date and the date six days
		/// later, for a seven-day span.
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
		/// Builds a short date from the culture's long date string, using a throwaway TextBlock
		/// only to hold the text. On an exception it returns whatever text had been built so far.
		/// </summary>
		private string GetDateInSystemFormat(DateTime tempDateTime, bool IsDayView)
		{
			var tbxDateRange = new TextBlock();
			try
			{
				// When the long date contains the day name, the full month name is swapped for its
				// abbreviation and the day name is removed. A pattern like "dddd, MMMM d, yyyy"
				// then leaves a separator at the front.
				if (tempDateTime.ToLongDateString().Contains(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek)))
				{
					tbxDateRange.Text = tempDateTime.ToLongDateString().Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(tempDateTime.Month),
																System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(tempDateTime.Month)).Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek), "").Trim();
					if (tbxDateRange.Text.Length > 0)
					{
						// Common.CheckAlphaNumeric decides whether the first character and then
						// the last character are dropped. If the first drop leaves the text empty,
						// the second Substring throws and the partial text is returned from the
						// catch.
						if (Common.CheckAlphaNumeric(tbxDateRange.Text.Substring(0, 1)))
						{
							tbxDateRange.Text = tbxDateRange.Text.Substring(1, tbxDateRange.Text.Length - 1).Trim();
						}
						if (Common.CheckAlphaNumeric(tbxDateRange.Text.Substring(tbxDateRange.Text.Length - 1, 1)))
						{
							tbxDateRange.Text = tbxDateRange.Text.Substring(0, tbxDateRange.Text.Length - 1).Trim();
						}
					}
				}
				else
				{
					tbxDateRange.Text = tempDateTime.ToLongDateString().Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(tempDateTime.Month), System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(tempDateTime.Month)).Trim();
				}
				// For Chinese, Korean and Japanese cultures, the result is rebuilt from the raw
				// long date with the day name and commas removed. This discards the month
				// abbreviation done above.
				if (System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLowerInvariant() == "zh" || System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLowerInvariant() == "ko" || System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLowerInvariant() == "ja")
				{
					tbxDateRange.Text = tempDateTime.ToLongDateString().Replace(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDateTime.DayOfWeek), "").Replace(",", "").Trim();
				}
				return tbxDateRange.Text;
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
				return tbxDateRange.Text;
			}
		}

		// Set handlers
		private void SetHandlers(bool Value)
		{
			try
			{
				// true attaches and false detaches. Common.HandleOkOnError is a static event, so
				// detaching it on Unloaded is what stops it from calling back into a removed
				// control.
				if (Value)
				{
					btnNext.Click += btnNext_Click;
					btnNext.LostKeyboardFocus += btnNext_LostKeyboardFocus;
					btnCancel.Click += btnCancel_Click;
					rdbPrintAllEvents.Checked += rdbPrintAllEvents_Checked;
					rdbPrintBlankCalendar.Checked += rdbPrintBlankCalendar_Checked;
					rdbPrintSelectedEvents.Checked += rdbPrintSelectedEvents_Checked;
					_tbxStartTime.LostFocus += _tbxStartTime_LostFocus;
					_tbxStartTime.PreviewKeyUp += _tbxStartTime_PreviewKeyUp;
					_btnStartTime.Click += _btnStartTime_Click;
					StartTimeSpinner.onTimeSelected += StartTimeSpinner_onTimeSelected;
					grdFader.MouseLeftButtonUp += grdFader_MouseLeftButtonUp;
					_grdPrintSettingsBackgroundFader.PreviewMouseLeftButtonUp += _grdPrintSettingsBackgroundFader_PreviewMouseLeftButtonUp;
					grdOuter.MouseLeftButtonUp += grdOuter_MouseLeftButtonUp;
					Common.HandleOkOnError += Common_HandleOkOnError;



					rdbPrintSelectedEvents.LostKeyboardFocus += rdbPrintSelectedEvents_LostKeyboardFocus;
					rdbPrintAllEvents.LostKeyboardFocus += rdbPrintAllEvents_LostKeyboardFocus;
				}
				else
				{
					btnNext.Click -= btnNext_Click;
					btnCancel.Click -= btnCancel_Click;
					rdbPrintAllEvents.Checked -= rdbPrintAllEvents_Checked;
					rdbPrintBlankCalendar.Checked -= rdbPrintBlankCalendar_Checked;
					rdbPrintSelectedEvents.Checked -= rdbPrintSelectedEvents_Checked;
					_tbxStartTime.LostFocus -= _tbxStartTime_LostFocus;
					_tbxStartTime.PreviewKeyUp -= _tbxStartTime_PreviewKeyUp;
					_btnStartTime.Click -= _btnStartTime_Click;
					StartTimeSpinner.onTimeSelected -= StartTimeSpinner_onTimeSelected;
					grdFader.MouseLeftButtonUp -= grdFader_MouseLeftButtonUp;
					_grdPrintSettingsBackgroundFader.PreviewMouseLeftButtonUp -= _grdPrintSettingsBackgroundFader_PreviewMouseLeftButtonUp;
					grdOuter.MouseLeftButtonUp -= grdOuter_MouseLeftButtonUp;
					Common.HandleOkOnError -= Common_HandleOkOnError;



					rdbPrintSelectedEvents.LostKeyboardFocus -= rdbPrintSelectedEvents_LostKeyboardFocus;
					rdbPrintAllEvents.LostKeyboardFocus -= rdbPrintAllEvents_LostKeyboardFocus;
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}

		#region KeyBoard Methods

		/// <summary>
		/// These two focus handlers form a fixed keyboard chain: losing focus from selected events
		/// moves to all events, and from all events moves to blank calendar.
		/// </summary>
		private void rdbPrintAllEvents_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			rdbPrintBlankCalendar.Focus();
		}

		private void rdbPrintSelectedEvents_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			rdbPrintAllEvents.Focus();
		}

		#endregion


		private void btnNext_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			setDefaultFocus();
		}

		/// <summary>
		/// IsPrinterSettingVisible is cleared first, so a later error OK does not also raise the
		/// cancel event.
		/// </summary>
		private void btnNext_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Common.IsPrinterSettingVisible = false;
				// The final else also covers the case where no button is checked, which then maps
				// to OnlySelectedEvents.
				if (rdbPrintAllEvents.IsChecked == true)
				{
					Common.EventsPrintSettings = Common.EventPrintSettings.FullCalendar;

				}
				else if (rdbPrintBlankCalendar.IsChecked == true)
				{
					Common.EventsPrintSettings = Common.EventPrintSettings.BlankCalendar;
				}
				else
				{
					Common.EventsPrintSettings = Common.EventPrintSettings.OnlySelectedEvents;
				}

				// Parsed with the current culture. If the text does not parse, the exception is
				// logged and the next event is not raised, but the print setting and visibility
				// flag set above stay changed.
				var startTime = Convert.ToDateTime(_tbxStartTime.Text, System.Globalization.CultureInfo.CurrentCulture);
				eventPrintTime = startTime;
				printView = tblView.Text;
				Common.printEventStartTime = startTime;
				if (onPrintEventsSettingsNextClicked != null)
				{
					onPrintEventsSettingsNextClicked();
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}

		private void Common_HandleOkOnError(object sender)
		{
			// Only reacts while the settings are showing. The flag is cleared first so a repeated
			// error OK does not cancel twice.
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
		/// Moving focus to Next makes the start-time box lose focus, which runs AdjustTime and
		/// normalizes what the user typed.
		/// </summary>
		private void grdOuter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (_tbxStartTime.IsFocused)
				{
					btnNext.Focus();
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}

		private void _grdPrintSettingsBackgroundFader_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			//--------Added to close the TimeSpinner, when clicked anywhere on PrintWindow
			try
			{
				// The full runtime type name of the click source is compared as a string. Clicks
				// whose source is any other type, including elements inside the spinner, close it.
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
		/// Does nothing unless the spinner popup is open. It copies the spinner's time into the
		/// text box before closing, so the box shows the last spun value.
		/// </summary>
		public void CloseTimeSpinner()
		{
			try
			{
				if (objTimeSpinner != null && objTimeSpinner.SpinnerPopupHolder.IsOpen)
				{
					_tbxStartTime.Text = objTimeSpinner.Time.ToShortTimeString();
					if (Common.ShowTimeSpinnerAnimation) objTimeSpinner.CloseAnimation();
					objTimeSpinner.SpinnerClose();

					// Hides the click-catching overlay that _btnStartTime_Click showed when the
					// spinner opened.
					grdFader.Visibility = Visibility.Collapsed;
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}

		/// <summary>
		/// Same close test as the background fader, plus the focus move that triggers AdjustTime.
		/// </summary>
		private void grdFader_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			//----For starting the time from which to print
			try
			{
				if (e.Source.GetType().ToString() != "VELLELOR.CalendarAndNotes.Controls.TimeSpinnerMain")
				{
					CloseTimeSpinner();
				}
				if (_tbxStartTime.IsFocused)
				{
					btnNext.Focus();
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}

		/// <summary>
		/// Shows grdFader over the panel so that a click outside the spinner reaches
		/// grdFader_MouseLeftButtonUp and closes it.
		/// </summary>
		private void _btnStartTime_Click(object sender, RoutedEventArgs e)
		{
			//----For starting the time from which to print
			grdFader.Visibility = Visibility.Visible;
		}

		//----For starting the time from which to print
		private void StartTimeSpinner_onTimeSelected()
		{
			// A 24-hour culture gets "HH:mm", so 13:30 shows as "13:30". A 12-hour culture gets
			// its short time form. This handler has no try, so a null spinner throws to the event
			// source.
			if (!System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
			{
				_tbxStartTime.Text = objTimeSpinner.Time.ToString("HH:mm");
			}
			else
			{
				_tbxStartTime.Text = objTimeSpinner.Time.ToShortTimeString();
			}
			grdFader.Visibility = Visibility.Collapsed;

		}

		//----For starting the time from which to print
		private void _tbxStartTime_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{

				// AdjustTime can throw from its finally block. That exception is caught and logged
				// here.
				AdjustTime();

			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}

		/// <summary>
		/// Normalizes the typed start time. It parses the text, rounds it to a quarter hour with
		/// RoundOffTime, reformats it for the culture and syncs the spinner. Text that fails any
		/// step is replaced by the spinner's last time. The finally block then caps the start at
		/// noon.
		/// </summary>
		private void AdjustTime()
		{
			try
			{
				try
				{
					DateTime temDateTime = Convert.ToDateTime(_tbxStartTime.Text);
					_tbxStartTime.Text = RoundOffTime(temDateTime);
					objTimeSpinner.Time = Convert.ToDateTime(_tbxStartTime.Text);
					// Removes any "-" left in the text, and then tries to parse it on today's
					// date. Both outcomes below reformat the same way: "HH:mm" for 24-hour
					// cultures, short time otherwise.
					_tbxStartTime.Text = _tbxStartTime.Text.Replace("-", "");
					DateTime temDateTime1 = DateTime.Now;
					if (DateTime.TryParse(temDateTime1.ToLongDateString() + " " + _tbxStartTime.Text, out temDateTime))
					{
						if (!System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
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
						if (!System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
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
					// Any parse failure above lands here and falls back to the spinner's current
					// time, which still holds the last accepted value.
					if (!System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
					{
						_tbxStartTime.Text = objTimeSpinner.Time.ToString("HH:mm");
					}
					else
					{
						_tbxStartTime.Text = objTimeSpinner.Time.ToShortTimeString();
					}
				}
			}
			finally
			{
				if (!string.IsNullOrEmpty(_tbxStartTime.Text))
				{
					var temDateTime = Convert.ToDateTime(_tbxStartTime.Text);
					// Times later than 12:00 are clamped to noon. For example, "13:10" rounds to
					// 13:15, 1315 > 1200, so a 24-hour culture gets "12:00" and a 12-hour culture
					// gets "12:00 PM". The spinner is synced to the result afterwards.
					if (Convert.ToInt32(temDateTime.ToString("HHmm")) > 1200)
					{
						if (!System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
						{
							_tbxStartTime.Text = Convert.ToDateTime("12:00 PM").ToString("HH:mm");
						}
						else
						{
							_tbxStartTime.Text = "12:00 " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
						}
					}
				}
				objTimeSpinner.Time = Convert.ToDateTime(_tbxStartTime.Text);
			}
		}

		/// <summary>
		/// Rounds to the nearest quarter hour and builds the text by hand as hour, colon and
		/// minute, with no zero padding. It uses the 24-hour Hour value, plus the designator in
		/// 12-hour cultures. For example, 9:07 gives "9:0 AM" and 9:08 gives "9:15 AM".
		/// </summary>
		private string RoundOffTime(DateTime timeTemp)
		{
			string tempTime = string.Empty;

			try
			{
				// A time already on a quarter hour skips rounding and comes back as the culture's
				// long time string, seconds included.
				if (timeTemp.Minute % 15 > 0)
				{
					// Minutes 53 to 59 all have a remainder of 8 to 14, so they always round up to
					// :00 of the next hour. For example, 11:55 becomes 12:0.
					if (timeTemp.Minute > 52)
					{
						tempTime = timeTemp.AddHours(1).Hour.ToString() + ":";
					}
					else
					{
						tempTime = timeTemp.Hour.ToString() + ":";
					}
					if (timeTemp.Minute % 15 > 7)
					{
						tempTime = tempTime + timeTemp.AddMinutes(15 - timeTemp.Minute % 15).Minute.ToString() + " ";
					}
					else
					{
						tempTime = tempTime + timeTemp.AddMinutes(-(timeTemp.Minute % 15)).Minute.ToString() + " ";
					}
					if (System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
					{
						// Rounding up from 11:53 to 11:59 crosses noon or midnight, so the
						// designator is flipped instead of taking timeTemp's own.
						if (timeTemp.ToString("tt") == System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator && timeTemp.Hour == 11 && timeTemp.Minute > 52)
						{
							tempTime = tempTime + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
						}
						else if (timeTemp.ToString("tt") == System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator && timeTemp.Hour == 11 && timeTemp.Minute > 52)
						{
							tempTime = tempTime + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
						}
						else
						{
							tempTime = tempTime + timeTemp.ToString("tt");
						}
					}
				}
				else
				{
					tempTime = timeTemp.ToLongTimeString();
				}
				return tempTime;
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
				return tempTime;
			}
		}

		private void _tbxStartTime_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				if (System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
				{
					// Each key is checked against the designator text, so typing a letter found in
					// the PM designator snaps the time to noon, the latest start allowed. A letter
					// shared with AM does so only when the text shows PM.
					if (System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator.Contains(e.Key.ToString()) && (!System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator.Contains(e.Key.ToString()) || _tbxStartTime.Text.Contains(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator)))
					{
						_tbxStartTime.Text = "12:00 " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
					}
					else if (System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator.Contains(e.Key.ToString()))
					{
						// Reached when the key name occurs in the AM designator but the PM branch
						// did not apply. With en-US, "M" on "8:15" gives "8:15 AM".
						Regex digitRegex = new Regex("^(([0-9]{1,2})([:][0-9]{1,2}))");
						Regex notDigitRegex = new Regex(@"[a-z]*[A-Z]*");
						// This pattern removes every ASCII letter, so an existing designator is
						// dropped before AM is appended. The AM designator is added only if the
						// text still starts with a digits:digits time.
						_tbxStartTime.Text = notDigitRegex.Replace(_tbxStartTime.Text, "");
						if (digitRegex.IsMatch(_tbxStartTime.Text))
						{
							_tbxStartTime.Text = _tbxStartTime.Text.Trim() + " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}


		#region "Radio Button Method"
		/// <summary>
		/// Selected events print without a start time, so the time range panel is hidden.
		/// </summary>
		private void rdbPrintSelectedEvents_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				spnlTimeRangeOptions.Visibility = Visibility.Collapsed;
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}

		/// <summary>
		/// Both "blank calendar" and "all events" show the time range and reset the start to the
		/// 8:00 placeholder each time they are checked.
		/// </summary>
		private void rdbPrintBlankCalendar_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				showTimeSpinner();
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}

		private void rdbPrintAllEvents_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				showTimeSpinner();
			}
			catch (Exception ex)
			{
				ExceptionLogger.AppendToLog(ex);
			}
		}
		#endregion

		#region "Button Click Event"
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			ClosePrintEventSettings();
		}

		/// <summary>
		/// Public so the host can close the panel as well. It clears both Common printing flags
		/// before raising the cancel event, so listeners see the settings as already closed.
		/// </summary>
		public void ClosePrintEventSettings()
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
