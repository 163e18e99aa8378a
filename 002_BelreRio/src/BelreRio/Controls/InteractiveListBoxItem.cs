/*
 * Holds per-event display data for one list box entry (heading and last-item flags, title, ID,
 * start date, median text, colours and height) as WPF dependency properties, so that styles and
 * templates can bind to them. The only constructor takes every value and writes each one through
 * its property wrapper into the dependency property system. Nothing here reads the values back or
 * reacts when they change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BelreRio.Controls
{
    /// <summary>
    /// A specialized item used in a list box for interactivity
    /// </summary>
    public class InteractiveListBoxItem : ListBoxItem
    {
        #region Dependency Properties

        /// <summary>
        /// Registered on this type under the name Height, so it is a separate property from the
        /// layout Height inherited from FrameworkElement. No metadata is given, so an unset value
        /// reads as 0.
        /// </summary>
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(double), typeof(InteractiveListBoxItem));

        /// <summary>
        /// None of these registrations pass metadata, so each property keeps its type's default
        /// until set (false, null, default DateTime or default Color) and has no change callback or
        /// layout effect.
        /// </summary>
        public static readonly DependencyProperty IsHeadingProperty =
            DependencyProperty.Register("IsHeading", typeof(bool), typeof(InteractiveListBoxItem));

        public static readonly DependencyProperty IsLastItemProperty =
           DependencyProperty.Register("IsLastItem", typeof(bool), typeof(InteractiveListBoxItem));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(InteractiveListBoxItem));

        public static readonly DependencyProperty EventDateProperty =
            DependencyProperty.Register("EventDate", typeof(DateTime), typeof(InteractiveListBoxItem));

        public static readonly DependencyProperty MedianProperty =
            DependencyProperty.Register("Median", typeof(string), typeof(InteractiveListBoxItem));

        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register("BackgroundColor", typeof(Color), typeof(InteractiveListBoxItem));

        public static readonly DependencyProperty ForeColorProperty =
            DependencyProperty.Register("ForeColor", typeof(Color), typeof(InteractiveListBoxItem));

        public static readonly DependencyProperty EventIDProperty =
            DependencyProperty.Register("EventID", typeof(System.String), typeof(InteractiveListBoxItem));

        #endregion // Dependency Properties

        #region Properties

        public bool IsHeading
        {
            get { return (bool)GetValue(IsHeadingProperty); }
            set { SetValue(IsHeadingProperty, value); }
        }

        public bool IsLastItem
        {
            get { return (bool)GetValue(IsLastItemProperty); }
            set { SetValue(IsLastItemProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string EventID
        {
            get { return (string)GetValue(EventIDProperty); }
            set { SetValue(EventIDProperty, value); }
        }

        public string Median
        {
            get { return (string)GetValue(MedianProperty); }
            set { SetValue(MedianProperty, value); }
        }

        public DateTime EventDate
        {
            get { return (DateTime)GetValue(EventDateProperty); }
            set { SetValue(EventDateProperty, value); }
        }

        public Color BackgroundColor
        {
            get { return(Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public Color ForeColor
        {
            get { return (Color)GetValue(ForeColorProperty); }
            set { SetValue(ForeColorProperty, value); }
        }

        /// <summary>
        /// This wrapper hides the inherited FrameworkElement.Height. Code holding the item as a
        /// FrameworkElement or ListBoxItem reads and writes the layout height, not this value.
        /// </summary>
        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        #endregion // Properties

        /// <summary>
        /// Every property is assigned here, so the item is fully populated on creation. Parameters
        /// map by meaning, not by position: ID goes to EventID and median goes to Median.
        /// </summary>
        public InteractiveListBoxItem(bool IsEventHeading,bool LastItem,
            string EventTitle, string ID, DateTime EventStartDate, string median, Color EventBackGroundColor, Color EventForeColor, double height)
        {
            // These assignments store local values, which take precedence over style setters for
            // the same properties.
            IsHeading = IsEventHeading;
            IsLastItem = LastItem;
            Title = EventTitle;
            EventDate = EventStartDate;
            BackgroundColor = EventBackGroundColor;
            ForeColor = EventForeColor;
            EventID = ID;
            Median = median;
            Height = height;
        }
    }
}
