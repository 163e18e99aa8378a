/*
 * Shows a popup spinner for picking a time of day and writes the choice back to the Time
 * dependency property. HandleSpinnerClick fills the spinner with one entry per minute step, over
 * the whole day or, when printer settings are visible, up to noon. It then computes the starting
 * index from Time and opens the popup. The scroll panel's selected and stopped events call
 * UpdateTime, which maps the selected index back to hours and minutes according to UpdateField;
 * the panel's IsTimeNotificationSent flag keeps the item-selected path from updating a second
 * time. The close paths set that flag, run a closing storyboard or shut the popup, then clear the
 * list, the index and UpdateField, so later UpdateTime calls return without changing Time.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using BelreRio.CommonControls;
using LorvoVan.Common;

#endregion

namespace VELLELOR.CalendarAndNotes.Controls
{
    public partial class TimeSpinner : INotifyPropertyChanged
    {
        #region EnunMinuteIncrements enum

        /// <summary>
        /// Chooses how UpdateTime reads the spinner's selected index: Hour treats it as a combined
        /// hour-and-minute entry, Minute as a count of minute steps, and AMPM as 0 or 1 for the
        /// half of the day. None makes UpdateTime return without touching Time.
        /// </summary>
        public enum IndexType
        {
            None,
            Hour,
            Minute,
            AMPM
        }

        #region Nested type: TabletConstants

        /// <summary>
        /// Flag values for the tablet gesture status query; WndProc ORs three of them into its
        /// reply to that message.
        /// </summary>
        public class TabletConstantsSpinner
        {
            public static readonly uint WM_TABLET_QUERYSYSTEMGESTURESTATUS = 0x2CC; //716

            public static readonly uint TABLET_DISABLE_PRESSANDHOLD = 0x00000001; // //1
            public static readonly uint TABLET_DISABLE_PENTAPFEEDBACK = 0x00000008; //8
            public static readonly uint TABLET_DISABLE_PENBARRELFEEDBACK = 0x00000010; //16
            public static readonly uint TABLET_DISABLE_TOUCHUIFORCEON = 0x00000100; //256
            public static readonly uint TABLET_DISABLE_TOUCHUIFORCEOFF = 0x00000200; //512
            public static readonly uint TABLET_DISABLE_TOUCHSWITCH = 0x00008000; //32768
            public static readonly uint TABLET_DISABLE_FLICKS = 0x00010000; //65536
            public static readonly uint TABLET_ENABLE_FLICKSONCONTEXT = 0x00020000; //131072
            public static readonly uint TABLET_ENABLE_FLICKLEARNINGMODE = 0x00040000; //262144
            public static readonly uint TABLET_DISABLE_SMOOTHSCROLLING = 0x00080000; //524288
            public static readonly uint TABLET_DISABLE_FLICKFALLBACKKEYS = 0x00100000; //1048576
        }

        #endregion

        #endregion

        #region Nested type: MinuteIncrements

        /// <summary>
        /// Each value divides 60 evenly, so an hour holds 60, 12, 6 or 4 entries and the index
        /// arithmetic in HandleSpinnerClick, UpdateTime and the list builders stays exact.
        /// </summary>
        public enum MinuteIncrements
        {
            One = 1,
            Five = 5,
            Ten = 10,
            Fifteen = 15
        }

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because the subscriptions below reach into the
        /// Spinner and SpinnerPopupHolder elements it creates.
        /// </summary>
        public TimeSpinner()
        {
            InitializeComponent();
            // MilitaryTime is read on Loaded rather than here, so a value set from XAML after
            // construction is the one that shapes the layout.
            Loaded += TimeSpinner_Loaded;
            Spinner.spinnerScrollPanel.onSpinnerStopped += spinnerScrollPanel_onSpinnerStopped;
            SpinnerPopupHolder.FocusableChanged += SpinnerPopupHolder_FocusableChanged;
            Spinner.spinnerScrollPanel.onSpinnerItemSelected += spinnerScrollPanel_onSpinnerItemSelected;
        }

        #endregion

        #region Fields

        /// <summary>
        /// UpdateTime writes this on 1 January of year 1 with zero seconds, so only the hour and
        /// minute carry meaning from that path.
        /// </summary>
        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register("Time", typeof(DateTime), typeof(TimeSpinner));

        /// <summary>
        /// When true the lists use HH:mm labels and the AM/PM part is hidden on load; when false
        /// they use the culture's short time with separate AM and PM blocks.
        /// </summary>
        public static readonly DependencyProperty MilitaryTimeProperty =
            DependencyProperty.Register("MilitaryTime", typeof(bool), typeof(TimeSpinner),
                                        new PropertyMetadata(false));

        /// <summary>
        /// Defaults to One, which gives 24*60 = 1440 entries in the full-day list.
        /// </summary>
        public static readonly DependencyProperty MinuteIncrementProperty =
            DependencyProperty.Register("MinuteIncrement", typeof(MinuteIncrements), typeof(TimeSpinner),
                                        new PropertyMetadata(MinuteIncrements.One));

        /// <summary>
        /// Set to Hour by HandleSpinnerClick and back to None by the close paths; UpdateTime
        /// switches on it.
        /// </summary>
        private IndexType _updateField;

        #endregion

        #region Properties

        public MinuteIncrements MinuteIncrement
        {
            get { return (MinuteIncrements) GetValue(MinuteIncrementProperty); }
            set { SetValue(MinuteIncrementProperty, value); }
        }

        public bool MilitaryTime
        {
            get { return (bool) GetValue(MilitaryTimeProperty); }
            set { SetValue(MilitaryTimeProperty, value); }
        }

        public DateTime Time
        {
            get { return (DateTime) GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }

        public IndexType UpdateField
        {
            get { return _updateField; }
            set { _updateField = value; }
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Runs when the user picks an entry. The flag check means that if the stop handler or an
        /// earlier pick has already set the flag, Time is not updated again. The close animation
        /// starts either way, as long as an index is selected.
        /// </summary>
        private void spinnerScrollPanel_onSpinnerItemSelected()
        {
            try
            {
                if (Spinner.SelectedIndex != -1)
                {
                    if (!Spinner.spinnerScrollPanel.IsTimeNotificationSent)
                    {
                        UpdateTime();
                        Spinner.spinnerScrollPanel.IsTimeNotificationSent = true;
                    }

                    // Begins the shared close storyboard directly, with no Completed handler, so
                    // this method does not itself set IsOpen to false.
                    var sb = (Storyboard)FindResource("SpinnerPopupAnimationClose");
                    sb.Begin(SpinnerPopupHolder, true);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }       

        private void SpinnerPopupHolder_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs when scrolling comes to rest. It sets the flag before updating, so a following
        /// item-selected event skips its own UpdateTime, and it updates Time even if the flag was
        /// already set.
        /// </summary>
        private void spinnerScrollPanel_onSpinnerStopped()
        {
            try
            {
                if (Spinner.SelectedIndex != -1)
                {
                    Spinner.spinnerScrollPanel.IsTimeNotificationSent = true;
                    UpdateTime();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        private void TimeSpinner_Loaded(object sender, RoutedEventArgs e)
        {
            initSpinners();
        }

        /// <summary>
        /// Attaches WndProc to the native window that hosts SpinnerPopupHolder; an exception, such
        /// as one caused by the popup having no window, is logged rather than thrown.
        /// </summary>
        private void AddWindowHock()
        {
            try
            {
                var ptr = new WindowInteropHelper(Window.GetWindow(SpinnerPopupHolder)).Handle;
                var source = HwndSource.FromHwnd(ptr);

                source.AddHook(WndProc);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Answers only the tablet gesture status query, replying with flags that turn off flicks,
        /// press-and-hold and one touch UI setting, and marks that message handled. Every other
        /// message stays unhandled, with a zero result.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            //old win7 stuff to get the popups to behave
            handled = false;

            if (msg == TabletConstantsSpinner.WM_TABLET_QUERYSYSTEMGESTURESTATUS)
            {
                //Tells WPF not to permit flicks, which are purely WPF events
                //
                //we should likely be trying to handle these events, but that
                //will make users feel like they are using a tablet and they 
                //are not
                var retVal = new IntPtr(TabletConstantsSpinner.TABLET_DISABLE_FLICKS |
                    TabletConstantsSpinner.TABLET_DISABLE_PRESSANDHOLD |
                                        //TablePC touch Settings
                    TabletConstantsSpinner.TABLET_DISABLE_TOUCHUIFORCEOFF);

                handled = true;
                return retVal;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Prepares and opens the popup for a combined hour-and-minute choice. It clears any
        /// earlier list and index, reloads the list according to MilitaryTime and
        /// Common.IsPrinterSettingVisible, and selects the entry nearest to Time.
        /// </summary>
        public void HandleSpinnerClick(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateField = IndexType.None;
                Spinner.DomainValues.Clear();
                Spinner.SelectedIndex = -1;
                SpinnerPopupHolder.PlacementTarget = hourSpinner;


                Spinner.Reset();

                //Load number popup. First, set the index type.
                UpdateField = IndexType.Hour;

                //Load the numbers. Also, set the visiblity of AM/PM, so we can compute the # of hours to load.
                //We need this so we can determine the central panel size,
                //And line it up with the button, based on the value.
                //First - get the values.
                Spinner.DomainValues.Clear();
                // This first load is replaced in both branches below, so the list that stays is
                // the one chosen there.
                Spinner.DomainValues = GetHours();
                Spinner.Wrap = true;

                if (MilitaryTime)
                {
                    Spinner.DomainValues.Clear();
                    if (Common.IsPrinterSettingVisible)
                    {
                        // This list stops at 12:00 noon, so it holds 12*(60/MinuteIncrement)+1
                        // entries; with Fifteen that is 49.
                        Spinner.DomainValues = GetHoursForPrintSettings();
                    }
                    else
                    {
                        Spinner.DomainValues = GetHours();
                    }

                    // The index counts 60/MinuteIncrement entries per hour, which matches the list.
                    // For example, with Fifteen, 13:40 gives 13*4 + round(40/15) = 52 + 3 = 55.
                    // Minutes that round up to a full hour move into the next hour, so with
                    // Fifteen 23:55 gives 96 and wraps to the first entry.
                    var selectedIndex = Time.Hour*(60/(int) MinuteIncrement) +
                                        Convert.ToInt32(
                                            Math.Round(Convert.ToDouble(Convert.ToDouble(Time.Minute)/(int) MinuteIncrement)));
                    // The full list has 24*(60/MinuteIncrement) entries, so one less is the last
                    // valid index.
                    if (selectedIndex > 24*(60/(int) MinuteIncrement) - 1)
                    {
                        Spinner.SelectedIndex = 0;
                    }
                    else
                    {
                        Spinner.SelectedIndex = selectedIndex;
                    }
                }
                else
                {
                    Spinner.DomainValues.Clear();
                    if (Common.IsPrinterSettingVisible)
                    {
                        Spinner.DomainValues = GetHoursForPrintSettings();
                    }
                    else
                    {
                        Spinner.DomainValues = GetHours();
                    }

                    // Time.Hour is 0 to 23 here as in the 24-hour branch, and the 12-hour list
                    // runs from 12 AM through 11 PM in order, so the same index formula applies.
                    var hour = Time.Hour;
                    if (hour < 0)
                    {
                        hour += 24;
                    }

                    // Math.Round rounds halves to even by default, which matters only for Ten: 05
                    // rounds to step 0, 15 to step 2 and 25 also to step 2.
                    var selectedIndex = hour*(60/(int) MinuteIncrement) +
                                        Convert.ToInt32(
                                            Math.Round(Convert.ToDouble(Convert.ToDouble(Time.Minute)/(int) MinuteIncrement)));

                    // An index past the last full-day entry goes to the first entry; with Five,
                    // 23:58 gives 23*12 + round(11.6) = 288, which is above 287.
                    if (selectedIndex > 24*(60/(int) MinuteIncrement) - 1)
                    {
                        Spinner.SelectedIndex = 0;
                    }
                    else
                    {
                        Spinner.SelectedIndex = selectedIndex;
                    }
                }

                //Lastly, show the popup.

                SpinnerPopupHolder.IsOpen = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// Runs after the popup closes while an entry is selected. It sets the notification flag
        /// but does not call UpdateTime, so closing by itself does not change Time.
        /// </summary>
        public void HandledSpinnerPopupClosed(object sender, EventArgs e)
        {
            try
            {
                if (Spinner.SelectedIndex != -1)
                {
                    if (!Spinner.spinnerScrollPanel.IsTimeNotificationSent)
                    {
                        Spinner.spinnerScrollPanel.IsTimeNotificationSent = true;
                    }

                    // Invoke is synchronous, so AnimatedClose runs at Background priority before
                    // the state below is cleared.
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new ThreadStart(AnimatedClose));

                    // With UpdateField set to None any later UpdateTime returns early, and with
                    // SelectedIndex at -1 the handlers above skip their work.
                    UpdateField = IndexType.None;
                    Spinner.DomainValues.Clear();
                    Spinner.SelectedIndex = -1;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

        }

        /// <summary>
        /// Clones the storyboard so this call has its own copy, and the Completed handler that
        /// closes the popup is attached to that copy instead of the shared resource.
        /// </summary>
        private void AnimatedClose()
        {
            var sb = ((Storyboard)FindResource("SpinnerPopupAnimationClose")).Clone();
            sb.Begin(SpinnerPopupHolder, true);
            sb.Completed += sb_Completed;
        }

        /// <summary>
        /// Turns SelectedIndex into hours and minutes for the part named by UpdateField. It starts
        /// from Time's current hour and minute, so the part not being changed keeps its value; with
        /// None it returns at once.
        /// </summary>
        public void UpdateTime()
        {
            var iValue = Spinner.SelectedIndex;
            int hh;
            int mm;
            hh = Time.Hour;
            mm = Time.Minute;

            switch (UpdateField)
            {
                case IndexType.Hour: //Hour
                    if (MilitaryTime)
                    {
                        // The AM block comes before the PM block in the list, so in both modes the
                        // list runs from midnight to 23:xx in order. index/(60/MinuteIncrement) is
                        // then the 0–23 hour, and the remainder picks the step. For example, with
                        // Fifteen, 55 gives 13 and 3*15 = 45.
                        hh = iValue/(60/(int) MinuteIncrement);
                        mm = iValue%(60/(int) MinuteIncrement)*(int) MinuteIncrement;
                        if (mm > 60)
                        {
                            mm = iValue;
                        }
                    }
                    else
                    {
                        // The 12-hour list has the same order and length as the 24-hour one, so
                        // the same arithmetic applies; with Five, index 150 gives hour 12 and 6*5
                        // = 30 minutes, which is 12:30 PM.
                        hh = iValue/(60/(int) MinuteIncrement);
                        mm = iValue%(60/(int) MinuteIncrement)*(int) MinuteIncrement;
                        if (mm > 60)
                        {
                            mm = iValue;
                        }
                    }
                    break;
                case IndexType.Minute: //Minute
                    // A minute-only index counts steps from the top of the hour; with Five, index
                    // 7 gives 35 minutes and the hour is kept.
                    mm = iValue*(int) MinuteIncrement;
                    if (mm > 60)
                    {
                        mm = iValue;
                    }
                    break;
                case IndexType.AMPM: //AM / PM  Change
                    // Keeps the hour within its half of the day and takes the half from the index:
                    // at 9 o'clock, index 1 gives 12 + 9 = 21 and index 0 gives 9.
                    hh = (iValue*12) + hh%12;
                    break;
                default:
                    return;
            }
            //Set the new time.
            try
            {
                // The DateTime constructor throws for an hour above 23 or a minute above 59; the
                // exception is caught and logged, and Time keeps its old value.
                Time = new DateTime(1, 1, 1, hh, mm, 0);
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }
        }

        /// <summary>
        /// In 24-hour mode hides the AM/PM part and switches the minute part to the RoundedRight
        /// style resource; in 12-hour mode nothing changes.
        /// </summary>
        private void initSpinners()
        {
            if (MilitaryTime)
            {
                ampmSpinner.Visibility = Visibility.Collapsed;
                minuteSpinner.Style = FindResource("RoundedRight") as Style;
            }
        }



        /// <summary>
        /// Builds the full-day list with one SpinnerItem per minute step, numbered from 0 so that
        /// each item's number equals its position. In 12-hour mode an AM block whose hours are
        /// labelled 12, 1 to 11 comes before a PM block in the same order, so the list again runs
        /// from midnight to 23:xx.
        /// </summary>
        private ObservableCollection<SpinnerItem> GetHours()
        {
            var spinnerItemsSource = new ObservableCollection<SpinnerItem>();
            var j = 0;
            if (MilitaryTime)
            {
                for (var i = 0; i < 24; i++)
                {
                    for (var k = 0; k < (60/(int) MinuteIncrement); k++)
                    {
                        var formattedString = i.ToString("0#") + ":" + (k*(int) MinuteIncrement).ToString("0#");
                        // Convert.ToDateTime parses the string with the current culture; today's
                        // date only serves to make a full date-time string and is dropped when the
                        // label is formatted.
                        var tempTime = Convert.ToDateTime(DateTime.Now.ToLongDateString() + " " + formattedString);
                        spinnerItemsSource.Add(new SpinnerItem(tempTime.ToString("HH:mm"), j));
                        j++;
                    }
                }
            }
            else
            {
                for (var i = 0; i < 12; i++)
                {
                    // Hour 0 is labelled 12, so the first entry of each block is 12:00, and in the
                    // AM block that is midnight.
                    var hh = i == 0 ? 12 : i;
                    for (var k = 0; k < (60/(int) MinuteIncrement); k++)
                    {
                        var formattedString = hh.ToString("0#") + ":" + (k*(int) MinuteIncrement).ToString("0#") + " " +
                                              CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
                        var tempTime = Convert.ToDateTime(DateTime.Now.ToLongDateString() + " " + formattedString);
                        // ToShortTimeString uses the current culture's short time pattern, so the
                        // label can differ from the string that was parsed.
                        spinnerItemsSource.Add(new SpinnerItem(tempTime.ToShortTimeString(), j));
                        j++;
                    }
                }

                for (var i = 0; i < 12; i++)
                {
                    var hh = i == 0 ? 12 : i;
                    for (var k = 0; k < (60/(int) MinuteIncrement); k++)
                    {
                        var formattedString = hh.ToString("0#") + ":" + (k*(int) MinuteIncrement).ToString("0#") + " " +
                                              CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
                        var tempTime = Convert.ToDateTime(DateTime.Now.ToLongDateString() + " " + formattedString);
                        spinnerItemsSource.Add(new SpinnerItem(tempTime.ToShortTimeString(), j));
                        j++;
                    }
                }
            }

            return spinnerItemsSource;
        }

        /// <summary>
        /// Builds a shorter list from midnight up to and including 12:00 noon. It is numbered the
        /// same way as GetHours, so the indices they share stand for the same times.
        /// </summary>
        private ObservableCollection<SpinnerItem> GetHoursForPrintSettings()
        {
            var spinnerItemsSource = new ObservableCollection<SpinnerItem>();
            var j = 0;
            if (MilitaryTime)
            {
                for (var i = 0; i <= 12; i++)
                {
                    for (var k = 0; k < (60/(int) MinuteIncrement); k++)
                    {
                        var formattedString = i.ToString("0#") + ":" + (k*(int) MinuteIncrement).ToString("0#");
                        var tempTime = Convert.ToDateTime(DateTime.Now.ToLongDateString() + " " + formattedString);
                        spinnerItemsSource.Add(new SpinnerItem(tempTime.ToString("HH:mm"), j));
                        j++;
                        // At hour 12 only the :00 entry is added before the loop ends, so the
                        // 24-hour list ends at 12:00.
                        if (k == 0 && i == 12)
                            break;
                    }
                }
            }
            else
            {
                for (var i = 0; i < 12; i++)
                {
                    var hh = i == 0 ? 12 : i;
                    for (var k = 0; k < (60/(int) MinuteIncrement); k++)
                    {
                        var formattedString = hh.ToString("0#") + ":" + (k*(int) MinuteIncrement).ToString("0#") + " " +
                                              CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
                        var tempTime = Convert.ToDateTime(DateTime.Now.ToLongDateString() + " " + formattedString);
                        spinnerItemsSource.Add(new SpinnerItem(tempTime.ToShortTimeString(), j));
                        j++;
                    }
                }

                var hh2 = 12;
                for (var k = 0; k < (60/(int) MinuteIncrement); k++)
                {
                    var formattedString = hh2.ToString("0#") + ":" + (k*(int) MinuteIncrement).ToString("0#") + " " +
                                          CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
                    var tempTime = Convert.ToDateTime(DateTime.Now.ToLongDateString() + " " + formattedString);
                    spinnerItemsSource.Add(new SpinnerItem(tempTime.ToShortTimeString(), j));
                    j++;
                    // Leaving the loop after its first pass adds only 12:00 PM, which matches
                    // where the 24-hour list ends.
                    break; //12 pm
                }
            }

            return spinnerItemsSource;
        }

        #region INotifyPropertyChanged pattern

        /// <summary>
        /// Raises PropertyChanged with the given name only when there is a subscriber.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion

        /// <summary>
        /// Plays a cloned close storyboard, and sb_Completed closes the popup once it finishes.
        /// </summary>
        public void CloseAnimation()
        {
            var sb = ((Storyboard) FindResource("SpinnerPopupAnimationClose")).Clone();
            sb.Completed += sb_Completed;
            sb.Begin(SpinnerPopupHolder, true);
        }

        /// <summary>
        /// Shared by AnimatedClose and CloseAnimation; the popup is closed only after the animation
        /// has played.
        /// </summary>
        private void sb_Completed(object sender, EventArgs e)
        {
            SpinnerPopupHolder.IsOpen = false;
        }

        /// <summary>
        /// When an entry is selected, closes the popup, at once if Common.ShowTimeSpinnerAnimation
        /// is false and through the animated path otherwise. It then clears UpdateField, the list
        /// and the index, as HandledSpinnerPopupClosed does. With no selection (index -1) it does
        /// nothing.
        /// </summary>
        public void SpinnerClose()
        {
            try
            {
                if (Spinner.SelectedIndex != -1)
                {
                    if (!Spinner.spinnerScrollPanel.IsTimeNotificationSent)
                    {
                        Spinner.spinnerScrollPanel.IsTimeNotificationSent = true;
                    }

                    if (!Common.ShowTimeSpinnerAnimation)
                    {
                        SpinnerPopupHolder.IsOpen = false;
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new ThreadStart(CloseAnimation));
                    }

                    UpdateField = IndexType.None;
                    Spinner.DomainValues.Clear();
                    Spinner.SelectedIndex = -1;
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
