using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.ComponentModel;
using System.Collections.ObjectModel;
using LorvoVan.Common;


namespace VELLELOR.CalendarAndNotes.Controls
{
    /// <summary>
    /// Interaction logic for SpinnerPopup.xaml
    /// </summary>
    public partial class SpinnerPopup : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Dependency property that determines whether items will wrap around in a circle
        /// </summary>
        public bool Wrap { get { return (bool)GetValue(WrapProperty); } set { SetValue(WrapProperty, value); } }

        public static readonly DependencyProperty WrapProperty = DependencyProperty.Register("Wrap", typeof(bool), typeof(SpinnerPopup),
                new PropertyMetadata(true));

        /// <summary>
        /// Dependency property that reports the index of the selected item from the panel
        /// </summary>
        /// <remarks>The setter will assign a value to the index of the panel.</remarks>
        public int SelectedIndex
        {
            get
            {
                // Only the panel holds the live index. The registered property is read only while
                // the panel is absent, and an index set before then is not kept.
                if (spinnerScrollPanel != null)
                    return spinnerScrollPanel.SelectedIndex;
                else
                    return (int)GetValue(SelectedIndexProperty);
            }
            set { if (spinnerScrollPanel != null) spinnerScrollPanel.SelectedIndex = value; }
        }

        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(SpinnerPopup),
                new PropertyMetadata(0));

        /// <summary>
        /// Dependency property that assigns the internal ObservableCollection to the panel for display purposes.
        /// </summary>
        /// <remarks>The callback will remove all old spinners from the panel and then add the values.
        /// It does not bind elements.</remarks>

        public ObservableCollection<SpinnerItem> DomainValues
        {
            get { return (ObservableCollection<SpinnerItem>)GetValue(DomainValuesProperty); }
            set { SetValue(DomainValuesProperty, value); }
        }

        /// <summary>
        /// The default collection in the metadata is a single instance shared by every
        /// SpinnerPopup. The constructor gives each popup its own collection instead.
        /// </summary>
        public static readonly DependencyProperty DomainValuesProperty = DependencyProperty.Register("DomainValues",
                typeof(ObservableCollection<SpinnerItem>), typeof(SpinnerPopup), new FrameworkPropertyMetadata(new ObservableCollection<SpinnerItem>(),
                FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(DomainValuesChangedHandler)));

        /// <summary>
        /// Constructor for the popup
        /// </summary>
        /// <remarks>Adds the up and down arrow functionality for the buttons.</remarks>

        public SpinnerPopup()
        {
            InitializeComponent();

            // This must follow InitializeComponent, because assigning the collection fires the
            // callback, which needs spinnerScrollPanel.
            DomainValues = new ObservableCollection<SpinnerItem>();
            UpArrow.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(UpArrow_PreviewMouseLeftButtonUp);
            // The down arrow reacts to any mouse button. The up arrow reacts only to the left
            // button.
            DownArrow.PreviewMouseUp += new System.Windows.Input.MouseButtonEventHandler(DownArrow_PreviewMouseUp);
        }



        private double _scrollIndex;
        /// <summary>
        /// Property stored in the oldest known ScrollIndex used for sending PropertyChanged events
        /// </summary>

        private double ScrollIndex
        {
            get { return _scrollIndex; }
            set { _scrollIndex = value; NotifyPropertyChanged("ScrollIndex"); }
        }

        /// <summary>
        /// Callback for up arrow button released event
        /// </summary>

        void UpArrow_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
           spinnerScrollPanel.ScrollToSingleClick(-1);
        }

        void DownArrow_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            spinnerScrollPanel.ScrollToSingleClick(1);
        }

        void UpArrow_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {       
            spinnerScrollPanel.ScrollToSingleClick(-1);
        }

        /// <summary>
        /// Reset the panels default scroll position to maximum
        /// </summary>
        /// <remarks>Used when showing the popup after initialization</remarks>

        public void Reset()
        {
            spinnerScrollPanel.Reset();
        }

        // DomainValues callback to populate the panel when ItemSource changes
        private static void DomainValuesChangedHandler(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                SpinnerPopup s = o as SpinnerPopup;
                // This runs only when the collection reference changes. Items added to or removed
                // from the same collection later are not mirrored into the panel. A null new value
                // leaves the old children in place.
                ObservableCollection<SpinnerItem> coll = e.NewValue as ObservableCollection<SpinnerItem>;

                if (s != null && coll != null)
                {
                    // Rebuilding from empty keeps the panel's order the same as the collection's.
                    // WPF throws if an item already belongs to another panel; that error is
                    // logged, and any items added before it stay.
                    s.spinnerScrollPanel.Children.Clear();
                    for (int i = 0; i < coll.Count; i++)
                        s.spinnerScrollPanel.Children.Add(coll[i]);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.AppendToLog(ex);
            }

        }
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;


        private void NotifyPropertyChanged(string property)
        {
            // Copying the handler first avoids a null call if the last subscriber leaves between
            // the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this,new PropertyChangedEventArgs(property));
                }
        #endregion
    }
}
