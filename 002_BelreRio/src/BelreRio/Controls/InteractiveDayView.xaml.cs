/*
 * Shows one date as a month name, day number and year, and raises an event carrying that date when
 * the month text is clicked. The click handler is attached on Loaded and detached on Unloaded, so
 * it fires only while the control is loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Globalization;


namespace BelreRio.Controls
{
    public partial class InteractiveDayView : UserControl
    {

        public delegate void ShowInteractiveMonthView(DateTime date);
        public event ShowInteractiveMonthView onShowInteractiveMonthView;

        public InteractiveDayView()
        {
            InitializeComponent();
            this.Loaded += InteractiveDayView_Loaded;
            this.Unloaded += InteractiveDayView_Unloaded;
        }

        private void InteractiveDayView_Unloaded(object sender, RoutedEventArgs e)
        {
            tblCurrentMonth.PreviewMouseUp -= tblCurrentMonth_PreviewMouseUp;
        }

        private void InteractiveDayView_Loaded(object sender, RoutedEventArgs e)
        {
            tblCurrentMonth.PreviewMouseUp += tblCurrentMonth_PreviewMouseUp;
        }

        void tblCurrentMonth_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // With no subscribers, clicking the month does nothing.
            if (onShowInteractiveMonthView != null)
            {
                onShowInteractiveMonthView(dateCurrentLoaded);
            }
        }

        /// <summary>
        /// Until LoadDayViewForInteractive runs, the event reports the construction time.
        /// </summary>
        DateTime dateCurrentLoaded = DateTime.Now;

        public void LoadDayViewForInteractive(DateTime date)
        {
            dateCurrentLoaded = date;
            // Uses the current culture, so month 3 reads "March" under en-US.
            tblCurrentMonth.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(date.Month).ToString();
            tblTodayDate.Text = date.Day.ToString();
            // Uses the current culture's calendar, so the year can differ from date.Year under a
            // non-Gregorian calendar.
            tblCurrentYear.Text = DateTimeFormatInfo.CurrentInfo.Calendar.GetYear(date).ToString();
        }
    }
}
