/*
 * Wraps a TimeSpinner taken from this control's template and turns the selected and stopped
 * notifications of its scroll panel into one onTimeSelected event. The constructor picks 12- or
 * 24-hour display from the current culture. Loaded finds the spinner and attaches both handlers,
 * with hasLoaded guarding against attaching twice. Unloaded detaches them and resets that state,
 * so a later Loaded attaches them again. Exceptions in these handlers are written to
 * ExceptionLogger and not rethrown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LorvoVan.Common;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Markup;
namespace VELLELOR.CalendarAndNotes.Controls
{
    public partial class TimeSpinnerMain : UserControl, INotifyPropertyChanged
    {
        #region dependency property

        /// <summary>
        /// Registered without metadata, so its default is default(DateTime), and no change callback
        /// runs when it is set.
        /// </summary>
        public static readonly DependencyProperty SpinnerTimeProperty =
            DependencyProperty.Register("SpinnerTime", typeof(DateTime), typeof(TimeSpinnerMain));
        public DateTime SpinnerTime
        {
            get
            {
                return (DateTime)GetValue(SpinnerTimeProperty);
            }
            set
            {
                SetValue(SpinnerTimeProperty, value);
            }
        }

        public static readonly DependencyProperty MilitaryTimeMainProperty =
          DependencyProperty.Register("IsMilitaryTime", typeof(bool), typeof(TimeSpinner),
          new PropertyMetadata(false));
        public bool IsMilitaryTime
        {
            get
            {
                return (bool)GetValue(MilitaryTimeMainProperty);
            }
            set
            {
                SetValue(MilitaryTimeMainProperty, value);
            }
        }

        /// <summary>
        /// The default here is One, but Loaded sets the inner spinner's MinuteIncrement to Fifteen
        /// directly and does not read this property.
        /// </summary>
        public static readonly DependencyProperty MinuteIncrementMainProperty =
        DependencyProperty.Register("MinuteIncrementValue", typeof(TimeSpinner.MinuteIncrements), typeof(TimeSpinner),
        new PropertyMetadata(TimeSpinner.MinuteIncrements.One));
        public TimeSpinner.MinuteIncrements MinuteIncrementValue
        {
            get
            {
                return (TimeSpinner.MinuteIncrements)GetValue(MinuteIncrementMainProperty);
            }
            set
            {
                SetValue(MinuteIncrementMainProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Carries no arguments. It is raised when an item is selected, and when the spinner stops
        /// while its popup is closed.
        /// </summary>
        public delegate void TimeSelected();
        public event TimeSelected onTimeSelected;

        static TimeSpinnerMain()
        {
            // This line is to pick the style as default style key is declared in this control class
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TimeSpinnerMain), new FrameworkPropertyMetadata(typeof(TimeSpinnerMain)));
        }
        /// <summary>
        /// Null until Loaded finds the spinner in the template, and null again after Unloaded.
        /// </summary>
        TimeSpinner _timeSpineer;
        private DateTime _time = DateTime.Now;
        public TimeSpinnerMain()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(TimeSpinnerMain_Loaded);
            this.Unloaded += new RoutedEventHandler(TimeSpinnerMain_Unloaded);

            // "tt" is the .NET format specifier for the AM/PM designator. For example, en-US
            // "h:mm:ss tt" gives false and de-DE "HH:mm:ss" gives true. Because this runs in the
            // constructor, a value set in XAML is applied afterwards and replaces it.
            if (CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.ToString().Contains("tt"))
            {
                this.IsMilitaryTime = false;
            }
            else
            {
                this.IsMilitaryTime = true;
            }
        }
        /// <summary>
        /// Loaded can fire more than once for the same instance. This flag keeps the handlers from
        /// being attached a second time while the control stays loaded.
        /// </summary>
        bool hasLoaded = false;
        void TimeSpinnerMain_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the lookup in Loaded failed, nothing was attached, so there is nothing to
                // detach.
                if (_timeSpineer != null)
                {
                    // Removing with a new delegate instance works because delegates compare equal
                    // when their target and method match.
                    _timeSpineer.Spinner.spinnerScrollPanel.onSpinnerItemSelected -= new SpinnerScrollPanel.SpinnerItemSelected(spinnerScrollPanel_onSpinnerItemSelected);
                    _timeSpineer.Spinner.spinnerScrollPanel.onSpinnerStopped -= new SpinnerScrollPanel.SpinnerStopped(spinnerScrollPanel_onSpinnerStopped);
                    // Loaded finds the spinner again and attaches the handlers once more.
                    _timeSpineer = null;
                    hasLoaded = false;
                }
            }
            catch (Exception ex) { ExceptionLogger.AppendToLog(ex); }
        }
        void TimeSpinnerMain_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (hasLoaded == false)
                {
                    if (_timeSpineer == null)
                    {
                        // The spinner is found by name in the template, so the template must
                        // hold a TimeSpinner named "TestNonMilitaryTimeSpinner". A spinner in a
                        // collapsed panel is loaded but not laid out, so the template is applied
                        // here first. If the lookup fails, the exception is logged, _timeSpineer
                        // stays null and hasLoaded stays false, so the next Loaded tries again.
                        this.ApplyTemplate();
                        _timeSpineer = (TimeSpinner)this.Template.FindName("TestNonMilitaryTimeSpinner", this);
                        _timeSpineer.Spinner.spinnerScrollPanel.onSpinnerItemSelected += new SpinnerScrollPanel.SpinnerItemSelected(spinnerScrollPanel_onSpinnerItemSelected);
                        _timeSpineer.Spinner.spinnerScrollPanel.onSpinnerStopped += new SpinnerScrollPanel.SpinnerStopped(spinnerScrollPanel_onSpinnerStopped);
                        // Sets a fixed step of fifteen minutes on the inner spinner, whatever
                        // MinuteIncrementValue holds.
                        _timeSpineer.MinuteIncrement = TimeSpinner.MinuteIncrements.Fifteen;
                    }
                    hasLoaded = true;
                }
            }
            catch (Exception ex) { ExceptionLogger.AppendToLog(ex); }
        }


        void spinnerScrollPanel_onSpinnerStopped()
        {
            try
            {
                // A stop while the popup is still open is not reported. Only a stop after the
                // popup has closed raises onTimeSelected.
                if (_timeSpineer.SpinnerPopupHolder.IsOpen == false)
                {
                    if (onTimeSelected != null)
                        onTimeSelected();
                }
            }
            catch (Exception ex) { ExceptionLogger.AppendToLog(ex); }
        }

        /// <summary>
        /// Unlike the stopped handler, this raises onTimeSelected whether or not the popup is open.
        /// </summary>
        void spinnerScrollPanel_onSpinnerItemSelected()
        {
            try
            {
                if (onTimeSelected != null)
                    onTimeSelected();
            }
            catch (Exception ex) { ExceptionLogger.AppendToLog(ex); }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name and does nothing when there are no
        /// subscribers.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
    }
}
