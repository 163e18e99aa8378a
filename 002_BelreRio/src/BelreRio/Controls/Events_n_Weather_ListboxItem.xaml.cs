/*
 * Shows one event or weather entry as a list box row, writing its text into named parts of its
 * control template. Each data constructor stores its values in fields, picks a style resource and
 * hooks Loaded. Only when Loaded fires are the template parts looked up and filled, because they
 * exist only after the template is applied. The seven-argument constructor also marks the row as a
 * medium-view item, which turns on the repeat-option text, the colored meridian border and the
 * IsNumber flag.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

#endregion


namespace BelreRio.Controls
{
    public partial class Events_n_Weather_ListBoxItem : ListBoxItem
    {
        #region Private Members

        /// <summary>
        /// Constructor values are held here until Loaded, when AssignValues copies them into the
        /// template parts.
        /// </summary>
        private string _strTime = string.Empty;
        private string _strMeridian = string.Empty;
        private string _strContent = string.Empty;
        private bool _boolShowIcon;
        private string _strRepeatOption = string.Empty;
        private Color _color = Colors.White;
        private string _strEventTextColor = string.Empty;
        /// <summary>
        /// Set only by the seven-argument constructor; it gates the extra template lookups and the
        /// margin, IsNumber, repeat and color handling.
        /// </summary>
        private bool IsMediumViewItem;
        
        /// <summary>
        /// Template parts cached by InitializeControls; each stays null if the template has no
        /// element with that name and type, and AssignValues then skips it.
        /// </summary>
        private TextBlock _tbTime;
        private TextBlock _tbMeridian;
        private TextBlock _lbitemCustomized;
        private TextBlock _tblRepeatOption;
        private Border _brdMedian;
        private StackPanel _stackpanelRepeatDisplay;
        
        #endregion

        #region Public Properties

        public string EventId { get; set; }
        /// <summary>
        /// AssignValues sets this for medium-view rows: false when the first text matches one of
        /// the heading resources, true otherwise. As a dependency property it can be bound to or
        /// used in triggers.
        /// </summary>
        public bool IsNumber
        {
            get { return (bool)GetValue(IsNumberProperty); }
            set { SetValue(IsNumberProperty, value); }
        }
        public static readonly DependencyProperty IsNumberProperty =
            DependencyProperty.Register("IsNumber", typeof(bool), typeof(Events_n_Weather_ListBoxItem));

        #endregion
        
        #region Constructors

        /// <summary>
        /// Makes the type look up its default style under its own type key rather than the
        /// ListBoxItem one.
        /// </summary>
        static Events_n_Weather_ListBoxItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Events_n_Weather_ListBoxItem), new FrameworkPropertyMetadata(typeof(Events_n_Weather_ListBoxItem)));
        }

        /// <summary>
        /// Hooks no Loaded handler, so no values are ever written into the template parts.
        /// </summary>
        public Events_n_Weather_ListBoxItem()
        {
            InitializeComponent();
        }

        public Events_n_Weather_ListBoxItem(string Time, string Meridian, string Content)
        {
            InitializeComponent();
            _strTime = Time;
            _strMeridian = Meridian;
            _strContent = Content;

            // FindResource throws if no resource with this key is in scope.
            Style = FindResource("ewListBoxItemStyle") as Style;

            Loaded += new RoutedEventHandler(Events_n_Weather_ListBoxItem_Loaded);
        }

        /// <summary>
        /// The day argument is stored as the time text and the time argument as the meridian text,
        /// so they appear in tbTime and tbMeridian.
        /// </summary>
        public Events_n_Weather_ListBoxItem(string day, string time, string Content, bool boolShowIcon, string repeat, Color color, string EventTextColor)
        {
            InitializeComponent();
            _strTime = day;
            _strMeridian = time;
            _strContent = Content;
            _color = color;
            IsMediumViewItem = true;
            _strEventTextColor = EventTextColor;
            _boolShowIcon = boolShowIcon;
            _strRepeatOption = repeat;

            Style = FindResource("mvUpcomingEventListBoxItem") as Style;

            Loaded += new RoutedEventHandler(Events_n_Weather_ListBoxItem_Loaded);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs on every Loaded event; the null checks in InitializeControls stop the lookups from
        /// repeating, while AssignValues rewrites every value each time.
        /// </summary>
        private void Events_n_Weather_ListBoxItem_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeControls();
            AssignValues();
        }

        private void InitializeControls()
        {
            if (_lbitemCustomized == null)
            {
                _lbitemCustomized = Template.FindName("lbitemCustomized", this) as TextBlock;
            }
            if (_tbTime == null)
            {
                _tbTime = Template.FindName("tbTime", this) as TextBlock;
            }
            if (_tbMeridian == null)
            {
                _tbMeridian = Template.FindName("tbMeridian", this) as TextBlock;
            }
            if (IsMediumViewItem)
            {
                if (_tblRepeatOption == null)
                {
                    _tblRepeatOption = Template.FindName("tblRepeatOption", this) as TextBlock;
                }
                if (_brdMedian == null)
                {
                    _brdMedian = Template.FindName("brdMeridian", this) as Border;
                }
                if (_stackpanelRepeatDisplay == null)
                {
                    _stackpanelRepeatDisplay = Template.FindName("stackpanelRepeatDisplay", this) as StackPanel;
                }
            }
        }

        private void AssignValues()
        {
            if (_tbTime != null)
            {
                _tbTime.Text = _strTime;
            }
            // An empty meridian leaves the tbMeridian text from the template as it is.
            if (!String.IsNullOrEmpty(_strMeridian))
            {
                if (_tbMeridian != null)
                {
                    _tbMeridian.Text = _strMeridian;
                }
            }
            // Content is not displayed here; it is kept in Tag for whatever handles the item.
            Tag = _strContent;
            if (IsMediumViewItem)
            {
                // Net effect: a top margin of 4 when the first text is the inactive heading or any
                // other non-empty text, and 0 otherwise.
                if (_strTime == FindResource("Common_tblInactiveHeading").ToString())
                {
                    Margin = new Thickness(0, 4, 0, 0);
                }
                else if (_strTime != FindResource("Common_tblInactiveHeading").ToString() && _strTime != string.Empty)
                {
                    Margin = new Thickness(0, 4, 0, 0);
                }
                else
                {
                    Margin = new Thickness(0, 0, 0, 0);
                }
                if (_strTime == FindResource("Common_tblHeading").ToString() || _strTime == FindResource("Common_tblInactiveHeading").ToString())
                {
                    IsNumber = false;
                }
                else
                {
                    IsNumber = true;
                }
                if (_tblRepeatOption != null)
                {
                    _tblRepeatOption.Text = _strRepeatOption;
                }
                // The repeat-option panel shows only when boolShowIcon was true; Collapsed also
                // removes its layout space.
                if (_stackpanelRepeatDisplay != null)
                {
                    if (_boolShowIcon)
                    {
                        _stackpanelRepeatDisplay.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _stackpanelRepeatDisplay.Visibility = Visibility.Collapsed;
                    }
                }
                if (_brdMedian != null)
                {
                    _brdMedian.Background = new SolidColorBrush(_color);
                    Color ef;
                    // With no explicit text color, the meridian text uses GetInverseColor of the
                    // border color. Otherwise ColorConverter parses the string, for example
                    // "#FF000000" or "Red", and throws a FormatException if it cannot parse it.
                    if (string.IsNullOrEmpty(_strEventTextColor))
                    {
                        ef = BelreRio.CommonControls.Common.GetInverseColor(_color);
                    }
                    else
                    {
                        ef = (Color)ColorConverter.ConvertFromString(_strEventTextColor);
                    }
                    _tbMeridian.Foreground = new SolidColorBrush(ef);
                }
            }
        }

        #endregion
    }
}
