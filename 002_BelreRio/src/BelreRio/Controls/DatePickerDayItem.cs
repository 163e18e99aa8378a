/*
 * Represents one day cell of a date selector as a content control. It carries its date and four
 * flags as dependency properties that styles can trigger on: in the selected range, in the shown
 * month, selected, and in the current week. The date is fixed at construction and exposed
 * read-only, while the flags default to false and stay settable. The LayoutContainer passed in
 * picks which named resource style the cell uses.
 */
namespace BelreRio.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class DatePickerDayItem : ContentControl
    {
        private DateTime _date;

        /// <summary>
        /// Read-only: only the constructors assign the backing field, so a cell never changes its
        /// day.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return _date;
            }
        }


        public static readonly DependencyProperty IsInRangeProperty = DependencyProperty.Register("IsInRange", typeof(bool), typeof(DatePickerDayItem), new PropertyMetadata(false));
        public bool IsInRange
        {
            get { return (bool)GetValue(IsInRangeProperty); }
            set { SetValue(IsInRangeProperty, value); }
        }

        public static readonly DependencyProperty IsInCurrentMonthProperty = DependencyProperty.Register("IsInCurrentMonth", typeof(bool), typeof(DatePickerDayItem), new PropertyMetadata(false));
        public bool IsInCurrentMonth
        {
            get { return (bool)GetValue(IsInCurrentMonthProperty); }
            set { SetValue(IsInCurrentMonthProperty, value); }
        }

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(DatePickerDayItem), new PropertyMetadata(false));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public static readonly DependencyProperty IsInCurrentWeekProperty = DependencyProperty.Register("IsInCurrentWeek", typeof(bool), typeof(DatePickerDayItem), new PropertyMetadata(false));

        public bool IsInCurrentWeek
        {
            get { return (bool)GetValue(IsInCurrentWeekProperty); }
            set { SetValue(IsInCurrentWeekProperty, value); }
        }
        
        /// <summary>
        /// FindResource searches upward from the element and throws if the key is missing, and "as
        /// Style" yields null if the resource is not a Style. For example, Small gives
        /// smallDateSelector, while Default or any unlisted value falls through to
        /// DatePickerItemStyle.
        /// </summary>
        public DatePickerDayItem(DateTime date, bool isInSelectedRange, bool isInCurrentMonth, bool isSelected, LayoutContainer style)
        {
            _date = date;
            IsInRange = isInSelectedRange;
            IsInCurrentMonth = isInCurrentMonth;
            IsSelected = isSelected;

            if (style == LayoutContainer.Medium)
                Style = FindResource("mediumDateSelector") as Style;
            else if (style == LayoutContainer.Small)
                Style = FindResource("smallDateSelector") as Style;
            else if (style == LayoutContainer.Print)
                Style = FindResource("mediumDateSelectorForPrint") as Style;
            else Style = FindResource("DatePickerItemStyle") as Style;
        }


        /// <summary>
        /// Also sets the current-week flag, but assigns a style only for Print
        /// (mediumDateSelectorForPrint). For every other layout Style is left unset, so the cell
        /// keeps whatever style would otherwise apply to it.
        /// </summary>
        public DatePickerDayItem(DateTime date, bool isInSelectedRange, bool isInCurrentMonth, bool isSelected, bool isInCurrentWeek, LayoutContainer style)
        {
            _date = date;
            IsInRange = isInSelectedRange;
            IsInCurrentMonth = isInCurrentMonth;
            IsSelected = isSelected;
            IsInCurrentWeek = isInCurrentWeek;
            if (style == LayoutContainer.Print)
                Style = FindResource("mediumDateSelectorForPrint") as Style;
        }
    }

    /// <summary>
    /// Where a date selector is shown; it picks the style of its day cells. Default is the date
    /// picker itself.
    /// </summary>
    public enum LayoutContainer
    {
        /// <summary>
        /// Zero, so an unassigned LayoutContainer is Default, which the five-argument constructor
        /// sends to DatePickerItemStyle.
        /// </summary>
        Default = 0,
        Small,
        Medium,
        Print
    }
}
